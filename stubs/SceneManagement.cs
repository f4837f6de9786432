// Stand-in for Unity's scene manager (UnityEngine.SceneManagement) and web requests
// (UnityEngine.Networking): scenes are built by the builders that the host registered with UnityHost;
// a web request reads a file:// address.
using System;
using System.IO;
using System.Text;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = UnityHost.activeScene };

        // As in Unity, the scene is loaded at the next frame.
        public static void LoadScene(string sceneName) => UnityHost.QueueLoad(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName) => UnityHost.QueueLoad(sceneName);

        internal static void Loaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);

        internal static void Reset() => sceneLoaded = null;
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        string url;
        public DownloadHandler downloadHandler { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            downloadHandler = new DownloadHandler { data = File.ReadAllBytes(new Uri(url).LocalPath) };
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        // Releases the downloaded data, as Unity releases its native buffers.
        public void Dispose() => downloadHandler = null;
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }
}
