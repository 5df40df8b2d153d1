/*
 * Reads fields from a photographed ID card. It cuts fixed pixel rectangles out of a JPEG and runs
 * plain-text recognition on each cut with the FREngine engine held by EngineLoader. Read drives
 * the work: it empties data_path and opens the image twice. It recognizes a header strip to decide
 * the issuing country, then crops and recognizes that layout's number, name, date and nationality
 * boxes into StaticDataFeilds. Each crop is written under Path with the name held in the shared
 * static CroppedImageName, which recognitn_char then reads, so name, write and recognize must
 * happen in that order. Read's finally block deletes the files in Path and unloads the engine, so
 * loadEngine has to succeed before each Read. The static helpers at the end swap look-alike
 * letters and digits and filter characters in the recognized text.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace MineVel
{
    /// <summary>
    /// Every field except engine_error is static. Two instances running Read at once would
    /// therefore share the engine, the current crop file name and the working images. Read also
    /// reads and writes the static members of StaticDataFeilds rather than returning values.
    /// </summary>
    class Abbyy10Read
    {
        /// <summary>
        /// The file name, relative to Path, that recognitn_char recognizes. Each crop step assigns
        /// it before writing the crop, so a recognition call always reads the file written just
        /// before it.
        /// </summary>
        public static string CroppedImageName;
        /// <summary>
        /// Full target path for the next crop write, set together with CroppedImageName as Path +
        /// "\\" + name. The KSA photo crop writes to whatever path was set last, without assigning
        /// a new one.
        /// </summary>
        public static string CroppedImagePath;
        public static FREngine.StringsCollection strCollection;
        /// <summary>
        /// ColorImage of the first opened document, read before EvenBrightness is called. It is the
        /// source for the color header strips, the Qatar label probe, the full-image save and the
        /// Saudi fallback and photo crops.
        /// </summary>
        public static FREngine.Image img;
        /// <summary>
        /// ColorImage read after EvenBrightness. Most field crops come from here. One Qatar layout
        /// swaps it to the document's GrayImage for the name crop and swaps it back afterwards.
        /// </summary>
        public static FREngine.Image process_image;
        /// <summary>
        /// ColorImage of a second, separate opening of the same input file.
        /// </summary>
        public static FREngine.Image imgOrig;
        /// <summary>
        /// Replaced with a new object before every crop. AddClipRegion is applied to a fresh
        /// modification each time, so a write carries only the one rectangle added just before it.
        /// </summary>
        private static FREngine.ImageModification imageModification;
        /// <summary>
        /// Gets no clip region, so the write that uses it saves the whole picture.
        /// </summary>
        private static FREngine.ImageModification imageModification1;

        /// <summary>
        /// Recognizes the crop file Path\CroppedImageName and returns its text. The engine must be
        /// loaded and the crop already written. Read calls this after every crop; the name argument
        /// is always the current static file name, never passed in.
        /// </summary>
        public static String recognitn_char(String Path, String data_path)
        {
            // Built fresh on each call, so language settings never carry over from an earlier
            // recognition.
            FREngine.PageProcessingParams oPageProcessingParams = engineLoader.Engine.CreatePageProcessingParams();

            FREngine.TextLanguage textLanguage = engineLoader.Engine.CreateTextLanguage();
            FREngine.BaseLanguage baseLanguage = engineLoader.Engine.CreateBaseLanguage();

            // The recognizer's alphabet becomes this set: ASCII letters, digits, '<', colon,
            // slash, backslash, hyphen and space. The country and label tests in Read therefore
            // look only for Latin spellings such as "Qatar" or "BAHRAIN".
            baseLanguage.set_LetterSet(FREngine.BaseLanguageLetterSetEnum.BLLS_Alphabet, "<ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789abcdefghijklmnopqrstuvwxyz:/\\- ");
            textLanguage.BaseLanguages.Add(baseLanguage);
            oPageProcessingParams.RecognizerParams.TextLanguage = textLanguage;

            // The path is built from the Path parameter and the static CroppedImageName. Changing
            // the crop file name in Read without assigning CroppedImageName would recognize a
            // stale file.
            FREngine.PlainText plainText = engineLoader.Engine.RecognizeImageAsPlainText(Path + "\\" + CroppedImageName, oPageProcessingParams, null, null);
            // Every call saves its text as UTF-8 to the same data_path\s.txt.
            plainText.SaveToTextFile(data_path + "\\" + "s" + ".txt", FREngine.TextEncodingTypeEnum.TE_UTF8, FREngine.CodePageEnum.CP_TABLE_DEFAULT);
            String strRecognizedImage;
            strRecognizedImage = plainText.Text.ToString();
            return strRecognizedImage;
        }

        /// <summary>
        /// Set when loadEngine finds no engine. Nothing in this class resets it to false, so a
        /// failed load makes later Read calls on this instance return without doing anything.
        /// </summary>
        public bool engine_error = false;

        /// <summary>
        /// Shared by all instances. It is null until loadEngine runs and is set back to null by
        /// unloadEngine at the end of each Read.
        /// </summary>
        public static EngineLoader engineLoader = null;
        public static String ImagePath1 = null;
        /// <summary>
        /// Creates the EngineLoader only when none exists, so repeated calls reuse one engine. It
        /// then flags engine_error if the loader holds no engine. This applies to a reused loader
        /// as well as a new one.
        /// </summary>
        public void loadEngine(String enginePath)
        {
            if (engineLoader == null)
            {
                engineLoader = new EngineLoader(enginePath);
            }
            if (engineLoader.Engine == null)
                engine_error = true;
        }
        /// <summary>
        /// Disposes the shared loader and clears the reference. A following loadEngine then builds
        /// a new loader instead of reusing a disposed one. Called from Read's finally block.
        /// </summary>
        private void unloadEngine()
        {
            if (engineLoader != null)
            {
                engineLoader.Dispose();
                engineLoader = null;
            }
        }



        public static FREngine.IEngine pEngine = null;
        private static object ob = null;


        /// <summary>
        /// Extracts card fields from Path\imageName.jpg into StaticDataFeilds. data_path receives
        /// the recognized text file and log_path the engine log. Country detection is a chain of
        /// substring tests on recognized header text; the first match picks a fixed set of pixel
        /// boxes. The boxes are absolute pixel positions, so a photo at another scale or offset
        /// puts them on different content. Errors in the main work are logged and swallowed. The
        /// finally block always runs the cleanup and engine unload.
        /// </summary>
        [STAThread]
        public void Read(String Path, String imageName, String data_path, String log_path)
        {
            // With a failed engine load, the call ends here: no fields change and no files are
            // deleted.
            if (engine_error == false)
            {
                // Passed as false to every log call in this method.
                Boolean IsInsertLogInDetails = false;
                try
                {
                    String[] status = new String[3] { "Ok", "Warning", "Error" };
                    String[] dtformats = new String[1] { "dd/MM/yy" };
                    String ImagePath = Path + "\\" + imageName + "_IR.jpg";
                    // The only input image opened; ImagePath with the _IR suffix is built but not
                    // opened here.
                    String ImagePath2 = Path + "\\" + imageName + ".jpg";
                    try
                    {
                        // Empties data_path first (top-level files only, not subfolders), so the
                        // s.txt left there comes from this run's recognitions.
                        String[] files = Directory.GetFiles(data_path);
                        foreach (String file in files)
                        {
                            File.Delete(file);
                        }

                        Log.SaveLogFile("Abbyy Loading.", IsInsertLogInDetails);
                        FREngine.PrepareImageMode oPrepareImageMode = engineLoader.Engine.CreatePrepareImageMode();

                        // Engine diagnostics for this run go to log_path\EngineLogFile.TXT.
                        engineLoader.Engine.StartLogging((log_path + "\\" + "EngineLogFile.TXT"), true);
                        FREngine.DocumentInfo documentInfo = null;
                        // PrepareAndOpenImage loads the JPEG with the default prepare mode. It
                        // yields the document whose color and gray images the crops below use.
                        FREngine.ImageDocument oImageDocument = engineLoader.Engine.PrepareAndOpenImage(ImagePath2, oPrepareImageMode, null, documentInfo);
                        img = oImageDocument.ColorImage;
                        // EvenBrightness runs between the two ColorImage reads. process_image,
                        // read afterwards, is the handle used for most field crops.
                        oImageDocument.EvenBrightness();
                        process_image = oImageDocument.ColorImage;
                        // A second, independent opening of the same file.
                        FREngine.ImageDocument oImageDocument1 = engineLoader.Engine.PrepareAndOpenImage(ImagePath2, oPrepareImageMode, null, documentInfo);
                        imgOrig = oImageDocument1.ColorImage;

                        imageModification1 = engineLoader.Engine.CreateImageModification();
                        FREngine.Region region1 = engineLoader.Engine.CreateRegion();
                        region1.AddRect(0, 0, img.Width, img.Height);

                        // Writes the whole image to resultcrpp.jpg in Path. Because the finally
                        // block clears Path, this file only lasts until Read ends.
                        img.WriteToFile(Path + "\\" + "resultcrpp.jpg", FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification1, null);

                        // First header probe: the strip from (12,9) to (580,164), i.e. 568 by 155
                        // pixels, taken from process_image. AddRect takes left, top, right and
                        // bottom edges, as the later use of img.Width - 10 as a right edge shows.
                        CroppedImageName = "cropped.Tif";
                        CroppedImagePath = Path + "\\" + CroppedImageName;
                        imageModification = engineLoader.Engine.CreateImageModification();
                        FREngine.Region region = engineLoader.Engine.CreateRegion();
                        region.AddRect(12, 9, 580, 164);
                        imageModification.AddClipRegion(region);
                        ob = null;
                        process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                        string blackImageName = recognitn_char(Path, data_path);

                        // The same strip cut from img instead. The country tests can then match
                        // text recognized from either image.
                        CroppedImageName = "croppedColor.Tif";
                        CroppedImagePath = Path + "\\" + CroppedImageName;
                        imageModification = engineLoader.Engine.CreateImageModification();
                        FREngine.Region region2 = engineLoader.Engine.CreateRegion();
                        region2.AddRect(12, 9, 580, 164);
                        imageModification.AddClipRegion(region2);
                        ob = null;
                        img.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                        string colorImageName = recognitn_char(Path, data_path);

                        Log.SaveLogFile("Qatar OR OMAN or Baharain checking..", IsInsertLogInDetails);
                        // Contains is ordinal and case-sensitive, so "qatar" fails but "Qatar" or
                        // any text with "ata" in the color strip passes. This test runs before UAE
                        // and Bahrain, so a strip matching both picks Qatar.
                        if (blackImageName.Contains("Qatar") || colorImageName.Contains("Qatar") || colorImageName.Contains("ata"))
                        {
                            StaticDataFeilds.idType = "NID";
                            StaticDataFeilds.issueCountry = "QAT";

                            // Probes the box (360,236)-(515,336) of img for a number label. The
                            // label's presence selects the newer Qatar layouts; without it the
                            // older coordinates in the last branch are used.
                            CroppedImageName = "croppednumber.Tif";
                            CroppedImagePath = Path + "\\" + CroppedImageName;
                            imageModification = engineLoader.Engine.CreateImageModification();
                            FREngine.Region region29 = engineLoader.Engine.CreateRegion();
                            region29.AddRect(360, 236, 515, 336);
                            imageModification.AddClipRegion(region29);
                            ob = null;
                            img.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                            string subImageName1 = recognitn_char(Path, data_path);
                            // "ID No" contains "No" and "io no" contains "no", so in effect the
                            // test is whether the text holds "No" or "no".
                            if (subImageName1.Contains("ID No") || subImageName1.Contains("No") || subImageName1.Contains("no") || subImageName1.Contains("io no"))
                            {
                                CroppedImageName = "croppedname.Tif";
                                CroppedImagePath = Path + "\\" + CroppedImageName;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                FREngine.Region region30 = engineLoader.Engine.CreateRegion();
                                // The name box runs from (136,714) to 10 pixels inside the right
                                // edge and 5 above the bottom, so it follows the image size. For a
                                // 1000 by 800 photo it is (136,714)-(990,795).
                                region30.AddRect(136, 714, img.Width - 10, img.Height - 5);
                                imageModification.AddClipRegion(region30);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                StaticDataFeilds.firstName = recognitn_char(Path, data_path);
                                if (StaticDataFeilds.firstName != null && StaticDataFeilds.firstName != "")
                                {
                                    // Cleanup order matters. Chk_Name first turns digits into
                                    // look-alike letters, and StrValidn then drops anything not a
                                    // letter or space. For example "J0HN 5MITH." becomes "JOHN
                                    // SMITH", then "john smith", then "John Smith" after title
                                    // casing.
                                    StaticDataFeilds.firstName = Chk_Name(StaticDataFeilds.firstName);
                                    StaticDataFeilds.firstName = StrValidn(StaticDataFeilds.firstName);
                                    StaticDataFeilds.firstName = StaticDataFeilds.firstName.ToLower();
                                    StaticDataFeilds.firstName = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(StaticDataFeilds.firstName);
                                }

                                // A second label probe at (350,415)-(512,494). If it reads an
                                // expiry label, the layout with expiry beside the birth date is
                                // used; otherwise the alternative coordinates follow.
                                CroppedImageName = "croppedexpirychk.Tif";
                                CroppedImagePath = Path + "\\" + CroppedImageName;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                FREngine.Region region36 = engineLoader.Engine.CreateRegion();
                                region36.AddRect(350, 415, 512, 494);
                                imageModification.AddClipRegion(region36);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                string subImageName2 = recognitn_char(Path, data_path);
                                subImageName2 = subImageName2.Trim();
                                // Any text containing "Exp" or "iry" passes; the input was trimmed
                                // first, so surrounding spaces do not matter.
                                if (subImageName2.Contains("Expiry") || subImageName2.Contains("Exp") || subImageName2.Contains("iry"))
                                {
                                    // Document number box for this layout, (531,269)-(859,341).
                                    CroppedImageName = "croppedidnum.Tif";
                                    CroppedImagePath = Path + "\\" + CroppedImageName;
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    FREngine.Region region31 = engineLoader.Engine.CreateRegion();
                                    region31.AddRect(531, 269, 859, 341);
                                    imageModification.AddClipRegion(region31);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                    subImageName1 = recognitn_char(Path, data_path);
                                    // Chk_No turns letter look-alikes into digits, and NoValidn
                                    // then keeps only numeric characters. "2B4 O1-7" becomes "284
                                    // 01-7" and then "284017". A letter not handled by Chk_No,
                                    // such as 'X', is simply dropped.
                                    subImageName1 = Chk_No(subImageName1);
                                    StaticDataFeilds.documentNumber = NoValidn(subImageName1);

                                    CroppedImageName = "croppedexpiry.Tif";
                                    CroppedImagePath = Path + "\\" + CroppedImageName;
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    FREngine.Region region33 = engineLoader.Engine.CreateRegion();
                                    region33.AddRect(508, 411, 777, 490);
                                    imageModification.AddClipRegion(region33);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                    // Stored as recognized; the Chk_No pass for expiry runs once
                                    // after both layouts.
                                    StaticDataFeilds.expiryDate = recognitn_char(Path, data_path);

                                    CroppedImageName = "croppedDOB.Tif";
                                    CroppedImagePath = Path + "\\" + CroppedImageName;
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    FREngine.Region region34 = engineLoader.Engine.CreateRegion();
                                    region34.AddRect(507, 344, 757, 416);
                                    imageModification.AddClipRegion(region34);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                    // Chk_No only runs on non-empty text. Otherwise dateOfBirth is
                                    // not assigned in this branch.
                                    string subImageName3 = recognitn_char(Path, data_path);
                                    if (subImageName3 != null && subImageName3 != "")
                                    {
                                        StaticDataFeilds.dateOfBirth = Chk_No(subImageName3);
                                    }

                                    CroppedImageName = "croppedNationality.Tif";
                                    CroppedImagePath = Path + "\\" + CroppedImageName;
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    FREngine.Region region35 = engineLoader.Engine.CreateRegion();
                                    region35.AddRect(251, 508, 529, 590);
                                    imageModification.AddClipRegion(region35);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                    // Keeps the part before the first '/', trimmed, e.g. "Indian /
                                    // INDIA" gives "Indian". Text with no slash leaves nationality
                                    // unassigned by this branch.
                                    String subImageName7 = recognitn_char(Path, data_path);
                                    if (!subImageName7.Equals(" ") && !subImageName7.Equals(""))
                                    {
                                        int index = subImageName7.IndexOf("/");

                                        if (index != -1)
                                            StaticDataFeilds.nationality = subImageName7.Substring(0, index).Trim();
                                    }



                                }
                                else
                                {
                                    // Layout without the expiry label beside the birth date: the
                                    // same four fields from different boxes.
                                    CroppedImageName = "croppedidnum.Tif";
                                    CroppedImagePath = Path + "\\" + CroppedImageName;
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    FREngine.Region region31 = engineLoader.Engine.CreateRegion();
                                    region31.AddRect(504, 239, 831, 328);
                                    imageModification.AddClipRegion(region31);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                    subImageName1 = null;
                                    subImageName1 = recognitn_char(Path, data_path);
                                    subImageName1 = Chk_No(subImageName1);
                                    StaticDataFeilds.documentNumber = NoValidn(subImageName1);

                                    CroppedImageName = "croppedexpiry.Tif";
                                    CroppedImagePath = Path + "\\" + CroppedImageName;
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    FREngine.Region region33 = engineLoader.Engine.CreateRegion();
                                    region33.AddRect(465, 555, 725, 634);
                                    imageModification.AddClipRegion(region33);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                    StaticDataFeilds.expiryDate = recognitn_char(Path, data_path);

                                    CroppedImageName = "croppedDOB.Tif";
                                    CroppedImagePath = Path + "\\" + CroppedImageName;
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    FREngine.Region region34 = engineLoader.Engine.CreateRegion();
                                    region34.AddRect(504, 318, 759, 395);
                                    imageModification.AddClipRegion(region34);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                    StaticDataFeilds.dateOfBirth = recognitn_char(Path, data_path);
                                    if (StaticDataFeilds.dateOfBirth != null && StaticDataFeilds.dateOfBirth != "")
                                    {
                                        StaticDataFeilds.dateOfBirth = Chk_No(StaticDataFeilds.dateOfBirth);

                                    }

                                    CroppedImageName = "croppedNationality.Tif";
                                    CroppedImagePath = Path + "\\" + CroppedImageName;
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    FREngine.Region region35 = engineLoader.Engine.CreateRegion();
                                    region35.AddRect(330, 465, 552, 555);
                                    imageModification.AddClipRegion(region35);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                    // Unlike the other layout, the whole recognized text is stored
                                    // first. It stays in full when there is no '/', and is cut to
                                    // the part before the slash when there is one.
                                    StaticDataFeilds.nationality = recognitn_char(Path, data_path);
                                    if (!StaticDataFeilds.nationality.Equals(" ") && !StaticDataFeilds.nationality.Equals(""))
                                    {
                                        int index = StaticDataFeilds.nationality.IndexOf("/");

                                        if (index != -1)
                                            StaticDataFeilds.nationality = StaticDataFeilds.nationality.Substring(0, index).Trim();
                                    }
                                }
                                // Shared by both newer layouts. An empty expiry skips Chk_No, and
                                // the final ten-character check then discards it.
                                if (StaticDataFeilds.expiryDate != null && StaticDataFeilds.expiryDate != "")
                                {
                                    StaticDataFeilds.expiryDate = Chk_No(StaticDataFeilds.expiryDate);
                                }
                            }
                            else
                            {

                                // Older Qatar layout, chosen when the label probe found no "No".
                                CroppedImageName = "croppedidnum.Tif";
                                CroppedImagePath = Path + "\\" + CroppedImageName;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                FREngine.Region region31 = engineLoader.Engine.CreateRegion();
                                region31.AddRect(363, 244, 739, 325);
                                imageModification.AddClipRegion(region31);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                StaticDataFeilds.documentNumber = recognitn_char(Path, data_path);
                                // The same Chk_No then NoValidn chain as above, applied directly
                                // to the stored field.
                                StaticDataFeilds.documentNumber = Chk_No(StaticDataFeilds.documentNumber);
                                StaticDataFeilds.documentNumber = NoValidn(StaticDataFeilds.documentNumber);

                                CroppedImageName = "croppednameOld.Tif";
                                CroppedImagePath = Path + "\\" + CroppedImageName;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                FREngine.Region region30 = engineLoader.Engine.CreateRegion();
                                region30.AddRect(147, 748, 1315, 838);
                                imageModification.AddClipRegion(region30);
                                ob = null;
                                // Only the name crop uses the gray image of the first document.
                                // process_image must be switched back before the next crop, or the
                                // remaining fields would be cut from gray too.
                                process_image = oImageDocument.GrayImage;
                                process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                StaticDataFeilds.firstName = recognitn_char(Path, data_path);
                                if (StaticDataFeilds.firstName != null && StaticDataFeilds.firstName != "")
                                {
                                    StaticDataFeilds.firstName = Chk_Name(StaticDataFeilds.firstName);
                                    StaticDataFeilds.firstName = StrValidn(StaticDataFeilds.firstName);
                                }

                                // Restores the ColorImage handle for the date and nationality
                                // crops.
                                process_image = oImageDocument.ColorImage;
                                CroppedImageName = "croppedDOB.Tif";
                                CroppedImagePath = Path + "\\" + CroppedImageName;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                FREngine.Region region34 = engineLoader.Engine.CreateRegion();
                                region34.AddRect(369, 324, 649, 411);
                                imageModification.AddClipRegion(region34);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                StaticDataFeilds.dateOfBirth = recognitn_char(Path, data_path);
                                if (StaticDataFeilds.dateOfBirth != null && StaticDataFeilds.dateOfBirth != "")
                                {

                                    StaticDataFeilds.dateOfBirth = Chk_No(StaticDataFeilds.dateOfBirth);

                                }

                                CroppedImageName = "croppedexpiry.Tif";
                                CroppedImagePath = Path + "\\" + CroppedImageName;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                FREngine.Region region33 = engineLoader.Engine.CreateRegion();
                                region33.AddRect(371, 407, 664, 486);
                                imageModification.AddClipRegion(region33);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                StaticDataFeilds.expiryDate = recognitn_char(Path, data_path);
                                if (StaticDataFeilds.expiryDate != null && StaticDataFeilds.expiryDate != "")
                                {
                                    StaticDataFeilds.expiryDate = Chk_No(StaticDataFeilds.expiryDate);

                                }
                                CroppedImageName = "croppedNationality.Tif";
                                CroppedImagePath = Path + "\\" + CroppedImageName;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                FREngine.Region region35 = engineLoader.Engine.CreateRegion();
                                region35.AddRect(230, 490, 526, 580);
                                imageModification.AddClipRegion(region35);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                StaticDataFeilds.nationality = recognitn_char(Path, data_path);
                                // Trims, then keeps the part before '/' and runs Chk_Name on it
                                // only when a slash exists. "Ind1an / X" becomes "IndIan"; text
                                // without a slash is kept trimmed but not passed through Chk_Name.
                                if (!StaticDataFeilds.nationality.Equals(" ") && !StaticDataFeilds.nationality.Equals(""))
                                {
                                    StaticDataFeilds.nationality = StaticDataFeilds.nationality.Trim();
                                    int index = StaticDataFeilds.nationality.IndexOf("/");
                                    if (index != -1)
                                    {
                                        StaticDataFeilds.nationality = StaticDataFeilds.nationality.Substring(0, index);
                                        StaticDataFeilds.nationality = StaticDataFeilds.nationality.Trim();
                                        StaticDataFeilds.nationality = Chk_Name(StaticDataFeilds.nationality);
                                    }
                                }
                            }
                            // Sets idType to "NID" again at the end of the Qatar branch, which the
                            // name split after the country branches tests for.
                            StaticDataFeilds.idType = "NID";
                        }
                        else if (blackImageName.Contains("United Arab Emirates") || blackImageName.Contains("United Arab Emirate") || blackImageName.Contains("United Arab") || colorImageName.Contains("United Arab Emirates"))
                        {
                            // UAE card. Any black-strip text with "United Arab" passes, since the
                            // longer spellings contain it; the color strip must hold the full
                            // phrase.
                            Log.SaveLogFile("UAE checking..", IsInsertLogInDetails);
                            StaticDataFeilds.idType = "NID";
                            StaticDataFeilds.issueCountry = "UAE";

                            CroppedImageName = "croppedidnum.Tif";
                            CroppedImagePath = Path + "\\" + CroppedImageName;
                            imageModification = engineLoader.Engine.CreateImageModification();
                            FREngine.Region region3 = engineLoader.Engine.CreateRegion();
                            // Number box (479,305)-(954,373), cleaned with the same Chk_No then
                            // NoValidn chain.
                            region3.AddRect(479, 305, 954, 373);
                            imageModification.AddClipRegion(region3);
                            ob = null;
                            process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                            StaticDataFeilds.documentNumber = recognitn_char(Path, data_path);
                            StaticDataFeilds.documentNumber = Chk_No(StaticDataFeilds.documentNumber);
                            StaticDataFeilds.documentNumber = NoValidn(StaticDataFeilds.documentNumber);

                            CroppedImageName = "croppedname.Tif";
                            CroppedImagePath = Path + "\\" + CroppedImageName;
                            imageModification = engineLoader.Engine.CreateImageModification();
                            FREngine.Region region5 = engineLoader.Engine.CreateRegion();
                            region5.AddRect(160, 560, 929, 660);
                            imageModification.AddClipRegion(region5);
                            ob = null;
                            process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                            // Only Chk_Name runs on the UAE name. Punctuation is kept and there is
                            // no title casing, unlike the newer Qatar path.
                            StaticDataFeilds.firstName = recognitn_char(Path, data_path);
                            if (StaticDataFeilds.firstName != null && StaticDataFeilds.firstName != "")
                                StaticDataFeilds.firstName = Chk_Name(StaticDataFeilds.firstName);


                            CroppedImageName = "croppedNationality.Tif";
                            CroppedImagePath = Path + "\\" + CroppedImageName;
                            imageModification = engineLoader.Engine.CreateImageModification();
                            FREngine.Region region7 = engineLoader.Engine.CreateRegion();
                            region7.AddRect(233, 719, 634, 803);
                            imageModification.AddClipRegion(region7);
                            ob = null;
                            process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                            // Nationality is stored exactly as recognized, with no slash split or
                            // character mapping.
                            StaticDataFeilds.nationality = recognitn_char(Path, data_path);
                        }
                        else if (blackImageName.Contains("BAHRAIN") || blackImageName.Contains("BAHRAI") || colorImageName.Contains("BAH"))
                        {
                            // Bahrain card: upper-case "BAHRAI" or "BAHRAIN" in the black strip,
                            // or "BAH" anywhere in the color strip.
                            Log.SaveLogFile("Baharain checking..", IsInsertLogInDetails);
                            StaticDataFeilds.idType = "NID";
                            StaticDataFeilds.issueCountry = "BHR";

                            CroppedImageName = "croppedidnum.Tif";
                            CroppedImagePath = Path + "\\" + CroppedImageName;
                            imageModification = engineLoader.Engine.CreateImageModification();
                            FREngine.Region region11 = engineLoader.Engine.CreateRegion();
                            // Number box (470,280)-(885,360), then the same Chk_No then NoValidn
                            // cleanup.
                            region11.AddRect(470, 280, 885, 360);
                            imageModification.AddClipRegion(region11);
                            ob = null;
                            process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                            StaticDataFeilds.documentNumber = recognitn_char(Path, data_path);
                            StaticDataFeilds.documentNumber = Chk_No(StaticDataFeilds.documentNumber);
                            StaticDataFeilds.documentNumber = NoValidn(StaticDataFeilds.documentNumber);

                            CroppedImageName = "croppedname.Tif";
                            CroppedImagePath = Path + "\\" + CroppedImageName;
                            imageModification = engineLoader.Engine.CreateImageModification();
                            FREngine.Region region12 = engineLoader.Engine.CreateRegion();
                            region12.AddRect(86, 647, 1164, 774);
                            imageModification.AddClipRegion(region12);
                            ob = null;
                            process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                            // A wide name box spanning about 1078 pixels; non-empty text goes
                            // through Chk_Name only.
                            StaticDataFeilds.firstName = recognitn_char(Path, data_path);
                            if (StaticDataFeilds.firstName != null && StaticDataFeilds.firstName != "")
                                StaticDataFeilds.firstName = Chk_Name(StaticDataFeilds.firstName);

                            CroppedImageName = "croppedNationality.Tif";
                            CroppedImagePath = Path + "\\" + CroppedImageName;
                            imageModification = engineLoader.Engine.CreateImageModification();
                            FREngine.Region region7 = engineLoader.Engine.CreateRegion();
                            region7.AddRect(577, 475, 867, 544);
                            imageModification.AddClipRegion(region7);
                            ob = null;
                            process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                            StaticDataFeilds.nationality = recognitn_char(Path, data_path);
                        }
                        else
                        {
                            // None of the first three countries matched. Both header strips are
                            // recognized again from a lower, wider band to test for Oman, Kuwait,
                            // the newer Qatar card and Saudi in that order.
                            Log.SaveLogFile("OMANandKuwait checking..", IsInsertLogInDetails);
                            CroppedImageName = "cropped.Tif";
                            CroppedImagePath = Path + "\\" + CroppedImageName;
                            imageModification = engineLoader.Engine.CreateImageModification();
                            FREngine.Region region23 = engineLoader.Engine.CreateRegion();
                            // Band (350,150)-(1132,247), 782 by 97 pixels. The same band is cut
                            // from img next so both images are tested.
                            region23.AddRect(350, 150, 1132, 247);
                            imageModification.AddClipRegion(region23);
                            ob = null;
                            process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                            // Overwrites the first-probe text, so the tests below only see this
                            // band.
                            blackImageName = recognitn_char(Path, data_path);

                            CroppedImageName = "croppedColor.Tif";
                            CroppedImagePath = Path + "\\" + CroppedImageName;
                            imageModification = engineLoader.Engine.CreateImageModification();
                            FREngine.Region region24 = engineLoader.Engine.CreateRegion();
                            region24.AddRect(350, 150, 1132, 247);
                            imageModification.AddClipRegion(region24);
                            ob = null;
                            img.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                            colorImageName = recognitn_char(Path, data_path);

                            if (blackImageName.Contains("OMAN") || blackImageName.Contains("oman")
                            || blackImageName.Contains("OMA") || blackImageName.Contains("oma")
                            || blackImageName.Contains("om") || colorImageName.Contains("OM"))
                            {
                                // Oman card. The test also accepts lowercase "om" anywhere in the
                                // black strip, so any text with those two letters in sequence
                                // picks this branch.
                                StaticDataFeilds.idType = "NID";
                                StaticDataFeilds.issueCountry = "OMN";
                                CroppedImageName = "croppednumber.Tif";
                                CroppedImagePath = Path + "\\" + CroppedImageName;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                FREngine.Region region28 = engineLoader.Engine.CreateRegion();
                                // Number box (734,400)-(1109,477), cleaned like the other document
                                // numbers.
                                region28.AddRect(734, 400, 1109, 477);
                                imageModification.AddClipRegion(region28);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                StaticDataFeilds.documentNumber = recognitn_char(Path, data_path);
                                StaticDataFeilds.documentNumber = Chk_No(StaticDataFeilds.documentNumber);
                                StaticDataFeilds.documentNumber = NoValidn(StaticDataFeilds.documentNumber);

                                CroppedImageName = "croppedDOB.Tif";
                                CroppedImagePath = Path + "\\" + CroppedImageName;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                FREngine.Region region29 = engineLoader.Engine.CreateRegion();
                                region29.AddRect(762, 537, 1082, 618);
                                imageModification.AddClipRegion(region29);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                StaticDataFeilds.dateOfBirth = recognitn_char(Path, data_path);

                                if (StaticDataFeilds.dateOfBirth != null && StaticDataFeilds.dateOfBirth != "")
                                {
                                    // Chk_Date needs at least 10 characters. Shorter text is
                                    // cleared to "" here, and the final check then sets it to
                                    // null.
                                    if (StaticDataFeilds.dateOfBirth.Length >= 10)
                                        StaticDataFeilds.dateOfBirth = Chk_Date(StaticDataFeilds.dateOfBirth);
                                    else
                                        StaticDataFeilds.dateOfBirth = "";
                                }


                                CroppedImageName = "croppedexpiry.Tif";
                                CroppedImagePath = Path + "\\" + CroppedImageName;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                FREngine.Region region30 = engineLoader.Engine.CreateRegion();
                                region30.AddRect(754, 470, 1085, 542);
                                imageModification.AddClipRegion(region30);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                StaticDataFeilds.expiryDate = recognitn_char(Path, data_path);
                                if (StaticDataFeilds.expiryDate != null && StaticDataFeilds.expiryDate != "")
                                {

                                    // Short expiry text becomes a single space here rather than
                                    // "". The final cleanup strips the space, so the result is the
                                    // same: the ten-character test fails and expiry becomes null.
                                    if (StaticDataFeilds.expiryDate.Length >= 10)
                                        StaticDataFeilds.expiryDate = Chk_Date(StaticDataFeilds.expiryDate);
                                    else
                                        StaticDataFeilds.expiryDate = " ";
                                }

                            }

                            else if (blackImageName.Contains("KU") || blackImageName.Contains("wa") ||
                                blackImageName.Contains("WA") || blackImageName.Contains("KUWAIT") ||
                                blackImageName.Contains("KUV") || blackImageName.Contains("KUW") ||
                                colorImageName.Contains("KU") || colorImageName.Contains("ku") ||
                                colorImageName.Contains("WA"))
                            {
                                // Kuwait card. Any "KU", "WA" or lowercase "wa" in either strip
                                // passes, so many non-Kuwait texts can land here. This branch sets
                                // issueCountry but not idType.
                                Log.SaveLogFile("Kuwait checking..", IsInsertLogInDetails);

                                StaticDataFeilds.issueCountry = "KWT";
                                CroppedImageName = "croppednumber.Tif";
                                CroppedImagePath = Path + "\\" + CroppedImageName;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                FREngine.Region region25 = engineLoader.Engine.CreateRegion();
                                // Number box (693,213)-(1135,283) at the top right.
                                region25.AddRect(693, 213, 1135, 283);
                                imageModification.AddClipRegion(region25);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                StaticDataFeilds.documentNumber = recognitn_char(Path, data_path);
                                StaticDataFeilds.documentNumber = Chk_No(StaticDataFeilds.documentNumber);
                                StaticDataFeilds.documentNumber = NoValidn(StaticDataFeilds.documentNumber);

                                CroppedImageName = "croppedDOB.Tif";
                                CroppedImagePath = Path + "\\" + CroppedImageName;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                FREngine.Region region26 = engineLoader.Engine.CreateRegion();
                                region26.AddRect(872, 754, 1137, 832);
                                imageModification.AddClipRegion(region26);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                StaticDataFeilds.dateOfBirth = recognitn_char(Path, data_path);
                                if (StaticDataFeilds.dateOfBirth != null && StaticDataFeilds.dateOfBirth != "")
                                {
                                    // Called without a length check; Chk_Date returns "" for text
                                    // under 10 characters itself.
                                    StaticDataFeilds.dateOfBirth = Chk_Date(StaticDataFeilds.dateOfBirth);
                                }

                                CroppedImageName = "croppedexpiry.Tif";
                                CroppedImagePath = Path + "\\" + CroppedImageName;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                FREngine.Region region27 = engineLoader.Engine.CreateRegion();
                                // The expiry box sits on the left of the same band as the
                                // birth-date box.
                                region27.AddRect(310, 758, 562, 837);
                                imageModification.AddClipRegion(region27);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                StaticDataFeilds.expiryDate = recognitn_char(Path, data_path);
                                if (StaticDataFeilds.expiryDate != null && StaticDataFeilds.expiryDate != "")
                                {
                                    StaticDataFeilds.expiryDate = Chk_Date(StaticDataFeilds.expiryDate);

                                }

                                CroppedImageName = "croppedname.Tif";
                                CroppedImagePath = Path + "\\" + CroppedImageName;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                FREngine.Region region28 = engineLoader.Engine.CreateRegion();
                                // Name box (470,482)-(1334,561), then Chk_Name.
                                region28.AddRect(470, 482, 1334, 561);
                                imageModification.AddClipRegion(region28);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                StaticDataFeilds.firstName = recognitn_char(Path, data_path);
                                if (StaticDataFeilds.firstName != null || StaticDataFeilds.firstName != "")
                                    StaticDataFeilds.firstName = Chk_Name(StaticDataFeilds.firstName);

                                CroppedImageName = "croppedGender.Tif";
                                CroppedImagePath = Path + "\\" + CroppedImageName;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                FREngine.Region region4 = engineLoader.Engine.CreateRegion();
                                // A small 65 by 77 pixel box holding the single gender letter.
                                region4.AddRect(498, 643, 563, 720);
                                imageModification.AddClipRegion(region4);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                try
                                {
                                    // The try covers the Substring below. Empty recognized text
                                    // makes Substring(0,1) throw, and the catch leaves gender
                                    // null.
                                    StaticDataFeilds.gender = recognitn_char(Path, data_path);
                                    if (StaticDataFeilds.gender != null || StaticDataFeilds.gender != "")
                                    {
                                        // Only the first character counts: "Male" gives "M", "f"
                                        // gives "F". Anything else, such as a misread "N", becomes
                                        // a single space.
                                        StaticDataFeilds.gender = StaticDataFeilds.gender.Substring(0, 1);
                                        if (StaticDataFeilds.gender == "m" || StaticDataFeilds.gender == "M")
                                            StaticDataFeilds.gender = "M";
                                        else if (StaticDataFeilds.gender == "f" || StaticDataFeilds.gender == "F")
                                            StaticDataFeilds.gender = "F";
                                        else
                                            StaticDataFeilds.gender = " ";
                                    }

                                }
                                catch (Exception ex)
                                {
                                    StaticDataFeilds.gender = null;
                                }

                                CroppedImageName = "croppedNationality.Tif";
                                CroppedImagePath = Path + "\\" + CroppedImageName;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                FREngine.Region region7 = engineLoader.Engine.CreateRegion();
                                // Nationality box (994,651)-(1127,714), stored as recognized.
                                region7.AddRect(994, 651, 1127, 714);
                                imageModification.AddClipRegion(region7);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                StaticDataFeilds.nationality = recognitn_char(Path, data_path);
                            }
                            else
                            {

                                // Probes the top band (405,18)-(792,209) for ministry wording that
                                // marks the newer Qatar card. If none matches, the card is handled
                                // as Saudi.
                                CroppedImageName = "cropping for newQID.Tif";
                                CroppedImagePath = Path + "\\" + CroppedImageName;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                FREngine.Region region45 = engineLoader.Engine.CreateRegion();
                                region45.AddRect(405, 18, 792, 209);
                                imageModification.AddClipRegion(region45);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                colorImageName = recognitn_char(Path, data_path);


                                if (colorImageName.Contains("Qatar") || colorImageName.Contains("State") || colorImageName.Contains("Minis")
                                || colorImageName.Contains("Inter") || colorImageName.Contains("Inte") || colorImageName.Contains("Depart")
                                || colorImageName.Contains("Affair") || colorImageName.Contains("Affa") || colorImageName.Contains("Expat"))
                                {
                                    // Newer Qatar card. Any of the listed fragments, such as
                                    // "Minis" or "Expat", is enough.
                                    StaticDataFeilds.idType = "NID";
                                    StaticDataFeilds.issueCountry = "QAT";
                                    CroppedImageName = "croppedDoc.Tif";
                                    CroppedImagePath = Path + "\\" + CroppedImageName;
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    FREngine.Region region43 = engineLoader.Engine.CreateRegion();
                                    region43.AddRect(540, 293, 869, 361);
                                    imageModification.AddClipRegion(region43);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                    StaticDataFeilds.documentNumber = recognitn_char(Path, data_path);
                                    // When an upper-case "NO" or "N0" label was read with the
                                    // number, the first six characters are dropped. For example
                                    // "ID NO 28412345678" becomes "28412345678". Math.Min keeps
                                    // Substring in range when the text is shorter than six.
                                    if (StaticDataFeilds.documentNumber.Contains("NO") || StaticDataFeilds.documentNumber.Contains("N0"))
                                    {
                                        StaticDataFeilds.documentNumber = StaticDataFeilds.documentNumber.Substring(Math.Min(6, StaticDataFeilds.documentNumber.Length));
                                    }
                                    StaticDataFeilds.documentNumber = Chk_No(StaticDataFeilds.documentNumber);
                                    StaticDataFeilds.documentNumber = NoValidn(StaticDataFeilds.documentNumber);

                                    CroppedImageName = "croppedDOB.Tif";
                                    CroppedImagePath = Path + "\\" + CroppedImageName;
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    FREngine.Region region44 = engineLoader.Engine.CreateRegion();
                                    region44.AddRect(529, 496, 817, 573);
                                    imageModification.AddClipRegion(region44);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                    StaticDataFeilds.dateOfBirth = recognitn_char(Path, data_path);
                                    if (StaticDataFeilds.dateOfBirth != null && StaticDataFeilds.dateOfBirth != "")
                                    {
                                        StaticDataFeilds.dateOfBirth = Chk_No(StaticDataFeilds.dateOfBirth);
                                    }

                                    CroppedImageName = "croppedExp.Tif";
                                    CroppedImagePath = Path + "\\" + CroppedImageName;
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    FREngine.Region region33 = engineLoader.Engine.CreateRegion();
                                    region33.AddRect(377, 427, 804, 500);
                                    imageModification.AddClipRegion(region33);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                    StaticDataFeilds.expiryDate = recognitn_char(Path, data_path);
                                    if (StaticDataFeilds.expiryDate != null && StaticDataFeilds.expiryDate != "")
                                    {
                                        // Finds where the expiry label ends: the first 'y', else
                                        // the first space, else the letter closing a shortened
                                        // "Validity". When no marker is found, index1 stays -1 and
                                        // Substring(0) keeps the whole text.
                                        int index1 = -1;
                                        if (StaticDataFeilds.expiryDate.Contains("y"))
                                            index1 = StaticDataFeilds.expiryDate.IndexOf("y");
                                        else if (StaticDataFeilds.expiryDate.Contains(" "))
                                            index1 = StaticDataFeilds.expiryDate.IndexOf(" ");
                                        else if (StaticDataFeilds.expiryDate.Contains("Validit"))
                                            index1 = StaticDataFeilds.expiryDate.IndexOf("t");
                                        else if (StaticDataFeilds.expiryDate.Contains("Validi"))
                                            index1 = StaticDataFeilds.expiryDate.IndexOf("t");
                                        else if (StaticDataFeilds.expiryDate.Contains("Valid"))
                                            index1 = StaticDataFeilds.expiryDate.IndexOf("d");
                                        else if (StaticDataFeilds.expiryDate.Contains("Val"))
                                            index1 = StaticDataFeilds.expiryDate.IndexOf("l");
                                        // For example "Expiry 12/O5/2025": the first 'y' is at
                                        // index 5, Substring(6) gives " 12/O5/2025", Trim and
                                        // Chk_No give "12/05/2025".
                                        StaticDataFeilds.expiryDate = StaticDataFeilds.expiryDate.Substring(index1 + 1);
                                        StaticDataFeilds.expiryDate = StaticDataFeilds.expiryDate.Trim();
                                        StaticDataFeilds.expiryDate = Chk_No(StaticDataFeilds.expiryDate);
                                    }

                                    CroppedImageName = "croppedName.Tif";
                                    CroppedImagePath = Path + "\\" + CroppedImageName;
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    FREngine.Region region40 = engineLoader.Engine.CreateRegion();
                                    region40.AddRect(20, 661, 998, 731);
                                    imageModification.AddClipRegion(region40);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                    // Removes the label in front of the name. Text after the first
                                    // colon is used if present, else the text after a leading
                                    // "Name" (five characters), else the text after the first
                                    // space. "Name: Ali Hassan" becomes "Ali Hassan".
                                    StaticDataFeilds.firstName = recognitn_char(Path, data_path);
                                    if (StaticDataFeilds.firstName.Contains(":"))
                                    {
                                        int ind = StaticDataFeilds.firstName.IndexOf(":");
                                        StaticDataFeilds.firstName = StaticDataFeilds.firstName.Substring(ind + 1);
                                        StaticDataFeilds.firstName = StaticDataFeilds.firstName.Trim();
                                    }
                                    else if (StaticDataFeilds.firstName.StartsWith("Name"))
                                    {
                                        StaticDataFeilds.firstName = StaticDataFeilds.firstName.Substring(5);
                                        StaticDataFeilds.firstName = StaticDataFeilds.firstName.Trim();
                                    }
                                    else if (StaticDataFeilds.firstName.Contains(" "))
                                    {
                                        int ind = StaticDataFeilds.firstName.IndexOf(" ");
                                        StaticDataFeilds.firstName = StaticDataFeilds.firstName.Substring(ind);
                                        StaticDataFeilds.firstName = StaticDataFeilds.firstName.Trim();
                                    }
                                }
                                else
                                {
                                    // Saudi check. The number is read from the lower-left box,
                                    // from (52,781) to the bottom edge. A valid number sets the
                                    // card to KSA; otherwise idType becomes "OC".
                                    Log.SaveLogFile("Saudi checking..", IsInsertLogInDetails);
                                    CroppedImageName = "cropped.Tif";
                                    CroppedImagePath = Path + "\\" + CroppedImageName;
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    FREngine.Region region35 = engineLoader.Engine.CreateRegion();
                                    // The bottom edge is img.Height, so the box grows with the
                                    // image height.
                                    region35.AddRect(52, 781, 379, img.Height);
           
                                    imageModification.AddClipRegion(region35);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);

                                    StaticDataFeilds.documentNumber = recognitn_char(Path, data_path);
                                    StaticDataFeilds.documentNumber = Chk_No(StaticDataFeilds.documentNumber);
                                    StaticDataFeilds.documentNumber = NoValidn(StaticDataFeilds.documentNumber);
                                    // After NoValidn, only numeric characters remain.
                                    // Chk_DocNUMSaudi then runs only on non-empty text and returns
                                    // "" or null when nothing usable is left.
                                    if (StaticDataFeilds.documentNumber != null && StaticDataFeilds.documentNumber != "")
                                        StaticDataFeilds.documentNumber = Chk_DocNUMSaudi(StaticDataFeilds.documentNumber);

                                    // If the first image gave no number, the same box is cut from
                                    // img and recognized again. Only Chk_DocNUMSaudi is applied
                                    // this time, so '-' and '/' survive and letters other than o
                                    // and s reject the text.
                                    if (StaticDataFeilds.documentNumber == null || StaticDataFeilds.documentNumber == "")
                                    {
                                        CroppedImageName = "croppedColor.Tif";
                                        CroppedImagePath = Path + "\\" + CroppedImageName;
                                        imageModification = engineLoader.Engine.CreateImageModification();
                                        FREngine.Region region35new = engineLoader.Engine.CreateRegion();
                                        region35new.AddRect(52, 781, 379, img.Height);
                                        imageModification.AddClipRegion(region35new);
                                        ob = null;
                                        img.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);

                                        StaticDataFeilds.documentNumber = recognitn_char(Path, data_path);
                                        if (StaticDataFeilds.documentNumber != null && StaticDataFeilds.documentNumber != "")
                                            StaticDataFeilds.documentNumber = Chk_DocNUMSaudi(StaticDataFeilds.documentNumber);
                                    }
                                    // checkStr only records whether a document number was found by
                                    // either attempt.
                                    string checkStr = "false";
                                    if (StaticDataFeilds.documentNumber != null && StaticDataFeilds.documentNumber != "")
                                    { checkStr = "true"; }

                                    if (checkStr == "true")
                                    {
                                        StaticDataFeilds.idType = "NID";
                                        StaticDataFeilds.issueCountry = "KSA";
                                        // Writes a crop of img, (30,212)-(388,674), to whichever
                                        // crop path was set last. It is not recognized; the
                                        // finally block deletes it with the other files in Path.
                                        imageModification = engineLoader.Engine.CreateImageModification();
                                        FREngine.Region region4 = engineLoader.Engine.CreateRegion();
                                        region4.AddRect(30, 212, 388, 674);
                                        imageModification.AddClipRegion(region4);
                                        ob = null;
                                        img.WriteToFile(CroppedImagePath, FREngine.ImageFileFormatEnum.IFF_JPEG, imageModification, ob);
                                    }
                                    else
                                    { StaticDataFeilds.idType = "OC"; }

                                }
                            }
                        }


                        // For NID cards, the recognized name is split once at its first space
                        // after trimming. Other card types keep the whole name in firstName.
                        if (StaticDataFeilds.idType == "NID")
                        {
                            try
                            {
                                if (StaticDataFeilds.firstName != null && StaticDataFeilds.firstName.Trim().Contains(" "))
                                {
                                    StaticDataFeilds.firstName = StaticDataFeilds.firstName.Trim();
                                    int index1 = StaticDataFeilds.firstName.IndexOf(" ");
                                    // For example "Ahmed Ali Khan" gives firstName "Ahmed" and
                                    // lastName "Ali Khan". A name without a space leaves firstName
                                    // as is and clears lastName.
                                    String fname = StaticDataFeilds.firstName.Substring(0, index1);
                                    String lname = StaticDataFeilds.firstName.Substring(index1 + 1);
                                    StaticDataFeilds.firstName = fname;
                                    StaticDataFeilds.lastName = lname;
                                }
                                else
                                {
                                    StaticDataFeilds.lastName = null;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.SaveErrorFile("Error In Splitting the name", ex, IsInsertLogInDetails);
                                // A failed split is logged and only lastName is cleared; firstName
                                // keeps whatever it held.
                                StaticDataFeilds.lastName = null;
                            }
                        }

                        try
                        {

                            // Dates must reduce to exactly ten characters of digits and '/', such
                            // as "12/05/1990". "12-05-1990" becomes "12051990", which is eight
                            // characters and is discarded.
                            StaticDataFeilds.dateOfBirth = RemoveSpecialCharacters(StaticDataFeilds.dateOfBirth);
                            if (StaticDataFeilds.dateOfBirth.Trim().Length != 10)
                            {
                                // A null dateOfBirth makes RemoveSpecialCharacters throw. The
                                // empty catch below then also skips the expiry cleanup, leaving
                                // expiryDate as recognized.
                                StaticDataFeilds.dateOfBirth = null;
                            }

                            StaticDataFeilds.expiryDate = RemoveSpecialCharacters(StaticDataFeilds.expiryDate);
                            if (StaticDataFeilds.expiryDate.Trim().Length != 10)
                            {
                                StaticDataFeilds.expiryDate = null;
                            }
                        }
                        catch (Exception ex)
                        {

                        }

                        // Clears the static image and engine references; the finally block repeats
                        // this on the error path too.
                        img = null;
                        pEngine = null;

                    }
                    catch (Exception ex)
                    {
                        // Failures in the extraction are logged and not rethrown. Fields set
                        // before the failure keep their values, and the finally block still runs.
                        Log.SaveErrorFile("Read() in Abbyy8: Error", ex, IsInsertLogInDetails);
                    }
                    finally
                    {
                        // Runs whether or not extraction failed. It releases the static image
                        // handles, clears Path and unloads the engine.
                        img = null;
                        strCollection = null;
                        process_image = null;
                        pEngine = null;
                        try
                        {
                            // Deletes the top-level files in Path, which include the input image,
                            // resultcrpp.jpg and every crop. A failed delete stops the loop, and
                            // the error is ignored.
                            String[] files = Directory.GetFiles(Path);
                            foreach (String file in files)
                            {
                                File.Delete(file);
                            }

                        }
                        catch (Exception ex)
                        {
                        }
                        // Unloading here means the next Read needs a fresh loadEngine first.
                        unloadEngine();
                    }
                }
                catch (Exception e)
                {
                    // Only failures outside the inner try reach here, for example from
                    // unloadEngine or the error logging itself. They are logged and rethrown to
                    // the caller.
                    Log.SaveErrorFile(" Abbyy10Read: Error", e, IsInsertLogInDetails);
                    throw;
                }
            }
        }
        /// <summary>
        /// Keeps only the ASCII digits 0 to 9 and '/', in their original order. "DOB: 12/O5/1990"
        /// gives "12/5/1990", because the letters, including the misread 'O', are dropped. A null
        /// argument throws when the loop starts.
        /// </summary>
        public static string RemoveSpecialCharacters(string str)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                if ((c >= '0' && c <= '9') || c == '/')
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Normalizes a Saudi document number. It maps o/O to 0 and s/S to 5 and keeps digits, '-'
        /// and '/'. Any other character, including an inner space, rejects the whole text with "".
        /// For example "1O2S-3" gives "1025-3" and "10 25" gives "".
        /// </summary>
        public static String Chk_DocNUMSaudi(String DocNum)
        {
            try
            {
                DocNum = DocNum.Trim();
                // Starts as null, so input that is empty after trimming returns null rather than
                // "". Both null and "" count as no number where Read tests the result.
                string newDocumentNUm = null;
                bool IsSuccessfullValid = true;

                foreach (char c in DocNum)
                {
                    if (c == 'o' || c == 'O')
                    {
                        newDocumentNUm = newDocumentNUm + "0";
                    }
                    else if (c == 's' || c == 'S')
                    {
                        newDocumentNUm = newDocumentNUm + "5";
                    }
                    else if (c == '-' || c == '/')
                    {
                        newDocumentNUm = newDocumentNUm + (c);
                    }
                    else if (char.IsDigit(c))
                    {
                        newDocumentNUm = newDocumentNUm + (c);
                    }
                    else
                    {
                        // One bad character ends the loop at once; the characters gathered so far
                        // are discarded.
                        IsSuccessfullValid = false;
                        break;
                    }
                }
                if (IsSuccessfullValid == false)
                    return "";
                else
                    return newDocumentNUm;
            }
            catch (Exception ex)
            {
                // A null argument throws in Trim and is turned into "" here.
                return "";
            }
        }
        /// <summary>
        /// Reduces text to its numeric characters, trimmed. " 28 40-1 " gives "28401". Two
        /// Arabic-Indic digits, zero and one, are turned into spaces first, so they are removed
        /// rather than kept. A null argument throws.
        /// </summary>
        public static string NoValidn(string value)
        {
            value = value.Trim();
            value = value.Replace('٠', ' ');//٠  FORE ARABIC-INDIC DIGIT ZERO
            value = value.Replace('١', ' ');
            int len = value.Length;
            char[] c = value.ToCharArray();
            // The filter uses Char.IsNumber, which accepts every Unicode numeric character, not
            // just ASCII 0 to 9.
            c = Array.FindAll<char>(value.ToCharArray(), (y => Char.IsNumber(y)));
            value = new string(c);
            return value.Trim();

        }
        /// <summary>
        /// Normalizes a document number without rejecting anything. o/O become 0 and s/S become 5;
        /// digits, letters, spaces and '-' are kept. Other characters, including '/', are dropped.
        /// "A-1o/2" gives "A-102"; empty input returns null and a null argument returns "".
        /// </summary>
        public static String Chk_DocNUM(String DocNum)
        {
            try
            {

                DocNum = DocNum.Trim();
                string newDocumentNUm = null;

                foreach (char c in DocNum)
                {
                    if (c == 'o' || c == 'O')
                    {
                        newDocumentNUm = newDocumentNUm + "0";
                    }
                    else if (c == 's' || c == 'S')
                    {
                        newDocumentNUm = newDocumentNUm + "5";
                    }
                    else if (c == '-' || c == ' ')
                    {
                        newDocumentNUm = newDocumentNUm + (c);
                    }
                    else if (char.IsDigit(c) || char.IsLetter(c))
                    {
                        newDocumentNUm = newDocumentNUm + (c);
                    }
                }
                return newDocumentNUm;
            }
            catch (Exception ex)
            {
                return "";
            }
        }
        /// <summary>
        /// Replaces digits that look like letters in names: 0→O, 6→G, 5→S, 8→B, 2→Z. "A5HRAF"
        /// becomes "ASHRAF". Other digits stay, and StrValidn removes them later where it is
        /// called.
        /// </summary>
        public static string Chk_Name(string value)
        {
            value = value.Replace('0', 'O');
            value = value.Replace('6', 'G');
            value = value.Replace('5', 'S');
            value = value.Replace('8', 'B');
            value = value.Replace('2', 'Z');
            return value;
        }

        /// <summary>
        /// Replaces letters that look like digits in numbers and dates, e.g. "1O/O5/l99O" becomes
        /// "10/05/1990". It works on the whole string, so label words change too: "DOB" becomes
        /// "008". Each mapping targets a digit, so the order of the replacements does not affect
        /// the result.
        /// </summary>
        public static string Chk_No(string value)
        {
            value = value.Replace("o", "0");
            value = value.Replace('O', '0');
            value = value.Replace('D', '0');
            value = value.Replace('Q', '0');
            value = value.Replace('S', '5');
            value = value.Replace('I', '1');
            value = value.Replace('i', '1');
            value = value.Replace('l', '1');
            value = value.Replace('B', '8');
            value = value.Replace('G', '6');
            value = value.Replace('Z', '2');
            value = value.Replace('U', '0');
            value = value.Replace('T', '7');
            value = value.Replace('e', '6');
            return value;
        }
        /// <summary>
        /// Keeps only letters and whitespace, trimmed. "Ali, Hassan." becomes "Ali Hassan". The two
        /// Arabic-Indic digits are first turned into spaces, so they act as word breaks instead of
        /// vanishing.
        /// </summary>
        public static string StrValidn(string value)
        {
            value = value.Replace('٠', ' ');//٠  FORE ARABIC-INDIC DIGIT ZERO
            value = value.Replace('١', ' ');
            char[] c = value.ToCharArray();
            // Char.IsLetter accepts letters of any script, so non-Latin letters in the text are
            // kept.
            c = Array.FindAll<char>(value.ToCharArray(), (y => Char.IsLetter(y) || Char.IsWhiteSpace(y)));
            value = new string(c);
            return value.Trim();
        }
        /// <summary>
        /// Rebuilds a dd/mm/yyyy-style date from at least 10 characters of trimmed text. Positions
        /// 2 and 5 become '/' whatever they held. Other positions map o/O to 0 and s/S to 5, keep
        /// digits and skip spaces; any other character returns "". "12 05 1990" gives "12/05/1990".
        /// Null or shorter input returns "".
        /// </summary>
        public static String Chk_Date(String Date)
        {
            try
            {
                Date = Date.Trim();
                string newDate = null;
                bool IsSuccessfullValid = true;
                int locationRec = 0;
                if (Date.Length >= 10)
                {
                    foreach (char c in Date)
                    {

                        // Positions count every input character, spaces included. Text longer than
                        // ten characters passes its extra characters through the same rules, so
                        // "12-05-19900" gives eleven characters, which the final length check in
                        // Read rejects.
                        if (locationRec == 2 || locationRec == 5)
                        {
                            newDate = newDate + "/";
                        }
                        else if (c == 'o' || c == 'O')
                        {
                            newDate = newDate + "0";
                        }
                        else if (c == 's' || c == 'S')
                        {
                            newDate = newDate + "5";
                        }
                        else if (char.IsDigit(c))
                        {
                            newDate = newDate + (c);
                        }
                        else
                        {
                            // A space is skipped without output but still advances locationRec, so
                            // the slash positions stay tied to the input characters.
                            if (c != ' ')
                            {
                                IsSuccessfullValid = false;
                                break;
                            }
                        }
                        // Not reached after a rejecting character, because the loop has already
                        // broken out.
                        locationRec += 1;

                    }
                    if (IsSuccessfullValid == false)
                        return "";
                    else
                        return newDate;

                }
                else
                    return "";
            }
            catch (Exception ex)
            {
                return "";
            }
        }

    }
}
