using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveDataTests
{
    [Fact]
    public void EveryFieldSurvivesSaveAndRestart()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        var instance = typeof(SavableSingleton<SaveData>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
        instance.SetValue(null, null);
        var save = SavableSingleton<SaveData>.Instance;
        save.bgmVolume = 7; save.seVolume = 0; save.isDouiBoolInt = 1; save.isKakinBoolInt = 2; save.restoreBoolInt = 1;
        save.reviewBoolInt = 1; save.koukokuCount = 4; save.crystal = 30; save.clearStageNumber = 3; save.nowStageNumber = 2;
        save.clearTimeList[0] = 12.34f;
        save.clearTimeList[99] = 0.5f;
        save.Save();

        Engine.Reset();
        instance.SetValue(null, null);
        var read = SavableSingleton<SaveData>.Instance;

        Assert.NotSame(save, read);
        Assert.Contains("\"clearStageNumber\":3", PlayerPrefs.GetString("SaveData"));
        Assert.Equal(LitJson.JsonMapper.ToJson(save), LitJson.JsonMapper.ToJson(read));
        Assert.Equal(12.34f, read.clearTimeList[0]);
    }
}
