/*
 * Checks the select scene reached from the title with isDouiBoolInt already set. It expects
 * fifteen stage buttons whose labels show numbers and saved best times, and a button that loads
 * its stage. It also checks the way back to Title and a review panel that opens only when all
 * fifteen stages are cleared.
 */
using UnityEngine;
using Xunit;
using static Play;

public class SelectTests
{
    [Fact]
    public void StageListShowsNumbersAndBestTimesAndLoadsStages()
    {
        Begin(saved: s => { s.isDouiBoolInt = 1; s.clearTimeList[0] = 12.5f; s.clearTimeList[2] = 3.25f; });
        Assert.Contains("music select", Run("TitleManager PressStart"));
        var buttons = Engine.Live().FindAll(g => g.name.StartsWith("StageButton"));
        Assert.Equal(15, buttons.Count);
        Assert.Equal("15", Label(buttons[14], "Number"));
        // Times show two decimals, so 12.5 becomes "12.50", and stage index 1, left unset, shows
        // an empty label.
        Assert.Equal(new[] { "12.50", "", "3.25" }, buttons.GetRange(0, 3).ConvertAll(b => Label(b, "Time")));

        // The number in a button's name matches the scene it loads, so StageButton2 gives Stage2.
        Assert.Contains("sound click", Run("StageButton2 PressButton"));
        Assert.Equal("Stage2", Engine.scene);
        Run("StageManager BackSelectScene", "SelectManager PressBackButton");
        Assert.Equal("Title", Engine.scene);
    }

    /// <summary>
    /// Looks only at direct children and returns null when none has the name.
    /// </summary>
    static string Label(GameObject button, string name)
    {
        foreach (Transform child in button.transform)
        {
            if (child.gameObject.name == name)
            {
                return child.GetComponent<UnityEngine.UI.Text>().text;
            }
        }
        return null;
    }

    [Theory]
    [InlineData(14, false)]
    [InlineData(15, true)]
    public void ReviewOpensOnceAllStagesAreCleared(int cleared, bool opens)
    {
        Begin(saved: s => { s.isDouiBoolInt = 1; s.clearStageNumber = cleared; });
        Run("TitleManager PressStart");
        Assert.Equal(opens, Shown("ReviewPanel"));
        // Opening the panel sets reviewBoolInt to 1; at 14 cleared neither the panel nor the flag
        // appears.
        Assert.Equal(opens ? 1 : 0, Save.reviewBoolInt);
        if (opens)
        {
            Assert.Contains("opens https://game-review.example/redirect.html", Run("ReviewPanel OpenReview"));
            Run("ReviewPanel CloseButton");
            Assert.False(Shown("ReviewPanel"));
            // Entering select again must not reopen the panel, since reviewBoolInt is already 1.
            Run("SelectManager PressBackButton", "TitleManager PressStart");
            Assert.False(Shown("ReviewPanel"));
        }
    }
}
