using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    [Header("Panels")]
    public GameObject info_Panel;
    public GameObject how_To_Play_Panel;
    public GameObject licences_Panel;
    public GameObject exit_Panel;
    public GameObject choose_Lang_Panel;
    public GameObject set_Name_Panel;
    public GameObject home_Panel;
    public GameObject choose_Episode_Panel;

    [Header("Ads")]
    public GameObject ads_Panel;
    public GameObject watch_Video_Text;
    public GameObject no_Ads_Text;
    public GameObject button_Ads_Yes;
    public GameObject button_Ads_No;

    [Header("Name Change")]
    public InputField name_Changer;
    public Button submit_New_Name;
    public TextMeshProUGUI player_Name;

    [Header("Menu Animation")]
    public Animator menu_Animator;

    [Header("Choose Episode")]
    public GameObject episode_Holder;
    public GameObject[] episode_Locks;
    public GameObject[] locked_EpInfo;
    public GameObject unlock_Episode_Panel;
    public TextMeshProUGUI unlock_Timer;
    public GameObject watch_Ad;

    private bool can_Click = true;
    private bool menu_State;
    private float timer;
    private bool timer_Started;

    private void Start()
    {
        instance = this;

        SoundManager.instance.UpdateAudio();
        SoundManager.instance.PlayMusic(SoundManager.instance.HomeBg);

        if (DataStorage.instance.first_Run) // provjero da li je prva igra koja se igra, ako da, izaberi jezik
        {
            StartCoroutine(LocalizationManager.instance.LoadLocalizedText(Constants.LANGUAGE_EN));
            choose_Lang_Panel.SetActive(true); // --> izaberi jezik
        }
        else // u suprotnom, ucitaj sve sto je potrebno
        {
            AdvertisementManager.instance.ShowAdMobBanner();
            switch (DataStorage.instance.language)
            {
                case Language.English: // azurira jezik u igri
                    StartCoroutine(LocalizationManager.instance.LoadLocalizedText(Constants.LANGUAGE_EN));
                    break;
                case Language.Serbian:
                    StartCoroutine(LocalizationManager.instance.LoadLocalizedText(Constants.LANGUAGE_SR));
                    break;
            }

            if (DataStorage.instance.new_Episode_To_Unlock) // ukoliko je zavrsena jedna epizoda a da nije otkljucana sljedeca, 
            {                                              // Vraca nas na taj unlock ekran
                unlock_Episode_Panel.SetActive(true);
                UpdateUnlockPage();
                DataStorage.instance.new_Episode_To_Unlock = false;
            }
            else // u suprotnom obicna home stranica
            {
                home_Panel.SetActive(true);
            }
        }
    }

    private void Update() // timer, prikazuje se ukoliko je epizoda zakljucana
    {
        if (timer_Started && unlock_Episode_Panel.activeSelf)
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
                unlock_Timer.text = string.Format(Constants.HH_MM_SS, Mathf.FloorToInt(timer / 3600), Mathf.FloorToInt((timer % 3600) / 60), Mathf.FloorToInt(timer % 60));
            }
            else
            {
                timer_Started = false;
                timer = 0;
                Episodes episode = DataStorage.instance.episode_List.Find(ep => ep.episode_ID == DataStorage.instance.episode_To_Unlock); // epizoda ce se automatski otkljucati, kada timer dode do 0
                episode.episode_Locked = false;
                UpdateUnlockPage();
            }
        }
    }

    public void ChooseLanguage(string language) // birac jezika, metoda koja se poziva prilikom pokretanja igre
    {
        SoundManager.instance.PlaySound(SoundManager.instance.ClickSound);
        StartCoroutine(LocalizationManager.instance.LoadLocalizedText(language));

        // update selected laguage in data storage
        if (language == Constants.LANGUAGE_EN)
        {
            DataStorage.instance.language = Language.English;
        }
        else if (language == Constants.LANGUAGE_SR)
        {
            DataStorage.instance.language = Language.Serbian;
        }

        choose_Lang_Panel.SetActive(false); // nakon odabira jezika, zatvara se panel za odabir i otvara panel sa promjenu imena
        set_Name_Panel.SetActive(true);
        submit_New_Name.interactable = false;
        submit_New_Name.gameObject.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 0.5f);
    }

    public void ChangeLanguage(string language) // ovu metodu koristim da promjenim jezik u igri (iz editora)
    {
        SoundManager.instance.PlaySound(SoundManager.instance.ClickSound);
        StartCoroutine(LocalizationManager.instance.LoadLocalizedText(language));
    }

    public void On_ChooseEpisodeButton(bool state) // choose episode button
    {
        SoundManager.instance.PlaySound(SoundManager.instance.ClickSound);
        choose_Episode_Panel.SetActive(state);
        home_Panel.SetActive(!state);
        if (state)
        {
            AdvertisementManager.instance.ShowAdMobBanner();
            UpdateEpisodes(); // prilikom otvaranja panela za odabir odabira, azuriraj broj zakljucanih episoda
        }
        else  unlock_Episode_Panel.SetActive(state);// zatvara se unlock ekran
        
    }

    public void SelectEpisode(int episodeID) // izabir otkljucane epizode, ucitaj scenu i postavi odabranu epizodu u DataStorage klasu
    {
        SoundManager.instance.PlaySound(SoundManager.instance.ClickSound);
        DataStorage.instance.choosen_Episode = episodeID;
        AdvertisementManager.instance.HideAdMobBanner();
        SceneManager.LoadScene(Constants.GAME_SCENE);
    }

    public void On_LockedEpisodeButton(int episodeID) // klik na zakljucanu epizodu, na prazan panel
    {
        StartCoroutine(ActivateLockedEpisodeInfo(locked_EpInfo[episodeID - 1]));
    }

    public void UnlockEpisode(int episodeID) // otkljucava epizodu
    {
        Episodes episode = DataStorage.instance.episode_List.Find(ep => ep.episode_ID == episodeID);
        episode.countdown_Timer = DateTime.Now.AddMinutes(Constants.episode_Timer[episodeID - 1]);
        episode.coutdown_Started = true;

        try
        {
            LocalNotification.instance.SetNotification(1, Application.productName, "New Episode Unlocked!", Constants.episode_Timer[episodeID - 1]);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        UpdateUnlockPage();
    }


    public void On_InfoButton(bool state) // info button
    {
        SoundManager.instance.PlaySound(SoundManager.instance.ClickSound);
        info_Panel.SetActive(state);
    }

    public void On_HowToPlayButton(bool state) // how to play button
    {
        SoundManager.instance.PlaySound(SoundManager.instance.ClickSound);
        how_To_Play_Panel.SetActive(state);
    }

    public void On_LicencesButton(bool state) // licences button
    {
        SoundManager.instance.PlaySound(SoundManager.instance.ClickSound);
        licences_Panel.SetActive(state);
    }

    public void On_SetNameButton() // poziva se panel za unos imena, prilikom prvog pokretanja igre, i u igri
    {
        SoundManager.instance.PlaySound(SoundManager.instance.ClickSound);
        set_Name_Panel.SetActive(true);
        submit_New_Name.interactable = false;
        submit_New_Name.gameObject.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 0.5f);
    }

    public void On_MenuButton() // meni button
    {
        SoundManager.instance.PlaySound(SoundManager.instance.ClickSound);
        if (can_Click)
        {
            can_Click = false;
            if (!menu_State) // otvara se menu panel
            {
                AdvertisementManager.instance.HideAdMobBanner();
                player_Name.text = DataStorage.instance.player_Name;
                menu_Animator.SetTrigger("MenuOn");
                SoundManager.instance.UpdateButtons(); // prilikom otvaranja menu ekrana, azuriram izgled zvuka i muz. dugmeta
            }
            else // zatvaranje menu panela
            {
                menu_Animator.SetTrigger("MenuOff");
                AdvertisementManager.instance.ShowAdMobBanner();
            }
            menu_State = !menu_State;
            Invoke("SetCanClick", 1.2f);
        }
    }

    public void OnSoundButtonClicked() // sound button
    {
        SoundManager.instance.PlaySound(SoundManager.instance.ClickSound);
        SoundManager.instance.OnSoundButtonClicked();
    }

    public void OnMusicButtonClicked() // music button
    {
        SoundManager.instance.PlaySound(SoundManager.instance.ClickSound);
        SoundManager.instance.OnMusicButtonClicked();
    }

    public void OnExitButtonClicked(bool state) // exit button
    {
        SoundManager.instance.PlaySound(SoundManager.instance.ClickSound);
        exit_Panel.SetActive(state);
    }

    public void ExitGame() // exit button
    {
        SoundManager.instance.PlaySound(SoundManager.instance.ClickSound);
        Application.Quit();
    }

    public void ChangeName(string name)
    {
        player_Name.text = name;
    }

    public void SubmitName(string name) // potvrda potvrde imena
    {
        player_Name.text = name;
        DataStorage.instance.player_Name = name;
        submit_New_Name.interactable = true;
        submit_New_Name.gameObject.transform.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 1f);
    }

    public void ConfirmNameChange() // ukoliko je prvo pokretanje, prelazi na home screen, takodje cuva igru, ukoliko se panel poziva u igri, 
    {                               // samo se panel zatvara
        if (DataStorage.instance.first_Run)
        {
            home_Panel.SetActive(true);
            set_Name_Panel.SetActive(false);
            DataStorage.instance.first_Run = false;
            SaveLoadData.Save();
            AdvertisementManager.instance.ShowAdMobBanner();
        }
        else
        {
            set_Name_Panel.SetActive(false);
        }

    }

    private void SetCanClick() // spriecava se spam klikova na meni button
    {
        can_Click = true;
    }

    public void ScaleShakeScreen(GameObject go) // animacija na zakljucanu epizodu, drmanje
    {
        iTween.ShakeScale(go, new Vector3(0.2f, 0.2f, 0), 0.2f);
    }


    private IEnumerator ActivateLockedEpisodeInfo(GameObject go) // prikazivanje zakljucane epizode
    {
        go.SetActive(true);
        ScaleShakeScreen(go);
        yield return new WaitForSeconds(2f);
        go.SetActive(false);
    }


    private void UpdateEpisodes() // metoda azuriranja epizoda na home screenu, prikaz zakljucane epizode
    {
        int unlockedCount = 0;
        for (int i = 0; i < episode_Holder.transform.childCount; i++) // prikazuje lokote i spriecava da se klikne/otvori epizoda, 
        {                                                             // ukoliko je za nju vezan lokot
            Episodes episode = DataStorage.instance.episode_List.Find(ep => ep.episode_ID == i + 1);
            episode_Locks[i].SetActive(episode.episode_Locked);
            if (!episode.episode_Locked)
            {
                unlockedCount++;
            }
            episode_Holder.transform.GetChild(i).gameObject.GetComponent<Button>().interactable = !episode.episode_Locked;
        }

        // pomjera se holder tako da se vidi posljednja otkljucana epizoda
        float parentWidth = episode_Holder.transform.GetChild(0).gameObject.GetComponent<RectTransform>().sizeDelta.x;
        episode_Holder.GetComponent<RectTransform>().localPosition = new Vector3(-(parentWidth * (unlockedCount - 1) + (unlockedCount - 1) * episode_Holder.GetComponent<HorizontalLayoutGroup>().spacing), 0, 0);
    }

    private void UpdateUnlockPage() // azuiriranje stranice za otkljucavanje epizoda
    {
        Episodes episode = DataStorage.instance.episode_List.Find(ep => ep.episode_ID == DataStorage.instance.episode_To_Unlock);
        GameObject icon = Instantiate(Resources.Load(Constants.ICON_EPISODE + episode.episode_ID)) as GameObject;
        unlock_Episode_Panel.transform.GetChild(0).gameObject.GetComponent<Image>().sprite = icon.GetComponent<SpriteRenderer>().sprite;
        Destroy(icon.gameObject);
        int tempID = episode.episode_ID;
        unlock_Episode_Panel.transform.GetChild(0).gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        watch_Ad.SetActive(true);
        watch_Ad.GetComponent<Button>().onClick.RemoveAllListeners();
        watch_Ad.GetComponent<Button>().onClick.AddListener(() => { OnWatchAdClicked(); });

        if (episode.episode_Locked) // epizoda je zakljucana
        {
            unlock_Episode_Panel.transform.GetChild(0).gameObject.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 1f);
            if (!episode.coutdown_Started)
            {
                int value = Constants.episode_Timer[episode.episode_ID - 1];
                unlock_Timer.text = string.Format(Constants.HH_MM_SS, Mathf.RoundToInt(value / 60), Mathf.RoundToInt(value % 60), Mathf.RoundToInt(((value * 60) % 60)));
                episode.countdown_Timer = DateTime.Now.AddMinutes(Constants.episode_Timer[episode.episode_ID - 1]);
                unlock_Episode_Panel.transform.GetChild(0).gameObject.GetComponent<Button>().onClick.AddListener(() => UnlockEpisode(tempID));
            }
            else // u suprotnom nastavljam timer i odbrojavanje
            {
                TimeSpan t = episode.countdown_Timer.Subtract(DateTime.Now);
                timer = (t.Hours * 3600) + (t.Minutes * 60) + t.Seconds;
                timer_Started = true;
            }
        }
        else // epizoda je otkljucana
        {
            unlock_Episode_Panel.transform.GetChild(0).gameObject.GetComponent<Image>().color = Color.white;
            unlock_Timer.text = string.Empty;
            timer_Started = false;
            watch_Ad.SetActive(false);
            StartCoroutine(XMLManager.instance.ParseXmlForCurrentEpisode(episode)); // provjera verzije xml-a
            unlock_Episode_Panel.transform.GetChild(0).gameObject.GetComponent<Button>().onClick.AddListener(() => SelectEpisode(tempID));
        }
    }

    public void OnWatchAdClicked() // poziva se panel sa opcijama za gledanje videa i oglasa
    {
        SoundManager.instance.PlaySound(SoundManager.instance.ClickSound);
        ads_Panel.SetActive(true);
        ads_Panel.GetComponent<Button>().onClick.RemoveAllListeners();
        no_Ads_Text.SetActive(false);
        watch_Video_Text.SetActive(true);
        button_Ads_No.SetActive(true);
        button_Ads_Yes.SetActive(true);
    }

    public void ConfirmWatchVideo() // poziva reklamu
    {
        AdvertisementManager.instance.ShowUnlockEpisodeRewardedVideo();
    }

    public void RewardUnlock() // reward za watching video, u advertisement manager klasi se poziva uspjesno odgledan video
    {
        Episodes episode = DataStorage.instance.episode_List.Find(ep => ep.episode_ID == DataStorage.instance.episode_To_Unlock);
        ads_Panel.SetActive(false);
        if (timer > 3600)
        {
            timer -= 3600;
            TimeSpan time = new TimeSpan(1, 0, 0);
            episode.countdown_Timer = episode.countdown_Timer.Subtract(time);
            try
            {
                LocalNotification.instance.CancelNotifications(1);
                int delayInMinutes = (int)episode.countdown_Timer.Subtract(DateTime.Now).TotalMinutes;
                LocalNotification.instance.SetNotification(1, Application.productName, "New Episode Unlocked!", delayInMinutes);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        else // otkljuca se
        {
            episode.episode_Locked = false;
            episode.coutdown_Started = false;
            timer_Started = false;
            try
            {
                LocalNotification.instance.CancelNotifications(1);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }

        UpdateUnlockPage();
    }

    public void Parse(int id) // button u editoru
    {
        StartCoroutine(XMLManager.instance.ParseXMLFile(id, DataStorage.instance.episode_List[id - 1]));
    }

    public void NoAdsAtTheMoment(bool state) // ukoliko se displeju reklama, a nista nije spremno
    {
        ads_Panel.SetActive(state);
        if (state)
        {
            no_Ads_Text.SetActive(true);
            ads_Panel.GetComponent<Button>().onClick.RemoveAllListeners();
            ads_Panel.GetComponent<Button>().onClick.AddListener(() => NoAdsAtTheMoment(false));
            watch_Video_Text.SetActive(false);
            button_Ads_No.SetActive(false);
            button_Ads_Yes.SetActive(false);
        }
    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            if (unlock_Episode_Panel.activeSelf) UpdateUnlockPage(); // provjera da nista nije prestalo ukoliko pauzira, zbog konsolidacije podataka
        }
    }
}
