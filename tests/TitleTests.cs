/*
 * Checks the title scene. It covers the isDouiBoolInt panel that must be passed once before the
 * select scene opens, and the two exclusive document views in that panel. It covers the shop's
 * restore button by platform, unpaid, approved and restored purchases, and a reset that clears
 * progress. It also checks sharing a screenshot with delayed sending. Saved flags are checked
 * across Restart to prove they were stored.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Play;

public class TitleTests
{
    static TitleManager Title => Object.FindObjectOfType<TitleManager>();

    [Fact]
    public void StartAsksForConsentOnceAndRemembersIt()
    {
        Begin();
        // Without isDouiBoolInt, start opens DouiPanel instead of changing scene, and no click
        // sound plays.
        Assert.DoesNotContain("sound click", Run("TitleManager PressStart"));
        Assert.True(Shown("DouiPanel"));
        Assert.Equal("Title", Engine.scene);

        // Accepting sets isDouiBoolInt to 1, so after the restart start goes straight to Select.
        Assert.Contains("sound click", Run("TitleManager DouiPressStart"));
        Assert.Equal("Select", Engine.scene);
        Assert.Equal(1, Save.isDouiBoolInt);

        Restart();
        Assert.Contains("sound click", Run("TitleManager PressStart"));
        Assert.Equal("Select", Engine.scene);
    }

    [Fact]
    public void TermsAndPrivacyViewsShowOneAtATime()
    {
        Begin();
        Run("TitleManager PuraporiButton", "DouiPanel OpenPurapori");
        Assert.True(Shown("DouiPanel") && Shown("Purapori"));
        // Kiyaku and Purapori are exclusive: opening one hides the other.
        Run("DouiPanel OpenKiyaku");
        Assert.True(Shown("Kiyaku"));
        Assert.False(Shown("Purapori"));
        Run("DouiPanel OpenPurapori");
        Assert.False(Shown("Kiyaku"));
        Run("DouiPanel CloseChild");
        Assert.False(Shown("Kiyaku") || Shown("Purapori"));
        Run("DouiPanel OpenKiyaku", "DouiPanel SelfClose");
        Assert.False(Shown("DouiPanel"));
        // activeSelf reads the child's own flag, so the last opened view stays active even though
        // its closed parent is not shown.
        Assert.True(Title.douiPanel.kiyakuPanel.activeSelf);
        Assert.False(Title.douiPanel.puraporiPanel.activeSelf);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android, 0, false)]
    [InlineData(RuntimePlatform.IPhonePlayer, 0, true)]
    [InlineData(RuntimePlatform.IPhonePlayer, 1, false)]
    public void ShopShowsRestoreOnlyOnIPhoneUntilRestored(RuntimePlatform platform, int restored, bool restoreShown)
    {
        Begin(platform, s => s.restoreBoolInt = restored);
        Run("TitleManager OpenShopPanel");
        Assert.True(Shown("ShopPanel"));
        // The button appears only on IPhonePlayer while restoreBoolInt is 0.
        Assert.Equal(restoreShown, Shown("RestoreButton"));
        Run("TitleManager CloseShopPanel");
        Assert.False(Shown("ShopPanel"));
    }

    [Fact]
    public void UnpaidPurchaseChangesNothingAndMayBeTriedAgain()
    {
        Begin();
        var output = Run("NewKakinManager PressNonKakin 0", "NewKakinManager PressNonKakin 0", "wait 1");
        // Two pieces mean one buying line, so the second press while the first is pending is
        // ignored.
        Assert.Equal(2, output.Split("store: buying").Length);
        Assert.Contains("store: not paid", output);
        Assert.Equal(0, Save.isKakinBoolInt);
        // Once the failure has come back, a new press starts buying again.
        Assert.Contains("store: buying noads", Run("NewKakinManager PressNonKakin 0"));
    }

    [Fact]
    public void ApprovedPurchaseRemovesAds()
    {
        Begin();
        // Approval is turned on after Begin, because Begin always switches it off.
        UnityEngine.Purchasing.UnityPurchasing.approve = true;
        var output = Run("NewKakinManager PressNonKakin 0", "wait 1");
        Assert.Contains("sound clear", output);
        // An approved purchase plays the clear sound and hides the banner, and isKakinBoolInt 1
        // survives a restart.
        Assert.Contains("ads: banner hidden", output);
        Restart();
        Assert.Equal(1, Save.isKakinBoolInt);
    }

    [Fact]
    public void RestoreIsSavedAndHidesTheButton()
    {
        Begin(RuntimePlatform.IPhonePlayer);
        Run("TitleManager OpenShopPanel");
        // Restoring with nothing to restore still sets restoreBoolInt to 1 and hides the button.
        Assert.Contains("store: nothing to restore", Run("NewKakinManager RestoreButtonClick"));
        Assert.False(Shown("RestoreButton"));
        Restart(RuntimePlatform.IPhonePlayer);
        Assert.Equal(1, Save.restoreBoolInt);
    }

    [Fact]
    public void ResetForgetsProgressAndConsent()
    {
        Begin(saved: s => { s.isDouiBoolInt = 1; s.clearStageNumber = 4; });
        // The reset clears both clearStageNumber and isDouiBoolInt, so start opens DouiPanel
        // again.
        Run("TitleManager ResetButton");
        Restart();
        Assert.Equal(0, Save.clearStageNumber);
        Run("TitleManager PressStart");
        Assert.True(Shown("DouiPanel"));
    }

    [Fact]
    public void ShareSendsTheScreenshotAFrameAndASecondLater()
    {
        Begin();
        var image = Path.Combine(Application.persistentDataPath, "image.png");
        // Clearing shared keeps a value sent in an earlier test from passing this one.
        SocialConnector.SocialConnector.shared = default;
        Run("SocialCI _share", "wait 0.9");
        Assert.True(File.Exists(image));
        // The image exists within 0.9 seconds, but nothing has been sent yet.
        Assert.Null(SocialConnector.SocialConnector.shared.text);
        Run("wait 0.2");
        // Without an argument the text sent is the private "text" field, read through reflection.
        var fixedText = typeof(SocialCI).GetField("text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Object.FindObjectOfType<SocialCI>());
        Assert.Equal((fixedText, "https://game-review.example/redirect.html", image), SocialConnector.SocialConnector.shared);
        // An argument replaces that text.
        Run("SocialCI _share hello", "wait 1.1");
        Assert.Equal("hello", SocialConnector.SocialConnector.shared.text);
    }
}
