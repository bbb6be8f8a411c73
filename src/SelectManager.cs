/*
 * Stage-select screen: labels each stage button with its index and best time, plays the menu
 * music, and returns to the title scene from the back button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectManager : MonoBehaviour
{
    [SerializeField]
    public ReviewPanel reviewPanel;
    public StageSelectButton[] stageButtonList;

    private void Awake()
    {
        for (int i = 0; i < stageButtonList.Length; i++)
        {
            stageButtonList[i].ButtonInit(i);
        }
    }

    private void Start()
    {
        SoundManager.Instance.PlayBGM(1);
        // The panel opens only once: reviewBoolInt is set to 1 and saved right after, so later
        // visits skip it.
        if (SavableSingleton<SaveData>.Instance.reviewBoolInt == 0 
            && SavableSingleton<SaveData>.Instance.clearStageNumber >= stageButtonList.Length)
        {
            //15ステージクリアしていたらレビューパネルを開く
            this.reviewPanel.PanelInit();
            SavableSingleton<SaveData>.Instance.reviewBoolInt = 1;
            SavableSingleton<SaveData>.Instance.Save();
        }
    }

    public void PressBackButton()
    {
        SoundManager.Instance.PlaySE(0);
        SceneManager.LoadScene("Title");
    }

}
