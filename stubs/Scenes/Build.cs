// Stand-in for the Unity editor's scene files: helpers that build placeholder objects in code, with the
// components and inspector values the game's scripts look up. No art: sprites are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Scenes
{
    static class Build
    {
        /// <summary>A UI object (RectTransform) under parent, or a root when parent is null.</summary>
        public static GameObject Node(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<RectTransform>();
            if (parent != null) go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        public static GameObject Node(string name, GameObject parent, bool active = true)
        {
            return Node(name, parent == null ? null : parent.transform, active);
        }

        public static Text Text(string name, GameObject parent, string text = "")
        {
            Text t = Node(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, GameObject parent, string sprite = null, bool active = true)
        {
            Image image = Node(name, parent, active).AddComponent<Image>();
            if (sprite != null) image.sprite = Resources.Load<Sprite>(sprite);
            return image;
        }

        /// <summary>A button whose onClick calls target's method (with the inspector's argument, if any), as wired in the inspector.</summary>
        public static Button Button(string name, GameObject parent, UnityEngine.Object target, string method, bool active = true, object argument = null)
        {
            GameObject go = Image(name, parent, null, active).gameObject;
            Button button = go.AddComponent<Button>();
            if (target != null) button.onClick.AddPersistentListener(target, method, argument);
            return button;
        }

        /// <summary>The root canvas, scaled so that its pixels fill the view of the scene's camera (built first).</summary>
        public static GameObject Canvas(string name = "Canvas")
        {
            GameObject canvas = Node(name, (Transform)null);
            canvas.AddComponent<Canvas>().worldCamera = UnityEngine.Camera.main;
            float scale = 10f / Screen.height;
            canvas.transform.localScale = new Vector3(scale, scale, scale);
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            return canvas;
        }

        public static Camera Camera()
        {
            return new GameObject("Main Camera").AddComponent<Camera>();
        }

        /// <summary>The scene's Localization object with its table from Resources/.</summary>
        public static Localization Localization()
        {
            Localization localization = new GameObject("Localization").AddComponent<Localization>();
            localization.localization_data = Resources.Load<TextAsset>("localization_data");
            return localization;
        }

        /// <summary>An acorn counter (GameEconomyManager) at the top right, whose clip ends in UpdateAcorns, which shows and saves the balance.</summary>
        public static void AcornCounter(GameObject acorns)
        {
            acorns.transform.localPosition = new Vector3(960, 680, 0);
            Animator counter = acorns.AddComponent<Animator>();
            counter.AddClip("Acorns", 0.5f, new AnimationEvent("UpdateAcorns", 0.4f));
            counter.defaultClip = "Acorns";
            Text("Text1", acorns);
            Text("Text2", acorns);
            acorns.AddComponent<GameEconomyManager>();
        }

        public static T Component<T>(string name, GameObject parent = null) where T : Component
        {
            return Node(name, parent).AddComponent<T>();
        }
    }
}
