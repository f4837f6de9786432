// The host's part of the scenes: builds Splash_Scene, Home_Scene and Game_Scene as ../shared/scenes.md
// lists them (objects, components, inspector values, button wiring), as Unity would load them.
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Register hands each public builder to UnityHost under its scene's name. The private helpers at
/// the end create the objects, labels, panels and buttons that the builders share.
/// </summary>
public static class Scenes
{
    public const string SPLASH_SCENE = "Splash_Scene";

    // Registers the three scenes and the assets that the scripts load.
    public static void Register()
    {
        // Only the splash scene's name is kept here; the other two come from Constants.
        UnityHost.RegisterScene(SPLASH_SCENE, Splash);
        UnityHost.RegisterScene(Constants.HOME_SCENE, Home);
        UnityHost.RegisterScene(Constants.GAME_SCENE, Game);
        // Builds one icon per episode, 1 through EPISODE_NUMBER, under ICON_EPISODE plus its
        // number; with three episodes that gives ICON_EPISODE + "1", "2" and "3". Register takes
        // each icon out of UnityHost.objects, so the icon never shows on screen and can't be
        // tapped.
        for (int n = 1; n <= Constants.EPISODE_NUMBER; n++)
        {
            GameObject icon = new GameObject("episode_" + n);
            icon.AddComponent<SpriteRenderer>().sprite = new Sprite("episode_" + n);
            Resources.Register(Constants.ICON_EPISODE + n, icon);
        }
    }

    /// <summary>
    /// Builds the managers first, then the splash screen itself with its hidden loading indicator,
    /// start button and permissions panel.
    /// </summary>
    public static void Splash()
    {
        GameObject ads = Obj("AdvertisementManager");
        AdvertisementManager advertisement = ads.AddComponent<AdvertisementManager>();
        // Every ad unit id is non-empty. The ads stub fills an ad on LoadAd only when its id is
        // not empty, so these ads load.
        advertisement.AdMobAppID = "app-id";
        advertisement.AdMobBannerID = "banner-id";
        advertisement.AdMobInterstitialID_1 = "interstitial-1";
        advertisement.AdMobInterstitialID_2 = "interstitial-2";
        advertisement.AdMobInterstitialID_3 = "interstitial-3";
        advertisement.AdMobRewardedVideoID_1 = "rewarded-1";
        advertisement.imageFade = Obj("Fade", ads).AddComponent<Image>();
        advertisement.textLoading = Obj("LoadingText", ads).AddComponent<Text>();
        advertisement.textLoading.text = "Loading...";

        GameObject sound = Obj("SoundManager");
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        sound.AddComponent<AudioSource>();
        // SoundManager, AudioSource, LocalNotification and Constants all sit on one object, so a
        // GetComponent call on any of them finds the others.
        LocalNotification notification = sound.AddComponent<LocalNotification>();
        notification.gameName = "Story";
        notification.descriptionText = "A new episode is waiting";
        sound.AddComponent<Constants>();
        // Each public SoundManager field of type AudioClip or Sprite gets a blank asset named
        // after the field, so a sound that plays prints the field's name. Fields of other types
        // are left as they are.
        foreach (FieldInfo field in typeof(SoundManager).GetFields())
        {
            if (field.FieldType == typeof(AudioClip)) field.SetValue(soundManager, new AudioClip(field.Name));
            if (field.FieldType == typeof(Sprite)) field.SetValue(soundManager, new Sprite(field.Name));
        }

        SplashScene splash = Obj("SplashScene").AddComponent<SplashScene>();
        splash.overlay = Obj("Overlay").AddComponent<Image>();
        splash.imageFade = Obj("ImageFade").AddComponent<Image>();
        // Hidden scales these to zero but keeps them active. Program.Visible treats them as off
        // screen until something sets their localScale again.
        splash.loading = Hidden(Obj("Loading"));
        // StartButton sits at the scene root, not under Loading, so only its own scale decides
        // whether it shows.
        splash.startButton = Hidden(Button("StartButton", null, splash.OnStartButtonClicked).gameObject);
        splash.panelPermissions = Hidden(Obj("PermissionsPanel"));
        // OK is a child of the permissions panel, so the panel's zero scale hides it as well.
        Button("OK", splash.panelPermissions, splash.OnButton_OK);
    }

