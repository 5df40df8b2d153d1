/*
 * Decodes face image bytes in any format GDI+ reads and re-encodes them as JPEG, choosing the
 * encoder by the JPEG format GUID.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace MineVel
{
    class Compressor
    {
        /// <summary>The face image re-encoded as a JPEG of quality 50; null stays null.</summary>
        public static byte[] compressFaceImage(byte[] faceImage)
        {
            if (faceImage == null)
                return null;
            // The input stream stays open while the image is used, as GDI+ may read from it until
            // saving.
            using (var input = new MemoryStream(faceImage))
            using (var image = Image.FromStream(input))
            using (var output = new MemoryStream())
            {
                var parameters = new EncoderParameters(1);
                parameters.Param[0] = new EncoderParameter(Encoder.Quality, 50L);
                image.Save(output, ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid), parameters);
                return output.ToArray();
            }
        }
    }
}
