/*
 * Holds shared game settings as static fields: the episode count, localization file names,
 * animation, subpath and background identifiers, resource path pieces, scene names, a time format
 * and per-episode unlock waits. They can be read through the class without an instance, and
 * UIManager and XMLManager read them this way.
 */
using UnityEngine;

public class Constants : MonoBehaviour
{
    /// <summary>
    /// Stays null until Unity calls Start on a scene object carrying this component.
    /// </summary>
    public static Constants instance;


    /// <summary>
    /// XMLManager adds any missing episodes with IDs 1 through this value to the stored list.
    /// </summary>
    public static int EPISODE_NUMBER = 11;
    public static string LANGUAGE_EN = "localizedText_en.json";
    public static string LANGUAGE_SR = "localizedText_sr.json";
    public static string ANIMATION_NONE = string.Empty;
    public static string ANIMATION_CHOOSER = "chooser";
    public static string ANIMATION_SWITCH = "switch";
    public static string ANIMATION_RETURN = "return";
    public static string ANIMATION_CALLER = "caller";
    public static string ANIMATION_FLASH = "flash";
    public static string ANIMATION_CLOUD = "cloud";
    public static string ANIMATION_ALARM = "alarm";
    public static string ANIMATION_CHANGEBG = "changebg";
    public static string ANIMATION_END = "end";
    public static string ANIMATION_KISS = "kiss";
    public static string SUBPATH_NONE = "none";
    public static string SUBPATH_ALEX = "alex";
    public static string SUBPATH_MILAN = "milan";
    public static string SUBPATH_ENRIQUE = "enrique";
    public static string XML_VERSION = "version";
    public static string BG_BACKYARD = "backyard";
    public static string BG_BALCONY = "balcony";
    public static string BG_BALCONY_SEA = "balconysea";
    public static string BG_BEACH = "beach";
    public static string BG_BIRTHDAY = "birthday";
    public static string BG_CAR = "car";
    public static string BG_CAFE = "cafe";
    public static string BG_CLASSROOM = "classroom";
    public static string BG_GRADUATION = "graduation";
    public static string BG_HALLWAY = "hallway";
    public static string BG_HOTEL = "hotel";
    public static string BG_HOTEL_SEA = "hotelsea";
    public static string BG_HOUSE = "house";
    public static string BG_JULIETS = "juliets";
    public static string BG_MASQUERADE = "masquerade";
    public static string BG_PARK = "park";
    public static string BG_PARTY = "party";
    public static string BG_PICNIC = "picnic";
    public static string BG_PICNICNIGHT = "picnicnight";
    public static string BG_PITCH = "pitch";
    public static string BG_PIZZERIA = "pizzeria";
    public static string BG_QUAY = "quay";
    public static string BG_ROOM = "room";
    public static string BG_SCHOOL = "school";
    public static string BG_SCHOOLSTAGE = "schoolstage";
    public static string BG_STAGE = "stage";
    public static string BG_STREET = "street";
    public static string BG_VERONA = "verona";
    public static string BG_WILD_BEACH = "wildbeach";
    public static string BG_WOLF = "wolf";
    public static string BACKGROUND = "Backgrounds/";
    public static string EPISODE = "Episode";
    public static string CHARACTER = "/Character";
    public static string CALLER = "Caller/caller_";
    public static string GAME_SCENE = "Game_Scene";
    public static string HOME_SCENE = "Home_Scene";
    /// <summary>
    /// Joined as EPISODE_PATH + ID + XML_EXTENSION under the streaming assets folder, so episode 3
    /// reads "episode3.xml".
    /// </summary>
    public static string EPISODE_PATH = "episode";
    /// <summary>
    /// Concatenated with the episode ID for Resources.Load, so episode 3 loads "Icons/episode_3".
    /// </summary>
    public static string ICON_EPISODE = "Icons/episode_";
    public static string JSON_PATH = "JSONFiles/";
    public static string XML_EXTENSION = ".xml";
    public static string PLAYER = "PLAYER";
    /// <summary>
    /// Pads each of three integers to two digits; UIManager splits 3725 seconds into 1, 2 and 5,
    /// giving "01:02:05".
    /// </summary>
    public static string HH_MM_SS = "{0:00}:{1:00}:{2:00}";
    public static string PERMISSION_WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";

    /// <summary>
    /// Waits in minutes, indexed by episode ID minus one and passed to DateTime.Now.AddMinutes. For
    /// example, episode 5 reads 120 minutes. Its eleven entries cover IDs 1 to EPISODE_NUMBER.
    /// </summary>
    public static int[] episode_Timer = { 0, 10, 15, 25, 120, 195, 240, 265, 300, 360, 380 };


    private void Start()
    {
        instance = this;
    }
}
