/*
 * Keeps one persistent audio manager across scenes and mirrors the saved sound and music flags in
 * DataStorage onto two AudioSources and onto the sound and music toggle buttons. Start keeps the
 * first instance and destroys later copies. UpdateAudio must run before PlaySound, PlayMusic or
 * the click handlers, because it is what finds and caches both sources. Each button click flips a
 * source, writes the new state back to DataStorage, then runs UpdateAudio and UpdateButtons again.
 * Losing focus saves data and schedules the repeating notification.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    [Header("One Shot")]
    public AudioClip ClickSound;
    public AudioClip Alarm;
    public AudioClip Telephone;

    [Header("Background")]
    public AudioClip HomeBg;
    /// <summary>
    /// PlayMusic(string) picks among these background clips by matching Constants names; a field
    /// left without a clip assigns no clip for its name.
    /// </summary>
    public AudioClip Backyard, Balcony, BalconySea, Beach, Birthday, Cafe, Car, Classroom, Graduation, Hallway, Hotel, HotelSea, House, Juliets, Masquerade, Park, Party, Picnic, Picnicnight, Pitch, Pizzeria, Quay, Room, School, Schoolstage, Stage, Street, Verona, WildBeach, Wolf;

    [Header("Button Sprites")]
    public Sprite sound_On;
    public Sprite sound_Off;
    public Sprite music_On;
    public Sprite music_Off;
    private GameObject soundButton;
    private GameObject musicButton;
    private AudioSource soundEnabler;
    private AudioSource musicEnabler;

    // Use this for initialization
    void Start()
    {
        // The first SoundManager becomes the instance and survives scene loads. A duplicate that
        // arrives with a later scene removes its whole GameObject at once.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    public void UpdateAudio()
    {
        // Music plays on this object's own AudioSource, and one-shot sounds play on the
        // AudioSource of the object tagged Manager; both are looked up again on every call.
        musicEnabler = GetComponent<AudioSource>();
        soundEnabler = GameObject.FindGameObjectWithTag("Manager").gameObject.GetComponent<AudioSource>();

        // PlaySound and PlayMusic check whether the component is enabled, so the setting is
        // applied by enabling or disabling it.
        if (DataStorage.instance.music_Settings)
        {
            musicEnabler.enabled = true;
        }
        else
        {
            musicEnabler.enabled = false;
        }

        if (DataStorage.instance.sound_Settings)
        {
            soundEnabler.enabled = true;
        }
        else
        {
            soundEnabler.enabled = false;
        }
    }

    public void UpdateButtons()
    {
        // Each toggle button is found by tag and needs at least two children: child 0 is shown
        // when the setting is on, child 1 when it is off.
        soundButton = GameObject.FindGameObjectWithTag("Sound").gameObject;
        musicButton = GameObject.FindGameObjectWithTag("Music").gameObject;

        if (DataStorage.instance.music_Settings)
        {
            musicButton.transform.GetChild(0).gameObject.SetActive(true);
            musicButton.transform.GetChild(1).gameObject.SetActive(false);
            // In the game scene only the children switch; in other scenes the button's own Image
            // sprite also swaps between the on and off sprites.
            if (SceneManager.GetActiveScene().name != Constants.GAME_SCENE)
                musicButton.GetComponent<Image>().sprite = music_On;
        }
        else
        {
            musicButton.transform.GetChild(0).gameObject.SetActive(false);
            musicButton.transform.GetChild(1).gameObject.SetActive(true);
            if (SceneManager.GetActiveScene().name != Constants.GAME_SCENE)
                musicButton.GetComponent<Image>().sprite = music_Off;
        }

        if (DataStorage.instance.sound_Settings)
        {
            soundButton.transform.GetChild(0).gameObject.SetActive(true);
            soundButton.transform.GetChild(1).gameObject.SetActive(false);
            if (SceneManager.GetActiveScene().name != Constants.GAME_SCENE)
                soundButton.GetComponent<Image>().sprite = sound_On;
        }
        else
        {
            soundButton.transform.GetChild(0).gameObject.SetActive(false);
            soundButton.transform.GetChild(1).gameObject.SetActive(true);
            if (SceneManager.GetActiveScene().name != Constants.GAME_SCENE)
                soundButton.GetComponent<Image>().sprite = sound_Off;
        }
    }

    public void OnSoundButtonClicked()
    {
        // The source's new enabled state is copied into DataStorage, and the UpdateAudio call that
        // follows reads it back, so the two stay in agreement.
        soundEnabler.enabled = !soundEnabler.enabled;

        if (soundEnabler.enabled)
        {
            DataStorage.instance.sound_Settings = true;
        }
        else
        {
            DataStorage.instance.sound_Settings = false;
        }

        UpdateAudio();
        UpdateButtons();
    }

    public void OnMusicButtonClicked()
    {
        // Follows the same flow as the sound toggle, applied to the music AudioSource on this
        // object.
        musicEnabler.enabled = !musicEnabler.enabled;

        if (musicEnabler.enabled)
        {
            DataStorage.instance.music_Settings = true;
        }
        else
        {
            DataStorage.instance.music_Settings = false;
        }

        UpdateAudio();
        UpdateButtons();
    }

    public void PlaySound(AudioClip newClip)
    {
        // Returns silently while sound is off, so callers need no check of their own.
        if (!soundEnabler.enabled)
            return;

        soundEnabler.PlayOneShot(newClip);
    }

    public void PlayMusic(AudioClip newClip)
    {
        if (!musicEnabler.enabled)
            return;

        // Replaces whatever clip is playing and starts the new one from its beginning.
        musicEnabler.clip = newClip;
        musicEnabler.Play();
    }

    public void PlayMusic(string clipName)
    {
        if (!musicEnabler.enabled)
            return;

        // A name that matches none of the constants leaves the previous clip assigned, so Play
        // restarts that clip from its beginning.
        if (clipName == Constants.BG_BACKYARD)
            musicEnabler.clip = Backyard;
        else if (clipName == Constants.BG_BALCONY)
            musicEnabler.clip = Balcony;
        else if (clipName == Constants.BG_BIRTHDAY)
            musicEnabler.clip = Birthday;
        else if (clipName == Constants.BG_CLASSROOM)
            musicEnabler.clip = Classroom;
        else if (clipName == Constants.BG_GRADUATION)
            musicEnabler.clip = Graduation;
        else if (clipName == Constants.BG_HOTEL)
            musicEnabler.clip = Hotel;
        else if (clipName == Constants.BG_HOUSE)
            musicEnabler.clip = House;
        else if (clipName == Constants.BG_JULIETS)
            musicEnabler.clip = Juliets;
        else if (clipName == Constants.BG_MASQUERADE)
            musicEnabler.clip = Masquerade;
        else if (clipName == Constants.BG_PARK)
            musicEnabler.clip = Park;
        else if (clipName == Constants.BG_PARTY)
            musicEnabler.clip = Party;
        else if (clipName == Constants.BG_PICNIC)
            musicEnabler.clip = Picnic;
        else if (clipName == Constants.BG_PICNICNIGHT)
            musicEnabler.clip = Picnicnight;
        else if (clipName == Constants.BG_PITCH)
            musicEnabler.clip = Pitch;
        else if (clipName == Constants.BG_QUAY)
            musicEnabler.clip = Quay;
        else if (clipName == Constants.BG_ROOM)
            musicEnabler.clip = Room;
        else if (clipName == Constants.BG_SCHOOL)
            musicEnabler.clip = School;
        else if (clipName == Constants.BG_SCHOOLSTAGE)
            musicEnabler.clip = Schoolstage;
        else if (clipName == Constants.BG_STAGE)
            musicEnabler.clip = Stage;
        else if (clipName == Constants.BG_STREET)
            musicEnabler.clip = Street;
        else if (clipName == Constants.BG_VERONA)
            musicEnabler.clip = Verona;
        else if (clipName == Constants.BG_WOLF)
            musicEnabler.clip = Wolf;
        else if (clipName == Constants.BG_BALCONY_SEA)
            musicEnabler.clip = BalconySea;
        else if (clipName == Constants.BG_BEACH)
            musicEnabler.clip = Beach;
        else if (clipName == Constants.BG_CAFE)
            musicEnabler.clip = Cafe;
        else if (clipName == Constants.BG_CAR)
            musicEnabler.clip = Car;
        else if (clipName == Constants.BG_HALLWAY)
            musicEnabler.clip = Hallway;
        else if (clipName == Constants.BG_HOTEL_SEA)
            musicEnabler.clip = HotelSea;
        else if (clipName == Constants.BG_PIZZERIA)
            musicEnabler.clip = Pizzeria;
        else if (clipName == Constants.BG_WILD_BEACH)
            musicEnabler.clip = WildBeach;

        musicEnabler.Play();
    }

    public void PauseMusic()
    {
        // Unlike the play methods, this does not check whether the source is enabled.
        musicEnabler.Pause();
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        // Data is saved before the notification call, so the save still happens if scheduling
        // throws. A thrown exception is only logged, for example when LocalNotification.instance
        // is still null.
        if (!hasFocus)
        {
            SaveLoadData.Save();
            try
            {
                LocalNotification.instance.SetNotificationWithRepeat();
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }
    }

}
