/*
 * Reads one rectangular text region from a passport reader through OCR and turns the raw text into
 * a cleaned string. Both getOCRValue overloads do the same steps. They rebuild the shared _lookup
 * table, describe the region and its text settings as a gx variant list, and ask the reader for
 * OCR. They then pull the text value out of the result document by path and pass it through three
 * steps in turn: RemoveSpecialCharacters, then removeUTFCharacters, then procressString when any
 * letter is lowercase. RemoveSpecialCharacters depends on _lookup, so alowedCaharcterList must
 * have run first.
 */
using System;
using System.Linq;
using System.Text;
using pr;
using gx;

namespace MineVel
{
    class Reader
    {
        /// <summary>
        /// Indexed by a char's code; true marks a character that RemoveSpecialCharacters keeps. It
        /// stays null until alowedCaharcterList runs, and each getOCRValue call replaces it with a
        /// fresh array.
        /// </summary>
        private static bool[] _lookup = null;

        /// <summary>
        /// Identifiers handed to the gx variant API. Most name the area list, each area property
        /// and the three path segments used to find the text in the result; ItemTypeMaterial is
        /// only the first argument of every AddItem call.
        /// </summary>
        private const int OcrTextAreaList = -800522240;
        private const int TextAreaLocation = -804257790;
        private const int TextAreaCharHeight = -800522239;
        private const int TextAreaCharSpacingWidth = -800522238;
        private const int TextAreaCharSpacingType = -800522236;
        private const int TextAreaJustification = -800522237;
        private const int TextAreaFont = -800522235;
        private const int ItemTypeMaterial = 256;
        private const int TextAreas = -801112063;
        private const int TextLines = -801112062;
        private const int TextValue = -805306365;

