// Stand-in for Mono.Android (Android.Graphics, Android.Graphics.Drawables, Android.Media): colours, bitmaps that barcode
// writers fill and the device saves, drawables by name, and a media player that checks what it is given but plays nothing.
using System;
using System.Globalization;
using System.IO;
using Android.Content;
using Android.Runtime;

namespace Android.Graphics
{
    public struct Color
    {
        public byte A, R, G, B;
        public Color(int argb) { A = (byte)(argb >> 24); R = (byte)(argb >> 16); G = (byte)(argb >> 8); B = (byte)argb; }
        public Color(int r, int g, int b, int a = 255) { A = (byte)a; R = (byte)r; G = (byte)g; B = (byte)b; }
        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;
        public static implicit operator int(Color c) => c.ToArgb();
        internal string Hex => A == 255 ? $"#{R:X2}{G:X2}{B:X2}" : $"#{A:X2}{R:X2}{G:X2}{B:X2}";

        public static Color ParseColor(string colorString)
        {
            var s = colorString?.Trim() ?? "";
            if (s.StartsWith("#") && (s.Length == 7 || s.Length == 9) && uint.TryParse(s.Substring(1), NumberStyles.HexNumber, null, out var v))
                return new Color((int)(s.Length == 7 ? v | 0xFF000000 : v));
            // Names map to this struct's own colours, so "green", "gray" and "lightgray" give
            // 0xFF008000, 0xFF808080 and 0xFFD3D3D3, where Android's parseColor gives 0xFF00FF00,
            // 0xFF888888 and 0xFFCCCCCC. "transparent" is accepted here, and an unknown name
            // throws ArgumentException rather than Java's IllegalArgumentException.
            return s.ToLowerInvariant() switch
            {
                "black" => Black, "white" => White, "red" => Red, "green" => Green, "blue" => Blue, "gray" or "grey" => Gray,
                "lightgray" or "lightgrey" => LightGray, "transparent" => Transparent,
                _ => throw new ArgumentException("Unknown color")
            };
        }

        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Green => new Color(unchecked((int)0xFF008000));
        public static Color Blue => new Color(unchecked((int)0xFF0000FF));
        public static Color Gray => new Color(unchecked((int)0xFF808080));
        public static Color LightGray => new Color(unchecked((int)0xFFD3D3D3));
    }

    /// <summary>ARGB pixels in memory.</summary>
    public class Bitmap : Java.Lang.Object
    {
        public sealed class Config : Java.Lang.Object { public static readonly Config Argb8888 = new(); Config() { } }
        readonly int[] _pixels;
        Bitmap(int width, int height) { Width = width; Height = height; _pixels = new int[width * height]; }
        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height);
        public int Width { get; }
        public int Height { get; }
        /// <summary>
        /// There is no bounds check: an x past the width reads into the next row here, where
        /// Android throws IllegalArgumentException.
        /// </summary>
        public int GetPixel(int x, int y) => _pixels[y * Width + x];
        public void SetPixel(int x, int y, int color) => _pixels[y * Width + x] = color;
        public void SetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            for (var r = 0; r < height; r++) Array.Copy(pixels, offset + r * stride, _pixels, (y + r) * Width + x, width);
        }

        /// <summary>Writes the luminance as a binary PGM (P5), for the device's `save`.</summary>
        internal void SavePgm(string file)
        {
            using var f = File.Create(file);
            var header = System.Text.Encoding.ASCII.GetBytes($"P5\n{Width} {Height}\n255\n");
            f.Write(header);
            foreach (var p in _pixels)
            {
                var c = new Color(p);
                var lum = (c.R * 299 + c.G * 587 + c.B * 114) / 1000;
                f.WriteByte((byte)(255 - (255 - lum) * c.A / 255));
            }
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        internal virtual string Name => GetType().Name;
    }
}

namespace Android.Media
{
    /// <summary>Plays nothing, but wants an existing file and the prepare/start order; each start is printed as "sound: FILE",
    /// and Completion follows on the UI thread once it has played.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        string _source;
        bool _prepared;
        public event EventHandler Completion;
        public void SetDataSource(string path)
        {
            if (!File.Exists(path)) throw new Java.IO.IOException("setDataSource failed: " + path);
            _source = path;
        }
        public void Prepare() { if (_source == null) throw new Java.Lang.IllegalStateException("prepare called in state 1"); _prepared = true; }
        public void Start()
        {
            if (!_prepared) throw new Java.Lang.IllegalStateException("start called in state 1");
            if (Host.OnUiThread) Host.Events.Add("sound: " + Path.GetFileName(_source)); else Host.Post(() => Host.Events.Add("sound: " + Path.GetFileName(_source)));
            Host.Post(() => Completion?.Invoke(this, EventArgs.Empty));
        }
        /// <summary>
        /// Does nothing and leaves the player prepared, so Start works again without Prepare,
        /// unlike Android, which needs a new prepare after stop.
        /// </summary>
        public void Stop() { }
        public void Release() { _prepared = false; }
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception { public IOException(string message) : base(message) { } }
}
