/*
 * Plays single stages from the select scene. It checks that the clear timer freezes and keeps the
 * better time, and that clearStageNumber grows only for a newly cleared stage. It checks the death
 * sequence and reload delay, the interstitial that comes after several deaths, and the timing of
 * spawning and blinking gimmicks. Each test first passes the title with isDouiBoolInt set.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class StageTests
{
    /// <summary>
    /// Button numbers start at 0, so Enter(0) plays the stage whose name reads "STAGE 1" and saves
    /// into clearTimeList[0].
    /// </summary>
    static string Enter(int stage, System.Action<SaveData> saved = null)
    {
        Begin(saved: s => { s.isDouiBoolInt = 1; saved?.Invoke(s); });
        return Run("TitleManager PressStart", "StageButton" + stage + " PressButton");
    }

    /// <summary>
    /// Only a looping source that is playing counts as music, so one-shot sounds are ignored.
    /// </summary>
    static bool MusicPlaying => Object.FindObjectsOfType<AudioSource>().Any(a => a.loop && a.isPlaying);

    [Fact]
    public void ClearFreezesTheTimeAndSavesIt()
    {
        Assert.Contains("music stage", Enter(0));
        Run("wait 1");
        // After one simulated second the timer reads about 1, within 0.05 either way.
        Assert.InRange(float.Parse(Text("Time")), 0.95f, 1.05f);
        Assert.Contains("sound clear", Run("touch Goal"));
        Assert.False(MusicPlaying);
        Assert.False(Shown("Player"));
        var time = Text("Time");
        Run("wait 1");
        // A second wait after the goal must leave the timer text unchanged.
        Assert.Equal(time, Text("Time"));
        Assert.Equal(time, Text("ClearTime"));
        Assert.Equal("STAGE 1", Text("StageName"));
        // The saved float, formatted with "f2", must equal the displayed time.
        Assert.Equal(time, Save.clearTimeList[0].ToString("f2"));
        Assert.Equal(1, Save.clearStageNumber);
        Run("StageManager BackSelectScene");
        Assert.Equal("Select", Engine.scene);
    }

    /// <summary>
    /// Case one: stage 3 equals clearStageNumber 3, so it is new and the count becomes 4, while 0.5
    /// beats the best of 5. Case two: stage 1 was cleared already, so the count stays 3 and the
    /// best of 0.2 beats 0.5.
    /// </summary>
    [Theory]
    [InlineData(3, 5f, 0.5f, 4)]
    [InlineData(1, 0.2f, 0.2f, 3)]
    public void BestTimeKeepsTheSmallerAndOnlyANewStageCounts(int stage, float best, float kept, int cleared)
    {
        Enter(stage, s => { s.clearStageNumber = 3; s.clearTimeList[stage] = best; });
        Run("wait 0.5", "touch Goal");
        Assert.Equal(kept, Save.clearTimeList[stage], 1);
        Assert.Equal(cleared, Save.clearStageNumber);
    }

    [Fact]
    public void DeathShakesSavesAndReloadsOnce()
    {
        Enter(4);
        var output = Run("touch DeathZone", "touch Gimic1");
        // Touching a second hazard after dying must not give a second death sound.
        Assert.Single(output.Split("sound death")[1..]);
        Assert.Contains("Main Camera shakes", output);
        Assert.True(Shown("DeathEffect"));
        Assert.False(Shown("Character"));
        // Each death adds one to koukokuCount.
        Assert.Equal(1, Save.koukokuCount);
        Assert.DoesNotContain("scene", Run("wait 0.7"));
        // The reload comes between 0.7 and 0.8 seconds after death.
        Assert.Contains("scene Stage4", Run("wait 0.1"));
        Assert.True(Shown("Character"));
        Assert.Contains("sound death", Run("touch Gimic1"));
    }

    /// <summary>
    /// With no purchase the sixth death shows one interstitial and koukokuCount ends at 0. With
    /// isKakinBoolInt 1 none is shown and the count reaches 6.
    /// </summary>
    [Theory]
    [InlineData(0, 1, 0)]
    [InlineData(1, 0, 6)]
    public void InterstitialShowsPastFiveDeathsWithoutPurchase(int kakin, int shown, int count)
    {
        Enter(0, s => s.isKakinBoolInt = kakin);
        var output = "";
        for (int i = 0; i < 6; i++)
        {
            output += Run("touch DeathZone", "wait 0.8");
        }
        Assert.Equal(shown, output.Split("interstitial shown").Length - 1);
        Assert.Equal(count, Save.koukokuCount);
    }

    [Fact]
    public void GimmicksSpawnBlinkStartAndStop()
    {
        Enter(0);
        // Counts clones of both spawned prefabs.
        int Spawned() => Engine.Live().Count(g => g.name == "Block(Clone)" || g.name == "HazardBlock(Clone)");
        Run("wait 0.05");
        Assert.Equal(0, Spawned());
        Run("wait 0.1");
        // The first spawn falls between 0.05 and 0.15 seconds, and the second between 1.55 and
        // 1.7.
        Assert.Equal(1, Spawned());
        Assert.False(Shown("YellowBlock"));
        Run("wait 1.4");
        Assert.Equal(1, Spawned());
        Assert.True(Shown("YellowBlock"));
        Run("wait 0.15");
        Assert.Equal(2, Spawned());
        // The extra name aims the touch at one clone, taking the count from 2 to 1.
        Run("touch DeathZone " + Engine.Live().First(g => g.name.EndsWith("(Clone)")).name);
        Assert.Equal(1, Spawned());
        Run("wait 1.5");
        Assert.False(Shown("YellowBlock"));

        Assert.Contains("GimicStarter (no sprite)", Run("show"));
        // The starter activates StartedGimic and removes itself, and the destroyer removes both
        // itself and DestroyedGimic.
        Run("touch GimicStarter", "touch GimicDestroyer");
        Assert.True(Shown("StartedGimic"));
        Assert.False(Shown("GimicStarter") || Shown("GimicDestroyer") || Shown("DestroyedGimic"));
    }
}
