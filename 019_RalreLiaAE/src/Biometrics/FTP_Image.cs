/*
 * Wraps raw image bytes read from a file together with fixed dimensions and a finger index.
 * GetInstance is the only place that sets the loaded flag, and it does no decoding or size check
 * on the pixel data.
 */
using RalreLia.AE.Utils;

namespace RalreLia.AE.Biometrics
{
    public class FTP_Image
    {
        private byte[] pixels;

        public byte[] Pixels
        {
            get { return pixels; }
            set { pixels = value; }
        }
        private int width;

        public int Width
        {
            get { return width; }
            set { width = value; }
        }
        private int height;

        public int Height
        {
            get { return height; }
            set { height = value; }
        }
        private int fingerIndex;

        public int FingerIndex
        {
            get { return fingerIndex; }
            set { fingerIndex = value; }
        }
        private int quality;

        public int Quality
        {
            get { return quality; }
            set { quality = value; }
        }

        private bool imageLoaded;
        public bool ImageLoaded { get { return imageLoaded; } }

        /// <summary>
        /// Width and height are always set to 256 by 400, whatever the file holds, and Quality
        /// stays 0. A missing or unreadable path throws from File.ReadAllBytes instead of returning
        /// an unloaded image.
        /// </summary>
        public static FTP_Image GetInstance(string path, int fingerIndex)
        {
            FTP_Image ftp = new FTP_Image();
            ftp.Height = 400;
            ftp.Width = 256;
            ftp.FingerIndex = fingerIndex;
            ftp.Pixels = Utils.Utils.ReadAllChars(path);
            ftp.imageLoaded = ftp.Pixels != null;
            return ftp;
        }
	}
}
