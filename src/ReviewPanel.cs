/*
 * Shows and hides a review prompt panel with a click sound, and opens an external review page.
 */
using UnityEngine;

public class ReviewPanel : MonoBehaviour
{
    public void PanelInit()
    {
        SoundManager.Instance.PlaySE(0);

        this.gameObject.SetActive(true);
    }

    public void OpenReview()
    {
        Application.OpenURL("https://game-review.example/redirect.html");
    }

    public void CloseButton()
    {
        SoundManager.Instance.PlaySE(0);

        this.gameObject.SetActive(false);
    }
}
