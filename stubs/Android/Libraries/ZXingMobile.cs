// Stand-in of ZXing.Net.Mobile's Android writer: ZXing.Net (the served package) encodes the barcode, and the
// pixels become the phone's bitmap.
using ZXing;
using ZXing.Common;

namespace ZXing.Mobile
{
    public class BarcodeWriter
    {
        public BarcodeFormat Format { get; set; }
        public EncodingOptions Options { get; set; } = new EncodingOptions();

        public Android.Graphics.Bitmap Write(string contents)
        {
            var writer = new ZXing.BarcodeWriterPixelData { Format = Format, Options = Options };
            var pixels = writer.Write(contents);
            return new Android.Graphics.Bitmap(pixels.Width, pixels.Height, Format + ": " + contents, pixels.Pixels);
        }
    }
}
