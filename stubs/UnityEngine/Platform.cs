// Stand-in for the Unity engine's platform side (clock, input, console, application, a display and
// screen capture), which can't be had here. The host sets the input for each frame and the paths.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at 1/30 s until assigned, while Unity measures each frame's time.
        /// </summary>
        public static float deltaTime = 1f / 30f;
        public static float time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// These are empty until the host sets them, while Unity supplies them itself.
        /// </summary>
        public static string persistentDataPath = "";
        public static string productName = "";
        public static string version = "";

        public static event Action<string> openedURL;
        public static event Action quitting;

        /// <summary>
        /// Only raises openedURL, where Unity opens the address in the system's default handler.
        /// </summary>
        public static void OpenURL(string url) => openedURL?.Invoke(url);

        public static void Quit()
        {
            Engine.Quit();
            quitting?.Invoke();
        }

        internal static void Clear() { openedURL = null; quitting = null; }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    /// <summary>
    /// A display with a list of modes; SetResolution and fullScreenMode change the current one.
    /// </summary>
    public static class Screen
    {
        public static Resolution[] resolutions =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 2560, height = 1440, refreshRate = 144 },
        };
        public static Resolution currentResolution = resolutions[1];
        public static FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;
        public static int width => currentResolution.width;
        public static int height => currentResolution.height;

        /// <summary>
        /// The fullscreen flag is ignored, unlike Unity. width and height follow currentResolution
        /// here, which in Unity is the display's mode, not the window's.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) =>
            currentResolution = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate };
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// Nothing is drawn here, so the picture is a blank PNG of the screen's size.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            using MemoryStream pixels = new MemoryStream();
            // The file is written at once, where Unity writes it at the end of the frame.
            using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + Screen.width * 4];
                for (int y = 0; y < Screen.height; y++) z.Write(row);
            }
            byte[] header = new byte[13];
            BigEndian(header, 0, Screen.width);
            BigEndian(header, 4, Screen.height);
            header[8] = 8;
            header[9] = 6;
            using FileStream file = File.Create(filename);
            file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(file, "IHDR", header);
            Chunk(file, "IDAT", pixels.ToArray());
            Chunk(file, "IEND", new byte[0]);
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8], crc = new byte[4];
            BigEndian(head, 0, data.Length);
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint c = 0xffffffff;
            foreach (byte b in body)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1;
            }
            BigEndian(crc, 0, (int)~c);
            s.Write(head, 0, 4);
            s.Write(body);
            s.Write(crc);
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            for (int i = 0; i < 4; i++) b[at + i] = (byte)(v >> (24 - 8 * i));
        }
    }

    public enum KeyCode
    {
        None, Space, Escape, Equals, Minus, Alpha0, Keypad0, KeypadPlus, KeypadMinus, F12,
        LeftShift, RightShift, UpArrow, DownArrow, LeftArrow, RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    /// <summary>
    /// What the host holds down for this frame; a key or button is down in the first frame that
    /// holds it and up in the first frame after.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static float scrollWheel;

        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static bool[] buttons = new bool[3], lastButtons = new bool[3];

        public static void Hold(KeyCode key, bool held)
        {
            if (held) keys.Add(key);
            else keys.Remove(key);
        }

        public static void HoldMouseButton(int button, bool held) => buttons[button] = held;

        /// <summary>
        /// A KeyCode's name, or a key's name such as "up" or "w".
        /// </summary>
        public static KeyCode KeyFromName(string name)
        {
            switch (name)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
            }
            // Parses case-insensitively, so "space" or "w" work, but Unity's spaced names such as
            // "left shift" throw here.
            return Enum.Parse<KeyCode>(name, true);
        }

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKey(string name) => GetKey(KeyFromName(name));
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
        public static bool GetMouseButton(int button) => buttons[button];
        public static bool GetMouseButtonDown(int button) => buttons[button] && !lastButtons[button];
        public static bool GetMouseButtonUp(int button) => !buttons[button] && lastButtons[button];
        /// <summary>
        /// Every other axis reads 0, where Unity reads the axes set up in the project.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scrollWheel : 0f;

        internal static void EndFrame()
        {
            lastKeys = new HashSet<KeyCode>(keys);
            lastButtons = (bool[])buttons.Clone();
            scrollWheel = 0f;
        }

        internal static void Clear()
        {
            keys.Clear();
            buttons = new bool[3];
            EndFrame();
        }
    }
}
