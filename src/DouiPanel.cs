/*
 * Button handlers that show one of two child panels, hide both, or deactivate this whole object,
 * each first playing sound effect 0 through the shared SoundManager.
 */
using UnityEngine;

public class DouiPanel : MonoBehaviour
{
    public GameObject puraporiPanel;
    public GameObject kiyakuPanel;

    void Start()
    {

    }

    /// <summary>
    /// Showing one panel and hiding the other keeps at most one child visible at a time.
    /// </summary>
    public void OpenKiyaku()
    {
        SoundManager.Instance.PlaySE(0);
        puraporiPanel.SetActive(false);
        kiyakuPanel.SetActive(true);
    }

    public void OpenPurapori()
    {
        SoundManager.Instance.PlaySE(0);
        puraporiPanel.SetActive(true);
        kiyakuPanel.SetActive(false);
    }

    public void CloseChild()
    {
        SoundManager.Instance.PlaySE(0);
        puraporiPanel.SetActive(false);
        kiyakuPanel.SetActive(false);
    }

    public void SelfClose()
    {
        SoundManager.Instance.PlaySE(0);
        // The child panels keep their own active flags, so one left open shows again when this
        // object is reactivated.
        gameObject.SetActive(false);
    }
}
