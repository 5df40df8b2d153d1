/*
 * Stand-in for the FineReader OCR engine's interop (namespace FREngine) and its ScanManager, with
 * only the members that MineVel calls. Images are opened, cropped and written with System.Drawing;
 * text recognition is handed on to the tesseract program found in the engine folder; the scanner
 * is a device, so ScanManager.Scan takes the page image from the folder that the environment
 * variable FRENGINE_SCAN_FOLDER names (no such folder: no scan source).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;

namespace FREngine
{
    public enum BaseLanguageLetterSetEnum { BLLS_Alphabet, BLLS_Custom }
    public enum TextEncodingTypeEnum { TET_Unicode, TE_UTF8 }
    public enum CodePageEnum { CP_Unknown, CP_TABLE_DEFAULT }
    public enum ImageFileFormatEnum { IFF_Jpeg, IFF_JPEG = IFF_Jpeg, IFF_Tiff }
    public enum ScanPictureModeEnum { SPM_Color }
    public enum ScanBrightnessControlEnum { SB_Dark }
    public enum ScanPaperSizeEnum { SPS_Auto }
    public enum ScanPageRotationAngleEnum { SPR_Counterclockwise90 }
    public enum ScanOptionsInterfaceTypeEnum { SOIT_None }

    public interface IEngine
    {
        PageProcessingParams CreatePageProcessingParams();
        TextLanguage CreateTextLanguage();
        BaseLanguage CreateBaseLanguage();
        PlainText RecognizeImageAsPlainText(string imagePath, PageProcessingParams parameters, object progress, object format);
        ScanManager CreateScanManager();
        PrepareImageMode CreatePrepareImageMode();
        void StartLogging(string logFile, bool writeAnnotations);
        ImageDocument PrepareAndOpenImage(string imagePath, PrepareImageMode mode, object progress, DocumentInfo info);
        ImageModification CreateImageModification();
        Region CreateRegion();
    }

    /// <summary>The engine loaded from a folder that holds the tesseract program.</summary>
    public class Engine : IEngine
    {
        readonly string tesseract;
        string logFile;

        public Engine(string engineFolder)
        {
            tesseract = Path.Combine(engineFolder ?? "", "tesseract");
            if (!File.Exists(tesseract))
                throw new FileNotFoundException("No OCR engine in " + engineFolder, tesseract);
        }

        public PageProcessingParams CreatePageProcessingParams() { return new PageProcessingParams(); }
        public TextLanguage CreateTextLanguage() { return new TextLanguage(); }
        public BaseLanguage CreateBaseLanguage() { return new BaseLanguage(); }
        public ScanManager CreateScanManager() { return new ScanManager(); }
        public PrepareImageMode CreatePrepareImageMode() { return new PrepareImageMode(); }
        public ImageModification CreateImageModification() { return new ImageModification(); }
        public Region CreateRegion() { return new Region(); }

        public void StartLogging(string logFile, bool writeAnnotations)
        {
            this.logFile = logFile;
            log("logging started");
        }

        void log(string text)
        {
            if (logFile != null)
                File.AppendAllText(logFile, DateTime.Now.ToString("s") + " " + text + Environment.NewLine);
        }

        /// <summary>
        /// The mode, progress and info arguments are ignored, so the page opens as the file's plain
        /// pixels. FineReader Engine applies the PrepareImageMode settings when it opens an image.
        /// </summary>
        public ImageDocument PrepareAndOpenImage(string imagePath, PrepareImageMode mode, object progress, DocumentInfo info)
        {
            log("open " + imagePath);
            using (var loaded = new Bitmap(imagePath))
                return new ImageDocument(new Bitmap(loaded));
        }

        /// <summary>Runs tesseract on the image (fed on its standard input), limited to the letters
        /// of the text language's base languages; the space between words is no letter and stays.</summary>
        public PlainText RecognizeImageAsPlainText(string imagePath, PageProcessingParams parameters, object progress, object format)
        {
            // Only the letters of the base languages are taken over, as a character whitelist.
            // Recognition always runs with tesseract's English model, and the progress and format
            // arguments are ignored. FineReader Engine recognizes with the text language's own
            // languages and dictionaries.
            string letters = string.Concat(parameters.RecognizerParams.TextLanguage?.BaseLanguages.Select(b => b.LetterSet)
                                           ?? Enumerable.Empty<string>());
            var info = new ProcessStartInfo(tesseract, "stdin stdout -l eng --psm 6"
                                            + (letters.Length > 0 ? " -c \"tessedit_char_whitelist=" + letters.Replace(" ", "") + " \"" : ""))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var p = Process.Start(info))
            {
                var err = p.StandardError.ReadToEndAsync();
                byte[] image = File.ReadAllBytes(imagePath);
                p.StandardInput.BaseStream.Write(image, 0, image.Length);
                p.StandardInput.Close();
                string text = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                err.Wait();
                log("recognized " + imagePath + ": " + text.Trim());
                return new PlainText(text.TrimEnd());
            }
        }
    }

    public class PrepareImageMode { }
    public class DocumentInfo { }

    public class PageProcessingParams
    {
        public RecognizerParams RecognizerParams { get; } = new RecognizerParams();
    }

    public class RecognizerParams
    {
        public TextLanguage TextLanguage { get; set; }
    }

    public class TextLanguage
    {
        public List<BaseLanguage> BaseLanguages { get; } = new List<BaseLanguage>();
    }

    public class BaseLanguage
    {
        internal string LetterSet = "";

        /// <summary>
        /// The kind is ignored, so all letter set kinds share one string and the last call wins.
        /// FineReader Engine keeps a separate letter set for each BaseLanguageLetterSetEnum value.
        /// </summary>
        public void set_LetterSet(BaseLanguageLetterSetEnum kind, string letters)
        {
            LetterSet = letters;
        }
    }

    public class PlainText
    {
        public PlainText(string text) { Text = text; }

        public string Text { get; }

        /// <summary>Writes the text one byte a character (Latin-1), as the readers of the file
        /// take it byte by byte.</summary>
        public void SaveToTextFile(string path, TextEncodingTypeEnum encoding, CodePageEnum codePage)
        {
            // The code page argument is ignored, and TET_Unicode is written as Latin-1, one byte a
            // character. FineReader Engine writes TET_Unicode as UTF-16.
            File.WriteAllText(path, Text, encoding == TextEncodingTypeEnum.TE_UTF8 ? new UTF8Encoding(false) : Encoding.GetEncoding(28591));
        }
    }

    public class Region
    {
        internal Rectangle Bounds = Rectangle.Empty;

        /// <summary>
        /// Several rectangles merge into their bounding rectangle, and AddClipRegion merges regions
        /// the same way. For example, 0,0,10,10 and 20,20,30,30 keep the whole 0,0,30,30 area, gaps
        /// included. A FineReader Engine region is the rectangles themselves.
        /// </summary>
        public void AddRect(int left, int top, int right, int bottom)
        {
            var r = Rectangle.FromLTRB(left, top, right, bottom);
            Bounds = Bounds.IsEmpty ? r : Rectangle.Union(Bounds, r);
        }
    }

    public class ImageModification
    {
        internal Rectangle? Clip;

        public void AddClipRegion(Region region)
        {
            Clip = Clip.HasValue ? Rectangle.Union(Clip.Value, region.Bounds) : region.Bounds;
        }
    }

    public class ImageDocument
    {
        readonly Bitmap color;

        internal ImageDocument(Bitmap color) { this.color = color; }

        public Image ColorImage => new Image(color);

        public Image GrayImage => new Image(map(color, l => Color.FromArgb(l, l, l)));

        public Image BlackWhiteImage => new Image(map(color, l => l < 128 ? Color.Black : Color.White));

        /// <summary>Stretches the page's luminance to the full range.</summary>
        public void EvenBrightness()
        {
            int min = 255, max = 0;
            for (int y = 0; y < color.Height; y++)
                for (int x = 0; x < color.Width; x++)
                {
                    int l = luminance(color.GetPixel(x, y));
                    min = Math.Min(min, l);
                    max = Math.Max(max, l);
                }
            if (max <= min) return;
            for (int y = 0; y < color.Height; y++)
                for (int x = 0; x < color.Width; x++)
                {
                    Color c = color.GetPixel(x, y);
                    Func<int, int> s = v => Math.Max(0, Math.Min(255, (v - min) * 255 / (max - min)));
                    color.SetPixel(x, y, Color.FromArgb(s(c.R), s(c.G), s(c.B)));
                }
        }

        static int luminance(Color c) { return (c.R * 299 + c.G * 587 + c.B * 114) / 1000; }

        static Bitmap map(Bitmap source, Func<int, Color> f)
        {
            var rect = new Rectangle(0, 0, source.Width, source.Height);
            var result = source.Clone(rect, PixelFormat.Format32bppArgb);
            BitmapData data = result.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            var pixels = new int[data.Stride / 4 * data.Height];
            System.Runtime.InteropServices.Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = f(luminance(Color.FromArgb(pixels[i]))).ToArgb();
            System.Runtime.InteropServices.Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
            result.UnlockBits(data);
            return result;
        }
    }

    public class Image
    {
        readonly Bitmap bitmap;

        internal Image(Bitmap bitmap) { this.bitmap = bitmap; }

        public int Width => bitmap.Width;
        public int Height => bitmap.Height;

        public void WriteToFile(string path, ImageFileFormatEnum format, ImageModification modification)
        {
            WriteToFile(path, format, modification, null);
        }

        /// <summary>Writes the image, cut to the modification's clip regions (within the image).</summary>
        public void WriteToFile(string path, ImageFileFormatEnum format, ImageModification modification, object extra)
        {
            Rectangle area = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            if (modification?.Clip != null)
                area.Intersect(modification.Clip.Value);
            using (var part = bitmap.Clone(area, PixelFormat.Format24bppRgb))
                part.Save(path, format == ImageFileFormatEnum.IFF_Tiff ? ImageFormat.Tiff : ImageFormat.Jpeg);
        }
    }

    public class ScanSource
    {
        internal ScanSource(string folder) { Folder = folder; }
        internal string Folder;
        internal ScanSourceSettings Settings = new ScanSourceSettings();
    }

    public class ScanSources
    {
        internal readonly List<ScanSource> Sources = new List<ScanSource>();
        public int Count => Sources.Count;
        public ScanSource Item(int index) { return Sources[index]; }
    }

    public class ScanSourceSettings
    {
        public int Resolution { get; set; }
        public ScanPictureModeEnum PictureMode { get; set; }
        public ScanBrightnessControlEnum BrightnessControl { get; set; }
        public ScanPaperSizeEnum PaperSize { get; set; }
        public int Brightness { get; set; }
        public ScanPageRotationAngleEnum RotationAngle { get; set; }
    }

    public class StringsCollection
    {
        readonly List<string> items;
        internal StringsCollection(List<string> items) { this.items = items; }
        public int Count => items.Count;
        public string Item(int index) { return items[index]; }
    }

    /// <summary>The scanner: one source while FRENGINE_SCAN_FOLDER names an existing folder.</summary>
    public class ScanManager
    {
        public ScanManager()
        {
            string folder = Environment.GetEnvironmentVariable("FRENGINE_SCAN_FOLDER");
            if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
                ScanSources.Sources.Add(new ScanSource(folder));
        }

        public ScanSources ScanSources { get; } = new ScanSources();

        public ScanOptionsInterfaceTypeEnum ScanOptionsInterfaceType { get; set; }

        public ScanSourceSettings get_ScanSourceSettings(ScanSource source) { return source.Settings; }

        public void set_ScanSourceSettings(ScanSource source, ScanSourceSettings settings) { source.Settings = settings; }

        /// <summary>Takes the first page image in the source's folder and stores it as a TIFF file in
        /// the destination folder; returns the stored file's path.</summary>
        public StringsCollection Scan(ScanSource source, string destinationFolder, bool showDialog)
        {
            // The source settings (resolution, picture mode, brightness, paper size, rotation) and
            // showDialog have no effect here, because the page file is stored as it is. A real
            // scanner applies those settings to the scan.
            string page = Directory.GetFiles(source.Folder).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault()
                          ?? throw new IOException("No page in the scanner");
            Directory.CreateDirectory(destinationFolder);
            string stored = Path.Combine(destinationFolder, "scan_1.tif");
            using (var scanned = new Bitmap(page))
            using (var image = new Bitmap(scanned.Width, scanned.Height, PixelFormat.Format24bppRgb))
            {
                // GDI+ saves no indexed (palette or 1-bit) page as TIFF: the page is drawn in 24-bit colour
                image.SetResolution(scanned.HorizontalResolution, scanned.VerticalResolution);
                using (var g = Graphics.FromImage(image))
                    g.DrawImage(scanned, 0, 0, scanned.Width, scanned.Height);
                image.Save(stored, ImageFormat.Tiff);
            }
            return new StringsCollection(new List<string> { stored });
        }
    }
}