    public static void Home()
    {
        GameObject manager = Obj("Manager");
        // The tag lets FindGameObjectWithTag("Manager") find this object, but only while the
        // object is active in the hierarchy.
        manager.tag = "Manager";
        manager.AddComponent<XMLManager>();
        manager.AddComponent<LocalizationManager>();
        UIManager ui = manager.AddComponent<UIManager>();
        RateMe rate = manager.AddComponent<RateMe>();
        rate.Store = RateMe.SelectStore.Google_Play;
        rate.privacyPolicy = "https://example.com/privacy";
        rate.licenceLink = "https://example.com/licence";
        manager.AddComponent<AudioSource>();

        // Panel makes an inactive root object with a Text label. None of the panels below, nor any
        // button in them, is visible or tappable until it is set active.
        ui.choose_Lang_Panel = Panel("ChooseLanguagePanel", "Choose your language");
        // An onClick listener takes no arguments, so each language button passes its constant to
        // ChooseLanguage through a lambda.
        Button("English", ui.choose_Lang_Panel, () => ui.ChooseLanguage(Constants.LANGUAGE_EN));
        Button("Serbian", ui.choose_Lang_Panel, () => ui.ChooseLanguage(Constants.LANGUAGE_SR));

        ui.set_Name_Panel = Panel("SetNamePanel", "Enter your name");
        // Program's type command fills this field and invokes onEndEdit, which calls SubmitName
        // with the typed text.
        ui.name_Changer = Obj("NameInput", ui.set_Name_Panel).AddComponent<InputField>();
        ui.name_Changer.onEndEdit.AddListener(ui.SubmitName);
        ui.submit_New_Name = Button("Submit", ui.set_Name_Panel, ui.ConfirmNameChange);
        Obj("SubmitLabel", ui.submit_New_Name.gameObject).AddComponent<TextMeshProUGUI>().text = "OK";

        ui.home_Panel = Panel("HomePanel", "Home");
        Button("Episodes", ui.home_Panel, () => ui.On_ChooseEpisodeButton(true));
        Button("Menu", ui.home_Panel, ui.On_MenuButton);
        Button("Info", ui.home_Panel, () => ui.On_InfoButton(true));

        // MenuPanel is active from the start, unlike the panels. Its Animator hides it instead:
        // Program.Visible shows the menu, or anything inside it, only while the last trigger is
        // "MenuOn".
        GameObject menu = Label(Obj("MenuPanel"), "Menu");
        ui.menu_Animator = menu.AddComponent<Animator>();
        ui.player_Name = Obj("PlayerName", menu).AddComponent<TextMeshProUGUI>();
        Toggle("Sound", menu, ui.OnSoundButtonClicked);
        Toggle("Music", menu, ui.OnMusicButtonClicked);
        Button("SetName", menu, ui.On_SetNameButton);
        Button("HowToPlay", menu, () => ui.On_HowToPlayButton(true));
        Button("Licences", menu, () => ui.On_LicencesButton(true));
        Button("Rate", menu, rate.OnButton_Rate);
        Button("MoreApps", menu, rate.OnButton_MoreApps);
        Button("Share", menu, rate.OnButton_Share);
        Button("PrivacyPolicy", menu, rate.PrivacyPolicy);
        Button("Licence", menu, rate.CustomLinkLicence);
        Button("Exit", menu, () => ui.OnExitButtonClicked(true));

        ui.info_Panel = Panel("InfoPanel", "About the game");
        Button("CloseInfo", ui.info_Panel, () => ui.On_InfoButton(false));
        ui.how_To_Play_Panel = Panel("HowToPlayPanel", "How to play");
        Button("CloseHowToPlay", ui.how_To_Play_Panel, () => ui.On_HowToPlayButton(false));
        ui.licences_Panel = Panel("LicencesPanel", "Licences");
        Button("CloseLicences", ui.licences_Panel, () => ui.On_LicencesButton(false));
        ui.exit_Panel = Panel("ExitPanel", "Exit the game?");
        Button("ExitYes", ui.exit_Panel, ui.ExitGame);
        Button("ExitNo", ui.exit_Panel, () => ui.OnExitButtonClicked(false));

        ui.choose_Episode_Panel = Panel("ChooseEpisodePanel", "Episodes");
        Button("Back", ui.choose_Episode_Panel, () => ui.On_ChooseEpisodeButton(false));
        ui.episode_Holder = Obj("EpisodeHolder", ui.choose_Episode_Panel);
        ui.episode_Holder.AddComponent<HorizontalLayoutGroup>().spacing = 20;
        // Both arrays are indexed by episode number minus one, so episode 1 is slot 0.
        ui.episode_Locks = new GameObject[Constants.EPISODE_NUMBER];
        ui.locked_EpInfo = new GameObject[Constants.EPISODE_NUMBER];
        for (int n = 1; n <= Constants.EPISODE_NUMBER; n++)
        {
            // The copy gives each lambda its own number. A for loop's variable is a single
            // variable shared by all iterations, so capturing n directly would make every button
            // pass EPISODE_NUMBER + 1 once the loop had ended.
            int id = n;
            // The cast on the next line holds because every GameObject here gets a RectTransform
            // as its transform.
            Button episode = Button("Episode" + n, ui.episode_Holder, () => ui.SelectEpisode(id));
            ((RectTransform)episode.transform).sizeDelta = new Vector2(300, 400);
            // Each lock is a button inside its episode button. Tapping Lock2 calls
            // On_LockedEpisodeButton(2), while Episode2 itself calls SelectEpisode(2).
            ui.episode_Locks[n - 1] = Button("Lock" + n, episode.gameObject, () => ui.On_LockedEpisodeButton(id)).gameObject;
            // The locked-episode notes start inactive and sit directly in the panel, not in the
            // holder.
            ui.locked_EpInfo[n - 1] = Label(Obj("LockedInfo" + n, ui.choose_Episode_Panel, false), "Episode " + n + " is locked");
        }

        ui.ads_Panel = Panel("AdsPanel", "Ads");
        ui.ads_Panel.AddComponent<Button>();
        ui.watch_Video_Text = Label(Obj("WatchVideoText", ui.ads_Panel), "Watch a video to wait an hour less?");
        ui.no_Ads_Text = Label(Obj("NoAdsText", ui.ads_Panel), "No ads at the moment");
        ui.button_Ads_Yes = Button("AdsYes", ui.ads_Panel, ui.ConfirmWatchVideo).gameObject;
        ui.button_Ads_No = Button("AdsNo", ui.ads_Panel, () => ui.NoAdsAtTheMoment(false)).gameObject;

        ui.unlock_Episode_Panel = Panel("UnlockEpisodePanel", "Unlock the next episode");
        GameObject icon = Obj("UnlockIcon", ui.unlock_Episode_Panel);
        icon.AddComponent<Image>();
        icon.AddComponent<Button>();
        // The timer is a TextMeshProUGUI, so Program prints it whenever it has text and the panel
        // is shown.
        ui.unlock_Timer = Obj("UnlockTimer", ui.unlock_Episode_Panel).AddComponent<TextMeshProUGUI>();
        ui.watch_Ad = Obj("WatchAd", ui.unlock_Episode_Panel);
        ui.watch_Ad.AddComponent<Button>();
        // On this panel, Home makes the same call as the episode panel's Back button.
        Button("Home", ui.unlock_Episode_Panel, () => ui.On_ChooseEpisodeButton(false));
    }

