/*
 * Drives the home scene as a player would: each test launches through GameTest.Home, taps buttons
 * by object name and checks panels, stored settings, console lines printed by the ad, Android and
 * sound stubs, and timings that UnityHost.Run advances in game time. The lambda passed to Home
 * writes an earlier run's save with first_Run false, so a test without it sees the first-run flow
 * and one with it goes past it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HomeTests : GameTest
{
    [Fact]
    public void FirstRunChoosesTheLanguageThenTheNameThenShowsHomeAndTheBanner()
    {
        // No save means a first run, which opens the language choice.
        Home();
        Assert.True(UI.choose_Lang_Panel.activeSelf);
        Tap("Serbian");
        Assert.Equal(Language.Serbian, Data.language);
        Assert.Equal("Izlaz", LocalizationManager.instance.localizedText["exit"]);
        Assert.True(UI.set_Name_Panel.activeSelf);
        // Submit stays disabled until a name has been entered.
        Assert.False(UI.submit_New_Name.interactable);
        UI.name_Changer.onEndEdit.Invoke("Ana");
        Assert.True(UI.submit_New_Name.interactable);
        // The banner waits until the name is submitted.
        Assert.DoesNotContain("banner shown", Printed);
        Tap("Submit");
        Assert.True(UI.home_Panel.activeSelf && !UI.set_Name_Panel.activeSelf);
        Assert.Contains("[ads] banner shown", Printed);
        // Reading the file back shows that Submit saved both the cleared first-run flag and the
        // name.
        SaveLoadData.Load();
        Assert.False(Data.first_Run);
        Assert.Equal("Ana", Data.player_Name);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LaterRunLoadsTheSavedLanguageAndOpensHomeOrTheWaitingUnlockPage(bool unlockWaiting)
    {
        // A waiting unlock opens the unlock page instead of home, and the flag is cleared once
        // used.
        Home(d => { d.language = Language.Serbian; d.new_Episode_To_Unlock = unlockWaiting; d.episode_To_Unlock = 2; });
        Assert.Equal("Izlaz", LocalizationManager.instance.localizedText["exit"]);
        Assert.False(UI.choose_Lang_Panel.activeSelf);
        Assert.Equal(!unlockWaiting, UI.home_Panel.activeSelf);
        Assert.Equal(unlockWaiting, UI.unlock_Episode_Panel.activeSelf);
        Assert.False(Data.new_Episode_To_Unlock);
    }

    [Fact]
    public void EpisodeListLocksAllButTheOpenOnesAndShowsALockedOnesInfoForTwoSeconds()
    {
        // An empty lambda still saves an earlier run, so home opens directly.
        Home(d => { });
        Tap("Episodes");
        // A fresh save keeps every episode but the first locked and its button disabled.
        for (int n = 1; n <= Constants.EPISODE_NUMBER; n++)
        {
            Assert.Equal(n > 1, UI.episode_Locks[n - 1].activeSelf);
            Assert.Equal(n == 1, Find("Episode" + n).GetComponent<Button>().interactable);
        }
        Assert.Equal(0, UI.episode_Holder.transform.localPosition.x);
        // With episodes 2 and 3 opened, the holder moves two steps left, one per opened episode
        // past the first: -(320 * 2) = -640.
        Data.episode_List[1].episode_Locked = Data.episode_List[2].episode_Locked = false;
        Tap("Episodes");
        Assert.Equal(-(300 + 20) * 2, UI.episode_Holder.transform.localPosition.x);
        // Lock4 shows the info of episode 4, at index 3, which hides again once two seconds of
        // game time have passed.
        Tap("Lock4");
        Assert.True(UI.locked_EpInfo[3].activeSelf);
        UnityHost.Run(2);
        Assert.False(UI.locked_EpInfo[3].activeSelf);
    }

    [Fact]
    public void SelectEpisodeStoresItHidesTheBannerAndLoadsGameSceneWhichFadesTheOverlayOut()
    {
        // The chosen episode stored as 3 is overwritten by the tap.
        Home(d => d.choosen_Episode = 3);
        // The overlay is made opaque first so its fade-out can be seen after the scene load.
        AdvertisementManager.instance.imageFade.canvasRenderer.SetAlpha(1);
        Tap("Episode1");
        Assert.Equal(1, Data.choosen_Episode);
        Assert.EndsWith("[ads] banner hidden", Printed.TrimEnd());
        // The scene change happens on the next frame, when the host activates the queued load.
        UnityHost.Frame();
        Assert.Equal(Constants.GAME_SCENE, SceneManager.GetActiveScene().name);
        Assert.Equal(0, AdvertisementManager.instance.imageFade.canvasRenderer.GetAlpha());
    }

    [Fact]
    public void UnlockPageCountsDownFromTheIconThenUnlocksAndTheIconSelectsTheEpisode()
    {
        // Episode 2 waits ten minutes, shown as 00:10:00 before the icon is tapped.
        Home(d => { d.new_Episode_To_Unlock = true; d.episode_To_Unlock = 2; });
        Episodes episode = Data.episode_List[1];
        Assert.Equal("00:10:00", UI.unlock_Timer.text);
        Tap("UnlockIcon");
        Assert.True(episode.coutdown_Started);
        Assert.Contains("AlarmReceiver.setNotification(1, \"Story\", \"New Episode Unlocked!\", 10,", Printed);
        // Halfway through the ten minutes the display shows four or five minutes left and the
        // episode is still locked.
        UnityHost.Run(300);
        Assert.Matches("^00:0[45]:", UI.unlock_Timer.text);
        Assert.True(episode.episode_Locked);
        // 301 more seconds pass the ten-minute mark with a second to spare.
        UnityHost.Run(301);
        Assert.False(episode.episode_Locked);
        Assert.Equal("", UI.unlock_Timer.text);
        // Once the episode is unlocked, the icon selects it.
        Tap("UnlockIcon");
        Assert.Equal(2, Data.choosen_Episode);
    }

    [Fact]
    public void RewardedVideoTakesAnHourOffALongWaitThenUnlocksWhenLessIsLeft()
    {
        // Episode 5 has a longer wait; each watched video moves its end one hour earlier.
        Home(d => { d.new_Episode_To_Unlock = true; d.episode_To_Unlock = 5; });
        Episodes episode = Data.episode_List[4];
        Tap("UnlockIcon");
        DateTime end = episode.countdown_Timer;
        Tap("WatchAd");
        Assert.True(UI.ads_Panel.activeSelf && UI.watch_Video_Text.activeSelf && !UI.no_Ads_Text.activeSelf);
        Tap("AdsYes");
        // The reward is applied on the next frame, along with cancelling the old alarm and setting
        // a new one.
        UnityHost.Frame();
        Assert.Equal(end.AddHours(-1), episode.countdown_Timer);
        Assert.False(UI.ads_Panel.activeSelf);
        Assert.Contains("AlarmReceiver.CancelNotification(1,", Printed);
        Assert.Contains("\"New Episode Unlocked!\", 59,", Printed);
        Assert.True(episode.episode_Locked);
        // With less than an hour left, a second video unlocks the episode at once.
        Tap("WatchAd");
        Tap("AdsYes");
        UnityHost.Frame();
        Assert.False(episode.episode_Locked);
    }

    [Fact]
    public void WithNoVideoLoadedTheAdsPanelSaysSoAndATapClosesIt()
    {
        // An empty rewarded-video ID leaves no video loaded, so the panel says so, hides its
        // buttons and prints no video line.
        Home(d => { d.new_Episode_To_Unlock = true; d.episode_To_Unlock = 2; }, ads => ads.AdMobRewardedVideoID_1 = "");
        Tap("WatchAd");
        Tap("AdsYes");
        Assert.True(UI.no_Ads_Text.activeSelf);
        Assert.False(UI.watch_Video_Text.activeSelf || UI.button_Ads_Yes.activeSelf || UI.button_Ads_No.activeSelf);
        Assert.DoesNotContain("rewarded video", Printed);
        // Tapping the panel itself closes it.
        Tap("AdsPanel");
        Assert.False(UI.ads_Panel.activeSelf);
    }

    [Fact]
    public void MenuOpensAndClosesAndIgnoresASecondTapWithinOnePointTwoSeconds()
    {
        // Opening the menu shows the stored player name and hides the banner.
        Home(d => d.player_Name = "Ana");
        Tap("Menu");
        Assert.Equal("MenuOn", UI.menu_Animator.lastTrigger);
        Assert.Equal("Ana", UI.player_Name.text);
        Assert.EndsWith("[ads] banner hidden", Printed.TrimEnd());
        // A second tap within 1.2 seconds is ignored, so the trigger is still MenuOn.
        Tap("Menu");
        Assert.Equal("MenuOn", UI.menu_Animator.lastTrigger);
        // After 1.2 seconds a tap closes the menu and brings the banner back.
        UnityHost.Run(1.2f);
        Tap("Menu");
        Assert.Equal("MenuOff", UI.menu_Animator.lastTrigger);
        Assert.EndsWith("[ads] banner shown", Printed.TrimEnd());
    }

    [Theory]
    [InlineData("Sound")]
    [InlineData("Music")]
    public void SoundAndMusicTogglesSwitchTheirSourceStoreTheSettingAndSwapTheIcons(string toggle)
    {
        Home(d => { });
        // The sound toggle switches the AudioSource on Manager, the music toggle the one on
        // SoundManager.
        AudioSource source = (toggle == "Sound" ? Find("Manager") : Find("SoundManager")).GetComponent<AudioSource>();
        Tap(toggle);
        Assert.False(source.enabled);
        Assert.False(toggle == "Sound" ? Data.sound_Settings : Data.music_Settings);
        // The icon sprite becomes sound_Off or music_Off, and the Off child object replaces the On
        // one.
        Assert.Equal(toggle.ToLower() + "_Off", Find(toggle).GetComponent<Image>().sprite.name);
        Assert.True(Find(toggle + "Off").activeSelf && !Find(toggle + "On").activeSelf);
        Tap(toggle);
        Assert.True(source.enabled);
        Assert.Equal(toggle.ToLower() + "_On", Find(toggle).GetComponent<Image>().sprite.name);
    }

    [Theory]
    [InlineData("Info", "InfoPanel", "CloseInfo")]
    [InlineData("HowToPlay", "HowToPlayPanel", "CloseHowToPlay")]
    [InlineData("Licences", "LicencesPanel", "CloseLicences")]
    [InlineData("Exit", "ExitPanel", "ExitNo")]
    public void PanelsOpenAndClose(string open, string panel, string close)
    {
        // Each case opens a panel with one button and closes it with another; for Exit, "No" is
        // the closing button.
        Home(d => { });
        Tap(open);
        Assert.True(Find(panel).activeSelf);
        Tap(close);
        Assert.False(Find(panel).activeSelf);
    }

    [Fact]
    public void ExitGameQuits()
    {
        Home(d => { });
        // Tap invokes the button's listeners directly, so the exit panel needs no opening first;
        // the host records the request in quitCalled.
        Tap("ExitYes");
        Assert.True(UnityHost.quitCalled);
    }

    [Fact]
    public void ChangeLanguageLoadsTheOtherLanguagesTexts()
    {
        Home(d => { });
        // Switching to Serbian and back reloads each language's texts in turn.
        UI.ChangeLanguage(Constants.LANGUAGE_SR);
        Assert.Equal("Izlaz", LocalizationManager.instance.localizedText["exit"]);
        UI.ChangeLanguage(Constants.LANGUAGE_EN);
        Assert.Equal("Exit", LocalizationManager.instance.localizedText["exit"]);
    }
}
