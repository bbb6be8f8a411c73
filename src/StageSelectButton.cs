/*
 * One stage button: ButtonInit binds a zero-based stage index, shows it one-based with the saved
 * best time, and PressButton loads the scene for that index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageSelectButton : MonoBehaviour
{
    [SerializeField]
    private Text stageText;
    [SerializeField]
    private Text timeText;

    private int stageNumber;

    private void Start()
    {
    }

    public void ButtonInit(int num)
    {
        stageNumber = num;
        this.gameObject.SetActive(true);
        stageText.text = (stageNumber + 1).ToString();
        if(SavableSingleton<SaveData>.Instance.clearTimeList[stageNumber] != 0)
        {
            timeText.text = SavableSingleton<SaveData>.Instance.clearTimeList[stageNumber].ToString("f2");
        }
        else
        {
            timeText.text = string.Empty;
        }
    }

    public void PressButton()
    {
        SoundManager.Instance.PlaySE(0);
        // Scene names use the zero-based index, so the button labeled 1 loads "Stage0".
        SceneManager.LoadScene("Stage" + stageNumber);
    }
}
