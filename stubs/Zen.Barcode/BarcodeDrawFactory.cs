// Stand-in for Zen.Barcode, which no registry here serves: only the members that patientcount calls.
// Code 128 barcodes are encoded and drawn by ZXing.Net.
using System.Collections.Generic;
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.OneD;

namespace Zen.Barcode
{
    public static class BarcodeDrawFactory
    {
        public static Code128BarcodeDraw Code128WithChecksum { get; } = new Code128BarcodeDraw();
    }

    public class Code128BarcodeDraw
    {
        // Bars maxBarHeight pixels high, each module scale pixels wide, with Code 128's own check symbol.
        public Image Draw(string text, int maxBarHeight, int scale)
        {
            var noMargin = new Dictionary<EncodeHintType, object> { { EncodeHintType.MARGIN, 0 } };
            var modules = new Code128Writer().encode(text, BarcodeFormat.CODE_128, 0, maxBarHeight, noMargin);
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.CODE_128,
                Options = new EncodingOptions { Width = modules.Width * scale, Height = maxBarHeight, Margin = 0, PureBarcode = true }
            };
            return writer.Write(modules);
        }
    }
}
