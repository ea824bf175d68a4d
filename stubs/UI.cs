// Stand-in for the Unity engine: the UI image, the scene loader and the TextMeshPro texts, fields and dropdowns.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Transform rectTransform => transform;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is swapped at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
    }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Component
    {
        string value = "";
        public OnChangeEvent onValueChanged { get; } = new OnChangeEvent();

        // onValueChanged fires only when the text changes.
        public string text
        {
            get => value;
            set { value = value ?? ""; if (this.value == value) return; this.value = value; onValueChanged.Invoke(value); }
        }

        public class OnChangeEvent
        {
            readonly List<Action<string>> listeners = new List<Action<string>>();
            public void AddListener(Action<string> listener) => listeners.Add(listener);
            internal void Invoke(string text) { foreach (var listener in listeners.ToArray()) listener(text); }
        }
    }

    public class TMP_Dropdown : Component
    {
        public int value { get; set; }
    }
}
