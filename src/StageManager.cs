/*
 * Runs one stage: times the attempt each frame until Clear is called, then shows the clear panel,
 * keeps the best time for this stage and advances saved progress. stageNumber is a zero-based
 * index into clearTimeList.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageManager : MonoBehaviour
{
    //ステージの番号
    public int stageNumber;
    
    //ステージクリアパネル
    public GameObject clearPanel;

    //クリアタイム表記文言
    public Text clearPanelTimeText;

    //ステージクリアパネルのステージ名タグ
    public Text clearPanelStageName;

    [SerializeField]
    private Text timeText;
    private float timer;

    private bool isClear;

    private void Start()
    {
        Application.targetFrameRate = 36;
        SoundManager.Instance.PlayBGM(2);
        SavableSingleton<SaveData>.Instance.nowStageNumber =  this.stageNumber;
        // Resets time scale to 1 so the deltaTime-based timer runs at normal speed even if it was
        // changed earlier.
        Time.timeScale = 1;
        this.timer = 0;
    }

    private void Update()
    {
        if(!isClear)
        {
            this.timer += Time.deltaTime;
            this.timeText.text = timer.ToString("f2");
        }
    }

    public void Clear()
    {
        this.isClear = true;
        this.timeText.text = this.timer.ToString("f2");
        this.clearPanelTimeText.text = this.timer.ToString("f2");
        this.clearPanelStageName.text = "STAGE " + (this.stageNumber + 1);

        // The first clear stores its time; later clears keep the smaller value.
        if(SavableSingleton<SaveData>.Instance.clearTimeList[stageNumber] == 0)
        {
            SavableSingleton<SaveData>.Instance.clearTimeList[stageNumber] = timer;
        }
        else
        {
            SavableSingleton<SaveData>.Instance.clearTimeList[stageNumber] = Mathf.Min(SavableSingleton<SaveData>.Instance.clearTimeList[stageNumber], timer);
        }
        
        this.clearPanel.SetActive(true);

        // Progress grows by one only when the cleared index is at or past it: with 3 cleared,
        // clearing index 3 gives 4, while replaying index 1 leaves 3.
        if(SavableSingleton<SaveData>.Instance.clearStageNumber <= this.stageNumber)
        {
            SavableSingleton<SaveData>.Instance.clearStageNumber++;
        }
        
        SavableSingleton<SaveData>.Instance.Save();
    }

    public void BackSelectScene()
    {
        SceneManager.LoadScene("Select");
    }
}
