/// <summary>
/// Saved progress and settings; clearTimeList holds the best clear time per zero-based stage index,
/// with 0 meaning no record.
/// </summary>
public class SaveData : SavableSingleton<SaveData> 
{
    public int bgmVolume = 5;
    public int seVolume = 5;

    public int isDouiBoolInt;
    public int isKakinBoolInt;
    public int restoreBoolInt;
    public int reviewBoolInt;

    public int koukokuCount;
    public int crystal;

    public int clearStageNumber;

    public int nowStageNumber;

    public float[] clearTimeList = new float[100];
}
