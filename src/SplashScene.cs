/*
 * Runs the splash screen: it loads saved data, asks for the storage permission on devices
 * reporting SDK_INT 23 or higher, then preloads the home scene and reveals a start button that
 * activates it. Control begins in OnApplicationPause(false), which calls StartGame once per ask,
 * and StartGame branches either to RequestPermissionsCoroutine or straight to ChangeScene. A
 * denied permission shows a panel whose OK button opens the app's settings page and re-arms the
 * request for the next resume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScene : MonoBehaviour
{
    public Image overlay;
    public GameObject loading;
    public GameObject startButton;

    AsyncOperation async;

    public GameObject panelPermissions;
    bool alreadyAskedForPermission;
    public Image imageFade;

    private void Start()
    {
        SaveLoadData.Load();

        // The fade image and the overlay both start fully transparent, and a zero-duration
        // CrossFadeAlpha applies at once.
        imageFade.CrossFadeAlpha(0f, 0f, true);
        overlay.canvasRenderer.SetAlpha(0f);
    }

    public IEnumerator ChangeScene()
    {
        yield return new WaitForSeconds(1f);

        // Loading starts early but activation is held back, so the home scene only appears once
        // OnStartButtonClicked sets allowSceneActivation.
        async = SceneManager.LoadSceneAsync(Constants.HOME_SCENE);
        async.allowSceneActivation = false;

        // From here the overlay fades in over 0.5 s, then the loading icon scales up and rotates
        // linearly around z for 5 s. After 4 s it shrinks and the start button grows in.
        yield return new WaitForSeconds(1.5f);

        overlay.CrossFadeAlpha(1f, 0.5f, false);

        yield return new WaitForSeconds(0.5f);

        iTween.ScaleTo(loading, Vector3.one, 0.2f);

        Hashtable ht = new Hashtable();
        ht.Add("easetype", iTween.EaseType.linear);
        ht.Add("amount", new Vector3(0, 0, -10));
        ht.Add("time", 5);
        iTween.RotateBy(loading, ht);

        yield return new WaitForSeconds(4f);

        iTween.ScaleTo(loading, Vector3.zero, 0.25f);

        iTween.ScaleTo(startButton, Vector3.one, 0.25f);
    }

    public void OnStartButtonClicked()
    {
        AdvertisementManager.instance.ShowEntranceInterstitial();
        // async is only assigned once ChangeScene has begun loading, and the start button is
        // scaled in only after that point.
        async.allowSceneActivation = true;
    }

    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            // The flag blocks a second request on each resume; HidePermisionPanelCoroutine clears
            // it, so returning from settings asks again.
            if (!alreadyAskedForPermission)
            {
                StartGame();
            }
        }
    }

    void StartGame()
    {
        SaveLoadData.Load();
        alreadyAskedForPermission = true;
        // Devices reporting SDK_INT of 23 or higher get a runtime permission request, and lower
        // values go straight to the scene change.
        if (getSDKInt() >= 23)
        {
            StartCoroutine(RequestPermissionsCoroutine());
        }
        else
        {
            StartCoroutine(ChangeScene());
        }
    }

    bool isCoroutineOver = false;
    bool isPermisionDenied = false;

    IEnumerator RequestPermissionsCoroutine()
    {
        AndroidPermissionsManager.RequestPermission(new[] { Constants.PERMISSION_WRITE_EXTERNAL_STORAGE }, new AndroidPermissionCallback(grantedPermission =>
        {
            isCoroutineOver = true;
            isPermisionDenied = false;
        }, deniedPermission =>
        {
            isCoroutineOver = true;
            isPermisionDenied = true;
        }));

        // Waits until either callback sets isCoroutineOver, then resets the flag so a later
        // request waits again.
        yield return new WaitUntil(() => isCoroutineOver == true);
        isCoroutineOver = false;

        if (isPermisionDenied)
        {
            ShowPermissionPanel();
        }
        else
        {
            StartCoroutine(ChangeScene());
        }
    }

    void OpenSettings()
    {
        try
        {
            using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject currentActivityObject = unity.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // The package name builds a package URI, so the settings intent opens this
                    // app's own details page.
                    string PackageName = currentActivityObject.Call<string>("getPackageName");
                    
                    using (var uriClass = new AndroidJavaClass("android.net.Uri"))
                        using (AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromParts", "package", PackageName, null))
                            using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", "android.settings.APPLICATION_DETAILS_SETTINGS", uriObject))
                            {
                                intent.Call<AndroidJavaObject>("addCategory", "android.intent.category.DEFAULT");
                                intent.Call<AndroidJavaObject>("setFlags", 0x10000000);

                                currentActivityObject.Call("startActivity", intent);
                            }
                }
        }
        catch (System.Exception ex)
        {
            // Any failure in the Java bridge is logged and the splash stays on screen.
            Debug.LogException(ex);
        }
    }

    private static int getSDKInt()
    {
        using (var version = new AndroidJavaClass("android.os.Build$VERSION"))
        { return version.GetStatic<int>("SDK_INT"); }
    }

    void ShowPermissionPanel()
    {
        iTween.ScaleTo(panelPermissions, Vector3.one , 0.5f);
    }

    public void OnButton_OK()
    {
        StartCoroutine(HidePermisionPanelCoroutine());
    }

    IEnumerator HidePermisionPanelCoroutine()
    {
        iTween.ScaleTo(panelPermissions, Vector3.zero, 0.5f);
        imageFade.CrossFadeAlpha(0f, 0.5f, true);
        // Uses a realtime wait, so it still ends even when the time scale is zero.
        yield return new WaitForSecondsRealtime(0.35f);
        alreadyAskedForPermission = false;
        OpenSettings();
    }

}
