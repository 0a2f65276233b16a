// Stand-in for ZXing.Net.Mobile (ZXing.Mobile): the camera scanner reads the code the device queues with `scan CODE`
// (`scan cancel` gives null), and BarcodeWriter renders through the served ZXing.Net into an Android.Graphics.Bitmap.
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Runtime;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        bool _torch;

        public static void Initialize(Android.App.Application app) { }

        public string TopText { get; set; }
        public string CancelButtonText { get; set; }
        public string FlashButtonText { get; set; }

        /// <summary>The torch can only be lit while the camera is open.</summary>
        public bool IsTorchOn => _torch && Host.CameraOpen;
        public void Torch(bool on) { if (Host.CameraOpen) _torch = on; }

        /// <summary>Opens the camera until the device's next `scan`; a cancelled scan gives null.</summary>
        public async Task<Result> Scan()
        {
            var code = await Host.TakeScan();
            _torch = false;
            if (code == null) return null;
            var format = code.All(char.IsDigit) ? code.Length switch { 13 => BarcodeFormat.EAN_13, 8 => BarcodeFormat.EAN_8, 12 => BarcodeFormat.UPC_A, _ => BarcodeFormat.CODE_128 }
                : BarcodeFormat.QR_CODE;
            return new Result(code, Encoding.UTF8.GetBytes(code), new ResultPoint[0], format);
        }
    }

    public class BarcodeWriter : BarcodeWriter<Bitmap>
    {
        public BarcodeWriter() { Renderer = new BitmapRenderer(); }
    }

    /// <summary>Black modules on white, one pixel per matrix cell (the encoder already scales to Options' size).</summary>
    class BitmapRenderer : IBarcodeRenderer<Bitmap>
    {
        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content) => Render(matrix, format, content, null);

        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            int w = matrix.Width, h = matrix.Height;
            var pixels = new int[w * h];
            for (var y = 0; y < h; y++)
                for (var x = 0; x < w; x++)
                    pixels[y * w + x] = matrix[x, y] ? Color.Black : Color.White;
            var bitmap = Bitmap.CreateBitmap(w, h, Bitmap.Config.Argb8888);
            bitmap.SetPixels(pixels, 0, w, 0, 0, w, h);
            return bitmap;
        }
    }
}
