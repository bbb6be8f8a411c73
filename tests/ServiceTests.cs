/*
 * Checks the services that outlive scene changes. SoundManager, AdmobManager and PushMaster must
 * each remain a single instance after moving to Select. The SoundManager must cap repeated sounds
 * and map volume settings onto the audio sources. SaveData must come back unchanged after a
 * restart through the JSON it stores in PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class ServiceTests
{
    static AudioSource[] Sources => Object.FindObjectsOfType<AudioSource>();

    [Fact]
    public void OneSoundManagerPlaysMusicOnceAndSoundsWithinItsLimits()
    {
        Begin(saved: s => s.isDouiBoolInt = 1);
        var sound = Object.FindObjectOfType<SoundManager>();
        Run("TitleManager PressStart");
        // The object found on Title must be the same one, and the only one, after the scene
        // change.
        Assert.Same(sound, Object.FindObjectsOfType<SoundManager>().Single());
        Assert.DoesNotContain("music", Run("SoundManager PlayBGM 1", "SoundManager PlayBGM 9"));

        // One direct PlaySE(2) plus the ten runs below make eleven requests for index 2, yet only
        // ten death sounds print, so the limit drops at least one.
        var output = Output(() => { sound.PlaySE(2); sound.PlaySE(0); }) + Run("SoundManager PlaySE 5");
        for (int i = 0; i < 10; i++)
        {
            output += Run("SoundManager PlaySE 2");
        }
        Assert.Equal(10, output.Split("sound death").Length - 1);
        Assert.DoesNotContain("click", output);
        // Six requests for long sound 0 print only five clear sounds.
        Assert.Equal(5, Run(Enumerable.Repeat("SoundManager PlayLongSE 0", 6).ToArray()).Split("sound clear").Length - 1);

        // The first argument drives Sources[0] and the second the others: 0 mutes the first
        // source, and 5 sets the rest to 0.5 or leaves them at 1.
        Run("SoundManager SetVolume 0 5");
        Assert.True(Sources[0].mute);
        Assert.Equal(new[] { 0.5f, 1f }, Sources.Skip(1).Select(a => a.volume).Distinct());
        Run("SoundManager SetVolume 3 0");
        // Setting 3 gives volume 0.3 and clears the mute, while 0 now mutes Sources[1].
        Assert.Equal(0.3f, Sources[0].volume, 3);
        Assert.False(Sources[0].mute);
        Assert.True(Sources[1].mute);

        Run("SoundManager StopBGM", "SoundManager StopSE", "SoundManager StopLongSE");
        // After the three stops, every source must be both stopped and without a clip.
        Assert.All(Sources, a => Assert.False(a.isPlaying || a.clip != null));
    }

    [Fact]
    public void SaveDataSurvivesARestart()
    {
        Begin();
        Save.bgmVolume = 7; Save.seVolume = 0; Save.isDouiBoolInt = 1; Save.isKakinBoolInt = 2; Save.restoreBoolInt = 1;
        Save.reviewBoolInt = 1; Save.koukokuCount = 4; Save.crystal = 30; Save.clearStageNumber = 3; Save.nowStageNumber = 2;
        Save.clearTimeList[0] = 12.34f;
        // Writing index 99 needs clearTimeList to hold at least 100 entries.
        Save.clearTimeList[99] = 0.5f;
        Save.Save();
        // A JSON snapshot taken before the restart must match the one after, so every mapped field
        // round-trips.
        var saved = LitJson.JsonMapper.ToJson(Save);
        Restart();
        // The data is stored under the PlayerPrefs key "SaveData".
        Assert.Contains("\"clearStageNumber\":3", PlayerPrefs.GetString("SaveData"));
        Assert.Equal(saved, LitJson.JsonMapper.ToJson(Save));
        Assert.Equal(12.34f, Save.clearTimeList[0]);
    }

    [Fact]
    public void OneAdmobManagerRequestsInterstitialsAndShowsTheBannerUnlessPaid()
    {
        var output = Begin(saved: s => s.isDouiBoolInt = 1);
        Assert.Contains("ads: interstitial loaded", output);
        Assert.Contains("ads: banner shown", output);
        var ads = Object.FindObjectOfType<AdmobManager>();
        Assert.DoesNotContain("ads: banner", Run("TitleManager PressStart"));
        Assert.Same(ads, Object.FindObjectsOfType<AdmobManager>().Single());
        // Output order shows a new interstitial is loaded right after the shown one closes.
        Assert.Contains("shown, the player closes it\nads: interstitial loaded", Run("AdmobManager ShowInter"));
        Assert.Contains("ads: banner hidden", Run("AdmobManager HideBanner"));
        Assert.Contains("ads: banner shown", Run("AdmobManager ShowBanner"));

        Save.isKakinBoolInt = 1;
        Save.Save();
        // With isKakinBoolInt 1 saved, startup hides the banner rather than showing it.
        Assert.Contains("ads: banner hidden", Restart());
    }

    [Theory]
    [InlineData(14, "激ムズゲームをまだ全クリしてないぽに！")]
    [InlineData(15, "最速クリアにもう一度トライぽに！")]
    public void OnePushMasterRemindsOnPauseAndCancelsOnResume(int cleared, string message)
    {
        // Dropping the first split piece leaves one piece per "reminders: ready", so Single means
        // startup prints it exactly once.
        Assert.Single(Begin(saved: s => { s.isDouiBoolInt = 1; s.clearStageNumber = cleared; }).Split("reminders: ready")[1..]);
        Assert.DoesNotContain("reminders: ready", Run("TitleManager PressStart"));
        Assert.Single(Object.FindObjectsOfType<PushMaster>());
        Run("pause");
        // Pausing queues one notification whose first element is 1800 and whose message depends on
        // whether clearStageNumber reached 15.
        Assert.Equal((1800, message, "暇ぽに？"), UniLocalNotification.pending.Single());
        Run("resume");
        Assert.Empty(UniLocalNotification.pending);
    }
}
