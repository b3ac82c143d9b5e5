// Stand-in for Unity's UI (UnityEngine.UI) and scene loading (UnityEngine.SceneManagement): the UI
// components hold their values and the host reads and clicks them; nothing is drawn. Scenes are
// built by the host; a load happens at the end of the frame, an async one once progress reaches 0.9
// and activation is allowed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int steps;
        internal string scene;
        public float progress;
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>For the host: the scenes it builds, by name, and the one on screen.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string active;
        static string next;
        static AsyncOperation loading;

        public static void LoadScene(string sceneName) { next = sceneName; }

        public static AsyncOperation LoadSceneAsync(string sceneName) => loading = new AsyncOperation { scene = sceneName };

        /// <summary>Progress rises by 0.1 a frame up to 0.9; the switch waits for allowSceneActivation.</summary>
        internal static void EndOfFrame()
        {
            if (loading != null)
            {
                loading.progress = Math.Min(++loading.steps, 9) / 10f;
                if (loading.progress >= 0.9f && loading.allowSceneActivation)
                {
                    loading.progress = 1;
                    next = loading.scene;
                    loading = null;
                }
            }
            if (next == null) return;
            string scene = next;
            next = null;
            Engine.Load(scene);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Color color = new Color(1, 1, 1);
    }

    public class RawImage : Behaviour { }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
