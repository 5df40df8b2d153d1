/*
 * Drives badge printing through the IDVision2 library. The constructor obtains the printer object
 * and reads optional layout-switch settings from the registry, and printPhotoCard does the whole
 * job for one card. It resolves the layout name and reads the .idl layout from the layout
 * directory, plus a .mdd encoding definition when encoding is requested. It parses the layout XML
 * once and builds from it the field and picture dictionaries handed to IDVision2. An optional
 * preview decides whether the card goes on to print or print-and-encode. The remaining helpers
 * filter and trace the cardholder fields and turn image bytes into bitmaps.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using Ionic.Zip;

namespace com.obrovan.aeos.cardprinter
{
    public class IDVisionPrinterDriver : PrinterDriver
    {
        /// <summary>
        /// Directory holding the .idl layouts, the per-layout .mdd files and default.mdd; paths are
        /// joined to it with the system's separator.
        /// </summary>
        private String m_layoutDir = null;
        /// <summary>
        /// Only the exact string "1" turns on the detailed tracing in printPhotoCard; the same
        /// holds for m_previewCard and the preview step.
        /// </summary>
        private String m_debugMode = null;
        private String m_previewCard = null;
        /// <summary>
        /// Matched against the EncodingType member names in getEncodeType; any value other than the
        /// empty string, null included, also forces encoding.
        /// </summary>
        private String m_cardEncodeType = null;
        /// <summary>
        /// Both are set only from the registry and stay null when the key is absent, in which case
        /// no layout switch happens.
        /// </summary>
        private String m_layoutConditionalField = null;
        private String m_layoutExtension = null;

        /// <summary>
        /// Obtained once in the constructor and used for every card.
        /// </summary>
        private IDware.IDVision2.IIDVision2.IIDVision2 m_printer;

        /// <summary>
        /// The printer argument is only traced, since IDVision2 does not take a target printer;
        /// construction fails with FileLoadException when the factory yields no instance.
        /// </summary>
        public IDVisionPrinterDriver(String printer, String imageName, String imageDir, String layoutDir, String logoDir, String debugMode, String previewCard, String cardEncodeType)
        {
            m_printer = IDware.IDVision2.IIDVision2.IDVision2Factory.GetIDVision2();
            if (m_printer == null)
            {
                Trace.WriteLine("Unable to load IDVision");
                throw new FileLoadException("Unable to load IDVision");
            }
            Trace.WriteLine("IDVisionPrinterDriver created for :" + printer);
            // printer not used, IDVision does not allow this

            m_layoutDir = layoutDir;
            m_debugMode = debugMode;
            m_previewCard = previewCard;
            m_cardEncodeType = cardEncodeType;

            // Read custom setting from registry files
            RegistryKey localMachineKey = Registry.LocalMachine;
            // The key is opened read-only under HKEY_LOCAL_MACHINE; missing values default to the
            // empty string, which the length checks in printPhotoCard treat like absent settings.
            RegistryKey currentUserKey = localMachineKey.OpenSubKey("Software\\Obrovan\\AEOS_CardPrinter");
            if (currentUserKey != null)
            {
                m_layoutConditionalField = (String)currentUserKey.GetValue("LayoutConditionalField", "");
                m_layoutExtension = (String)currentUserKey.GetValue("LayoutExtension", "");
                currentUserKey.Close();
            }
        }

        /// <summary>
        /// Map values must be strings and image values ByteArrayContainerImpl instances, since both
        /// are cast without checks; a null or empty layout only logs and returns.
        /// </summary>
        public override void printPhotoCard(Hashtable map, String layout, Boolean front, Boolean back, Hashtable images)
        {
            if (layout != null && layout.Length > 0)
            {
                bool debug = "1".Equals(m_debugMode);
                // Encoding is wanted when the map carries EncodeBadgeNr or when an encode type is
                // configured.
                bool encode = map.ContainsKey("EncodeBadgeNr");
                if (!"".Equals(m_cardEncodeType))
                    encode = true;

                // Check if layout extension for a conditional must be used
                if ((m_layoutConditionalField != null) && (m_layoutConditionalField.Length > 0) && (m_layoutExtension != null) && (m_layoutExtension.Length > 0))
                {
                    // Example: layout "Staff", extension "_V" and the conditional field set to "X"
                    // give Staff_V, so Staff_V.idl and Staff_V.mdd are looked up; any other field
                    // value keeps Staff.
                    if (map.ContainsKey(m_layoutConditionalField) && "X".Equals((String)map[m_layoutConditionalField]))
                        layout += m_layoutExtension;
                }

                // Read the layout file
                String layoutFile = Path.Combine(m_layoutDir, layout + ".idl");
                String idlSchema = String.Empty;
                Trace.WriteLine("PrintCard, Layout file:<" + layoutFile + ">");

                // A missing layout aborts with ConnectionException before any printer call.
                if (File.Exists(layoutFile))
                    idlSchema = ReadFile(layoutFile, false); // do not trace, to make the transaction log more readable
                else
                {
                    Trace.WriteLine("PrintCard, Layout file:<" + layoutFile + "> not found.");
                    throw new ConnectionException("Layout file not found.");
                }
                if (debug) Trace.WriteLine("PrintCard, Layout file read");


                // Read the encoding file
                String encodeFile = String.Empty;
                String mddSchema = String.Empty;
                if (encode)
                {
                    // The .mdd file of the same, possibly extended, layout wins; default.mdd is
                    // the fallback, and without either nothing is printed.
                    encodeFile = Path.Combine(m_layoutDir, layout + ".mdd");
                    if (File.Exists(encodeFile))
                        mddSchema = ReadFile(encodeFile, debug);
                    else
                    {
                        if (debug) Trace.WriteLine("PrintCard, Encode file:<" + encodeFile + "> not found");

                        // Layout may not differ insteed of default encoding layout
                        encodeFile = Path.Combine(m_layoutDir, "default.mdd");
                        if (File.Exists(encodeFile))
                            mddSchema = ReadFile(encodeFile, debug);
                        else
                        {
                            Trace.WriteLine("PrintCard, Printing is cancelled because the Encode file:<" + encodeFile + "> not found");
                            throw new com.obrovan.aeos.ConnectionException("Printing is cancelled because the Encode file:<" + encodeFile + "> not found");
                        }
                    }
                }
                

                // An empty layout file gives an empty string here; then nothing is sent to the
                // printer and no exception is raised.
                if ((idlSchema != null) && (idlSchema.Length > 0))
                {
                    bool isSuccess = true;
                    try
                    {
                        // parseDebug lets the field-by-field trace appear only in the first
                        // CreateVars/CreateVarsPicture pass, so a preview followed by printing
                        // logs the mapping once.
                        bool parseDebug = debug;
                        // The layout XML is parsed once and reused to select fields and pictures
                        // for both the preview and the print.
                        XDocument xDoc = XDocument.Parse(idlSchema);
                        if (debug) Trace.WriteLine("PrintCard, layout definition resolved!");

                        // Checking for a preview when enabled. The return value of the preview is used
                        // for printing or rejecting the card. A preview with no encoding data is also printed.
                        if ("1".Equals(m_previewCard))
                        {
                            if (debug) Trace.WriteLine("ShowPreview(...)  <" + layout + ">");
                            // A false return means the preview was rejected; isSuccess then skips
                            // printing.
                            isSuccess = m_printer.ShowPreview(idlSchema, CreateVars(map, xDoc, parseDebug), CreateVarsPicture(images, xDoc, parseDebug));
                            parseDebug = false;
                        }

                        // Print and encoding method is chosen based on the encode field in the layout
                        if (isSuccess)
                        {
                            if (encode)
                            {
                                if (debug) Trace.WriteLine("Print&Encode(...)  <" + layout + ">");
                                IDware.IDVision2.IIDVision2.IIDVision2Encoding pa = m_printer as IDware.IDVision2.IIDVision2.IIDVision2Encoding;
                                // The encoding variables are all map entries unfiltered, while the
                                // layout variables are filtered by the layout's Variables list.
                                pa.PrintAndEncode(mddSchema, GetEncodingVariables(map, debug), getEncodeType(m_cardEncodeType), idlSchema, CreateVars(map, xDoc, parseDebug), CreateVarsPicture(images, xDoc, parseDebug));
                            }
                            else
                            {
                                if (debug) Trace.WriteLine("Print(...)  <" + layout + ">");
                                m_printer.Print(idlSchema, CreateVars(map, xDoc, parseDebug), CreateVarsPicture(images, xDoc, parseDebug));
                            }
                        }

                        if (debug) Trace.WriteLine(isSuccess ? "PrintCard, Successful" : "PrintCard, Canceled");
                    }
                    catch (Exception ex)
                    {
                        // The failure is traced with its full text before it is passed on to the
                        // caller.
                        Trace.WriteLine("PrintCard Failed: " + ex.ToString());
                        throw ex;
                    }


                    // Cancel encoding (rejet of the card not implemented)
                    if (!isSuccess)
                    {
                        // A rejected preview without encoding just returns after logging; with
                        // encoding it reaches the caller as ConnectionException.
                        if (encode)
                        {
                            Trace.WriteLine("Encoding cancelled by user");
                            Trace.WriteLine("-------------------------------------------------------------");
                            throw new ConnectionException("Encoding cancelled by user");
                        }
                    }
                } else
                    Trace.WriteLine("PrintCard, empty layout description");
            } else
                Trace.WriteLine("Cannot print, no layout is given");

            Trace.WriteLine("-------------------------------------------------------------");
        }


        // AutoCard
        public override void printCard(Hashtable map, String layout)
        {
            // Passing null images yields an empty picture dictionary in CreateVarsPicture, so only
            // text fields are filled.
            printPhotoCard(map, layout, true, true, null);
        }

        // Some test OLD
        public override int addRemote(int value1, int value2)
        {
            return value1 + value2;
        }

        // Close things, IDVision needs no cleanup
        public override void Dispose()
        {
            // Only logs; the IDVision2 object is not released here.
            if (m_printer != null)
            {
                Trace.WriteLine("Dispose IDVisionPrinterDriver");
                Trace.WriteLine("========================================================");
            }
        }

        /// <summary>
        /// Any read error, not only a missing file, becomes a ConnectionException after the full
        /// exception is traced; debug only controls the trace of the path.
        /// </summary>
        private String ReadFile(String _fileName, Boolean debug)
        {
            if (debug) Trace.WriteLine("PrintCard, Read file:<" + _fileName + ">");
            try
            {
                return File.ReadAllText(_fileName);
            }
            catch (Exception e)
            {
                Trace.WriteLine("PrintCard, Printing is cancelled due to a read error of the file:<" + _fileName + ">.   " + e.ToString());
                throw new com.obrovan.aeos.ConnectionException("Printing is cancelled due to a read error of the file.");
            }
        }

        private Dictionary<string, string> GetEncodingVariables(Hashtable map, bool debug)
        {
            // fill dictionary from map lines, select all lines available
            Dictionary<string, string> result = createDictionary(map, null, true, false);     // no output as this will be done at Variables handling by CreateVars

            if (debug) Trace.WriteLine("GetEncodingVariables(): size=" + result.Count);
            return result;
        }

        private Dictionary<string, string> CreateVars(Hashtable map, XDocument xDoc, bool debug)
        {
            // Get all available fields
            List<string> variableFields = xDoc.Root
                .Element("Variables")
                .Elements()
                .Select(x => x.Attribute("Name").Value)
                .ToList();

            logLayoutedFields(debug, variableFields, "Available fields:");  
            // A layout that declares no variables receives all map entries.
            bool addAll = variableFields.Count == 0;

            // fill dictionary from map lines selected
            return createDictionary(map, variableFields, addAll, debug);
        }

        private Dictionary<string, Bitmap> CreateVarsPicture(Hashtable images, XDocument xDoc, bool debug)
        {

            // Fill dictionary from images selected
            Dictionary<string, Bitmap> result = new Dictionary<string, Bitmap>();
            // Picture keys come from the Key child of each Image element under Images.
            List<string> picturesList = xDoc.Root
                .Element("Images")
                .Elements("Image")
                .Select(x => x.Element("Key").Value)
                .ToList();
            logLayoutedFields(debug, picturesList, "Available pictures:");
            if (images == null)
                return result;
            foreach (DictionaryEntry sEntry in images)
            {
                string resultStr = "--";
                var tag = (ByteArrayContainerImpl) sEntry.Value;
                byte[] bytes = tag.getData(); 
                // Images whose key the layout does not use still have their data read for the
                // trace, but are not converted to bitmaps.
                if (picturesList.Contains((string)sEntry.Key))
                {
                    result.Add((String)sEntry.Key, (Bitmap)byteArrayToImage(bytes));
                    resultStr = "Ok";
                }
                if (debug) Trace.WriteLine(resultStr + ": keyStr:<" + (string)sEntry.Key + ">     length:<" + bytes.Length + ">");
            }

            return result;
        }



        // Convert a byte-array back to Image
        public System.Drawing.Image byteArrayToImage(Byte[] byteArrayIn)
        {
            // The stream is left open because an image read with Image.FromStream needs its stream
            // for as long as the image is used.
            MemoryStream Images = new MemoryStream(byteArrayIn);
            System.Drawing.Image returnImage = System.Drawing.Image.FromStream(Images);
            return returnImage;
        }
        
        // Make a .zip file, containing all printer files in 1 package
        private string CreateZipFile(string[] fileNames)
        {
            ZipFile zip = new ZipFile();

            foreach (string fileName in fileNames)
            {
                // Each entry is named by the upper-case extension without the dot, e.g. card.skc
                // becomes SKC; SKC content is stored as raw bytes, all others as text.
                string fileExtension = Path.GetExtension(fileName).Replace(".", "").ToUpper();
                if (fileExtension == "SKC")
                    zip.AddEntry(fileExtension, File.ReadAllBytes(fileName));
                else
                    zip.AddEntry(fileExtension, File.ReadAllText(fileName));
            }

            String result = String.Empty;
            using (MemoryStream memOut = new MemoryStream())
            {
                zip.Save(memOut);
                memOut.Flush();
                memOut.Close();
                // MemoryStream.ToArray still returns the data after Close, so the whole zip is
                // returned as a Base64 string.
                result = Convert.ToBase64String(memOut.ToArray());
            }
            return result;
        }

        



        // LOCAL FUNCTIONS

        // Generic log function
        private void logLayoutedFields(bool debug, List<string> vars, string mess)
        {
            if (debug)
            {
                // Builds one line such as "<Name> <Photo> "; a null list prints "-".
                String varsAvailable = "";
                if (vars == null)
                    varsAvailable = "-";
                else
                {
                    foreach (string v in vars)
                        varsAvailable += "<" + v + "> ";
                }
                Trace.WriteLine(mess + varsAvailable);
            }
        }

        // Create a smaller list with the fields actually used in the layout
        private Dictionary<String, String> createDictionary(Hashtable map, List<string> vars, bool addAll, bool debug)
        {
            Dictionary<String, String> result = new Dictionary<string, string>();
            // 38 underscores used to pad the key column in the trace.
            string mask = "______________________________________";
            foreach (DictionaryEntry sEntry in map)
            {
                string resultStr = "--";
                // Example: key "Name" (4 chars) gives diff 36 and 36 underscores; a 1-char key
                // gives 39, clipped to 38 by Math.Min below; keys over 40 chars get none.
                int diff = ((string)sEntry.Key).Length > 40 ? 0 : 40 - ((string)sEntry.Key).Length;
                // Hashtable keys are unique, so Add never meets a duplicate.
                if (addAll || (vars == null) || (vars.Contains((string)sEntry.Key)))
                {
                    result.Add((String)sEntry.Key, (String)sEntry.Value);
                    // Trace marks: "++" added because all are taken, "Ok" added because the layout
                    // lists it, "--" skipped.
                    resultStr = addAll ? "++" : "Ok";
                }
                if (debug) Trace.WriteLine(resultStr + ": keyStr:<" + (string)sEntry.Key + ">" + mask.Substring(0, Math.Min(diff, mask.Length)) + " valueStr:<" + (string)sEntry.Value + ">");
            }
            if (debug) Trace.WriteLine("Number of selected/available fields = " + result.Count + "/" + map.Count);
            return result;
        }

        // choose best matching encodingType
        private IDware.IDVision2.IIDVision2.EncodingType getEncodeType(string type)
        {
            // Exact, case-sensitive match against the enum member names, e.g. "DESFireEv1" maps to
            // that member; null, the empty string or an unknown name falls through.
            foreach (IDware.IDVision2.IIDVision2.EncodingType encodingType in Enum.GetValues(typeof(IDware.IDVision2.IIDVision2.EncodingType)))
            {
                if (encodingType.ToString().Equals(type))
                {
                    return encodingType;
                }
            }
            Trace.WriteLine("getEncodeType: selected type not found (" + type + "). Default DESFireEv1 is used");
            // The fallback is traced so that a mistyped encode type shows up in the log.
            return IDware.IDVision2.IIDVision2.EncodingType.DESFireEv1;
        }
    }
}
