// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): scenes are registered by the host (index,
// name, a method that makes the scene's objects); Single loads destroy what DontDestroyOnLoad doesn't keep.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private class Entry
        {
            public int index;
            public string name;
            public Action build;
        }

        private class Pending
        {
            public Entry scene;
            public LoadSceneMode mode;
            public AsyncOperation operation;
            public int frame;
        }

        private static readonly List<Entry> s_scenes = new List<Entry>();
        private static readonly List<Pending> s_pending = new List<Pending>();
        private static Scene s_active;

        /// <summary>Host: makes a scene known under its build index and name.</summary>
        public static void Register(int buildIndex, string name, Action build)
        {
            s_scenes.Add(new Entry { index = buildIndex, name = name, build = build });
        }

        internal static void Reset()
        {
            s_scenes.Clear();
            s_pending.Clear();
            s_active = default;
        }

        public static Scene GetActiveScene()
        {
            return s_active;
        }

        private static Entry Get(Func<Entry, bool> match, object key)
        {
            // An unknown index or name throws an ArgumentException at the call here, while Unity's
            // LoadScene logs an error and does not throw.
            return s_scenes.FirstOrDefault(match) ?? throw new ArgumentException("Scene '" + key + "' couldn't be loaded because it has not been added to the build settings");
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            s_pending.Add(new Pending { scene = Get(e => e.index == sceneBuildIndex, sceneBuildIndex), mode = mode });
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            s_pending.Add(new Pending { scene = Get(e => e.name == sceneName, sceneName), mode = mode });
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var pending = new Pending { scene = Get(e => e.index == sceneBuildIndex, sceneBuildIndex), mode = mode, operation = new AsyncOperation(), frame = Time.frameCount + 1 };
            s_pending.Add(pending);
            return pending.operation;
        }

        /// <summary>Done at the end of a frame: plain loads at once, asynchronous ones a frame later.</summary>
        internal static void ProcessLoads()
        {
            foreach (Pending load in s_pending.ToList())
            {
                if (load.operation != null && Time.frameCount < load.frame)
                    continue;
                s_pending.Remove(load);
                if (load.mode == LoadSceneMode.Single)
                    foreach (GameObject go in Engine.s_objects.Where(go => go.transform.parent == null && !go.m_keepOnLoad && !go.m_isAsset).ToList())
                        Engine.DestroyNow(go);
                if (load.mode == LoadSceneMode.Single)
                    s_active = new Scene { name = load.scene.name, buildIndex = load.scene.index };
                Engine.BeginLoad();
                try
                {
                    load.scene.build();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                Engine.EndLoad();
                if (load.operation != null)
                    load.operation.isDone = true;
            }
        }
    }
}
