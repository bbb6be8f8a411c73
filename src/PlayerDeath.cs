/*
 * Handles the player's death once. It freezes the body, swaps the sprite for the death effect,
 * shakes the camera, may show an interstitial, saves, and reloads the current stage scene 0.8
 * seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class PlayerDeath : MonoBehaviour
{

    [SerializeField]
    GameObject deathEffect;

    [SerializeField]
    GameObject characterSprite;

    bool isDead;

    public void Death()
    {
        // Several hazards can hit the player before the reload, so repeated calls are ignored.
        if (isDead)
        {
            return;
        }

        isDead = true;

        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        deathEffect.SetActive(true);
        characterSprite.SetActive(false);
        SoundManager.Instance.PlaySE(2);

        Camera.main.transform.DOShakePosition(2f, 0.4f, 10, 90f, false, true).OnComplete(()=> { });
        SavableSingleton<SaveData>.Instance.koukokuCount += 1;

        // With no purchase, an ad shows on every sixth death: the count reaches 6, passes the >5
        // test and is reset to 0.
        if(SavableSingleton<SaveData>.Instance.isKakinBoolInt == 0 && SavableSingleton<SaveData>.Instance.koukokuCount > 5 )
        {
             if(FindObjectOfType<AdmobManager>() != null)
              {
                    FindObjectOfType<AdmobManager>().ShowInter();
              }
              SavableSingleton<SaveData>.Instance.koukokuCount = 0;
        }

        SavableSingleton<SaveData>.Instance.Save();

        Invoke("ReLoad", 0.8f);

    }

    void ReLoad()
    {
        // The scene name is "Stage" plus the saved number, e.g. 3 loads Stage3.
        SceneManager.LoadScene("Stage"+ SavableSingleton<SaveData>.Instance.nowStageNumber);
    }
}