    // No script of ours belongs to it: only the objects kept with DontDestroyOnLoad are in it.
    public static void Game() { }

    /// <summary>
    /// A null parent makes a scene root. Passing active false leaves the object and all its
    /// children hidden.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static GameObject Hidden(GameObject go)
    {
        go.transform.localScale = Vector3.zero;
        return go;
    }

    static GameObject Label(GameObject go, string text)
    {
        go.AddComponent<Text>().text = text;
        return go;
    }

    /// <summary>
    /// A panel is an inactive root object labelled with its title.
    /// </summary>
    static GameObject Panel(string name, string text) => Label(Obj(name, null, false), text);

    /// <summary>
    /// Gives the new object a Button with one onClick listener. The Button is returned, so callers
    /// can keep it or take its gameObject.
    /// </summary>
    static Button Button(string name, GameObject parent, UnityAction onClick)
    {
        Button button = Obj(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// The tag equals the name, so the toggles can be found by the tags "Sound" and "Music". The On
    /// and Off children sit inside the button and are shown with it.
    /// </summary>
    static void Toggle(string name, GameObject menu, UnityAction onClick)
    {
        GameObject toggle = Button(name, menu, onClick).gameObject;
        toggle.tag = name;
        toggle.AddComponent<Image>();
        Obj(name + "On", toggle);
        Obj(name + "Off", toggle);
    }
}
