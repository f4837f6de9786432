/*
 * Covers the services around the game: SoundManager's music and sounds, saving and the repeating
 * notification on losing focus, AdvertisementManager's interstitials and banner, and RateMe's
 * store links. The ad, sound, browser and Android stubs print each action to the console, which
 * GameTest captures, so most checks search Printed for those lines.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest
{
    [Theory]
    [InlineData("cafe", "Cafe")]
    [InlineData("car", "Car")]
    [InlineData("wildbeach", "WildBeach")]
    public void PlayMusicPicksTheBackgroundsClip(string background, string clip)
    {
        // Each background name selects the clip whose name is asserted, and the music source
        // starts playing.
        Home(d => { });
        SoundManager.instance.PlayMusic(background);
        AudioSource music = SoundManager.instance.GetComponent<AudioSource>();
        Assert.Equal(clip, music.clip.name);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void WithMusicAndSoundOffNothingPlays()
    {
        // The chained assignment turns both music and sound off in the save.
        Home(d => d.music_Settings = d.sound_Settings = false);
        SoundManager.instance.PlayMusic("cafe");
        SoundManager.instance.PlaySound(SoundManager.instance.ClickSound);
        // No "[sound]" line means neither the music nor the click was played.
        Assert.DoesNotContain("[sound]", Printed);
    }

    [Fact]
    public void LosingFocusSavesTheGameAndSetsTheRepeatingNotification()
    {
        Home(d => { });
        Data.player_Name = "Ana";
        // Losing focus sends OnApplicationFocus(false) and OnApplicationPause(true) to every live
        // behaviour; reading the file back then proves the name was saved.
        UnityHost.Focus(false);
        Assert.Contains("AlarmReceiver.setNotificationWithThreeDayRepetition(\"Story\", \"A new episode is waiting\",", Printed);
        SaveLoadData.Load();
        Assert.Equal("Ana", Data.player_Name);
    }

    [Theory]
    [InlineData("ShowEntranceInterstitial", "interstitial-1", 1)]
    [InlineData("ShowFlashInterstitial", "interstitial-2", 0)]
    [InlineData("ShowEndEpisodeInterstitial", "interstitial-3", 0)]
    public void EachInterstitialShowsWhenLoadedThenTheOverlayFadesAndANewOneLoads(string show, string id, float alphaAfterClose)
    {
        // Launch stops in the splash scene after one frame, without going on to home.
        Launch();
        AdvertisementManager ads = AdvertisementManager.instance;
        // The show method is called by name through reflection so one theory covers all three
        // interstitials.
        typeof(AdvertisementManager).GetMethod(show).Invoke(ads, null);
        // Right after the call the entrance interstitial leaves the overlay opaque while the
        // others leave it clear; 0.3 seconds later all are at 0.
        Assert.Equal(alphaAfterClose, ads.imageFade.canvasRenderer.GetAlpha());
        UnityHost.Run(0.3f);
        Assert.Equal(0, ads.imageFade.canvasRenderer.GetAlpha());
        // A second call shows the same ad again, so a new one was loaded after the first; its line
        // must appear twice.
        typeof(AdvertisementManager).GetMethod(show).Invoke(ads, null);
        Assert.Equal(2, Printed.Split('\n').Count(line => line == "[ads] interstitial " + id + " shown"));
    }

    [Fact]
    public void AdsThatDidNotLoadShowNothingAndTheBannerShowsAndHides()
    {
        // Empty IDs keep all three interstitials and the banner from loading.
        Launch(ads => ads.AdMobInterstitialID_1 = ads.AdMobInterstitialID_2 = ads.AdMobInterstitialID_3 = ads.AdMobBannerID = "");
        UnityHost.Frame();
        AdvertisementManager ads = AdvertisementManager.instance;
        ads.ShowEntranceInterstitial();
        ads.ShowFlashInterstitial();
        ads.ShowEndEpisodeInterstitial();
        ads.ShowExitInterstitial();
        Assert.DoesNotContain("interstitial", Printed);
        // With nothing shown, the overlay stays transparent.
        Assert.Equal(0, ads.imageFade.canvasRenderer.GetAlpha());
        Assert.Contains("Admob Banner failed to load", Printed);
        // After its failed load, the banner still prints its shown and hidden lines.
        ads.ShowAdMobBanner();
        Assert.EndsWith("[ads] banner shown", Printed.TrimEnd());
        ads.HideAdMobBanner();
        Assert.EndsWith("[ads] banner hidden", Printed.TrimEnd());
    }

    [Theory]
    [InlineData(RateMe.SelectStore.Google_Play, "https://play.google.com/store/apps/details?id=com.DefaultCompany.Story", "https://play.google.com/store/apps/developer?id=DefaultCompany")]
    [InlineData(RateMe.SelectStore.Amazon_Store, "http://www.amazon.com/gp/mas/dl/android?p=com.DefaultCompany.Story", "http://www.amazon.com/gp/mas/dl/android?p=com.DefaultCompany.Story&showAll=1")]
    public void RateMoreAppsShareAndTheLinksOpenTheirAddresses(RateMe.SelectStore store, string page, string moreApps)
    {
        Home(d => { });
        // Store chooses which addresses Rate and More Apps open; Share puts the store page into an
        // Android intent as its text.
        RateMe.instance.Store = store;
        // All five buttons are tapped first, then each expected line is looked for among the
        // printed ones.
        foreach (string button in new[] { "Rate", "MoreApps", "Share", "PrivacyPolicy", "Licence" }) Tap(button);
        string[] lines = Printed.Split('\n');
        Assert.Contains("[browser] opens " + page, lines);
        Assert.Contains("[browser] opens " + moreApps, lines);
        Assert.Contains("[android] android.content.Intent.putExtra(\"android.intent.extra.TEXT\", \"" + page + "\")", lines);
        Assert.Contains("[android] com.unity3d.player.UnityPlayerActivity.startActivity(android.content.Intent)", lines);
        Assert.Contains("[browser] opens https://example.com/privacy", lines);
        Assert.Contains("[browser] opens https://example.com/licence", lines);
    }
}