        /// <summary>
        ///To read the MRZ in passport via OCR (paper MRZ )
        /// </summary>
        /// <param name="a">x1 of OCR area in details</param>
        /// /// <param name="b">x2 of OCR area in details</param>
        /// <param name="c">y1 of OCR area in details</param>
        /// <param name="d">y3 of OCR area in details</param>
        /// <param name="height">height of OCRed characters</param>
        /// <param name="spacewidth"> maximum space between OCR characters that will be counted in same OCR text</param>
        /// <param name="spacetype">space type as true or false</param>
        /// <param name="justification">justification of OCR text</param>
        /// <param name="font">font of OCR text</param>
        /// <param name="reader">instance of reader</param>
        /// <returns>OCR value</returns>
        public static string getOCRValue(int a, int b, int c, int d, int height, int spacewidth, int spacetype, int justification, string font, PassportReader reader)
        {
            // Stays null if anything before text extraction throws, so the outer catch leads to a
            // null return.
            String ocrResult = null;
            // Rebuilt on every call, so the filter used below always has the full allowed set.
            alowedCaharcterList();
            Log.SaveLogFile("Starting OCR process", false);
            try
            {
                // The two x and two y inputs become four corners of an axis-aligned rectangle,
                // taken as (a,c), (b,c), (b,d), (a,d); for example a=10, b=200, c=5, d=40 gives
                // (10,5), (200,5), (200,40), (10,40).
                int x1 = a;
                int x2 = b;
                int x3 = b;
                int x4 = a;
                int y1 = c;
                int y2 = c;
                int y3 = d;
                int y4 = d;

                gxPG4 rect;
                // Every coordinate is scaled by 16 before it is sent, so x=10 goes out as 160 and
                // y=40 as 640.
                rect.x1 = x1 * 16;
                rect.y1 = y1 * 16;
                rect.x2 = x2 * 16;
                rect.y2 = y2 * 16;
                rect.x3 = x3 * 16;
                rect.y3 = y3 * 16;
                rect.x4 = x4 * 16;
                rect.y4 = y4 * 16;

                gx.gxVariant ocrAreasParams = new gxVariant();
                gx.gxVariant ocrAreaParams = new gxVariant();

                // A single ocrAreaParams variant is recreated before each AddItem, so the list
                // gets six entries in this order: location, char height, spacing width, spacing
                // type, justification, font.
                ocrAreasParams.CreateEmptyList(OcrTextAreaList);

                ocrAreaParams.Create(TextAreaLocation, rect);
                ocrAreasParams.AddItem(ItemTypeMaterial, 0, 0, ocrAreaParams);

                ocrAreaParams.Create(TextAreaCharHeight, height);
                ocrAreasParams.AddItem(ItemTypeMaterial, 0, 0, ocrAreaParams);

                ocrAreaParams.Create(TextAreaCharSpacingWidth, spacewidth);
                ocrAreasParams.AddItem(ItemTypeMaterial, 0, 0, ocrAreaParams);

                ocrAreaParams.Create(TextAreaCharSpacingType, spacetype);
                ocrAreasParams.AddItem(ItemTypeMaterial, 0, 0, ocrAreaParams);

                ocrAreaParams.Create(TextAreaJustification, justification);
                ocrAreasParams.AddItem(ItemTypeMaterial, 0, 0, ocrAreaParams);

                ocrAreaParams.Create(TextAreaFont, font);
                ocrAreasParams.AddItem(ItemTypeMaterial, 0, 0, ocrAreaParams);

                // This overload always passes 1 as the second GetOcr argument; the overload with a
                // light parameter can pass 2 instead.
                pr.prDoc ocrResultDoc = reader.GetOcr(0, 1, 1, ocrAreasParams);
                if (!ocrResultDoc.IsValid())
                {
                    // An invalid result means no text, and the caller gets null rather than an
                    // empty string.
                    Log.SaveLogFile("No OCR data found.", false);
                    return null;
                }

                

                try
                {
                    int execParams = 100;
                    gxVariant ocrResultDocVar = ocrResultDoc.ToVariant();
                    
                    // Builds a three-segment path from the constants, for example
                    // "C,D=-801112063/L,D=-801112062/C,D=-805306365", which is used to walk down
                    // the result variant to a single text item.
                    string textValuePath = String.Format("C,D={0}/L,D={1}/C,D={2}", TextAreas, TextLines, TextValue);
                    gxVariant textValueVar = new gxVariant();
                    ocrResultDocVar.GetItemByPath(textValueVar, textValuePath);
                    // The value 100 is passed straight to GetUnicode as its only argument.
                    ocrResult = textValueVar.GetUnicode(execParams);
                }
                catch(gxException ex)
                {
                    // A gx failure while reading the text returns the literal "error" and skips
                    // the cleanup steps. Callers therefore see three outcomes: null, "error", or
                    // the cleaned text.
                    Log.SaveErrorFile("Error in OCR", ex, false);
                    ocrResultDoc.Dispose();
                    return "error";
                }


                ocrResultDoc.Dispose();
            }
            catch (Exception e)
            {
                Log.SaveErrorFile("Error while OCR process", e, false);
            }
          // Cleaning order matters. Disallowed characters are dropped first, then accented letters
          // are folded to ASCII, and only if a lowercase letter remains are spaces inserted before
          // capitals. For example "JOHN SMITH" is left as it is, while "JohnSmith" becomes "John
          // Smith".
          string  ocrFinalData=null;
            if (ocrResult != null)
            {
                ocrFinalData = ocrResult;
                Log.SaveLogFile("Raw Value : " + ocrResult, false);
                ocrFinalData = RemoveSpecialCharacters(ocrResult);
                ocrFinalData = removeUTFCharacters(ocrFinalData);
                if(!IsAllUpper(ocrFinalData))
                    ocrFinalData = procressString(ocrFinalData);
                Log.SaveLogFile("OCR Value : " + ocrFinalData, false);

                
            }
            return ocrFinalData;
        }
        
