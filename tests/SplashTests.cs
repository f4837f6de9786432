/*
 * Drives the splash flow on simulated Android and Unity hosts and checks it through printed
 * output, element scales and the active scene. One test follows a granted storage request per API
 * level through to the home scene; the other follows a denial through the settings shortcut to a
 * repeated request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SplashTests : GameTest
{
    [Theory]
    [InlineData(28, true)]
    [InlineData(22, false)]
    public void LaunchAsksForStorageFromApi23ThenLoadsAndStartShowsTheInterstitialAndHome(int apiLevel, bool asked)
    {
        // API 28 must print the permission dialog and API 22 must not, and Answer is expected to
        // return the same flag.
        AndroidDevice.apiLevel = apiLevel;
        Launch();
        Assert.Equal(asked, Printed.Contains("permission dialog asks for " + Constants.PERMISSION_WRITE_EXTERNAL_STORAGE));
        Assert.Equal(asked, AndroidPermissionsManager.Answer(true));
        // The start button must still be hidden at 6.5 seconds and fully shown by 7.5, so it
        // appears within that second.
        UnityHost.Run(6.5f);
        Assert.Equal(Vector3.zero, Find("StartButton").transform.localScale);
        UnityHost.Run(1);
        Assert.Equal(Vector3.one, Find("StartButton").transform.localScale);
        Tap("StartButton");
        Assert.Contains("[ads] interstitial interstitial-1 shown", Printed);
        UnityHost.Frame();
        Assert.Equal(Constants.HOME_SCENE, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DeniedPermissionShowsThePanelWhoseOkOpensTheSettingsAndComingBackAsksAgain()
    {
        Launch();
        AndroidPermissionsManager.Answer(false);
        UnityHost.Run(8);
        Assert.Equal(Vector3.one, Find("PermissionsPanel").transform.localScale);
        Assert.Equal(Vector3.zero, Find("StartButton").transform.localScale);
        Tap("OK");
        UnityHost.Run(0.4f);
        Assert.Equal(Vector3.zero, Find("PermissionsPanel").transform.localScale);
        Assert.Contains("Intent.addCategory(\"android.intent.category.DEFAULT\")", Printed);
        Assert.Contains("UnityPlayerActivity.startActivity(android.content.Intent)", Printed);
        // Losing and then regaining focus stands for coming back from settings, which must raise
        // the request again.
        UnityHost.Focus(false);
        UnityHost.Focus(true);
        Assert.True(AndroidPermissionsManager.Answer(true));
    }
}
