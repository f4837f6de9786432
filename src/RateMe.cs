/*
 * Opens store, developer, privacy and licence pages and an Android share sheet from UI buttons,
 * choosing store links by the Store value selected in the inspector. Awake stores the component as
 * the static instance, and Start reads the app identifier and company name. The link methods
 * therefore only build complete links after Start has run.
 */
using UnityEngine;

public class RateMe : MonoBehaviour
{
    public static RateMe instance;

    public enum SelectStore { Google_Play, Amazon_Store, App_Store }
    [Header("Privacy Policy Link")]
    public string privacyPolicy;
    public SelectStore Store;
    public string licenceLink;

    /// <summary>
    /// Set in Start from Application.identifier and reused to build every store link.
    /// </summary>
    string bundleIdentifier;
    string emailSubject;
    string channelName;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        bundleIdentifier = Application.identifier;
        channelName = Application.companyName;
    }

    /// <summary>
    /// Opens the store page for this game and let the player review it.
    /// </summary>
    public void OnButton_Rate()
    {
        if (Store == SelectStore.Google_Play)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + bundleIdentifier);
        }
        else if (Store == SelectStore.Amazon_Store)
        {
            Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=" + bundleIdentifier);
        }
    }

    /// <summary>
    /// Opens our developers page in store.
    /// </summary>
    public void OnButton_MoreApps()
    {
        // Spaces become plus signs so a company name such as "My Studio" reaches the developer
        // query as "My+Studio". The result is written back into the field, so later clicks find no
        // spaces left to replace.
        channelName = channelName.Replace(" ", "+");

        if (Store == SelectStore.Google_Play)
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=" + channelName);
        }
        else if (Store == SelectStore.Amazon_Store)
        {
            // The Amazon branch lists apps by the app identifier plus showAll=1 rather than by the
            // company name.
            Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=" + bundleIdentifier + "&showAll=1");
        }
    }

    /// <summary>
    /// This function opens up a share window with text containting the game title and store link.
    /// </summary>
    public void OnButton_Share()
    {
        string myGameTitle = Application.productName;
        string myGameLink = string.Empty;

        if (Store == SelectStore.Google_Play)
        {
            myGameLink = "https://play.google.com/store/apps/details?id=" + bundleIdentifier;
        }
        else if (Store == SelectStore.Amazon_Store)
        {
            myGameLink = "http://www.amazon.com/gp/mas/dl/android?p=" + bundleIdentifier;
        }


        // Builds an ACTION_SEND intent of type text/plain with the product name as the subject and
        // the store link as the body, then wraps it in a chooser titled with the product name.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), myGameTitle);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), myGameLink);
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, Application.productName);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // The chooser is started from the current Unity activity, which is obtained through
        // UnityPlayer.
        currentActivity.Call("startActivity", jChooser);
    }

    /// <summary>
    /// This function opens up the privacy policy in the player's browser.
    /// </summary>
    public void PrivacyPolicy()
    {
        Application.OpenURL(privacyPolicy);
    }

    public void CustomLinkLicence()
    {
        Application.OpenURL(licenceLink);
    }
}
