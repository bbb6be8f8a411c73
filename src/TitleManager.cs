/*
 * Title-screen handlers: starting needs isDouiBoolInt to be nonzero, otherwise douiPanel is shown,
 * and DouiPressStart sets and saves that flag before loading the select scene; the shop panel and
 * save reset are also driven from here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour
{
    #region test
    public DouiPanel douiPanel;
    public GameObject shopPanel;
    #endregion
    public GameObject restoreButton;

    public void Start()
    {
        SoundManager.Instance.PlayBGM(0);
    }

    public void PressRestoreButton()
    {
    }

    public void OpenShopPanel()
    {
        // The restore button appears only on the iPhone player and only while restoreBoolInt is
        // not 1.
        if(Application.platform != RuntimePlatform.IPhonePlayer)
        {
            this.restoreButton.gameObject.SetActive(false);
        }
        else if(SavableSingleton<SaveData>.Instance.restoreBoolInt == 1)
        {
            this.restoreButton.gameObject.SetActive(false);
        }
        else
        {
            this.restoreButton.gameObject.SetActive(true);
        }

        this.shopPanel.SetActive(true);
    }

    public void CloseShopPanel()
    {
        this.shopPanel.SetActive(false);
    }

    public void PressStart()
    {
        if (SavableSingleton<SaveData>.Instance.isDouiBoolInt != 0)
        {
            SoundManager.Instance.PlaySE(0);
            SceneManager.LoadScene("Select");
        }
        else
        {
            this.douiPanel.gameObject.SetActive(true);
        }
    }

    public void DouiPressStart()
    {
        SavableSingleton<SaveData>.Instance.isDouiBoolInt = 1;
        // Saving before the scene load keeps the flag across restarts, so later starts go straight
        // to the select scene.
        SavableSingleton<SaveData>.Instance.Save();
        SoundManager.Instance.PlaySE(0);
        SceneManager.LoadScene("Select");
    }

    public void PuraporiButton()
    {
        this.douiPanel.gameObject.SetActive(true);
    }
    public void ResetButton()
    {
        // Deletes the whole saved state; the next Instance access returns a default SaveData.
        SavableSingleton<SaveData>.Instance.Reset();
    }
}
