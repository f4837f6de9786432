using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test gets its own save folder, the console captured and the scenes that the example builds.
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    readonly string saves = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Application.persistentDataPath = saves;
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        AndroidDevice.apiLevel = 28;
        Console.SetOut(output);
        Scenes.Register();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(saves, true);
    }

    protected string Printed => output.ToString();
    protected static UIManager UI => UIManager.instance;
    protected static DataStorage Data => DataStorage.instance;

    protected static void Launch(Action<AdvertisementManager> ads = null)
    {
        UnityHost.Launch(Scenes.SPLASH_SCENE);
        ads?.Invoke(Find("AdvertisementManager").GetComponent<AdvertisementManager>());
        UnityHost.Frame();
    }

    // From the launch to Home_Scene after its Start; `saved`, when given, is the save of an earlier run.
    protected static void Home(Action<DataStorage> saved = null, Action<AdvertisementManager> ads = null)
    {
        if (saved != null)
        {
            DataStorage.instance = new DataStorage { first_Run = false };
            saved(DataStorage.instance);
            SaveLoadData.Save();
        }
        Launch(ads);
        AndroidPermissionsManager.Answer(true);
        UnityHost.Run(8);
        Tap("StartButton");
        UnityHost.Run(0.1f);
    }

    protected static GameObject Find(string name) => UnityHost.GameObjects.First(g => g.name == name);

    protected static void Tap(string name) => Find(name).GetComponent<Button>().onClick.Invoke();
}