        /// <summary>
        /// Same pipeline as the other overload; light only chooses the second argument passed to
        /// GetOcr.
        /// </summary>
        public static string getOCRValue(int a, int b, int c, int d, int height, int spacewidth, int spacetype, int justification, string font, PassportReader reader, int light)
        {
            String ocrResult = null;
            alowedCaharcterList();
            Log.SaveLogFile("Starting OCR process", false);
            try
            {
                int x1 = a;
                int x2 = b;
                int x3 = b;
                int x4 = a;
                int y1 = c;
                int y2 = c;
                int y3 = d;
                int y4 = d;

                gxPG4 rect;
                rect.x1 = x1 * 16;
                rect.y1 = y1 * 16;
                rect.x2 = x2 * 16;
                rect.y2 = y2 * 16;
                rect.x3 = x3 * 16;
                rect.y3 = y3 * 16;
                rect.x4 = x4 * 16;
                rect.y4 = y4 * 16;

                gx.gxVariant ocrAreasParams = new gxVariant();
                gx.gxVariant ocrAreaParams = new gxVariant();

                ocrAreasParams.CreateEmptyList(OcrTextAreaList);

                ocrAreaParams.Create(TextAreaLocation, rect);
                ocrAreasParams.AddItem(ItemTypeMaterial, 0, 0, ocrAreaParams);

                ocrAreaParams.Create(TextAreaCharHeight, height);
                ocrAreasParams.AddItem(ItemTypeMaterial, 0, 0, ocrAreaParams);

                ocrAreaParams.Create(TextAreaCharSpacingWidth, spacewidth);
                ocrAreasParams.AddItem(ItemTypeMaterial, 0, 0, ocrAreaParams);

                ocrAreaParams.Create(TextAreaCharSpacingType, spacetype);
                ocrAreasParams.AddItem(ItemTypeMaterial, 0, 0, ocrAreaParams);

                ocrAreaParams.Create(TextAreaJustification, justification);
                ocrAreasParams.AddItem(ItemTypeMaterial, 0, 0, ocrAreaParams);

                ocrAreaParams.Create(TextAreaFont, font);
                ocrAreasParams.AddItem(ItemTypeMaterial, 0, 0, ocrAreaParams);
                pr.prDoc ocrResultDoc;
                // A light of 1 sends 2, and any other value, including 0 or negative numbers,
                // sends 1, the same as the overload without light.
                if (light == 1)
                  ocrResultDoc = reader.GetOcr(0, 2, 1, ocrAreasParams);
                else
                  ocrResultDoc = reader.GetOcr(0, 1, 1, ocrAreasParams);
                if (!ocrResultDoc.IsValid())
                {
                    Log.SaveLogFile("No OCR data found.", false);
                    return null;
                }



                try
                {
                    int execParams = 100;
                    gxVariant ocrResultDocVar = ocrResultDoc.ToVariant();

                    string textValuePath = String.Format("C,D={0}/L,D={1}/C,D={2}", TextAreas, TextLines, TextValue);
                    gxVariant textValueVar = new gxVariant();
                    ocrResultDocVar.GetItemByPath(textValueVar, textValuePath);
                    ocrResult = textValueVar.GetUnicode(execParams);
                }
                catch (gxException ex)
                {
                    Log.SaveErrorFile("Error in OCR", ex, false);
                    ocrResultDoc.Dispose();
                    return "error";
                }


                ocrResultDoc.Dispose();
            }
            catch (Exception e)
            {
                Log.SaveErrorFile("Error while OCR process", e, false);
            }
            string ocrFinalData = null;
            if (ocrResult != null)
            {
                ocrFinalData = ocrResult;
                Log.SaveLogFile("Raw Value : " + ocrResult, false);
                ocrFinalData = RemoveSpecialCharacters(ocrResult);
                ocrFinalData = removeUTFCharacters(ocrFinalData);
                if (!IsAllUpper(ocrFinalData))
                    ocrFinalData = procressString(ocrFinalData);
                Log.SaveLogFile("OCR Value : " + ocrFinalData, false);


            }
            return ocrFinalData;
        }


