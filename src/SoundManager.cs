/*
 * Persistent audio hub with one looping BGM source, ten short-effect sources and five long-effect
 * sources, all added to its own object in Awake. Scripts reach it through Instance, which falls
 * back to a scene search. Playback methods index the clip arrays set in the Inspector and ignore
 * out-of-range indices.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {
    protected static SoundManager instance;
    public SoundVolume volume = new SoundVolume();

    // BGM
    private AudioSource BGMsource;
    public AudioClip[] BGM;

    // SE
    private AudioSource[] SEsources = new AudioSource[10];
    public AudioClip[] SE;

    //連続SE
    private AudioSource[] LongSEsources = new AudioSource[5];
    public AudioClip[] LongSE;

    //SEの連続再生防止
    private bool nowSE;

    public static SoundManager Instance
    {
        get {
            if(instance == null)
            {
              instance = (SoundManager)FindObjectOfType(typeof(SoundManager));
 
              if (instance == null) {
                Debug.LogError("SoundManager Instance Error");
              }
            }
            return instance;
        }
    }

    private void Awake()
    {
        // Duplicates are found by the SoundManager tag, so the object needs that tag for a second
        // copy to be removed when a scene reloads.
        GameObject[] obj = GameObject.FindGameObjectsWithTag("SoundManager");
        if(obj.Length > 1)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
        }


        this.BGMsource = this.gameObject.AddComponent<AudioSource>();
        this.BGMsource.loop = true;
        this.BGMsource.volume = this.volume.BGM;

        for (int i = 0; i < this.SEsources.Length; i++)
        {
            this.SEsources[i] = this.gameObject.AddComponent<AudioSource>();
        }

        for(int i = 0; i < this.LongSEsources.Length; i++)
        {
            this.LongSEsources[i] = this.gameObject.AddComponent<AudioSource>();
        }
    }

    public void SetVolume(int bgmVolume, int seVolume)
    {
        // 0 mutes; other values are divided by 10, so 5 gives volume 0.5 and 10 full volume. Only
        // the BGM and short-effect sources change.
        if(bgmVolume == 0)
        {
            this.BGMsource.mute = true;
        }
        else
        {
            this.BGMsource.mute = false;
            this.BGMsource.volume = bgmVolume / 10f;
        }

        foreach(var a in this.SEsources)
        {
            if (seVolume == 0)
            {
                a.mute = true;
            }
            else
            {
                a.mute = false;
                a.volume = seVolume / 10f;
            }
        }
    }

    public void PlayBGM(int index)
    {
        if(0 > index || BGM.Length <= index)
        {
            return;
        }
        // Asking for the clip already assigned does nothing, so the same music keeps playing
        // across scenes; StopBGM clears the clip so a later request restarts it.
        if(this.BGMsource.clip == this.BGM[index])
        {
            return;
        }
        this.BGMsource.Stop();
        this.BGMsource.clip = this.BGM[index];
        this.BGMsource.Play();
    }

    public void StopBGM()
    {
        this.BGMsource.Stop();
        this.BGMsource.clip = null;
    }

    public void PlaySE(int index)
    {
        // nowSE blocks further effects until ReadySE clears it at end of frame, so at most one
        // short effect starts per frame.
        if(0 > index || SE.Length <= index || nowSE)
        {
            return;
        }
        // The first idle source is used; when all ten are playing, the effect is dropped.
        foreach(var audio in this.SEsources)
        {
            if(!audio.isPlaying)
            {
                audio.clip = SE[index];
                audio.Play();
                this.nowSE = true;
                StartCoroutine(ReadySE());
                return;
            }
        }
    }

    private IEnumerator ReadySE()
    {
        yield return new WaitForEndOfFrame();
        this.nowSE = false;
    }

    public void PlayLongSE(int index)
    {
        if(0 > index || LongSE.Length <= index)
        {
            return;
        }
        // Long effects have no per-frame limit; with all five sources busy, the request is
        // dropped.
        foreach(var audio in this.LongSEsources)
        {
            if (!audio.isPlaying)
            {
                audio.clip = LongSE[index];
                audio.Play();
                return;
            }
        }
    }

    public void StopSE()
    {
        foreach(var audio in this.SEsources)
        {
            audio.Stop();
            audio.clip = null;
        }
    }

    public void StopLongSE()
    {
        foreach(var audio in this.LongSEsources)
        {
            audio.Stop();
            audio.clip = null;
        }
    }
}
