// Stand-in for the Unity engine: assets (blank art placeholders, text assets, textures that keep their
// bytes) and the non-UI components the game uses (Animator, AudioSource, Camera, Canvas, ...).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>Keeps the bytes it is given; PNG sizes are read from the header.</summary>
    public class Texture2D : Texture
    {
        byte[] data = new byte[0];
        Color[] pixels;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The format and mipmap flag are ignored here, while Unity uses them to choose the
        /// texture's storage and whether it has mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        internal Texture2D() : this(2, 2) { }

        /// <summary>
        /// Unity decodes PNG or JPG bytes into the texture's pixels and returns false when they
        /// cannot be decoded. Here the bytes are only kept, the width and height come only from a
        /// PNG header, and any non-empty array returns true.
        /// </summary>
        public bool LoadImage(byte[] bytes)
        {
            data = bytes ?? new byte[0];
            if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return data.Length > 0;
        }

        /// <summary>The bytes it was given, else its pixels written as a PNG (8-bit RGBA).</summary>
        public byte[] EncodeToPNG() { return data.Length > 0 ? data : Png.Encode(width, height, pixels); }

        public Color[] GetPixels() { return (Color[])(pixels ?? new Color[width * height]).Clone(); }
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }

        public Color GetPixel(int x, int y)
        {
            if (pixels == null || width == 0 || height == 0) return Color.clear;
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return pixels[y * width + x];
        }
        /// <summary>
        /// Does nothing here, while Unity copies pixels from the active render target into the
        /// texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    /// <summary>A plain PNG writer for EncodeToPNG.</summary>
    static class Png
    {
        static readonly uint[] Table = CrcTable();

        static uint[] CrcTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
            return table;
        }

        static void Chunk(System.IO.BinaryWriter w, string type, byte[] body)
        {
            byte[] head = System.Text.Encoding.ASCII.GetBytes(type);
            w.Write(Big((uint)body.Length));
            w.Write(head);
            w.Write(body);
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in head) crc = Table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            foreach (byte b in body) crc = Table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            w.Write(Big(crc ^ 0xFFFFFFFFu));
        }

        static byte[] Big(uint v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

        internal static byte[] Encode(int width, int height, Color[] pixels)
        {
            System.IO.MemoryStream raw = new System.IO.MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels == null ? Color.clear : pixels[y * width + x];
                    raw.Write(new[] { (byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255), (byte)(c.a * 255) }, 0, 4);
                }
            }
            System.IO.MemoryStream png = new System.IO.MemoryStream();
            System.IO.BinaryWriter w = new System.IO.BinaryWriter(png);
            w.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            Big((uint)width).CopyTo(header, 0);
            Big((uint)height).CopyTo(header, 4);
            header[8] = 8;
            header[9] = 6;
            Chunk(w, "IHDR", header);
            System.IO.MemoryStream packed = new System.IO.MemoryStream();
            using (System.IO.Compression.ZLibStream z = new System.IO.Compression.ZLibStream(packed, System.IO.Compression.CompressionLevel.Fastest, true))
                raw.WriteTo(z);
            Chunk(w, "IDAT", packed.ToArray());
            Chunk(w, "IEND", new byte[0]);
            return png.ToArray();
        }
    }

    public class Sprite : Object
    {
        /// <summary>The pixels of blank art: opaque, as a picture's inside is.</summary>
        static readonly Texture2D Opaque = OpaqueTexture();

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        static Texture2D OpaqueTexture()
        {
            Texture2D texture = new Texture2D(100, 100);
            Color[] pixels = new Color[100 * 100];
            Array.Fill(pixels, Color.white);
            texture.SetPixels(pixels);
            return texture;
        }

        /// <summary>A blank placeholder for a sprite of the game's art.</summary>
        internal static Sprite Blank(string name)
        {
            return new Sprite { texture = Opaque, rect = new Rect(0, 0, Opaque.width, Opaque.height), name = name };
        }

        /// <summary>
        /// The pivot and pixelsPerUnit are ignored here, though Unity uses them for the sprite's
        /// origin and its size in the world.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    /// <summary>Draws nothing: there is no screen.</summary>
    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Always one second here, while Unity gives the clip's real length.
        /// </summary>
        public float length { get { return 1f; } }
    }

    public class Font : Object { }

    public class Material : Object { }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
    }

    /// <summary>An animation event of a placeholder clip: the method sent to the object at that time.</summary>
    public struct AnimationEvent
    {
        public string functionName;
        public float time;
        public AnimationEvent(string functionName, float time) { this.functionName = functionName; this.time = time; }
    }

    /// <summary>
    /// Plays placeholder clips. A clip is named after its state or trigger, has a length and may carry
    /// animation events, which are sent with SendMessage when the clip reaches them. The default clip
    /// plays from its start whenever the animator is enabled, as Unity 5's entry state does.
    /// </summary>
    public class Animator : Behaviour
    {
        public string defaultClip;
        readonly Dictionary<string, float> lengths = new Dictionary<string, float>();
        readonly Dictionary<string, List<AnimationEvent>> events = new Dictionary<string, List<AnimationEvent>>();
        [NonSerialized] string playing;
        [NonSerialized] float clipTime;

        public void AddClip(string clip, float length, params AnimationEvent[] clipEvents)
        {
            lengths[clip] = length;
            events[clip] = new List<AnimationEvent>(clipEvents);
        }

        public void Play(string stateName) { Begin(stateName); }
        /// <summary>
        /// Starts the clip named after the trigger at once. In Unity a trigger is a controller
        /// parameter that only moves the state machine along a transition that uses it.
        /// </summary>
        public void SetTrigger(string name) { Begin(name); }

        void Begin(string clip)
        {
            playing = clip;
            clipTime = 0f;
        }

        internal override void Enabled()
        {
            if (!string.IsNullOrEmpty(defaultClip)) Begin(defaultClip);
        }

        /// <summary>
        /// A clip plays once and stops at its length, with no looping, while Unity's clips can
        /// loop.
        /// </summary>
        internal override void Tick()
        {
            if (playing == null) return;
            string clip = playing;
            float before = clipTime;
            clipTime += Time.deltaTime;
            List<AnimationEvent> list;
            if (events.TryGetValue(clip, out list))
                foreach (AnimationEvent e in list.ToArray())
                    if (e.time >= before && e.time < clipTime && playing == clip && !IsDead)
                        gameObjectField.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
            float length;
            if (playing == clip && lengths.TryGetValue(clip, out length) && clipTime >= length) playing = null;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        [NonSerialized] bool playingField;

        public void Play() { playingField = true; }
        public void Stop() { playingField = false; }
        public void Pause() { playingField = false; }

        internal override void Enabled() { if (playOnAwake) playingField = true; }
        internal override void Disabled() { playingField = false; }
    }

    /// <summary>An orthographic camera, ten world units high over the screen; main is the scene's first.</summary>
    public class Camera : Behaviour
    {
        const float OrthographicSize = 5f;

        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera, but this returns the first
        /// active, enabled camera of any tag.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Player.AllObjects())
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.isActiveAndEnabled) return cam;
                }
                return null;
            }
        }

        float UnitsPerPixel { get { return OrthographicSize * 2f / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class ParticleSystem : Component
    {
        public struct MainModule { public float duration; }

        public MainModule main = new MainModule { duration = 1f };
        [NonSerialized] bool playingField;
        public void Play() { playingField = true; }
        public void Stop() { playingField = false; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class BoxCollider2D : Behaviour { }

    public static class RectTransformUtility
    {
        static Vector3 ToWorld(Vector2 screenPoint, Camera cam)
        {
            return cam == null ? new Vector3(screenPoint.x, screenPoint.y, 0) : cam.ScreenToWorldPoint(screenPoint);
        }

        /// <summary>
        /// Always true here, while Unity returns false when the screen point's ray does not meet
        /// the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(ToWorld(screenPoint, cam));
            return true;
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            Vector3 w = ToWorld(screenPoint, cam);
            worldPoint = new Vector3(w.x, w.y, rect.position.z);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            return rect.rect.Contains((Vector2)rect.InverseTransformPoint(ToWorld(screenPoint, cam)));
        }
    }
}
