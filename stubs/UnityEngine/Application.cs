// Stands in for UnityEngine.Application: device facts (settable), the data folder, level loads,
// URLs, quitting and screenshots (a blank PNG of the screen's size: the renderer's placeholder).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static bool runInBackground;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static bool isPlaying { get { return true; } }

        // GAME_DATA_DIR, else ./GameData; created on use.
        public static string persistentDataPath
        {
            get
            {
                string d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(d)) d = Path.Combine(Directory.GetCurrentDirectory(), "GameData");
                Directory.CreateDirectory(d);
                return d;
            }
        }

        // Scenes are not written: loading one empties the scene (at the end of the frame) but for
        // the objects kept by DontDestroyOnLoad.
        public static void LoadLevel(string name)
        {
            Engine.Record("LoadLevel " + name);
            foreach (var go in Engine.scene.ToArray())
                if (go.transform.parentT is null && !go.dontDestroy) Object.Destroy(go);
        }
        /// <summary>
        /// Only records; Unity adds the named scene's objects to the ones already loaded.
        /// </summary>
        public static void LoadLevelAdditive(string name) { Engine.Record("LoadLevelAdditive " + name); }
        public static void OpenURL(string url) { Engine.Record("OpenURL " + url); }
        /// <summary>
        /// Only records: nothing is sent or destroyed, while Unity sends OnApplicationQuit and
        /// closes the player.
        /// </summary>
        public static void Quit() { Engine.Record("Quit"); }

        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            // The file is written at once here; Unity writes it only after the frame has been
            // rendered.
            File.WriteAllBytes(path, BlankPng(Screen.width, Screen.height));
            Engine.Record("CaptureScreenshot " + filename);
        }

        static byte[] BlankPng(int w, int h)
        {
            var raw = new byte[(w * 3 + 1) * h];   // RGB rows, filter 0, all black
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) zs.Write(raw, 0, raw.Length);
            var ihdr = new byte[13];
            Be(ihdr, 0, w); Be(ihdr, 4, h);
            ihdr[8] = 8; ihdr[9] = 2;
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void Be(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            Be(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head);
            s.Write(data);
            uint c = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) c = Crc(c, head[i]);
            foreach (var b in data) c = Crc(c, b);
            var crc = new byte[4];
            Be(crc, 0, (int)~c);
            s.Write(crc);
        }
        static uint Crc(uint c, byte b)
        {
            c ^= b;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            return c;
        }
    }
}