        /// <summary>
        /// Puts a space in front of each uppercase character whose next character is neither
        /// uppercase nor a space, then collapses whitespace and trims. Tracing "JohnSmith": J is
        /// followed by o, giving " J"; S is followed by m, giving " S"; the result " John Smith" is
        /// trimmed to "John Smith". "ABc" becomes "A Bc", since only B is followed by a lowercase
        /// letter. Digits and punctuation after a capital also trigger a space, so "A1" becomes "
        /// A1" and trims back to "A1".
        /// </summary>
        private static string procressString(string str)
        {
            string input = str;
            try
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < input.Length; i++)
                {
                    if (Char.IsUpper(input[i]))
                    {
                        if (i + 1 < input.Length)
                        {
                            // The check is on the next character, so a capital that ends the
                            // string never gets a space, and the i + 1 guard keeps the index in
                            // range.
                            if (!Char.IsUpper(input[i + 1]) && input[i + 1] != ' ')
                            {
                                sb.Append(' ');
                            }
                        }
                    }
                    sb.Append(input[i]);
                }
                // Turns runs of whitespace, including the newly added spaces that sit next to
                // existing ones, into a single space.
                string result = System.Text.RegularExpressions.Regex.Replace(sb.ToString(), @"\s+", " ");
                return result.Trim();
            }
            catch (Exception e)
            {
                Log.SaveErrorFile("Error in processing string",e,false);
                // On failure the text is still trimmed, but no spaces are inserted.
                return input.Trim();
            }
        }

        /// <summary>
        /// Allows digits, ASCII letters, space, the characters ( ) . _ - , and the Latin-1 range
        /// from À to ÿ, which includes × but leaves out ÷. Every other character, including the MRZ
        /// filler '&lt;', is treated as not allowed.
        /// </summary>
        private static void alowedCaharcterList()
        {
            _lookup = new bool[65535];
            for (char c = '0'; c <= '9'; c++) _lookup[c] = true;
            for (char c = 'A'; c <= 'Z'; c++) _lookup[c] = true;
            for (char c = 'a'; c <= 'z'; c++) _lookup[c] = true;
            _lookup[' '] = true;
            _lookup['('] = true;
            _lookup[')'] = true;
            _lookup['.'] = true;
            _lookup['_'] = true;
            _lookup['-'] = true;
            _lookup['À'] = true;
            _lookup['Á'] = true;
            _lookup['Â'] = true;
            _lookup['Ã'] = true;
            _lookup['Ä'] = true;
            _lookup['Å'] = true;
            _lookup['Æ'] = true;
            _lookup['Ç'] = true;
            _lookup['È'] = true;
            _lookup['É'] = true;
            _lookup['Ê'] = true;
            _lookup['Ë'] = true;
            _lookup['Ì'] = true;
            _lookup['Í'] = true;
            _lookup['Î'] = true;
            _lookup['Ï'] = true;
            _lookup['Ð'] = true;
            _lookup['Ñ'] = true;
            _lookup['Ò'] = true;
            _lookup['Ó'] = true;
            _lookup['Ô'] = true;
            _lookup['Õ'] = true;
            _lookup['Ö'] = true;
            _lookup['×'] = true;
            _lookup['Ø'] = true;
            _lookup['Ù'] = true;
            _lookup['Ú'] = true;
            _lookup['Û'] = true;
            _lookup['Ü'] = true;
            _lookup['Ý'] = true;
            _lookup['Þ'] = true;
            _lookup['ß'] = true;
            _lookup['à'] = true;
            _lookup['á'] = true;
            _lookup['â'] = true;
            _lookup['ã'] = true;
            _lookup['ä'] = true;
            _lookup['å'] = true;
            _lookup['æ'] = true;
            _lookup['ç'] = true;
            _lookup['è'] = true;
            _lookup['é'] = true;
            _lookup['ê'] = true;
            _lookup['ë'] = true;
            _lookup['ì'] = true;
            _lookup['í'] = true;
            _lookup['î'] = true;
            _lookup['ï'] = true;
            _lookup['ð'] = true;
            _lookup['ñ'] = true;
            _lookup['ò'] = true;
            _lookup['ó'] = true;
            _lookup['ô'] = true;
            _lookup['õ'] = true;
            _lookup['ö'] = true;
            _lookup['ø'] = true;
            _lookup['ù'] = true;
            _lookup['ú'] = true;
            _lookup['û'] = true;
            _lookup['ü'] = true;
            _lookup['ý'] = true;
            _lookup['þ'] = true;
            _lookup['ÿ'] = true;
            _lookup[','] = true;
        }
        /// <summary>
        /// Copies allowed characters into a buffer the size of the input and returns the filled
        /// prefix, so "P&lt;UTO&lt;&lt;ERIKSSON" becomes "PUTOERIKSSON". With null input,
        /// str.Length throws and the catch returns null. If _lookup was never built, the input
        /// comes back unchanged.
        /// </summary>
        public static string RemoveSpecialCharacters(string str)
        {
            string input = str;
            try
            {
              
                char[] buffer = new char[str.Length];
                int index = 0;

                foreach (char c in str)
                    if (_lookup[c] == true)
                    {
                        buffer[index] = c;
                        index++;
                    }

                // index counts the characters kept, so an input with no allowed characters returns
                // an empty string rather than null.
                return new string(buffer, 0, index);
            }
            catch (Exception e)
            {
                Log.SaveErrorFile("Error in removal of special characters",e,false);
                return input;
            }
        }
        /// <summary>
        /// Only letters are tested, so digits, spaces and punctuation never make the result false,
        /// and an empty string counts as all upper. A single lowercase letter, as in "ABc", returns
        /// false.
        /// </summary>
        private static bool IsAllUpper(string input)
        {
            for (int i = 0; i < input.Length; i++)
            {
                if (Char.IsLetter(input[i]) && !Char.IsUpper(input[i]))
                    return false;
            }
            return true;
        }

       

        /// <summary>
        /// Replaces each accented Latin-1 letter with a plain ASCII letter, keeps the case for most
        /// mappings, and passes every other character through. Some mappings are by shape rather
        /// than case: ß becomes uppercase 'B', × becomes 'X', ð becomes 'o', æ becomes 'a', þ and Þ
        /// become 'p', and ŧ becomes 't'. For example "Ménière" becomes "Meniere".
        /// </summary>
        private static string removeUTFCharacters(string str)
        {
            string input = str;
            try
            {
                
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < input.Length; i++)
                {
                    if (input[i] == 'ý' || input[i] == 'ÿ')
                    {
                        sb.Append('y');
                    }
                    else if (input[i] == 'þ' || input[i] == 'Þ')
                    {
                        sb.Append('p');
                    }
                    else if (input[i] == 'ü' || input[i] == 'û' || input[i] == 'ú' || input[i] == 'ù')
                    {
                        sb.Append('u');
                    }
                    else if (input[i] == 'ø' || input[i] == 'ö' || input[i] == 'õ' || input[i] == 'ô' || input[i] == 'ó' || input[i] == 'ò' || input[i] == 'ð')
                    {
                        sb.Append('o');
                    }
                    else if (input[i] == 'ñ')
                    {
                        sb.Append('n');
                    }
                    else if (input[i] == 'ï' || input[i] == 'î' || input[i] == 'í' || input[i] == 'ì')
                    {
                        sb.Append('i');
                    }
                    else if (input[i] == 'ë' || input[i] == 'ê' || input[i] == 'é' || input[i] == 'è')
                    {
                        sb.Append('e');
                    }
                    else if (input[i] == 'ç')
                    {
                        sb.Append('c');
                    }
                    else if (input[i] == 'æ' || input[i] == 'å' || input[i] == 'ä' || input[i] == 'ã' || input[i] == 'â' || input[i] == 'á' || input[i] == 'à')
                    {
                        sb.Append('a');
                    }
                    else if (input[i] == 'ß')
                    {
                        sb.Append('B');
                    }
                    else if (input[i] == 'Ý')
                    {
                        sb.Append('Y');
                    }
                    else if (input[i] == 'Ü' || input[i] == 'Û' || input[i] == 'Ú' || input[i] == 'Ù')
                    {
                        sb.Append('U');
                    }
                    else if (input[i] == 'Ø' || input[i] == 'Ö' || input[i] == 'Õ' || input[i] == 'Ô' || input[i] == 'Ó' || input[i] == 'Ò')
                    {
                        sb.Append('O');
                    }
                    else if (input[i] == '×')
                    {
                        sb.Append('X');
                    }
                    else if (input[i] == 'Ñ')
                    {
                        sb.Append('N');
                    }
                    else if (input[i] == 'Ð')
                    {
                        sb.Append('D');
                    }
                    else if (input[i] == 'Ï' || input[i] == 'Î' || input[i] == 'Í' || input[i] == 'Ì')
                    {
                        sb.Append('I');
                    }
                    else if (input[i] == 'Ë' || input[i] == 'Ê' || input[i] == 'É' || input[i] == 'È')
                    {
                        sb.Append('E');
                    }
                    else if (input[i] == 'Ç')
                    {
                        sb.Append('C');
                    }
                    else if (input[i] == 'Æ' || input[i] == 'Å' || input[i] == 'Ä' || input[i] == 'Ã' || input[i] == 'Â' || input[i] == 'Á' || input[i] == 'À')
                    {
                        sb.Append('A');
                    }
                    else if (input[i] == 'ŧ')
                    {
                        sb.Append('t');
                    }
                    else
                    {
                        sb.Append(input[i]);
                    }
                }
                // The output is also collapsed and trimmed here, so the IsAllUpper and
                // procressString steps after it see single spaces with no space at either end; for
                // example " A  B " becomes "A B".
                string result = System.Text.RegularExpressions.Regex.Replace(sb.ToString(), @"\s+", " ");
                return result.Trim();
            }
            catch (Exception e)
            {
                // On failure the original string is returned unfolded and untrimmed, and the
                // caller goes on using it.
                Log.SaveErrorFile("Error In UTF8 characters processing ",e,false);
                return input;
            }
        }
    }
}
