/*
 * Scans one identity document through the ABBYY FineReader Engine, works out which card layout it
 * is by reading small header crops, and fills static fields with name, document number, dates,
 * nationality, gender and issuing country, plus full-card and face pictures. loadEngine must
 * create the shared EngineLoader before Read or capture run. Read empties the temp folders, scans,
 * then tests layouts in a fixed order; the local flag fl stops later tests once one layout
 * matches. Each field is cut from the page into a temp file named by CroppedImageName and read
 * back by recognitn_char. The filter helpers then swap letters and digits that OCR confuses and
 * remove unwanted characters.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;
using FREngine;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;


namespace MineVel
{
    /// <summary>
    /// Almost all state is held in static fields that every instance shares, including the engine,
    /// the scanned images, the crop file name and the results. Two Read or capture calls running at
    /// the same time would therefore overwrite each other's crops and results. Only tmpImage and
    /// ImagePath belong to an instance.
    /// </summary>
    class IDProcessing
    {

        /// <summary>
        /// Instance paths used only by the machine-readable ID check in Read: tmpImage names the
        /// TIFF of the page's lower third and ImagePath the whole-page JPEG. Read's finally block
        /// sets both to null, so they do not outlive one call.
        /// </summary>
        public string tmpImage = "";
        public string ImagePath = "";
        //abbyy FineReader engine object
        public static EngineLoader engineLoader = null;

        /// <summary>
        /// Read and capture set this to null when they finish; all engine calls in the shown code
        /// go through engineLoader.Engine instead.
        /// </summary>
        public static FREngine.IEngine pEngine = null;


        public static String ImagePath1 = null;
        // DOU processor fields
        public static String CroppedImageName;
        /// <summary>
        /// recognitn_char rebuilds its input path from CroppedImageName under appPath\OCR, while
        /// each crop is written to CroppedImagePath. Every step sets both to the same file before
        /// writing and recognizing. Changing only one of them would make recognition read an older
        /// crop with the same name, or a file that was never written.
        /// </summary>
        public static String CroppedImagePath;

        /// <summary>
        /// File paths returned by the last scan; only Item(0), the first page, is ever opened. Both
        /// Read and capture clear it in their finally blocks.
        /// </summary>
        public static FREngine.StringsCollection strCollection = null;

        /// <summary>
        /// Working root under the user's temp folder. Read empties or creates its OCR subfolder,
        /// which holds the scan and all crops, and its DATA subfolder, which holds recognized text,
        /// on every call. Example: with a temp path of C:\Temp\ this is C:\Temp\VICAS, and the
        /// first crop is C:\Temp\VICAS\OCR\cropped.Tif.
        /// </summary>
        public static String appPath = Path.Combine(System.IO.Path.GetTempPath(), "VICAS");

        /// <summary>
        /// Colour version of the current page. The full-card and face JPEGs are cut from it, and
        /// its Width and Height set the page-relative rectangles.
        /// </summary>
        public static FREngine.Image img = null;
        /// <summary>
        /// Black-and-white version of the same page. Every crop that is passed to recognition is
        /// cut from this image, not from the colour one.
        /// </summary>
        public static FREngine.Image process_image = null;
        /// <summary>
        /// Reused for each crop: every step creates a new modification holding one clip rectangle.
        /// Because a new one is made each time, rectangles from earlier crops never carry over into
        /// the next file.
        /// </summary>
        private static FREngine.ImageModification imageModification = null;
        /// <summary>
        /// Passed as the last WriteToFile argument when the lower-third TIFF is written in the
        /// machine-readable ID check. It is reset to null just before that write.
        /// </summary>
        private static object ob1 = null;
        /// <summary>
        /// Second modification slot, used for the whole-page copy right after the scan and for the
        /// machine-readable strips near the bottom of the page.
        /// </summary>
        private static FREngine.ImageModification imageModification1 = null;
        /// <summary>
        /// Passed as the last WriteToFile argument on most crops and set to null before each write.
        /// </summary>
        private static object ob = null;

        /// <summary>
        /// Result fields. Read blanks them before scanning, and each recognized layout fills the
        /// ones it can. In DOB and ExpDate a single space means text was read but failed the
        /// slash-and-digits check. An empty string means the field was not reached or recognition
        /// returned nothing.
        /// </summary>
        public static String DOB;
        public static String Nationality;
        public static String gender;
        public static String DocNum;

        public static String FamilyName;
        public static String GivenName;
        public static String ExpDate;
        public static String imgPath;
        /// <summary>
        /// Three-letter issuing-country code set by the matching branch. The shown branches use
        /// QAT, UAE, OMN, KWT, BHR and KSA. It stays empty when no branch in this file sets it.
        /// </summary>
        public static String placeOfIssue;
        public static String MiddleName;
        public static String placeOfbirth;
        /// <summary>
        /// Outcome code set by Read. OC means no layout matched or a field step failed. NID means
        /// an identity card or licence was recognized here. INC means the pictures could not be
        /// saved. LICENSERROR means the scan or recognition threw.
        /// </summary>
        public static string DocType;
        public static string ImageName;

        public static string abbyyReadForOC;

        public static System.Drawing.Bitmap bmpface;
        public static System.Drawing.Bitmap bmpfullimage;
        public static System.Drawing.Bitmap bmp = null;
        public static System.Drawing.Bitmap bout = null;

        /// <summary>
        /// GDI+ images loaded through byteArrayToImage. FullImage holds the whole card or page, and
        /// FaceImage holds the photo crop. Read replaces FullImage even when no layout matches.
        /// </summary>
        public static System.Drawing.Image FaceImage;
        public static System.Drawing.Image FullImage;

        /// <summary>
        /// Prefix of an older temp file that Read deletes from the OCR folder as imagename_1.jpg.
        /// With the default empty value, that path is OCR\_1.jpg.
        /// </summary>
        public static string imagename = "";
        /** Recognition settings*/
        public static string recognitn_char()
        {
            // Recognizes the crop most recently written as CroppedImageName and returns its plain
            // text, or null if any engine call throws. Callers must write the crop file first and
            // set CroppedImageName to it. The custom letter set limits output to Latin letters,
            // digits, '<', ':' and '/', so text in other scripts on the card cannot appear in the
            // result. Upper and lower case are both allowed because the header checks look for
            // mixed-case words.
            try
            {
                FREngine.PageProcessingParams PP = engineLoader.Engine.CreatePageProcessingParams();
                FREngine.TextLanguage TL = engineLoader.Engine.CreateTextLanguage();
                FREngine.BaseLanguage BL = engineLoader.Engine.CreateBaseLanguage();
                BL.set_LetterSet(BaseLanguageLetterSetEnum.BLLS_Custom, "<ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789abcdefghijklmnopqrstuvwxyz:/");
                TL.BaseLanguages.Add(BL);
                PP.RecognizerParams.TextLanguage = TL;
                // The input path is built from CroppedImageName, not from CroppedImagePath, so
                // both must name the same file.
                PlainText PlainChar = engineLoader.Engine.RecognizeImageAsPlainText(appPath + "\\OCR\\" + CroppedImageName, PP, null, null);

                // Every call overwrites DATA\s.txt with the latest text. After the last
                // recognition before a PassportProcessing step, this file holds that step's text.
                PlainChar.SaveToTextFile(appPath + "\\DATA\\s.txt", TextEncodingTypeEnum.TET_Unicode, CodePageEnum.CP_Unknown);
                String Dc = PlainChar.Text.ToString();

                return Dc;
            }
            catch (Exception) { return null; }
        }

        // To validate with different chars 
        public static string val_validn(String value)
        {
            // Maps letters that OCR often returns in place of digits onto those digits, for
            // numeric fields. o, O, D and Q become 0; S becomes 5; I, i and l become 1; B becomes
            // 8; G becomes 6. Example: "O1/O5/l98S" becomes "01/05/1985". The whole string is
            // changed, so letters in a label are converted too. A null input throws inside the
            // try, and the method returns null.
            try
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

                return value;
            }
            catch (Exception) { return null; }

        }
        /// <summary>
        /// Reverse mapping for name fields: 0 becomes O, 6 becomes G, 5 becomes S, 8 becomes B and
        /// 2 becomes Z. Example: "J0HN 5MITH" becomes "JOHN SMITH". Digits with no entry, such as
        /// 1, are left here and later removed by docNameValidn. A null input returns null.
        /// </summary>
        public static string strValidn(String value)
        {
            try
            {
                value = value.Replace("0", "O");
                value = value.Replace('6', 'G');
                value = value.Replace('5', 'S');
                value = value.Replace('8', 'B');
                value = value.Replace('2', 'Z');
                return value;
            }
            catch (Exception) { return null; }

        }
        /// <summary>
        /// Cleans a name or nationality. U+0660 and U+0661 (Arabic-Indic zero and one) become
        /// spaces. Then only letters, whitespace and hyphens are kept, and the result is trimmed.
        /// char.IsLetter also accepts letters of other scripts, so those survive. Example: "JOHN
        /// SM1TH-LEE." becomes "JOHN SMTH-LEE". An input with no letters gives an empty string.
        /// </summary>
        public static string docNameValidn(String value)
        {
            try
            {
                value = value.Replace('\u0660', ' ');
                value = value.Replace('\u0661', ' ');
                char[] cArray = value.ToCharArray();
                cArray = Array.FindAll(cArray, c => (char.IsLetter(c) || char.IsWhiteSpace(c) || c == '-'));
                value = new string(cArray);

                return value.Trim();
            }
            catch (Exception) { return null; }

        }
        /// <summary>
        /// Cleans a document number. The same two Arabic-Indic digits become spaces, then only
        /// characters that pass char.IsNumber, plus whitespace, are kept, and the result is
        /// trimmed. Other Arabic-Indic digits pass IsNumber and stay. Inner spaces stay as well.
        /// Example: "No. 284 1O5" after val_validn is "N0. 284 105", and this method turns it into
        /// "0 284 105".
        /// </summary>
        public static string docValidn(String value)
        {
            try
            {
                value = value.Replace('\u0660', ' ');
                value = value.Replace('\u0661', ' ');
                char[] cArray = value.ToCharArray();
                cArray = Array.FindAll(cArray, c => (char.IsNumber(c) || char.IsWhiteSpace(c)));
                value = new string(cArray);
                return value.Trim();
            }
            catch (Exception) { return null; }

        }
        //Load licensing engine
        public void loadEngine()
        {

            // Creates the shared EngineLoader once, from the path returned by
            // Config.getAbbyLoaction. Later calls keep the existing loader. Read and capture use
            // engineLoader.Engine without a null check, so this method must run first. Any error
            // is passed on to the caller.
            try
            {

                //load engine if not already loaded
                if (engineLoader == null)
                {
                    String engineLoaderFilePath = null;
                    engineLoaderFilePath = Config.getAbbyLoaction();
                    engineLoader = new EngineLoader(engineLoaderFilePath);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void unloadEngine()
        {

            // Disposes the shared loader and sets the field to null so a later loadEngine can
            // create a new one. When nothing is loaded it does nothing.
            try
            {

                if (engineLoader != null)
                {
                    engineLoader.Dispose();
                    engineLoader = null;
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        /**
         * Method for ID verification
         * */
        public void Read(Boolean log_flag)
        {
            
            // Runs one scan-and-read cycle and leaves the results in the static fields. It empties
            // or creates OCR and DATA, resets the results, scans, and opens the first page. It
            // then tests layouts in this order: old Qatar, UAE, machine-readable ID, Oman, Kuwait,
            // Bahrain, passport, Saudi licence, new Qatar, Saudi ID. fl set to 1 skips every later
            // test. Exceptions from scanning or recognition set LICENSERROR and are rethrown.
            // Failures inside a field step mostly end the call early with OC or INC.
            String[] files;
            try
            {
                // Old scans and crops are deleted one file at a time. A file that cannot be
                // deleted is skipped rather than stopping the run, so a stale file with the same
                // name as a new crop may remain until it is overwritten.
                if (Directory.Exists(appPath + "\\OCR"))
                {
                    files = System.IO.Directory.GetFiles(appPath + "\\OCR");
                    if (files.Length != 0)
                    {
                        for (int i = 0; i < files.Length; i++)
                        {
                            try
                            {
                                System.IO.File.Delete(files[i]);
                            }
                            catch (Exception ex) { }
                        }
                    }
                }
                else
                {
                    System.IO.Directory.CreateDirectory(appPath + "\\OCR");
                }
                // The same clean-up for DATA, where recognitn_char saves s.txt and where the error
                // paths delete s_doc.txt.
                if (Directory.Exists(appPath + "\\DATA"))
                {
                    files = System.IO.Directory.GetFiles(appPath + "\\DATA");
                    if (files.Length != 0)
                    {
                        for (int i = 0; i < files.Length; i++)
                        {
                            try
                            {
                                System.IO.File.Delete(files[i]);
                            }
                            catch (Exception ex) { }
                        }
                    }
                }
                else
                {
                    System.IO.Directory.CreateDirectory(appPath + "\\DATA");
                }
                try
                {
                    // Resets the listed result fields so they do not keep values from the previous
                    // document. DocType starts as OC, which is also the final outcome when no
                    // later branch changes it.
                    DOB = "";

                    Nationality = "";



                    DocNum = "";


                    FamilyName = "";
                    GivenName = "";
                    ExpDate = "";
                    DocType = "OC";
                    gender = "";
                    imgPath = "";
                    placeOfIssue = "";
                    MiddleName = "";
                    
                  
                    // result is shared by every slash-and-digits check below. The checks that do
                    // not reset it first depend on it still being true at that point. fl becomes 1
                    // as soon as a layout is recognized, and every later layout test is guarded by
                    // fl == 0.
                    Boolean result = true;
                    int fl = 0;

                    try
                    {

                        //Creating Scan Manager
                        FREngine.ScanManager scanManager = null;

                        // Scanner setup. The source index comes from Config.getScannervalue. The
                        // page is scanned in colour at 300 dpi, with automatic paper size, dark
                        // brightness control at level 80, and a 90-degree counterclockwise
                        // rotation.
                        scanManager = engineLoader.Engine.CreateScanManager();

                        // Set the settings for the first source.
                        FREngine.ScanSourceSettings sourceSettings = null;
                        //************************

                        string str = Config.getScannervalue().ToString();

                        // Convert.ToInt32 throws FormatException if the configured value is not an
                        // integer. That exception is caught below, where DocType becomes
                        // LICENSERROR.
                        sourceSettings = scanManager.get_ScanSourceSettings(scanManager.ScanSources.Item(Convert.ToInt32(str)));

                        // Every fixed rectangle in Read is a pixel position on a page scanned at
                        // this resolution and rotation. Changing either setting moves the content
                        // under all of those coordinates.
                        sourceSettings.Resolution = 300;
                        sourceSettings.PictureMode = FREngine.ScanPictureModeEnum.SPM_Color;
                        sourceSettings.BrightnessControl = ScanBrightnessControlEnum.SB_Dark;
                        sourceSettings.PaperSize = ScanPaperSizeEnum.SPS_Auto;
                        sourceSettings.Brightness = 80;
                        sourceSettings.RotationAngle = ScanPageRotationAngleEnum.SPR_Counterclockwise90;
                        scanManager.ScanOptionsInterfaceType = ScanOptionsInterfaceTypeEnum.SOIT_None;
                        // Changes to sourceSettings take effect only after they are written back
                        // to the same source with set_ScanSourceSettings.
                        scanManager.set_ScanSourceSettings(scanManager.ScanSources.Item(Convert.ToInt32(str)), sourceSettings);
                       
                        //************************


                        Log.SaveLogFile("Scan Process Started.............", log_flag);
                        //scanning 
                        strCollection = scanManager.Scan(scanManager.ScanSources.Item(System.Convert.ToInt32(str)), appPath + "\\OCR", false);
                        Log.SaveLogFile("Scan Process ended...............", log_flag);

                        // create prepare image mode
                        FREngine.PrepareImageMode prepareImageMode = engineLoader.Engine.CreatePrepareImageMode();


                        // Engine logging goes to EngineLogFile.TXT under appPath and starts only
                        // after the scan.
                        engineLoader.Engine.StartLogging(appPath + "\\EngineLogFile.TXT", true);
                        FREngine.ImageDocument imageDocument = null;
                        FREngine.DocumentInfo docInfo = null;

                        //abbyy to get the strcollection.item(0) as *.tif file only
                        imageDocument = engineLoader.Engine.PrepareAndOpenImage(strCollection.Item(0).ToString(), prepareImageMode, null, docInfo);
                        // The opened document gives a colour and a black-and-white version of the
                        // page. Recognition crops come from process_image, and saved pictures come
                        // from img.
                        img = imageDocument.ColorImage;
                        process_image = imageDocument.BlackWhiteImage;

                        //set top and bottom clipping
                        imageModification1 = engineLoader.Engine.CreateImageModification();
                        FREngine.Region region = engineLoader.Engine.CreateRegion();
                        // A rectangle covering the whole page, so resultcrpp.jpg is an uncropped
                        // colour copy. AddRect takes left, top, right and bottom; later rectangles
                        // such as (0, img.Height - 100, img.Width - 200, img.Height) only make
                        // sense in that order.
                        region.AddRect(0, 0, img.Width , img.Height );
                        imageModification1.AddClipRegion(region);
                        img.WriteToFile(appPath + "\\OCR\\resultcrpp.jpg", FREngine.ImageFileFormatEnum.IFF_Jpeg, imageModification1);
                       
                        
                        // First layout test. The top-left band from x 4 to 430 and y 0 to 169 is
                        // recognized and searched for words from the older Qatar header.
                        CroppedImageName = "cropped.Tif";
                        CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                        //left clipping
                        imageModification = engineLoader.Engine.CreateImageModification();
                         region = engineLoader.Engine.CreateRegion();
                        region.AddRect(4, 0, 430, 169);
                         
                        imageModification.AddClipRegion(region);
                       
                        ob = null;
                        process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                        String Doc = recognitn_char();


                        // Contains is case-sensitive, so the list holds both capitalisations and a
                        // frequent misreading, Stata. Any one fragment is enough to choose this
                        // layout.
                        if (Doc.Contains("Qatar") || Doc.Contains("State") || Doc.Contains("Stata") || Doc.Contains("qat") || Doc.Contains("Qat"))
                        {
                            fl = 1;
                            Log.SaveLogFile("Qatar ID Card Reading started", log_flag);
                            //NID
                            DocType = "NID";
                            // Second test inside this layout. The strip (13,167)-(195,221) is read
                            // for label text. A match selects the first set of field rectangles,
                            // and anything else falls to the else branch with shifted ones.
                            placeOfIssue = "QAT";
                            CroppedImageName = "croppedforNwcdCheck.Tif";
                            CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                            //left clipping
                            imageModification = engineLoader.Engine.CreateImageModification();
                            region = engineLoader.Engine.CreateRegion();
                            region.AddRect(13, 167, 195, 221);
                            imageModification.AddClipRegion(region);
                            ob = null;
                            process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                            String nwc = recognitn_char();

                            if (nwc.Contains("NO") || nwc.Contains("ID") || nwc.Contains("IO")||nwc.Contains("ia"))
                            {
                                //Name
                                CroppedImageName = "croppedname.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                                //left clipping
                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                // Name strip: the bottom 100 rows, ending 200 pixels short of the
                                // right edge. For a 1000 by 650 page this is (0,550)-(800,650).
                                region.AddRect(0, img.Height - 100, img.Width - 200, img.Height);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);


                                Log.SaveLogFile("Recognizing the Name....................", log_flag);

                                GivenName = recognitn_char();


                                try
                                {
                                    // Removes the label. Text after the first colon is kept;
                                    // without a colon, text after the first space. With neither,
                                    // IndexOf gives -1 and Substring(0) keeps everything.
                                    // strValidn then turns digit look-alikes into letters, and
                                    // docNameValidn strips all but letters, spaces and hyphens.
                                    // Example: "Name: J0HN 5MITH" gives "JOHN SMITH".
                                    if (!GivenName.Equals(" ") && !GivenName.Equals(""))
                                    {
                                        int d = GivenName.IndexOf(":");
                                        if (d != -1)
                                            GivenName = GivenName.Substring(d + 1);
                                        else
                                        {
                                            d = GivenName.IndexOf(" ");
                                            GivenName = GivenName.Substring(d + 1);
                                        }
                                        GivenName = GivenName.Trim();
                                        GivenName = strValidn(GivenName);
                                        GivenName = docNameValidn(GivenName);

                                    }
                                }
                                catch (Exception e)
                                {
                                    // A failure while parsing the name abandons the whole read:
                                    // DocType becomes OC and Read returns, so fields later in this
                                    // branch stay blank. File.Delete does nothing when s_doc.txt
                                    // does not exist.
                                    Log.SaveErrorFile("Error!", e, log_flag);
                                    System.IO.File.Delete(appPath + "\\DATA\\s_doc.txt");
                                    DocType = "OC";
                                    return;
                                }
                                //docNo
                                CroppedImageName = "croppednumber.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                                //left clipping
                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                region.AddRect(269, 167, 601, 221);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                Log.SaveLogFile("Recognizing the DocNum....................", log_flag);

                                // The number is cleaned in two passes. val_validn first turns
                                // look-alike letters into digits so docValidn keeps them. Example:
                                // "2841O5" becomes "284105"; without the first pass docValidn
                                // would drop the O and give "28415".
                                DocNum = recognitn_char();

                                DocNum = val_validn(DocNum);
                                DocNum = docValidn(DocNum);

                                //DOB
                                CroppedImageName = "croppedDOB.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                region.AddRect(267, 235, 577, 299);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                Log.SaveLogFile("Recognizing the DOB....................", log_flag);

                                // Date check. The trimmed text is split on '/', and every part
                                // must pass Microsoft.VisualBasic.Information.IsNumeric, otherwise
                                // DOB becomes a single space. "12/03/1985" passes; "12/Mar/1985"
                                // fails on "Mar". Text with no slash is a single part, so
                                // "12031985" passes too. result is not reset here because it still
                                // holds its initial true.
                                DOB = recognitn_char();

                                DOB = val_validn(DOB);

                                if (!DOB.Equals(" ") && !DOB.Equals(""))
                                {
                                    DOB = DOB.Trim();
                                    string[] validate = DOB.Split('/');
                                    Log.SaveLogFile("DOB validation starts", log_flag);
                                    foreach (String v in validate)
                                    {
                                        if (!Microsoft.VisualBasic.Information.IsNumeric(v))
                                            result = false;
                                    }
                                    Log.SaveLogFile("DOB validation ended", log_flag);
                                    if (result == false)
                                        DOB = " ";
                                }


                                //Expiry date
                                CroppedImageName = "croppedexpiry.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                region.AddRect(269, 301, 573, 353);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                Log.SaveLogFile("Recognizing the ExpDate....................", log_flag);

                                ExpDate = recognitn_char();

                                ExpDate = val_validn(ExpDate);
                                try
                                {
                                    // Unlike the DOB check above, this check is inside a try. If
                                    // recognition returned null, val_validn also returns null,
                                    // Equals throws, and the call ends with OC.
                                    if (!ExpDate.Equals(" ") && !ExpDate.Equals(""))
                                    {
                                        ExpDate = ExpDate.Trim();
                                        string[] validate1 = ExpDate.Split('/');
                                        // result is set back to true first, because the DOB check
                                        // may have left it false.
                                        result = true;
                                        Log.SaveLogFile("Expiry date validation starts", log_flag);

                                        foreach (String val in validate1)
                                        {
                                            if (!Microsoft.VisualBasic.Information.IsNumeric(val))
                                                result = false;
                                        }
                                        Log.SaveLogFile("Expiry date validation ended", log_flag);
                                        if (result == false)
                                            ExpDate = " ";
                                    }

                                }
                                catch (Exception e)
                                {
                                    Log.SaveErrorFile("Error!", e, log_flag);
                                    System.IO.File.Delete(appPath + "\\DATA\\s_doc.txt");
                                    DocType = "OC";
                                    return;
                                }
                                //Nationality
                                CroppedImageName = "croppedNationality.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                region.AddRect(187, 349, 501, 401);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);


                                Log.SaveLogFile("Recognizing the Nationality....................", log_flag);

                                // Nationality field for this variant, at (187,349)-(501,401) on
                                // the black-and-white page.
                                Nationality = recognitn_char();
                                try
                                {
                                    // Keeps the text after a colon, then cuts at the first '/'. If
                                    // there is no '/', the last two characters are dropped;
                                    // Math.Max stops the length going negative on one-character
                                    // text. Example: "Nationality:INDIA/x" gives "INDIA".
                                    // "Nat:JORDAN xx" with no slash gives "JORDAN " and then
                                    // "JORDAN" after Trim.
                                    if (!Nationality.Equals(" ") && !Nationality.Equals(""))
                                    {
                                        Nationality = Nationality.Trim();
                                        
                                        int nLen = Nationality.Length;
                                        // Trim can leave an empty string, for example from two
                                        // spaces, and such text skips the parsing.
                                        if (nLen > 0)
                                        {
                                            int d = Nationality.IndexOf(":");
                                            if (d != -1)
                                            {
                                                Nationality = Nationality.Substring(d + 1);
                                            }
                                            d = Nationality.IndexOf("/");
                                            if (d != -1)
                                                Nationality = Nationality.Substring(0, d);
                                            else
                                                Nationality = Nationality.Substring(0, Math.Max(0, Nationality.Length - 2));
                                            Nationality = Nationality.Trim();
                                            Nationality = docNameValidn(Nationality);
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    Log.SaveErrorFile("Error!", e, log_flag);
                                    System.IO.File.Delete(appPath + "\\DATA\\s_doc.txt");
                                    DocType = "OC";
                                    return;
                                }
                                try
                                {
                                    //Image Cropping
                                    Log.SaveLogFile("Image saving starts", log_flag);
                                    // Full-card picture: the whole colour page is saved as
                                    // s_doc_img.jpg, and imgPath points to it. The bytes are read
                                    // back and passed to byteArrayToImage, so FullImage is built
                                    // from memory rather than from an open file.
                                    CroppedImagePath = appPath + "\\OCR\\s_doc_img.jpg";
                                    imgPath = CroppedImagePath;
                                  
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    region.AddRect(0, 0, img.Width, img.Height);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                    byte[] imgByte;

                                    imgByte = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_img.jpg");
                                    FullImage = byteArrayToImage(imgByte);
                                    imgByte = null;
                                    Log.SaveLogFile("image saving ended", log_flag);

                                    Log.SaveLogFile("face Image Cropping starts", log_flag);
                                    CroppedImagePath = appPath + "\\OCR\\s_doc_faceimg.jpg";
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    // Face photo at the fixed rectangle (779,205)-(970,477) on the
                                    // colour page. Any failure while saving or loading either
                                    // picture sets DocType to INC and returns, keeping the text
                                    // fields already read.
                                    region.AddRect(779, 205, 970, 477);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                    byte[] imgByte_face;

                                    imgByte_face = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_faceimg.jpg");
                                    FaceImage = byteArrayToImage(imgByte_face);
                                    imgByte_face = null;
                                    Log.SaveLogFile("face Image Cropping ended", log_flag);
                                }
                                catch (Exception ex)
                                {
                                    Log.SaveErrorFile("Error in Saving the images", ex, log_flag);
                                    DocType = "INC";
                                    return;
                                }

                            }
                            else
                            {
                                //Name
                                CroppedImageName = "croppedname.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                                //left clipping
                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                // The other Qatar variant reads its name from the band between 105
                                // and 5 rows above the bottom, ending 10 pixels short of the right
                                // edge. The label parsing is the same as in the branch above.
                                region.AddRect(0, img.Height - 105, img.Width - 10, img.Height - 5);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);


                                Log.SaveLogFile("Recognizing the Name....................", log_flag);

                                GivenName = recognitn_char();


                                try
                                {
                                    if (!GivenName.Equals(" ") && !GivenName.Equals(""))
                                    {
                                        int d = GivenName.IndexOf(":");
                                        if (d != -1)
                                            GivenName = GivenName.Substring(d + 1);
                                        else
                                        {
                                            d = GivenName.IndexOf(" ");
                                            GivenName = GivenName.Substring(d + 1);
                                        }
                                        GivenName = GivenName.Trim();
                                        GivenName = strValidn(GivenName);
                                        GivenName = docNameValidn(GivenName);
                                    }
                                }
                                catch (Exception e)
                                {
                                    Log.SaveErrorFile("Error!", e, log_flag);
                                    System.IO.File.Delete(appPath + "\\DATA\\s_doc.txt");
                                    DocType = "OC";
                                    return;
                                }
                                //docNo
                                CroppedImageName = "croppednumber.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                                //left clipping
                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                // This variant's number rectangle is (228,189)-(660,259), and the
                                // number is cleaned in the same two passes as before.
                                region.AddRect(228, 189, 660, 259);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                Log.SaveLogFile("Recognizing the DocNum....................", log_flag);

                                DocNum = recognitn_char();

                                DocNum = val_validn(DocNum);
                                DocNum = docValidn(DocNum);

                                //DOB
                                CroppedImageName = "croppedDOB.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                // DOB rectangle for this variant. It is checked like the other DOB
                                // fields.
                                region.AddRect(262, 259, 572, 325);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                Log.SaveLogFile("Recognizing the DOB....................", log_flag);

                                DOB = recognitn_char();

                                DOB = val_validn(DOB);
                                Log.SaveLogFile("Recognizing the Nationality is " + DOB, log_flag);
                                // result is still at its initial true here, because on this path
                                // no earlier check can have changed it.
                                if (!DOB.Equals(" ") && !DOB.Equals(""))
                                {
                                    DOB = DOB.Trim();
                                    string[] validate = DOB.Split('/');
                                    Log.SaveLogFile("DOB validation starts", log_flag);
                                    foreach (String v in validate)
                                    {
                                        if (!Microsoft.VisualBasic.Information.IsNumeric(v))
                                            result = false;
                                    }
                                    Log.SaveLogFile("DOB validation ended", log_flag);
                                    if (result == false)
                                        DOB = " ";
                                }

                                //occ
                                CroppedImageName = "croppedOccupation.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                                //left clipping
                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                // Looks for an occupation label in the left strip
                                // (4,439)-(215,520). Finding "OCC", or the misreading "PATIO", in
                                // the upper-cased text selects one set of rectangles for expiry
                                // date and nationality. The else branch uses the other set.
                                region.AddRect(4, 439, 215, 520);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                Log.SaveLogFile("Recognizing the Occupation for the newest card....................", log_flag);
                                String OcCheck = recognitn_char();
                                if (OcCheck.ToUpper().Contains("OCC") || OcCheck.ToUpper().Contains("PATIO"))//Occupation written in croppedOccupation.Tif
                                {
                                  

                                    //Expiry date
                                    CroppedImageName = "croppedexpiry.Tif";
                                    CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    // Expiry rectangle for cards with the occupation label. The
                                    // date check below resets result before splitting.
                                    region.AddRect(387, 309, 595, 382);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                    Log.SaveLogFile("Recognizing the ExpDate....................", log_flag);

                                    ExpDate = recognitn_char();

                                    ExpDate = val_validn(ExpDate);
                                    Log.SaveLogFile("Recognizing the ExpDate is " + ExpDate, log_flag);
                                    if (!ExpDate.Equals(" ") && !ExpDate.Equals(""))
                                    {
                                        ExpDate = ExpDate.Trim();
                                        string[] validate1 = ExpDate.Split('/');
                                        result = true;
                                        Log.SaveLogFile("Expiry date validation starts", log_flag);

                                        foreach (String val in validate1)
                                        {
                                            if (!Microsoft.VisualBasic.Information.IsNumeric(val))
                                                result = false;
                                        }
                                        Log.SaveLogFile("Expiry date validation ended", log_flag);
                                        if (result == false)
                                            ExpDate = " ";
                                    }

                                    //Nationality
                                    CroppedImageName = "croppedNationality.Tif";
                                    CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    // Nationality rectangle for cards with the occupation label:
                                    // (5,383)-(419,441).
                                    region.AddRect(5, 383, 419, 441);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                    
                                    //abbyy caused error when face was out of croppedNationality.Tif image...
                                    try
                                    {
                                        Log.SaveLogFile("Recognizing the Nationality....................", log_flag);
                                        Nationality = recognitn_char();
                                        Log.SaveLogFile("Recognizing the Nationality is " + Nationality, log_flag);
                                        int bindx = -1;

                                        // Nationality parsing: start at the first capital N, keep
                                        // the text after the first tab (or, without a tab, after
                                        // the first space), then cut before the character just
                                        // ahead of the first '/'. Example: "Nationality<tab>INDIA
                                        // /x" becomes "INDIA /x"; the slash is at index 6, so
                                        // Substring(0, 5) keeps "INDIA". Any exception only blanks
                                        // Nationality, and the read continues.
                                        if (Nationality.Contains("N"))
                                        {
                                            bindx = Nationality.IndexOf("N");
                                            Nationality = Nationality.Substring(bindx);
                                        }
                                        bindx = -1;
                                        bindx = Nationality.IndexOf("\t");
                                        if (bindx != -1)
                                        {
                                            Nationality = Nationality.Substring(bindx + 1);
                                            bindx = -1;
                                            bindx = Nationality.IndexOf("/");
                                            if (bindx != -1)
                                                Nationality = Nationality.Substring(0, bindx - 1);
                                        }
                                        else
                                        {

                                            bindx = -1;
                                            bindx = Nationality.IndexOf(" ");
                                            if (bindx != -1)
                                                Nationality = Nationality.Substring(bindx + 1);
                                            bindx = -1;
                                            bindx = Nationality.IndexOf("/");
                                            if (bindx != -1)
                                                Nationality = Nationality.Substring(0, bindx - 1);
                                        }

                                        Nationality = docNameValidn(Nationality);
                                    }
                                    catch (Exception ex)
                                    {
                                        Nationality = "";
                                    }
                                }
                                else
                                {

                                    //Expiry date
                                    CroppedImageName = "croppedexpiryforotherimage.Tif";
                                    CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    // Without the occupation label, the expiry date sits lower, at
                                    // (313,433)-(599,493). It is written under its own file name
                                    // and checked the same way.
                                    region.AddRect(313, 433, 599, 493);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                    Log.SaveLogFile("Recognizing the ExpDate....................", log_flag);

                                    ExpDate = recognitn_char();

                                    ExpDate = val_validn(ExpDate);
                                    Log.SaveLogFile("Recognizing the ExpDate is " + ExpDate, log_flag);
                                    if (!ExpDate.Equals(" ") && !ExpDate.Equals(""))
                                    {
                                        ExpDate = ExpDate.Trim();
                                        string[] validate1 = ExpDate.Split('/');
                                        result = true;
                                        Log.SaveLogFile("Expiry date validation starts", log_flag);

                                        foreach (String val in validate1)
                                        {
                                            if (!Microsoft.VisualBasic.Information.IsNumeric(val))
                                                result = false;
                                        }
                                        Log.SaveLogFile("Expiry date validation ended", log_flag);
                                        if (result == false)
                                            ExpDate = " ";
                                    }
                                    //Nationality
                                    CroppedImageName = "croppedNationality.Tif";
                                    CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    // Nationality rectangle for cards without the occupation
                                    // label. The parsing below matches the occupation branch,
                                    // including its try that blanks the field on failure.
                                    region.AddRect(5, 359, 481, 425);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                    try
                                    {
                                        Log.SaveLogFile("Recognizing the Nationality....................", log_flag);
                                        Nationality = recognitn_char();
                                        Log.SaveLogFile("Recognizing the Nationality is " + Nationality, log_flag);
                                        int bindx = -1;

                                        if (Nationality.Contains("N"))
                                        {
                                            bindx = Nationality.IndexOf("N");
                                            Nationality = Nationality.Substring(bindx);
                                        }
                                        bindx = -1;
                                        bindx = Nationality.IndexOf("\t");
                                        if (bindx != -1)
                                        {
                                            Nationality = Nationality.Substring(bindx + 1);
                                            bindx = -1;
                                            bindx = Nationality.IndexOf("/");
                                            if (bindx != -1)
                                                Nationality = Nationality.Substring(0, bindx - 1);
                                        }
                                        else
                                        {

                                            bindx = -1;
                                            bindx = Nationality.IndexOf(" ");
                                            if (bindx != -1)
                                                Nationality = Nationality.Substring(bindx + 1);
                                            bindx = -1;
                                            bindx = Nationality.IndexOf("/");
                                            if (bindx != -1)
                                                Nationality = Nationality.Substring(0, bindx - 1);
                                        }

                                        Nationality = docNameValidn(Nationality);
                                    }
                                    catch (Exception ex)
                                    {
                                        Nationality = "";
                                    }
                                }
                                // Saves the pictures for this Qatar variant the same way as the
                                // first one, but with the face rectangle moved to
                                // (743,200)-(950,465). A failure sets INC.
                                try
                                {
                                    Log.SaveLogFile("Image saving starts", log_flag);
                                    //Image Cropping
                                    CroppedImagePath = appPath + "\\OCR\\s_doc_img.jpg";
                                    imgPath = CroppedImagePath;
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    region.AddRect(0, 0, img.Width, img.Height);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                    byte[] imgByte;

                                    imgByte = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_img.jpg");
                                    FullImage = byteArrayToImage(imgByte);
                                    imgByte = null;
                                    Log.SaveLogFile("image saving ended", log_flag);
                                    Log.SaveLogFile("face Image Cropping starts", log_flag);
                                    CroppedImagePath = appPath + "\\OCR\\s_doc_faceimg.jpg";
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    region.AddRect(743, 200, 950, 465);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                    byte[] imgByte_face;

                                    imgByte_face = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_faceimg.jpg");
                                    FaceImage = byteArrayToImage(imgByte_face);
                                    imgByte_face = null;
                                    Log.SaveLogFile("face Image Cropping ended", log_flag);
                                }
                                catch (Exception ex)
                                {
                                    Log.SaveErrorFile("Error in Saving the images", ex, log_flag);
                                    DocType = "INC";
                                    return;
                                }
                            }

                        }
                        else if (Doc.Contains("Emirtaes") || Doc.Contains("Arab") || Doc.Contains("United") || Doc.Contains("arab") || Doc.Contains("emira") || Doc.Contains("Emirat"))
                        {
                            // UAE layout, chosen when the first header crop contains one of these
                            // words. It is only tested when the Qatar words were not found, and
                            // this branch reads the number before the name.
                            fl = 1;
                            Log.SaveLogFile("UAE ID Card Reading started", log_flag);
                            DocType = "NID";
                            placeOfIssue = "UAE";

                            //docNo
                            CroppedImageName = "croppedDocNo.Tif";
                            CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                            //left clipping
                            imageModification = engineLoader.Engine.CreateImageModification();
                            region = engineLoader.Engine.CreateRegion();
                            // Number strip (325,243)-(727,301), cleaned in the same two passes as
                            // the Qatar numbers.
                            region.AddRect(325, 243, 727, 301);
                            imageModification.AddClipRegion(region);
                            ob = null;
                            process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                            DocNum = recognitn_char();

                            DocNum = val_validn(DocNum);
                            DocNum = docValidn(DocNum);

                            //Name
                            CroppedImageName = "croppedname.Tif";
                            CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                            //left clipping
                            imageModification = engineLoader.Engine.CreateImageModification();
                            region = engineLoader.Engine.CreateRegion();
                            region.AddRect(27, 445, 729, 531);
                            imageModification.AddClipRegion(region);
                            ob = null;
                            process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);


                            Log.SaveLogFile("Recognizing the Name....................", log_flag);

                            GivenName = recognitn_char();

                            // The name is trimmed before the empty-string checks, so text made
                            // only of spaces becomes empty and skips the label parsing.
                            GivenName = GivenName.Trim();
                            try
                            {
                                if (!GivenName.Equals(" ") && !GivenName.Equals(""))
                                {
                                    int d = GivenName.IndexOf(":");
                                    if (d != -1)
                                        GivenName = GivenName.Substring(d + 1);
                                    else
                                    {
                                        d = GivenName.IndexOf(" ");
                                        GivenName = GivenName.Substring(d + 1);
                                    }
                                    GivenName = GivenName.Trim();
                                    GivenName = strValidn(GivenName);
                                    GivenName = docNameValidn(GivenName);
                                }
                            }
                            catch (Exception e)
                            {
                                Log.SaveErrorFile("Error!", e, log_flag);
                                System.IO.File.Delete(appPath + "\\DATA\\s_doc.txt");
                                DocType = "OC";
                                return;
                            }
                            //Nationality
                            CroppedImageName = "croppedNationality.Tif";
                            CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                            imageModification = engineLoader.Engine.CreateImageModification();
                            region = engineLoader.Engine.CreateRegion();

                            // The nationality strip runs from y 553 down to 10 rows above the
                            // bottom, so its height follows the scanned page.
                            region.AddRect(7, 553, 485, img.Height - 10);
                            imageModification.AddClipRegion(region);
                            ob = null;
                            process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                            Log.SaveLogFile("Recognizing the Nationality....................", log_flag);

                            Nationality = recognitn_char();

                            // Keeps the text after a colon, then the text before a '/', trims it
                            // and passes it through docNameValidn.
                            if (!Nationality.Equals(" ") && !Nationality.Equals(""))
                            {
                                int nLen = Nationality.Length;
                                int d = Nationality.IndexOf(":");
                                if (d != -1)
                                    Nationality = Nationality.Substring(d + 1);
                                d = Nationality.IndexOf("/");
                                if (d != -1)
                                    Nationality = Nationality.Substring(0, d);


                                Nationality = Nationality.Trim();
                                Nationality = docNameValidn(Nationality);
                            }

                            // Removes a leftover label: if the text still contains "National",
                            // everything up to the first space is dropped. Example: "Nationality
                            // India" gives "India".
                            if (Nationality.Contains("National"))
                            {
                                int d = Nationality.IndexOf(" ");
                                if (d != -1)
                                    Nationality = Nationality.Substring(d + 1);
                            }

                            // Two fixed misreadings of India are replaced with the lowercase
                            // "india". Any other spelling is kept as read.
                            if (Nationality.Equals("lndia"))
                            {
                                Nationality = "india";
                            }
                            if (Nationality.Equals("lridia"))
                            {
                                Nationality = "india";
                            }

                            try
                            {

                                Log.SaveLogFile("Image saving starts", log_flag);
                                //Image Cropping
                                CroppedImagePath = appPath + "\\OCR\\s_doc_img.jpg";
                                imgPath = CroppedImagePath;
                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                // In integer arithmetic 11 * Width / 11 and 5 * Height / 5 equal
                                // Width and Height, so this rectangle is the whole page.
                                region.AddRect(0, 0, 11 * img.Width / 11, 5 * img.Height / 5);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                byte[] imgByte;

                                imgByte = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_img.jpg");
                                FullImage = byteArrayToImage(imgByte);
                                imgByte = null;
                                Log.SaveLogFile("image saving ended", log_flag);

                                Log.SaveLogFile("face Image Cropping starts", log_flag);


                                CroppedImagePath = appPath + "\\OCR\\s_doc_faceimg.jpg";
                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                // Face crop from (735,301) to 10 pixels short of the right and
                                // bottom edges.
                                region.AddRect(735, 301, img.Width - 10, img.Height - 10);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                byte[] imgByte_face;

                                imgByte_face = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_faceimg.jpg");
                                FaceImage = byteArrayToImage(imgByte_face);
                                imgByte_face = null;
                                Log.SaveLogFile("face Image Cropping ended", log_flag);
                            }
                            catch (Exception ex)
                            {
                                Log.SaveErrorFile("Error in Saving the images", ex, log_flag);
                                DocType = "INC";
                                return;
                            }
                        }
                        // Machine-readable ID check, reached when neither Qatar nor UAE matched.
                        // It first writes the whole page to s_doc_img.jpg and loads FullImage; the
                        // new Qatar branch and the final OC step rely on that file and image. It
                        // then recognizes the lower third as a TIFF and passes the text on to
                        // PassportProcessing.
                        if (fl == 0)
                        {
                            img = imageDocument.ColorImage;

                            tmpImage = "Passport_1.tif";
                            ImagePath = appPath + "\\OCR\\s_doc_img.jpg";

                            //left clipping
                            imageModification = engineLoader.Engine.CreateImageModification();
                            region = engineLoader.Engine.CreateRegion();
                            region.AddRect(0, 0, 11 * img.Width / 11, 5 * img.Height / 5);
                            imageModification.AddClipRegion(region);
                            ob = null;
                            MemoryStream ms = new MemoryStream();

                            img.WriteToFile(ImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                            byte[] imgByte;
                            imgByte = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_img.jpg");
                            FullImage = byteArrayToImage(imgByte);
                            imgByte = null;
                            //check to delete previous temp image
                            if (System.IO.File.Exists(appPath + "\\OCR\\" + imagename + "_1.jpg"))
                            {
                                try
                                {
                                    System.IO.File.Delete(appPath + "\\OCR\\" + imagename + "_1.jpg");
                                }
                                catch (System.IO.IOException ex)
                                {
                                    Console.WriteLine(ex.Message);
                                    return;
                                }
                            }

                            ob1 = null;
                            imageModification1 = engineLoader.Engine.CreateImageModification();
                            region = engineLoader.Engine.CreateRegion();
                            // Lower part of the page, from two thirds of the height down. For a
                            // height of 1200, 4 * 1200 / 6 is 800, so the rectangle covers y 800
                            // to 1200 across the full width.
                            region.AddRect(0, 4 * img.Height / 6, img.Width, 5 * img.Height / 5);
                            imageModification1.AddClipRegion(region);

                            img.WriteToFile(appPath + "\\OCR\\" + tmpImage, ImageFileFormatEnum.IFF_Tiff, imageModification1, ob1);

                            FREngine.PageProcessingParams PP = engineLoader.Engine.CreatePageProcessingParams();
                            FREngine.TextLanguage TL = engineLoader.Engine.CreateTextLanguage();
                            FREngine.BaseLanguage BL = engineLoader.Engine.CreateBaseLanguage();
                            // The letter set is upper-case letters, digits and the '<' filler,
                            // with no lowercase, colon or slash.
                            BL.set_LetterSet(BaseLanguageLetterSetEnum.BLLS_Custom, "<ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789");
                            TL.BaseLanguages.Add(BL);
                            PP.RecognizerParams.TextLanguage = TL;
                            PlainText PlainChar = engineLoader.Engine.RecognizeImageAsPlainText(appPath + "\\OCR\\" + tmpImage, PP, null, null);

                            // The recognized text is saved to DATA\s.txt before the
                            // PassportProcessing object is created.
                            PlainChar.SaveToTextFile(appPath + "\\DATA\\s.txt", TextEncodingTypeEnum.TET_Unicode, CodePageEnum.CP_Unknown);

                            PassportProcessing pps = new PassportProcessing();
                            // The helper builds its check-sum table, reads the file and extracts
                            // national-ID data. DocType is still OC here, so fl becomes 1 only if
                            // GetDataNID changed it to NID.
                            pps.BuildArrayForCheckSum();

                            Log.SaveLogFile("National ID reading starts", log_flag);

                            pps.ReadFile(log_flag);
                            pps.GetDataNID();

                            if (DocType == "NID")
                            {
                                fl = 1;
                            }
                        }

                        if (fl == 0)
                        {

                            //croping QID img
                            CroppedImageName = "cropped.Tif";
                            CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                            //left clipping
                            imageModification = engineLoader.Engine.CreateImageModification();
                            region = engineLoader.Engine.CreateRegion();
                            // Oman test on the header crop (335,101)-(879,173). The list includes
                            // short fragments so a partly misread header still matches.
                            region.AddRect(335, 101, 879, 173);
                            imageModification.AddClipRegion(region);
                            ob = null;
                            process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                            Doc = recognitn_char();

                            if (Doc.Contains("OMAN") || Doc.Contains("oman")||Doc.Contains("OMA") || Doc.Contains("oma"))
                            {
                                fl = 1;
                                Log.SaveLogFile("OMAN ID Card Reading started", log_flag);
                                DocType = "NID";
                                placeOfIssue = "OMN";

                                CroppedImageName = "croppedDocNo.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                                //left clipping
                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                // Document number at (551,299)-(873,355), cleaned in the same two
                                // passes as the other layouts.
                                region.AddRect(551, 299, 873, 355);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                DocNum = recognitn_char();
                                DocNum = val_validn(DocNum);
                                DocNum = docValidn(DocNum);

                                CroppedImageName = "croppedexpiry.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;


                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                // Expiry strip (547,359)-(873,401). This layout reads the expiry
                                // date before the DOB, and each check resets result itself.
                                region.AddRect(547, 359, 873, 401);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                Log.SaveLogFile("Recognizing the ExpDate....................", log_flag);

                                ExpDate = recognitn_char();

                                ExpDate = val_validn(ExpDate);
                                if (!ExpDate.Equals(" ") && !ExpDate.Equals(""))
                                {
                                    ExpDate = ExpDate.Trim();
                                    string[] validate1 = ExpDate.Split('/');
                                    result = true;
                                    Log.SaveLogFile("Expiry date validation starts", log_flag);

                                    foreach (String val in validate1)
                                    {
                                        if (!Microsoft.VisualBasic.Information.IsNumeric(val))
                                            result = false;
                                    }
                                    Log.SaveLogFile("Expiry date validation ended", log_flag);
                                    if (result == false)
                                        ExpDate = " ";
                                }
                                //DOB
                                CroppedImageName = "croppedDOB.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;


                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                // DOB strip (561,403)-(859,465). result is reset before the split
                                // because the expiry check may have left it false.
                                region.AddRect(561, 403, 859, 465);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                Log.SaveLogFile("Recognizing the DOB....................", log_flag);

                                DOB = recognitn_char();

                                DOB = val_validn(DOB);
                                if (!DOB.Equals(" ") && !DOB.Equals(""))
                                {
                                    result = true;
                                    DOB = DOB.Trim();
                                    string[] validate = DOB.Split('/');
                                    Log.SaveLogFile("DOB validation starts", log_flag);
                                    foreach (String v in validate)
                                    {

                                        if (!Microsoft.VisualBasic.Information.IsNumeric(v))
                                            result = false;
                                    }
                                    Log.SaveLogFile("DOB validation ended", log_flag);
                                    if (result == false)
                                        DOB = " ";
                                }

                                try
                                {
                                    Log.SaveLogFile("Image saving starts", log_flag);
                                    //Image Cropping
                                    CroppedImagePath = appPath + "\\OCR\\s_doc_img.jpg";
                                    imgPath = CroppedImagePath;
                                   
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    region.AddRect(0, 0, img.Width, img.Height);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                    byte[] imgByte;

                                    imgByte = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_img.jpg");
                                    FullImage = byteArrayToImage(imgByte);
                                    imgByte = null;
                                    Log.SaveLogFile("image saving ended", log_flag);

                                    Log.SaveLogFile("face Image Cropping starts", log_flag);
                                    CroppedImagePath = appPath + "\\OCR\\s_doc_faceimg.jpg";
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    // On this layout the face photo is at the top left,
                                    // (10,10)-(329,361). The full picture is the whole page, and a
                                    // failure sets INC.
                                    region.AddRect(10, 10, 329, 361);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                    byte[] imgByte_face;

                                    imgByte_face = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_faceimg.jpg");
                                    FaceImage = byteArrayToImage(imgByte_face);
                                    imgByte_face = null;
                                    Log.SaveLogFile("face Image Cropping ended", log_flag);
                                }
                                catch (Exception ex)
                                {
                                    Log.SaveErrorFile("Error in Saving the images", ex, log_flag);
                                    DocType = "INC";
                                    return;
                                }
                            }
                        }

                        if (fl == 0)
                        {

                            //croping KW img
                            CroppedImageName = "cropped.Tif";
                            CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                            //left clipping
                            imageModification = engineLoader.Engine.CreateImageModification();
                            region = engineLoader.Engine.CreateRegion();
                            // Kuwait test on the header crop (173,103)-(861,163). A match sets NID
                            // and KWT.
                            region.AddRect(173, 103, 861, 163);
                            imageModification.AddClipRegion(region);
                            ob = null;
                            process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                            Doc = recognitn_char();
                            if (Doc.Contains("KUWAIT") || Doc.Contains("CIVIL") || Doc.Contains("KUW") || Doc.Contains("AIT") || Doc.Contains("VIL") || Doc.Contains("kUW") || Doc.Contains("kuw"))
                            {
                                fl = 1;
                                Log.SaveLogFile("Bahrain ID Card Reading started", log_flag);
                                DocType = "NID";
                                placeOfIssue = "KWT";

                                CroppedImageName = "croppedDocNo.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                                //left clipping
                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                // Number strip (455,155)-(833,227), cleaned in two passes.
                                region.AddRect(455, 155, 833, 227);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                DocNum = recognitn_char();
                                DocNum = val_validn(DocNum);
                                DocNum = docValidn(DocNum);

                                //Name
                                CroppedImageName = "croppedname.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                                //left clipping
                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                region.AddRect(267, 347, 967, 463);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);


                                Log.SaveLogFile("Recognizing the Name....................", log_flag);

                                GivenName = recognitn_char();
                                if (!GivenName.Equals(" ") && !GivenName.Equals(""))
                                {
                                    // For the name, only the text after the first space is kept.
                                    // Without a space the whole text stays, and it is then cleaned
                                    // as elsewhere.
                                    int d = GivenName.IndexOf(" ");
                                    if (d != -1)
                                        GivenName = GivenName.Substring(d + 1);
                                    GivenName = GivenName.Trim();
                                    GivenName = strValidn(GivenName);
                                    GivenName = docNameValidn(GivenName);
                                }
                                //gender
                                CroppedImageName = "croppedname.Tif";
                                // The gender crop reuses the name file name, overwriting the name
                                // crop, which has already been read by then.
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                                //left clipping
                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                region.AddRect(357, 479, 433, 543);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);


                                Log.SaveLogFile("Recognizing the Name....................", log_flag);

                                gender = recognitn_char();


                                if (!gender.Equals(" ") && !gender.Equals(""))
                                {
                                    // Gender is the text after a '/', or else after the first
                                    // lowercase 'l', trimmed. The single letters M, H, N, W and m
                                    // become M; F and P become F; any other result is kept
                                    // unchanged. Example: "Sex/F" gives "F".
                                    int bindx = gender.IndexOf("/");
                                    if (bindx != -1)
                                        gender = gender.Substring(bindx + 1);
                                    else
                                    {
                                        bindx = gender.IndexOf("l");
                                        if (bindx != -1)
                                            gender = gender.Substring(bindx + 1);
                                    }
                                    gender = gender.Trim();


                                }
                                if (gender.ToString() == "M" || gender.ToString() == "H" || gender.ToString() == "N" || gender.ToString() == "W"||gender.ToString()=="m")
                                    gender = "M";
                                if (gender.ToString() == "F" || gender.ToString() == "P")
                                    gender = "F";

                                //Nationality
                                CroppedImageName = "croppedNationality.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                                //left clipping
                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                region.AddRect(721, 477, 851, 555);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                Log.SaveLogFile("Recognizing the Nationality....................", log_flag);

                                Nationality = recognitn_char();
                                if (!Nationality.Equals(" ") && !Nationality.Equals(""))
                                {
                                    // Same split rule as gender, with a further fallback: after
                                    // '/', else after the first lowercase 'l', else without the
                                    // last two characters. The text is then trimmed and cleaned.
                                    // Example: "Nat/INDIA" gives "INDIA".
                                    int bindx = Nationality.IndexOf("/");
                                    if (bindx != -1)
                                        Nationality = Nationality.Substring(bindx + 1);
                                    else
                                    {
                                        bindx = Nationality.IndexOf("l");
                                        if (bindx != -1)
                                            Nationality = Nationality.Substring(bindx + 1);
                                        else
                                            Nationality = Nationality.Substring(0, Math.Max(0, Nationality.Length - 2));
                                    }

                                    Nationality = Nationality.Trim();
                                    Nationality = docNameValidn(Nationality);

                                }

                                //DOB
                                CroppedImageName = "croppedDOB.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                // The DOB and expiry rectangles end 25 rows above the page bottom,
                                // so their height depends on the scanned page.
                                region.AddRect(629, 567, 855, img.Height - 25);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                Log.SaveLogFile("Recognizing the DOB....................", log_flag);

                                DOB = recognitn_char();

                                DOB = val_validn(DOB);
                                if (!DOB.Equals(" ") && !DOB.Equals(""))
                                {
                                    DOB = DOB.Trim();
                                    result = true;
                                    string[] validate = DOB.Split('/');
                                    Log.SaveLogFile("DOB validation starts", log_flag);
                                    foreach (String v in validate)
                                    {
                                        if (!Microsoft.VisualBasic.Information.IsNumeric(v))
                                            result = false;
                                    }
                                    Log.SaveLogFile("DOB validation ended", log_flag);
                                    if (result == false)
                                        DOB = " ";
                                }

                                //Expiry date
                                CroppedImageName = "croppedexpiry.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                region.AddRect(215, 563, 432, img.Height - 25);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                Log.SaveLogFile("Recognizing the ExpDate....................", log_flag);

                                ExpDate = recognitn_char();

                                ExpDate = val_validn(ExpDate);
                                if (!ExpDate.Equals(" ") && !ExpDate.Equals(""))
                                {

                                    // On this layout the expiry check is inside a try; an
                                    // exception there ends the call with OC.
                                    try
                                    {
                                        ExpDate = ExpDate.Trim();
                                        string[] validate1 = ExpDate.Split('/');
                                        result = true;
                                        Log.SaveLogFile("Expiry date validation starts", log_flag);

                                        foreach (String val in validate1)
                                        {
                                            if (!Microsoft.VisualBasic.Information.IsNumeric(val))
                                                result = false;
                                        }
                                        Log.SaveLogFile("Expiry date validation ended", log_flag);
                                        if (result == false)
                                            ExpDate = " ";
                                    }
                                    catch (Exception e)
                                    {
                                        Log.SaveErrorFile("Error!", e, log_flag);
                                        System.IO.File.Delete(appPath + "\\DATA\\s_doc.txt");
                                        DocType = "OC";
                                        return;
                                    }
                                }

                                try
                                {
                                    Log.SaveLogFile("Image saving starts", log_flag);
                                    //Image Cropping
                                    CroppedImagePath = appPath + "\\OCR\\s_doc_img.jpg";
                                    imgPath = CroppedImagePath;
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    region.AddRect(0, 0, img.Width, img.Height);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                    byte[] imgByte;

                                    imgByte = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_img.jpg");
                                    FullImage = byteArrayToImage(imgByte);
                                    imgByte = null;
                                    Log.SaveLogFile("image saving ended", log_flag);

                                    Log.SaveLogFile("face Image Cropping starts", log_flag);
                                    CroppedImagePath = appPath + "\\OCR\\s_doc_faceimg.jpg";
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    // Face photo on this layout: (20,165)-(269,487) on the colour
                                    // page.
                                    region.AddRect(20, 165, 269, 487);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                    byte[] imgByte_face;

                                    imgByte_face = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_faceimg.jpg");
                                    FaceImage = byteArrayToImage(imgByte_face);
                                    imgByte_face = null;
                                    Log.SaveLogFile("face Image Cropping ended", log_flag);
                                }
                                catch (Exception ex)
                                {
                                    Log.SaveErrorFile("Error in Saving the images", ex, log_flag);
                                    DocType = "INC";
                                    return;
                                }
                            }
                        }
                        if (fl == 0)
                        {

                            //croping BH img
                            CroppedImageName = "cropped.Tif";
                            CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                            //left clipping
                            imageModification = engineLoader.Engine.CreateImageModification();
                            region = engineLoader.Engine.CreateRegion();
                            // Bahrain test on the header crop (31,51)-(445,161). The list includes
                            // short fragments such as "DOM" and "rain".
                            region.AddRect(31, 51, 445, 161);
                            imageModification.AddClipRegion(region);
                            ob = null;
                            process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                            Doc = recognitn_char();
                            if (Doc.Contains("BAHRAIN") || Doc.Contains("KING") || Doc.Contains("DOM") || Doc.Contains("BAH") || Doc.Contains("RAIN")||Doc.Contains("Bahra")||Doc.Contains("bahrain")||Doc.Contains("rain"))
                            {
                                fl = 1;
                                Log.SaveLogFile("Bahrain ID Card Reading started", log_flag);
                                DocType = "NID";
                                placeOfIssue = "BHR";

                                CroppedImageName = "croppedDocNo.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                                //left clipping
                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                // Number strip (327,215)-(673,275), cleaned in two passes.
                                region.AddRect(327, 215, 673, 275);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                DocNum = recognitn_char();
                                DocNum = val_validn(DocNum);
                                DocNum = docValidn(DocNum);

                                //Name
                                CroppedImageName = "croppedname.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                                //left clipping
                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                region.AddRect(101, 515, 903, 595);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);


                                Log.SaveLogFile("Recognizing the Name....................", log_flag);

                                GivenName = recognitn_char();
                                // No label is removed from the name on this layout. The whole
                                // recognized line is trimmed and cleaned.
                                if (!GivenName.Equals(" ") && !GivenName.Equals(""))
                                {
                                    GivenName = GivenName.Trim();
                                    GivenName = strValidn(GivenName);
                                    GivenName = docNameValidn(GivenName);
                                }
                                

                                //Nationality
                                CroppedImageName = "croppedNationality.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                                //left clipping
                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                region.AddRect(325, 371, 663, 421);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                Log.SaveLogFile("Recognizing the Nationality....................", log_flag);

                                Nationality = recognitn_char();
                                // Nationality is only trimmed and filtered to letters, spaces and
                                // hyphens; no separator is searched for.
                                if (!Nationality.Equals(" ") && !Nationality.Equals(""))
                                {

                                    Nationality = Nationality.Trim();
                                    Nationality = docNameValidn(Nationality);

                                }

                                //Expiry date
                                CroppedImageName = "croppedexpiry.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                // The expiry strip is 79 pixels wide and 238 tall. It is turned 90
                                // degrees clockwise into a 238 by 79 line before recognition.
                                region.AddRect(15, 163, 94, 401);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                System.Drawing.Bitmap FlipTargetDotCord;
                                // The Bitmap is copied inside the using block, so the file opened
                                // by Image.FromFile is released before the rotated copy is saved
                                // over the same path as JPEG.
                                using (System.Drawing.Image srcFlip = System.Drawing.Image.FromFile(appPath + "\\OCR\\" + CroppedImageName))
                                    FlipTargetDotCord = new System.Drawing.Bitmap(srcFlip);
                                FlipTargetDotCord.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                                FlipTargetDotCord.Save(appPath + "\\OCR\\" + CroppedImageName, System.Drawing.Imaging.ImageFormat.Jpeg);
                                FlipTargetDotCord.Dispose();

                                Log.SaveLogFile("Recognizing the ExpDate....................", log_flag);

                                ExpDate = recognitn_char();

                                ExpDate = val_validn(ExpDate);
                                if (!ExpDate.Equals(" ") && !ExpDate.Equals(""))
                                {
                                    try
                                    {
                                        ExpDate = ExpDate.Trim();
                                        string[] validate1 = ExpDate.Split('/');
                                        result = true;
                                        Log.SaveLogFile("Expiry date validation starts", log_flag);

                                        foreach (String val in validate1)
                                        {
                                            if (!Microsoft.VisualBasic.Information.IsNumeric(val))
                                                result = false;
                                        }
                                        Log.SaveLogFile("Expiry date validation ended", log_flag);
                                        if (result == false)
                                            ExpDate = " ";
                                    }
                                    catch (Exception e)
                                    {
                                        Log.SaveErrorFile("Error!", e, log_flag);
                                        System.IO.File.Delete(appPath + "\\DATA\\s_doc.txt");
                                        DocType = "OC";
                                        return;
                                    }
                                }
                                try
                                {
                                    Log.SaveLogFile("Image saving starts", log_flag);
                                    //Image Cropping
                                    CroppedImagePath = appPath + "\\OCR\\s_doc_img.jpg";
                                    imgPath = CroppedImagePath;
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    region.AddRect(0, 0, img.Width, img.Height);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                    byte[] imgByte;

                                    imgByte = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_img.jpg");
                                    FullImage = byteArrayToImage(imgByte);
                                    imgByte = null;
                                    Log.SaveLogFile("image saving ended", log_flag);

                                    Log.SaveLogFile("face Image Cropping starts", log_flag);
                                    CroppedImagePath = appPath + "\\OCR\\s_doc_faceimg.jpg";
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    // Face photo on this layout is on the right,
                                    // (723,169)-(981,451).
                                    region.AddRect(723, 169, 981, 451);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                    byte[] imgByte_face;

                                    imgByte_face = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_faceimg.jpg");
                                    FaceImage = byteArrayToImage(imgByte_face);
                                    imgByte_face = null;
                                    Log.SaveLogFile("face Image Cropping ended", log_flag);
                                }
                                catch (Exception ex)
                                {
                                    Log.SaveErrorFile("Error in Saving the images", ex, log_flag);
                                    DocType = "INC";
                                    return;
                                }
                            }
                        }

                        if (fl == 0)
                        {


                            ob1 = null;
                            imageModification1 = engineLoader.Engine.CreateImageModification();
                            region = engineLoader.Engine.CreateRegion();
                            // Passport test. The bottom strip starts at 79 percent of the height
                            // and is inset 10 pixels on the left and bottom and 20 on the right;
                            // for a 1200-row page it runs from y 948 to 1190. It is written to
                            // CroppedImagePath, which after the Bahrain test is still
                            // OCR\cropped.Tif, matching CroppedImageName. recognitn_char
                            // overwrites DATA\s.txt with this text before PassportProcessing is
                            // created.
                            region.AddRect(10, img.Height * 79 / 100, img.Width - 20, img.Height - 10);
                            imageModification1.AddClipRegion(region);

                            process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification1, ob);
                            String mrz = recognitn_char();

                            PassportProcessing pps = new PassportProcessing();
                            pps.BuildArrayForCheckSum();

                            Log.SaveLogFile("Passport reading starts", log_flag);

                            pps.ReadFile(log_flag);
                            int ds = pps.GetData();
                            // Only a GetData result of 1 sets fl and cuts the passport pictures.
                            // Any other value lets the later tests run.
                            if (ds == 1)//if passport reading success than only images should Cropped...
                            {
                                Log.SaveLogFile("Passport reading ended", log_flag);
                                fl = 1;
                                //*************************making fullimg and faceimg only when passport mrz is success 
                                try
                                {
                                    Log.SaveLogFile("Full Image Cropping starts", log_flag);
                                    //Image Cropping
                                    CroppedImagePath = appPath + "\\OCR\\s_doc_img.jpg";
                                    imgPath = CroppedImagePath;
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    // The passport full image skips the top 197 rows, and the face
                                    // rectangle is (76,297)-(463,894).
                                    region.AddRect(0, 197, img.Width, img.Height);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                    byte[] imgByte;

                                    imgByte = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_img.jpg");
                                    FullImage = byteArrayToImage(imgByte);
                                    imgByte = null;

                                    Log.SaveLogFile("face Image Cropping starts", log_flag);
                                    CroppedImagePath = appPath + "\\OCR\\s_doc_faceimg.jpg";
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    region.AddRect(76, 297, 463, 894);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                    byte[] imgByte_face;

                                    imgByte_face = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_faceimg.jpg");
                                    FaceImage = byteArrayToImage(imgByte_face);
                                    imgByte_face = null;

                                   
                                }
                                catch (Exception ex)
                                {
                                    Log.SaveErrorFile("Error in saving the images", ex, log_flag);
                                    DocType = "INC";
                                    return;
                                }
                            }
                        }

                        if (fl == 0)
                        {
                            //DL

                            CroppedImageName = "croppedDL.Tif";
                            CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                            //left clipping
                            imageModification = engineLoader.Engine.CreateImageModification();
                            region = engineLoader.Engine.CreateRegion();
                            // Saudi driving licence test on the header crop (389,39)-(707,119).
                            // The recognized text is upper-cased before the Contains checks.
                            region.AddRect(389, 39, 707, 119);
                            imageModification.AddClipRegion(region);
                            ob = null;
                            process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                            Doc = recognitn_char().ToUpper();
                            if (Doc.Contains("DRIVING") || Doc.Contains("LICENSE") || Doc.Contains("driv") || Doc.Contains("DRIV") || Doc.Contains("ING") || Doc.Contains("LICE") || Doc.Contains("license")||Doc.Contains("DRI"))
                            {
                                fl = 1;
                                Log.SaveLogFile("Saudi Driving Card Reading started", log_flag);
                                DocType = "NID";
                                placeOfIssue = "KSA";

                                CroppedImageName = "croppedDocNo.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                                //left clipping
                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                region.AddRect(301, 229, 661, 281);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                DocNum = recognitn_char();
                                DocNum = DocNum.Trim();
                                // The number is the last space-separated word of the trimmed text.
                                // Example: "Licence No 1O2345" gives "1O2345", which the two
                                // cleaning passes turn into "102345".
                                int indx = DocNum.LastIndexOf(" ");
                                if (indx != -1)
                                    DocNum = DocNum.Substring(indx + 1);
                                DocNum = val_validn(DocNum);
                                DocNum = docValidn(DocNum);

                                CroppedImageName = "croppedname.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;


                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                // The name strip runs from x 483 to 5 pixels short of the right
                                // edge. No label is removed before cleaning.
                                region.AddRect(483, 185, img.Width - 5, 239);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                Log.SaveLogFile("Recognizing the Name....................", log_flag);
                                GivenName = recognitn_char();
                                if (!GivenName.Equals(" ") && !GivenName.Equals(""))
                                {
                                    GivenName = GivenName.Trim();
                                    GivenName = strValidn(GivenName);
                                    GivenName = docNameValidn(GivenName);
                                }
                                //DOB
                                CroppedImageName = "croppedDOB.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;


                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                region.AddRect(287, 335, 661, 387);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                Log.SaveLogFile("Recognizing the DOB....................", log_flag);

                                DOB = recognitn_char();
                                DOB = DOB.Trim();
                                // The DOB keeps what follows the first space, which drops a
                                // leading label, before look-alike letters are mapped and the date
                                // is checked.
                                int indx1 = DOB.IndexOf(" ");
                                if (indx1 != -1)
                                    DOB = DOB.Substring(indx1 + 1);

                                DOB = val_validn(DOB);

                                if (!DOB.Equals(" ") && !DOB.Equals(""))
                                {
                                    DOB = DOB.Trim();
                                    result = true;
                                    string[] validate = DOB.Split('/');
                                    Log.SaveLogFile("DOB validation starts", log_flag);
                                    foreach (String v in validate)
                                    {
                                        if (!Microsoft.VisualBasic.Information.IsNumeric(v))
                                            result = false;
                                    }
                                    Log.SaveLogFile("DOB validation ended", log_flag);
                                    if (result == false)
                                        DOB = " ";
                                }
                                //Expiry date
                                CroppedImageName = "croppedexpiry.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;


                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                region.AddRect(289, 291, 657, 329);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                Log.SaveLogFile("Recognizing the ExpDate....................", log_flag);

                                ExpDate = recognitn_char();
                                // The same leading-word removal is applied to the expiry date,
                                // before it is trimmed.
                                indx1 = ExpDate.IndexOf(" ");
                                if (indx1 != -1)
                                    ExpDate = ExpDate.Substring(indx1 + 1);
                                ExpDate = val_validn(ExpDate);
                                if (!ExpDate.Equals(" ") && !ExpDate.Equals(""))
                                {
                                    try
                                    {
                                        ExpDate = ExpDate.Trim();
                                        string[] validate1 = ExpDate.Split('/');
                                        result = true;
                                        Log.SaveLogFile("Expiry date validation starts", log_flag);

                                        foreach (String val in validate1)
                                        {
                                            if (!Microsoft.VisualBasic.Information.IsNumeric(val))
                                                result = false;
                                        }
                                        Log.SaveLogFile("Expiry date validation ended", log_flag);
                                        if (result == false)
                                            ExpDate = " ";
                                    }
                                    catch (Exception e)
                                    {
                                        Log.SaveErrorFile("Error!", e, log_flag);
                                        System.IO.File.Delete(appPath + "\\DATA\\s_doc.txt");
                                        DocType = "OC";
                                        return;
                                    }
                                }

                                try
                                {
                                    Log.SaveLogFile("Image saving starts", log_flag);
                                    //Image Cropping
                                    CroppedImagePath = appPath + "\\OCR\\s_doc_img.jpg";
                                    imgPath = CroppedImagePath;
                                    
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    // For this layout the full picture is the fixed rectangle
                                    // (3,577)-(1019,1231), not the whole page, so its size does
                                    // not follow the scanned page.
                                    region.AddRect(3, 577, 1019, 1231);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                    byte[] imgByte;

                                    imgByte = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_img.jpg");
                                    FullImage = byteArrayToImage(imgByte);
                                    imgByte = null;
                                    Log.SaveLogFile("image saving ended", log_flag);

                                    Log.SaveLogFile("face Image Cropping starts", log_flag);
                                    CroppedImagePath = appPath + "\\OCR\\s_doc_faceimg.jpg";
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    region.AddRect(9, 231, 301, 563);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                    byte[] imgByte_face;

                                    imgByte_face = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_faceimg.jpg");
                                    FaceImage = byteArrayToImage(imgByte_face);
                                    imgByte_face = null;
                                    Log.SaveLogFile("face Image Cropping ended", log_flag);
                                }
                                catch (Exception ex)
                                {
                                    Log.SaveErrorFile("Error in Saving the images", ex, log_flag);
                                    DocType = "INC";
                                    return;
                                }

                            }

                            if (fl == 0)
                            {
                                // New Qatar card test, nested inside the licence block and reached
                                // only when the licence did not match. The header crop
                                // (302,18)-(623,149) is searched for ministry and department
                                // words; even a short fragment such as "Af" is enough.
                                CroppedImageName = "cropping for newQID.Tif";
                                CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                                //left clipping
                                imageModification = engineLoader.Engine.CreateImageModification();
                                region = engineLoader.Engine.CreateRegion();
                                region.AddRect(302, 18, 623, 149);
                                imageModification.AddClipRegion(region);
                                ob = null;
                                process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                Doc = recognitn_char();
                                if (Doc.Contains("Qatar") || Doc.Contains("State") || Doc.Contains("Minis") || Doc.Contains("Inter") || Doc.Contains("Inte") || Doc.Contains("Depart")||Doc.Contains("Affair") || Doc.Contains("Aff") || Doc.Contains("Expat")||Doc.Contains("Af"))
                                {
                                    DocType = "NID";
                                    placeOfIssue = "QAT";
                                    fl = 1;
                                    CroppedImageName = "croppedDoc.Tif";
                                    CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                                    //left clipping
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    region.AddRect(313, 223, 677, 279);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                    DocNum = recognitn_char();
                                    if (DocNum.Contains("NO") || DocNum.Contains("N0"))
                                    {
                                        // When a NO label is present, the first six characters are
                                        // dropped, and text shorter than six becomes empty.
                                        // Example: "ID NO:28412" loses "ID NO:" and keeps "28412".
                                        // Otherwise the text after a colon, or after the first
                                        // space, is kept.
                                        DocNum = DocNum.Length >= 6 ? DocNum.Substring(6) : "";
                                    }
                                    else
                                    {
                                        int dnd=DocNum.IndexOf(":");
                                        if(dnd!=-1)
                                        DocNum = DocNum.Substring(dnd + 1);
                                        else
                                        {
                                            dnd = DocNum.IndexOf(" ");
                                            if (dnd != -1)
                                                DocNum = DocNum.Substring(dnd + 1);
                                        }
                                    }
                                    DocNum = val_validn(DocNum);
                                    DocNum = docValidn(DocNum);
                                    //DOB
                                    CroppedImageName = "croppedDOB.Tif";
                                    CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;

                                    //width buffer
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    region.AddRect(301, 377, 631, 439);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                    DOB = recognitn_char();
                                    // The DOB label is removed the same way, after a colon or else
                                    // after the first space, before the look-alike mapping and the
                                    // slash check.
                                    int indo = DOB.IndexOf(":");
                                    if (indo != -1)
                                        DOB = DOB.Substring(indo + 1);
                                    else
                                    {
                                        indo = DOB.IndexOf(" ");
                                        if (indo != -1)
                                            DOB = DOB.Substring(indo + 1);
                                    }
                                    DOB = val_validn(DOB);
                                    if (!DOB.Equals(" ") && !DOB.Equals(""))
                                    {
                                        result = true;
                                        DOB = DOB.Trim();
                                        string[] validate = DOB.Split('/');
                                        Log.SaveLogFile("DOB validation starts", log_flag);
                                        foreach (String v in validate)
                                        {
                                            if (!Microsoft.VisualBasic.Information.IsNumeric(v))
                                                result = false;
                                        }
                                        Log.SaveLogFile("DOB validation ended", log_flag);
                                        if (result == false)
                                            DOB = " ";
                                    }

                                    //Expiry date
                                    CroppedImageName = "croppedExp.Tif";
                                    CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;


                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    region.AddRect(307, 321, 635, 373);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                    ExpDate = recognitn_char();

                                    // Finds where the expiry label ends: the first 'y' (as at the
                                    // end of Validity), else the first space, else a letter of a
                                    // shortened label. If none is found, h stays -1 and the whole
                                    // text is kept. Example: "Validity 12/05/2025" is cut after
                                    // index 7, and Trim leaves "12/05/2025".
                                    if (!Object.ReferenceEquals(ExpDate, null) && ExpDate != "")
                                    {
                                        int h = -1;
                                        if (ExpDate.Contains("y"))
                                            h = ExpDate.IndexOf("y");
                                        else
                                            if (ExpDate.Contains(" "))
                                                h = ExpDate.IndexOf(" ");
                                            else
                                                if (ExpDate.Contains("Validit"))
                                                    h = ExpDate.IndexOf("t");
                                                else
                                                    if (ExpDate.Contains("Validi"))
                                                        h = ExpDate.IndexOf("t");
                                                    else
                                                        if (ExpDate.Contains("Valid"))
                                                            h = ExpDate.IndexOf("d");
                                                        else
                                                            if (ExpDate.Contains("Val"))
                                                                h = ExpDate.IndexOf("l");

                                        ExpDate = ExpDate.Substring(h + 1);
                                        ExpDate = ExpDate.Trim();
                                        ExpDate = val_validn(ExpDate);
                                        if (!ExpDate.Equals(" ") && !ExpDate.Equals(""))
                                        {
                                            try
                                            {
                                                ExpDate = ExpDate.Trim();
                                                string[] validate1 = ExpDate.Split('/');
                                                result = true;
                                                Log.SaveLogFile("Expiry date validation starts", log_flag);

                                                foreach (String val in validate1)
                                                {
                                                    if (!Microsoft.VisualBasic.Information.IsNumeric(val))
                                                        result = false;
                                                }
                                                Log.SaveLogFile("Expiry date validation ended", log_flag);
                                                if (result == false)
                                                    ExpDate = " ";
                                            }
                                            catch (Exception e)
                                            {
                                                Log.SaveErrorFile("Error!", e, log_flag);
                                                System.IO.File.Delete(appPath + "\\DATA\\s_doc.txt");
                                                DocType = "OC";
                                                return;
                                            }
                                        }
                                    }
                                    //Name

                                    CroppedImageName = "croppedName.Tif";
                                    CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;


                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    region.AddRect(9, 503, 903, 571);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                    int indc = -1;

                                    // For the name, strValidn runs before the label is removed.
                                    // The code keeps the text after a colon, or after a leading
                                    // "Name" (five characters skipped), or from the first space,
                                    // and trims it. docNameValidn is not applied on this path.
                                    GivenName = recognitn_char();
                                    GivenName = strValidn(GivenName);
                                    if (GivenName.Contains(":"))
                                    {
                                        indc = GivenName.IndexOf(":");
                                        GivenName = GivenName.Substring(indc + 1);
                                        GivenName = GivenName.Trim();
                                    }
                                    else if (GivenName.StartsWith("Name"))
                                    {
                                        GivenName = GivenName.Substring(5);
                                        GivenName = GivenName.Trim();
                                    }
                                    else if (GivenName.Contains(" "))
                                    {
                                        indc = GivenName.IndexOf(" ");
                                        GivenName = GivenName.Substring(indc);
                                        GivenName = GivenName.Trim();
                                    }

                                    // Only the face picture (7,37)-(301,401) is saved in this
                                    // branch. FullImage stays the whole-page image loaded by the
                                    // machine-readable ID check.
                                    Log.SaveLogFile("face Image Cropping starts", log_flag);
                                    CroppedImagePath = appPath + "\\OCR\\s_doc_faceimg.jpg";
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    region.AddRect(7, 37, 301, 401);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                    byte[] imgByte_face;

                                    imgByte_face = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_faceimg.jpg");
                                    FaceImage = byteArrayToImage(imgByte_face);
                                    imgByte_face = null;
                                }
                                else
                                {
                                    //tried to ventually recognize NID when QID is recognized as others like insurance card...this worked...
                                    CroppedImageName = "croppedDocNo.Tif";
                                    CroppedImagePath = appPath + "\\OCR\\" + CroppedImageName;
                                    //left clipping
                                    imageModification = engineLoader.Engine.CreateImageModification();
                                    region = engineLoader.Engine.CreateRegion();
                                    // Saudi ID fallback. The bottom-left strip from (23,575) to 20
                                    // rows above the page bottom is read as a number and passed
                                    // through val_validn only.
                                    region.AddRect(23, 575, 297, img.Height - 20);
                                    imageModification.AddClipRegion(region);
                                    ob = null;
                                    process_image.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);

                                    DocNum = recognitn_char();
                                    DocNum = DocNum.Trim();

                                    DocNum = val_validn(DocNum);
                                    // result is false when the number is empty or contains any
                                    // character that is neither a digit nor whitespace. Example:
                                    // "1023 4567" passes, and "1023-4567" fails on the hyphen.
                                    result = true;
                                    if(DocNum=="")
                                    result = false;
                                    else
                                    foreach (char s in DocNum)
                                    {
                                        if (!char.IsDigit(s)&& !char.IsWhiteSpace(s))
                                            result = false;
                                        
                                    }
                                        try
                                    {
                                        // The pictures are saved only for a clean number. When the
                                        // number is not clean, the branch saves nothing and
                                        // DocType stays OC.
                                        if (result==true)
                                    {
                                        Log.SaveLogFile("Image saving starts", log_flag);
                                        //Image Cropping
                                        CroppedImagePath = appPath + "\\OCR\\s_doc_img.jpg";
                                        imgPath = CroppedImagePath;
                                        imageModification = engineLoader.Engine.CreateImageModification();
                                        region = engineLoader.Engine.CreateRegion();
                                        region.AddRect(0, 0, img.Width, img.Height);
                                        imageModification.AddClipRegion(region);
                                        ob = null;
                                        img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                        byte[] imgByte;
                                        imgByte = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_img.jpg");
                                        FullImage = byteArrayToImage(imgByte);
                                        imgByte = null;
                                        Log.SaveLogFile("image saving ended", log_flag);

                                        Log.SaveLogFile("face Image Cropping starts", log_flag);
                                        CroppedImagePath = appPath + "\\OCR\\s_doc_faceimg.jpg";
                                        imageModification = engineLoader.Engine.CreateImageModification();
                                        region = engineLoader.Engine.CreateRegion();
                                        region.AddRect(29, 185, 337, 535);
                                        imageModification.AddClipRegion(region);
                                        ob = null;
                                        img.WriteToFile(CroppedImagePath, ImageFileFormatEnum.IFF_Jpeg, imageModification, ob);
                                        byte[] imgByte_face;

                                        imgByte_face = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_faceimg.jpg");
                                        FaceImage = byteArrayToImage(imgByte_face);
                                        imgByte_face = null;
                                        Log.SaveLogFile("face Image Cropping ended", log_flag);
                                    }
                                        else { 
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.SaveErrorFile("Error in Saving the images", ex, log_flag);
                                        DocType = "INC";
                                        return;
                                    }
                                        // The Saudi ID is accepted only after the pictures were
                                        // saved and the number is not empty or a single space.
                                        // Then DocType is NID, placeOfIssue is KSA and fl is 1.
                                        if (result == true && DocNum!="" && DocNum!=null && DocNum!=" ")
                                    {


                                        Log.SaveLogFile("Saudi ID Card Reading started", log_flag);
                                        DocType = "NID";
                                        placeOfIssue = "KSA";
                                        fl = 1;

                                  
                                }
                            }
                        }
                        }
                        // No layout matched: DocType becomes OC, and FullImage is reloaded from
                        // s_doc_img.jpg. The machine-readable ID check wrote that file earlier
                        // whenever fl was still 0.
                        if (fl == 0)
                        {
                            DocType = "OC";
                            imgPath = imgPath = appPath + "\\OCR\\s_doc_img.jpg";
                            byte[] imgByte;

                            imgByte = System.IO.File.ReadAllBytes(appPath + "\\OCR\\s_doc_img.jpg");
                            FullImage = byteArrayToImage(imgByte);
                            imgByte = null;
                        }

                        // Drops these references once the work is done. The finally block also
                        // clears process_image and the scan list, so no further crops can be made
                        // until the next Read.
                        img = null;
                        pEngine = null;
                        imageDocument = null;
                        
                        
                    }
                    catch (Exception e1)
                    {
                        // Any exception from scanning or recognition ends up here. It is logged,
                        // DocType becomes LICENSERROR, s_doc.txt is removed if present, and the
                        // exception is rethrown to the caller.
                        Log.SaveErrorFile("Error!", e1, log_flag);
                        
                        DocType = "LICENSERROR";
                        System.IO.File.Delete(appPath + "\\DATA\\s_doc.txt");
                        throw e1;
                        
                    }

                    finally
                    {
                        // Runs on every exit, including the early returns, and clears the shared
                        // scan state and the instance paths.
                        img = null;
                        strCollection = null;
                        pEngine = null;
                        process_image = null;
                        tmpImage = null;
                        ImagePath = null;

                    }




                    return;

                }

                catch (Exception e)
                {
                    // Failures in the folder setup or the reset steps are logged and rethrown. The
                    // outermost catch rethrows again without logging.
                    Log.SaveErrorFile("error in main function", e, log_flag);
                    throw e;

                }

            }
            catch (Exception e)
            {
                throw e;
            }
           
        }

        /// <summary>
        /// Builds a GDI+ image from file bytes held in memory. The MemoryStream is not disposed,
        /// because Image.FromStream needs its stream for as long as the image is used. Bytes that
        /// are not a valid image make FromStream throw ArgumentException.
        /// </summary>
        public System.Drawing.Image byteArrayToImage(byte[] byteArrayIn)
        {
            MemoryStream ms = new MemoryStream(byteArrayIn);
            System.Drawing.Image returnImage = System.Drawing.Image.FromStream(ms);
            return returnImage;
        }

       

        /// <summary>
        /// Maps each character of str on its own: C to L become 0 to 9, M to Z become 10 to 23, and
        /// any other character, including A and B, is copied unchanged. Example: "CDM" gives
        /// "0110". Multi-digit outputs are not separated, so different inputs can give the same
        /// result. The input "XXX" returns null, and a null input throws at Equals before the try.
        /// </summary>
        private static string decryptKey(string str)
        {
            Log.SaveLogFile("Decrypting the key", false);
            string stringPart = str;
            if (stringPart.Equals("XXX"))
                return null;
            try
            {
                StringBuilder finalString = new StringBuilder();
                for (int j = 0; j < str.Length; j++)
                {
                    String string_j = stringPart[j].ToString();
                    switch (string_j)
                    {
                        case "C":
                            finalString.Append("0");
                            break;
                        case "D":
                            finalString.Append("1");
                            break;
                        case "E":
                            finalString.Append("2");
                            break;
                        case "F":
                            finalString.Append("3");
                            break;
                        case "G":
                            finalString.Append("4");
                            break;
                        case "H":
                            finalString.Append("5");
                            break;
                        case "I":
                            finalString.Append("6");
                            break;
                        case "J":
                            finalString.Append("7");
                            break;
                        case "K":
                            finalString.Append("8");
                            break;
                        case "L":
                            finalString.Append("9");
                            break;
                        case "M":
                            finalString.Append("10");
                            break;
                        case "N":
                            finalString.Append("11");
                            break;
                        case "O":
                            finalString.Append("12");
                            break;
                        case "P":
                            finalString.Append("13");
                            break;
                        case "Q":
                            finalString.Append("14");
                            break;
                        case "R":
                            finalString.Append("15");
                            break;
                        case "S":
                            finalString.Append("16");
                            break;
                        case "T":
                            finalString.Append("17");
                            break;
                        case "U":
                            finalString.Append("18");
                            break;
                        case "V":
                            finalString.Append("19");
                            break;
                        case "W":
                            finalString.Append("20");
                            break;
                        case "X":
                            finalString.Append("21");
                            break;
                        case "Y":
                            finalString.Append("22");
                            break;
                        case "Z":
                            finalString.Append("23");
                            break;
                        default:
                            finalString.Append(string_j);
                            break;
                    }
                }
                string Snumber = finalString.ToString();
                return Snumber;
            }
            catch (Exception)
            {
                // A failure during the mapping is logged without the exception object and gives
                // null.
                Log.SaveErrorFile("Exception in decrypting the key", null, false);
                return null;
            }
        }



       
        public void capture(Boolean log_Flag)
        {
            // Scans one page with the same settings as Read and loads it into FullImage, without
            // recognizing anything. If the configured source's settings cannot be read, it returns
            // quietly with FullImage unchanged. The OCR folder is not emptied first, and
            // resultcrpp1.jpg is overwritten on each call.
            try
            {

                //Creating Scan Manager
                FREngine.ScanManager scanManager = null;

                scanManager = engineLoader.Engine.CreateScanManager();

                // Set the settings for the first source.
                FREngine.ScanSourceSettings sourceSettings = null;
                //************************

                string str = Config.getScannervalue().ToString();

                try
                {
                    // Reading the source settings is the only step here that can fail quietly. Its
                    // exception is caught and the method returns before scanning, while later
                    // failures are rethrown.
                    sourceSettings = scanManager.get_ScanSourceSettings(scanManager.ScanSources.Item(Convert.ToInt32(str)));
                }
                catch (Exception ex)
                {
                    return;
                }

                // The same 300 dpi colour, brightness and rotation settings as Read, so pages from
                // capture and Read have the same orientation.
                sourceSettings.Resolution = 300;
                sourceSettings.PictureMode = FREngine.ScanPictureModeEnum.SPM_Color;
                sourceSettings.BrightnessControl = ScanBrightnessControlEnum.SB_Dark;
                sourceSettings.PaperSize = ScanPaperSizeEnum.SPS_Auto;
                sourceSettings.Brightness = 80;
                sourceSettings.RotationAngle = ScanPageRotationAngleEnum.SPR_Counterclockwise90;
                scanManager.ScanOptionsInterfaceType = ScanOptionsInterfaceTypeEnum.SOIT_None;
                scanManager.set_ScanSourceSettings(scanManager.ScanSources.Item(Convert.ToInt32(str)), sourceSettings);

                //************************

                Log.SaveLogFile("Scan Process Started.............", log_Flag);
                //scanning 
                strCollection = scanManager.Scan(scanManager.ScanSources.Item(System.Convert.ToInt32(str)), appPath + "\\OCR", false);
                Log.SaveLogFile("Scan Process ended...............", log_Flag);

                // create prepare image mode
                FREngine.PrepareImageMode prepareImageMode = engineLoader.Engine.CreatePrepareImageMode();


                engineLoader.Engine.StartLogging(appPath + "\\EngineLogFile.TXT", true);
                FREngine.ImageDocument imageDocument = null;
                FREngine.DocumentInfo docInfo = null;

                //abbyy to get the strcollection.item(0) as *.tif file only
                imageDocument = engineLoader.Engine.PrepareAndOpenImage(strCollection.Item(0).ToString(), prepareImageMode, null, docInfo);
                // Only the first scanned file is opened. The colour page stays in img after
                // return, while process_image is cleared in the finally block.
                img = imageDocument.ColorImage;
                process_image = imageDocument.BlackWhiteImage;

                //set top and bottom clipping
                imageModification1 = engineLoader.Engine.CreateImageModification();
                FREngine.Region region = engineLoader.Engine.CreateRegion();
                // A rectangle covering the whole page, so resultcrpp1.jpg is the complete colour
                // scan. Its bytes are then passed to byteArrayToImage to create FullImage.
                region.AddRect(0, 0, img.Width, img.Height);
                imageModification1.AddClipRegion(region);
              
                img.WriteToFile(appPath + "\\OCR\\resultcrpp1.jpg", FREngine.ImageFileFormatEnum.IFF_Jpeg, imageModification1);
                byte[] by;
                by = System.IO.File.ReadAllBytes(appPath + "\\OCR\\resultcrpp1.jpg");
                FullImage = byteArrayToImage(by);
                by = null;

            }
            catch (Exception e)
            {
                // Any failure after the source settings were read is passed on to the caller
                // unchanged, after the finally block has run.
                throw e;
            }
            finally
            {
                // Clears the scan list, the engine field and the black-and-white page on every
                // exit, including the quiet early return.
                IDProcessing.strCollection = null;
                IDProcessing.pEngine = null;
                IDProcessing.process_image = null;
            }
        }

        

    
    }
}
