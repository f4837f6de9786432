// Stand-in for the Unity player loop: the host (the example, the tests) registers scenes, launches the
// first one, runs frames of fixed game time and sends the app to the background and back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class UnityHost
    {
        const int FramesPerSecond = 30;
        internal const float FrameTime = 1f / FramesPerSecond;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly List<Action> nextFrame = new List<Action>();
        internal static bool building;
        static int frame;
        internal static string activeScene;

        /// <summary>
        /// Time here is the frame count over 30, not the wall clock, so waits advance only as Frame
        /// or Run is called; Run(0.1f), for example, runs Math.Ceiling(3 - 0.001) = 3 frames.
        /// </summary>
        internal static double Now => (double)frame / FramesPerSecond;
        public static bool quitCalled { get; internal set; }
        public static List<GameObject> GameObjects => objects.ToList();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Starts the app afresh: no objects, coroutines, scene loads or shared ad objects from before.
        public static void Launch(string firstScene)
        {
            objects.ForEach(g => g.MarkDestroyed());
            objects.Clear();
            coroutines.Clear();
            loads.Clear();
            nextFrame.Clear();
            SceneManager.Reset();
            GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
            AndroidPermissionsManager.Reset();
            quitCalled = false;
            frame = 0;
            Load(firstScene);
            Focus(true);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Ceiling(seconds * FramesPerSecond - 1e-3); i++) Frame();
        }

        public static void Frame()
        {
            frame++;
            List<Action> actions = nextFrame.ToList();
            nextFrame.Clear();
            actions.ForEach(a => a());
            foreach (AsyncOperation op in loads.Where(l => l.allowSceneActivation).ToList())
            {
                loads.Remove(op);
                Load(op.scene);
                op.isDone = true;
            }
            foreach (Behaviour b in Behaviours())
                if (!b.started && Live(b)) { b.started = true; b.Send("Start"); }
            foreach (Behaviour b in Behaviours())
                if (b.started && Live(b)) b.Send("Update");
            foreach (Coroutine c in coroutines.ToList())
                if (coroutines.Contains(c) && Ready(c)) Step(c);
        }

        // The app loses focus and pauses (false), or comes back (true).
        public static void Focus(bool back)
        {
            SendAll("OnApplicationFocus", back);
            SendAll("OnApplicationPause", !back);
        }

        static void SendAll(string message, bool value)
        {
            foreach (Behaviour b in Behaviours()) if (Live(b)) b.Send(message, value);
        }

        static List<Behaviour> Behaviours() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToList();

        static bool Live(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Later(Action action) => nextFrame.Add(action);

        internal static AsyncOperation QueueLoad(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            AsyncOperation op = new AsyncOperation { scene = name };
            loads.Add(op);
            return op;
        }

        static void Load(string name)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Object.Destroy(g);
            int first = objects.Count;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            activeScene = name;
            foreach (GameObject g in objects.Skip(first).ToList())
                if (g.activeInHierarchy)
                    foreach (Behaviour b in g.components.OfType<Behaviour>()) b.Activated(true);
            SceneManager.Loaded(name);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Behaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frame;
            if (c.wait is WaitForSeconds w) c.until = Now + w.seconds;
            // WaitForSecondsRealtime is counted on the same frame clock as WaitForSeconds, unlike
            // Unity, which times it in unscaled real time.
            if (c.wait is WaitForSecondsRealtime r) c.until = Now + r.seconds;
        }

        static bool Ready(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
            {
                c.done = true;
                coroutines.Remove(c);
                return false;
            }
            switch (c.wait)
            {
                case WaitForSeconds _:
                case WaitForSecondsRealtime _: return Now >= c.until - 1e-6;
                case WaitUntil u: return u.predicate();
                case AsyncOperation op: return op.isDone;
                case Coroutine nested: return nested.done;
                default: return c.frame < frame;
            }
        }
    }
}
