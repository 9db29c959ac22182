/*
 * Encodes a string as a QR code with low error correction at 20 pixels per module. The result
 * comes back either as a WPF BitmapImage or as a GDI image. Null or whitespace input is encoded as
 * an empty string.
 */
using QRCoder;
using System.Drawing;
using System.Windows.Media.Imaging;

namespace patientcount.Resources
{
    public class QrCodeGenerator
    {
        public static BitmapImage generate(string input)
        {
            using (QRCodeGenerator qrGenerator = new QRCodeGenerator())
            using (QRCodeData qrCodeData = qrGenerator.CreateQrCode(string.IsNullOrWhiteSpace(input)? "": input, QRCodeGenerator.ECCLevel.L))
            using (QRCode qrCode = new QRCode(qrCodeData))
            using (Bitmap bitmap = qrCode.GetGraphic(20))
            {
                return BitmapToImageSource(bitmap);
            }
        }
        private static BitmapImage BitmapToImageSource(Bitmap bitmap)
        {
            using (System.IO.MemoryStream memory = new System.IO.MemoryStream())
            {
                // The bitmap is written as BMP into memory and rewound, so BitmapImage decodes it
                // from the start.
                bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Bmp);
                memory.Position = 0;
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                // OnLoad decodes the whole image during EndInit, which is needed because the
                // memory stream is disposed when this method returns.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();

                return bitmapImage;
            }
        }
        /// <summary>
        /// Same encoding as generate, returned as a GDI bitmap.
        /// </summary>
        public static Image qrToImage(string input)
        {
            using (QRCodeGenerator qrGenerator = new QRCodeGenerator())
            using (QRCodeData qrCodeData = qrGenerator.CreateQrCode(string.IsNullOrWhiteSpace(input) ? "" : input, QRCodeGenerator.ECCLevel.L))
            using (QRCode qrCode = new QRCode(qrCodeData))
            {
                // The returned bitmap is not disposed here, so the caller owns it.
                return qrCode.GetGraphic(20);
            }
        }
    }
}
