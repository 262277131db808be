// The host's typed commands: click, drag, type, key, wait and show, on objects named by their path
// from a root (names joined with '/', NAME[N] for the Nth of that name).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Commands
    {
        /// <summary>Registers the placeholders and builds the first scene (or the named one), then runs a frame.</summary>
        public static void Start(string scene)
        {
            Player.Reset();
            Scenes.ScenePlaceholders.Register();
            Player.StartScene(scene ?? Player.BuildList[0]);
            Player.Step();
        }

        public static void Execute(string line)
        {
            string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return;
            string rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "click": Click(rest); break;
                case "drag":
                    string[] ends = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                    if (ends.Length < 2) throw new ArgumentException("drag FROM TO");
                    Drag(ends[0], ends[1]);
                    break;
                case "type":
                    string[] typed = rest.Split(' ', 2);
                    Type(typed[0], typed.Length > 1 ? typed[1] : "");
                    break;
                case "swipe":
                    float[] points = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray();
                    if (points.Length != 4 || points.Any(float.IsNaN)) throw new ArgumentException("swipe X1 Y1 X2 Y2");
                    Swipe(new Vector2(points[0], points[1]), new Vector2(points[2], points[3]));
                    break;
                case "hold":
                    string[] held = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    float time = held.Length == 2 ? Number(held[1]) : float.NaN;
                    if (float.IsNaN(time)) throw new ArgumentException("hold PATH SECONDS");
                    Hold(Find(held[0]), time);
                    break;
                case "key": Key(rest); break;
                case "wait":
                    float seconds = Number(rest);
                    if (float.IsNaN(seconds)) throw new ArgumentException("wait SECONDS");
                    Player.Run(seconds);
                    break;
                case "show": Console.Write(Show(rest.Length == 0 ? null : rest)); break;
                default: throw new ArgumentException("unknown command: " + parts[0]);
            }
        }

        /// <summary>A typed number, NaN when it is none.</summary>
        static float Number(string text)
        {
            float value;
            return float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : float.NaN;
        }

        /// <summary>The object at PATH: a root's name, then child names, joined with '/'; NAME[N] is the Nth of that name among its siblings.</summary>
        public static GameObject Find(string path)
        {
            Transform found = Walk(Player.Roots().Select(r => r.transform), path.Trim('/').Split('/'), 0);
            if (found == null) throw new ArgumentException("no object at " + path);
            return found.gameObject;
        }

        /// <summary>The object that parts[i..] name from these siblings on; a plain NAME tries each of that name in turn, from the first.</summary>
        static Transform Walk(IEnumerable<Transform> siblings, string[] parts, int i)
        {
            Match nth = Regex.Match(parts[i], @"^(.+)\[(\d+)\]$");
            string name = nth.Success ? nth.Groups[1].Value : parts[i];
            IEnumerable<Transform> named = siblings.Where(t => t.name == name);
            if (nth.Success) named = named.Skip(int.Parse(nth.Groups[2].Value) - 1).Take(1);
            foreach (Transform t in named.ToArray())
            {
                Transform found = i == parts.Length - 1 ? t : Walk(t.Cast<Transform>(), parts, i + 1);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Each object with the name a PATH gives it: NAME for the first of its name among these siblings, NAME[N] for the Nth.</summary>
        static IEnumerable<KeyValuePair<Transform, string>> Named(IEnumerable<Transform> siblings)
        {
            Dictionary<string, int> seen = new Dictionary<string, int>();
            foreach (Transform t in siblings.ToArray())
            {
                int n = seen.TryGetValue(t.name, out int before) ? before + 1 : 1;
                seen[t.name] = n;
                yield return new KeyValuePair<Transform, string>(t, n == 1 ? t.name : t.name + "[" + n + "]");
            }
        }

        static PointerEventData Pointer(GameObject at)
        {
            Camera cam = Camera.main;
            Vector3 screen = cam != null ? cam.WorldToScreenPoint(at.transform.position) : at.transform.position;
            Input.mousePosition = screen;
            return new PointerEventData { position = screen, pointerPress = at, pointerEnter = at, pressEventCamera = cam };
        }

        /// <summary>Whether the pointer reaches the object: no raycast filter on it or its parents turns it away, as in Unity.</summary>
        static bool Reached(GameObject at, PointerEventData data)
        {
            for (Transform t = at.transform; t != null; t = t.parent)
                foreach (ICanvasRaycastFilter filter in t.gameObject.GetComponents<ICanvasRaycastFilter>())
                    if (!filter.IsRaycastLocationValid(data.position, data.pressEventCamera)) return false;
            return true;
        }

        /// <summary>
        /// Asks the raycast filters of every graphic under the pointer, in drawing order, as Unity's raycaster
        /// does when the mouse button goes down or up (some filters note what lies under the finger).
        /// </summary>
        static void Raycast(PointerEventData data)
        {
            foreach (GameObject go in Player.AllObjects().ToArray())
            {
                Graphic graphic = go.GetComponent<Graphic>();
                if (graphic != null && graphic.raycastTarget && graphic.isActiveAndEnabled
                    && RectTransformUtility.RectangleContainsScreenPoint(graphic.rectTransform, data.position, data.pressEventCamera))
                    Reached(go, data);
            }
        }

        /// <summary>
        /// A tap: its interactable Button's onClick, else its pointer down, up and click handlers; then
        /// one frame, in which the mouse button went down and up at the object's position.
        /// </summary>
        public static void Click(string path) { Click(Find(path)); }

        public static void Click(GameObject target)
        {
            Button button = target.GetComponent<Button>();
            PointerEventData data = Pointer(target);
            Input.PressMouse(0);
            Input.ReleaseMouse(0);
            Raycast(data);
            if (!Reached(target, data)) { }
            else if (button != null && button.interactable && button.isActiveAndEnabled) button.onClick.Invoke();
            else
            {
                ExecuteEvents.Execute<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown(d));
                ExecuteEvents.Execute<IPointerUpHandler>(target, data, (h, d) => h.OnPointerUp(d));
                ExecuteEvents.Execute<IPointerClickHandler>(target, data, (h, d) => h.OnPointerClick(d));
            }
            Player.Step();
        }

        /// <summary>
        /// Drags FROM onto TO: a frame with the button pressed at FROM, then FROM's drag handlers as the pointer
        /// moves onto TO (which gets its pointer enter and exit) and is released there, and one more frame.
        /// </summary>
        public static void Drag(string fromPath, string toPath) { Drag(Find(fromPath), Find(toPath)); }

        public static void Drag(GameObject from, GameObject to)
        {
            PointerEventData data = Pointer(from);
            if (!Reached(from, data))
            {
                Player.Step();
                return;
            }
            data.pointerDrag = from;
            Input.PressMouse(0);
            Raycast(data);
            ExecuteEvents.Execute<IInitializePotentialDragHandler>(from, data, (h, d) => h.OnInitializePotentialDrag(d));
            Player.Step();
            ExecuteEvents.Execute<IBeginDragHandler>(from, data, (h, d) => h.OnBeginDrag(d));
            PointerEventData over = Pointer(to);
            data.position = over.position;
            data.pointerEnter = to;
            ExecuteEvents.Execute<IPointerEnterHandler>(to, data, (h, d) => h.OnPointerEnter(d));
            ExecuteEvents.Execute<IDragHandler>(from, data, (h, d) => h.OnDrag(d));
            Input.ReleaseMouse(0);
            Raycast(data);
            ExecuteEvents.Execute<IEndDragHandler>(from, data, (h, d) => h.OnEndDrag(d));
            ExecuteEvents.Execute<IPointerExitHandler>(to, data, (h, d) => h.OnPointerExit(d));
            Player.Step();
        }

        public static void Type(string path, string text)
        {
            InputField field = Find(path).GetComponent<InputField>();
            if (field == null) throw new ArgumentException("no InputField at " + path);
            field.text = text;
        }

        /// <summary>A swipe across the screen: the mouse button goes down at FROM, moves over a few frames and is released at TO.</summary>
        public static void Swipe(Vector2 from, Vector2 to)
        {
            Input.mousePosition = from;
            Input.PressMouse(0);
            Player.Step();
            for (int i = 1; i <= 3; i++)
            {
                Input.mousePosition = Vector3.Lerp(from, to, i / 4f);
                Player.Step();
            }
            Input.mousePosition = to;
            Input.ReleaseMouse(0);
            Player.Step();
        }

        /// <summary>A press on the object held for that much time: its pointer down handlers, the time, its pointer up handlers.</summary>
        public static void Hold(GameObject target, float seconds)
        {
            PointerEventData data = Pointer(target);
            Input.PressMouse(0);
            Raycast(data);
            if (Reached(target, data)) ExecuteEvents.Execute<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown(d));
            Player.Run(seconds);
            Input.mousePosition = data.position;
            Input.ReleaseMouse(0);
            ExecuteEvents.Execute<IPointerUpHandler>(target, data, (h, d) => h.OnPointerUp(d));
            Player.Step();
        }

        /// <summary>A key pressed for one frame.</summary>
        public static void Key(string name)
        {
            KeyCode key;
            if (!Enum.TryParse(name, out key)) throw new ArgumentException("unknown key " + name);
            Input.PressKey(key);
            Player.Step();
        }

        /// <summary>The active objects under PATH (every root when null): path, then text, sprite, button and place.</summary>
        public static string Show(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (path == null)
                foreach (KeyValuePair<Transform, string> root in Named(Player.Roots().Select(r => r.transform))) Describe(root.Key, root.Value, sb);
            else Describe(Find(path).transform, path.Trim('/'), sb);
            return sb.ToString();
        }

        static string Coordinates(Vector3 v)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);
        }

        static void Describe(Transform t, string path, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy) return;
            sb.Append(path);
            Text text = t.GetComponent<Text>();
            if (text != null && text.enabled) sb.Append("  text=\"").Append(text.text.Replace("\n", "\\n")).Append('"');
            InputField input = t.GetComponent<InputField>();
            if (input != null) sb.Append("  input=\"").Append(input.text).Append('"');
            Image image = t.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null) sb.Append("  sprite=").Append(image.sprite.name);
            Button button = t.GetComponent<Button>();
            if (button != null) sb.Append(button.interactable && button.enabled ? "  [button]" : "  [button, off]");
            sb.Append("  pos=").Append(Coordinates(t.localPosition));
            float turn = (float)Math.Round(t.localEulerAngles.z, 2) % 360;
            if (turn != 0) sb.Append("  rot=").Append(turn.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (t.localScale != Vector3.one) sb.Append("  scale=").Append(Coordinates(t.localScale));
            sb.AppendLine();
            foreach (KeyValuePair<Transform, string> child in Named(t.Cast<Transform>())) Describe(child.Key, path + "/" + child.Value, sb);
        }
    }
}
