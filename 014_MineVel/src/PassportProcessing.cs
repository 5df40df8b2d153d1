/*
 * Turns OCR text of a travel document's machine-readable lines into named fields and publishes
 * them through static fields of IDProcessing. ReadFile turns the raw text file into upper-case
 * lines held in MainArr. GetData then parses a two-line passport layout from those lines, while
 * GetDataNID parses a three-line identity card layout. Check digits use the weights in arr and the
 * character values in myname, so BuildArrayForCheckSum must run before any validation, or every
 * check fails inside its catch and returns false. Parse errors go to Log.SaveErrorFile and set
 * IDProcessing.DocType to "OC" instead of propagating.
 */
namespace MineVel
{
    using Microsoft.VisualBasic;
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.IO;

    internal class PassportProcessing
    {
        /// <summary>
        /// Check-digit weights, filled by BuildArrayForCheckSum as 7, 3, 1. The three validators
        /// cycle through them by index.
        /// </summary>
        public ArrayList arr = new ArrayList();
        /// <summary>
        /// Root folder under the user's temp path. ReadFile reads DATA\s.txt and writes
        /// DATA\snew1.txt beneath it.
        /// </summary>
        public static string appPath = Path.GetTempPath() + "VICAS";
        /// <summary>
        /// Maps each character to its numeric value: digits to themselves, A to Z to 10 to 35.
        /// Characters missing from it, such as '&lt;' or '/', read back as null, which
        /// Convert.ToInt32 turns into 0, so they add nothing to a sum.
        /// </summary>
        public NameValueCollection myname = new NameValueCollection();
        /// <summary>
        /// Upper-cased OCR lines longer than 10 characters, in file order. It stays null until
        /// ReadFile gets through reading snew1.txt, so GetData and GetDataNID on a fresh instance
        /// fall into their catch.
        /// </summary>
        private ArrayList MainArr;
        public int DateSel = 0;
        public string DepartmentName = "";
        public string HostName = "";
        public string fisrtname = "";
        public string Gender = "";
        public string DOB = "";
        public string ExpiryDate = "";
        public string CountryofResidence = "";
        public string FamilyName = "";
        public string Nationality = "";
        public string DOCNumber = "";
        public string MiddleName = "";
        /// <summary>
        /// Parsed document type: one letter in GetData, the first two characters in GetDataNID. It
        /// keeps its value between calls on the same instance.
        /// </summary>
        public string Doctype = "";
        public string FirstName = "";
        public string familyname;
        private IDProcessing idProcess = new IDProcessing();
        public string imgName = "";
        public string imgName1 = "";
        public string imgPassPath = (Path.GetTempPath() + @"OCR\s_doc_img.jpg");
        public string imgPath = "";
        public string imgPath1 = "";
        public string secondImagePath = "";
        public string secondImagePath1 = "";
        private ArrayList ImagePathArr = new ArrayList();
        /// <summary>
        /// Issuing state: either a single letter padded with "&lt;&lt;", or three characters passed
        /// through GetValidCountryCode.
        /// </summary>
        public string issustate;
        public int ht;
        public int ht1;
        public int wd;
        public int wd1;
        private bool logflag = false;
        public string nationality;
        /// <summary>
        /// Check characters compared by the validators. DofBcheckdigit and DofEcheckdigit are
        /// assigned only in GetDataNID.
        /// </summary>
        public string passnocheckdigit;
        public string passportno;
        public string DofBcheckdigit;
        public string DofEcheckdigit;
        public string textToOpera;
        /// <summary>
        /// Running sum shared by all instances because it is static. Each validator resets it to 0
        /// before summing, so only one validation may run at a time across instances.
        /// </summary>
        public static int total = 0;

        /// <summary>
        /// Converts the first 100 bytes of DATA\s.txt into a text file, then loads that file's
        /// longer lines into MainArr. The write loop has its own catch, so a failure there is
        /// reported and the reading stage still runs on whatever reached snew1.txt. Any failure
        /// sets IDProcessing.DocType to "OC". A failure before MainArr is rebuilt leaves it as it
        /// was, which may be null.
        /// </summary>
        public void ReadFile(bool log_flag)
        {
            try
            {
                // Stored so that GetData, GetDataNID and GetPassportNoValidate report with the
                // same setting.
                logflag = log_flag;
                Log.SaveLogFile("Inside ReadFile()", log_flag);
                FileInfo info = null;
                // OpenRead throws if the file is missing. The outermost catch handles that before
                // any output file is created.
                info = new FileInfo(appPath + @"\DATA\s.txt");
                FileStream stream = null;
                stream = info.OpenRead();
                StreamWriter writer = null;
                writer = new StreamWriter(appPath + @"\DATA\snew1.txt");
                // Only the first 100 bytes are read, and the array is trimmed to the count
                // actually read. A short file yields a short array, and anything past byte 100
                // never reaches MainArr.
                int dwCount = 100;
                byte[] ss = new byte[dwCount];
                int good = stream.Read(ss, 0, dwCount);
                Array.Resize(ref ss, good);
                try
                {
                    foreach (byte s in ss)
                    {
                        // Each byte maps one to one to a char, except that byte 0xAB becomes the
                        // two characters "<<" and spaces (0x20) are dropped. Example: bytes 'A',
                        // 0x20, 0xAB, 'B' write "A<<B".
                        if (s == 0xab)
                        {
                            writer.Write("<<");
                        }
                        else if (s != 0x20)
                        {
                            char s1 = Convert.ToChar(s);
                            writer.Write(Convert.ToChar(s).ToString());
                        }
                    }
                    // Closing here flushes the text before the same file is opened for reading
                    // below. The later Close on the same writer has no further effect.
                    writer.Close();
                }
                catch (Exception ex)
                {
                    Exception exp = ex;
                    IDProcessing.DocType = "OC";
                    Log.SaveErrorFile("Error in Reading s.txt", exp, log_flag);
                }
                StreamReader reader = new StreamReader(appPath + @"\DATA\snew1.txt");
                string str = "";
                string str2 = "";
                ArrayList list = new ArrayList();
                try
                {
                    list.Clear();
                    // Reads until ReadLine returns null at end of file. Lines of 10 characters or
                    // fewer, blank ones included, are discarded, so short fragments never shift
                    // which line counts as the first, second or third.
                    while (str != null)
                    {
                        str = reader.ReadLine();
                        if ((str != null) && (str.Length > 10))
                        {
                            list.Add(str);
                        }
                    }
                    reader.Close();
                    // MainArr is replaced only after every line has been read, so a read error
                    // keeps the previous list.
                    MainArr = new ArrayList();
                    MainArr.Clear();
                    foreach (string line in list)
                    {
                        str2 = line;
                        // Upper-casing lets the parsers compare against capital letters only, such
                        // as "P", "ID" and "D<<".
                        str2 = str2.ToUpper();
                        MainArr.Add(str2);
                    }
                    writer.Close();
                    stream.Close();
                    info = null;
                }
                catch (Exception exception2)
                {
                    Exception ex = exception2;
                    IDProcessing.DocType = "OC";
                    Log.SaveErrorFile("Error in Reading snew1", ex, log_flag);
                }
            }
            catch (Exception exception3)
            {
                Exception exception = exception3;
                IDProcessing.DocType = "OC";
                Log.SaveErrorFile("Error in ReadFile() file", exception, log_flag);
            }
        }

        public int GetData()
        {
            try
            {
                string first;
                string second;
                string third;
                string typeCode;
                string str4 = "";
                bool isNumber = false;
                Log.SaveLogFile("Inside GetData()", logflag);
                // With no lines, control falls to the final type check. On a fresh instance that
                // check returns 0 because Doctype is still empty.
                if (MainArr.Count > 0)
                {
                    first = MainArr[0].ToString();
                    // Only logged here. The second line is parsed from MainArr again further down.
                    second = MainArr.Count > 1 ? MainArr[1].ToString() : "";
                    Log.SaveLogFile("First String: " + first, logflag);
                    Log.SaveLogFile("second String: " + second, logflag);
                    // Example: "P<UTOSMITH<<JOHN<PAUL" splits into "P<UTOSMITH" and "JOHN<PAUL".
                    // num3 counts these segments, num counts '<' pieces inside the first segment,
                    // and num4 counts given-name pieces.
                    string[] strArray = first.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                    int num = 0;
                    int num2 = 0;
                    int num3 = 0;
                    int num4 = 0;
                    bool flag2 = false;
                    // Default type from the first character. A later branch may overwrite it from
                    // the first segment.
                    typeCode = first.Substring(0, 1);
                    Doctype = typeCode;
                    foreach (string str5 in strArray)
                    {
                        num3++;
                        // A first segment of exactly three characters, such as "P<D", holds the
                        // type and a one-letter state, and the state becomes "D<<". num3 is bumped
                        // so that the next segment counts as 3 (family name) and the one after as
                        // 4 (given names). flag2 also switches nationality to one letter.
                        // CountryofResidence gets str4, which stays empty.
                        if ((str5.Length == 3) && (num3 == 1))
                        {
                            typeCode = str5.Substring(0, 1);
                            Doctype = typeCode;
                            issustate = str5.Substring(2, 1);
                            issustate = issustate + "<<";
                            CountryofResidence = str4;
                            num3++;
                            flag2 = true;
                        }
                        if (((str5.Length > 3) && (num3 == 1)) && !flag2)
                        {
                            if (num3 == 1)
                            {
                                // The first piece is the type. If it is longer than two
                                // characters, it instead holds type at 0, state at 2 to 4 and
                                // family name from 5. Piece 2 then either supplies state and name
                                // ("UTOSMITH" gives UTO and SMITH) or adds a word to the name.
                                // Pieces from 3 on extend the family name with spaces.
                                string[] strArray2 = str5.Split(new char[] { '<' }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string str6 in strArray2)
                                {
                                    num++;
                                    if (num == 1)
                                    {
                                        if (str6.Length > 2)
                                        {
                                            typeCode = str6.Substring(0, 1);
                                            Doctype = typeCode;
                                            issustate = str6.Substring(2, 3);
                                            issustate = this.GetValidCountryCode(issustate);
                                            CountryofResidence = issustate;
                                            this.familyname = str6.Substring(5);
                                            FamilyName = this.familyname;
                                            isNumber = true;
                                        }
                                        else if (str6.Length == 1)
                                        {
                                            typeCode = str6.Substring(0, 1);
                                        }
                                    }
                                    if ((num == 2) && !isNumber)
                                    {
                                        // Three-character state is cleaned so digits misread for
                                        // letters become letters, then reused as
                                        // CountryofResidence.
                                        issustate = str6.Substring(0, 3);
                                        issustate = this.GetValidCountryCode(issustate);
                                        CountryofResidence = issustate;
                                        this.familyname = str6.Substring(3);
                                        FamilyName = this.familyname;
                                        isNumber = true;
                                    }
                                    else if ((num == 2) && isNumber)
                                    {
                                        this.familyname = this.familyname + " " + str6;
                                    }
                                    if (num >= 3)
                                    {
                                        this.familyname = this.familyname + " " + str6;
                                        FamilyName = this.familyname;
                                    }
                                }
                            }
                        }
                        // The second segment holds the given names, split on '<' and joined with
                        // spaces: "JOHN<PAUL" becomes "JOHN PAUL". This branch is never reached in
                        // the three-character layout, because flag2 is set there.
                        if ((num3 == 2) && !flag2)
                        {
                            string[] strArray3 = str5.Split(new char[] { '<' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string text2 in strArray3)
                            {
                                num4++;
                                if (num4 == 1)
                                {
                                    fisrtname = text2;
                                    FirstName = fisrtname;
                                }
                                else
                                {
                                    fisrtname = fisrtname + " " + text2;
                                    FirstName = fisrtname;
                                }
                            }
                        }
                        // Without flag2, MiddleName is copied from the given names after every
                        // segment, so it ends equal to FirstName.
                        if (!flag2)
                        {
                            MiddleName = fisrtname;
                        }
                        else if (flag2 && (num3 == 3))
                        {
                            // In the three-character layout, segment 3 is taken whole as the
                            // family name, so any single '<' inside it is kept.
                            this.familyname = str5;
                            FamilyName = this.familyname;
                        }
                        else if (flag2 && (num3 == 4))
                        {
                            // Segment 4 gives the given names, split on '<' and joined with
                            // spaces. MiddleName then copies them.
                            string[] strArray4 = str5.Split(new char[] { '<' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string text3 in strArray4)
                            {
                                num4++;
                                if (num4 == 1)
                                {
                                    fisrtname = text3;
                                    FirstName = fisrtname;
                                }
                                else
                                {
                                    fisrtname = fisrtname + " " + text3;
                                    FirstName = fisrtname;
                                }
                            }
                            MiddleName = fisrtname;
                        }
                    }
                    // Without a second line, only type and names are set before the type check
                    // that follows this block.
                    if (MainArr.Count > 1)
                    {
                        Log.SaveLogFile("In Second String processing", logflag);
                        third = MainArr[1].ToString();
                        // Splitting on '<' with empties removed returns a full line with no
                        // fillers as one long piece. A filler after a short document number splits
                        // the line into a number piece and a rest piece. num2 counts non-blank
                        // pieces and selects the layout.
                        string[] strArray5 = third.Split(new char[] { '<' }, StringSplitOptions.RemoveEmptyEntries);
                        bool flag3 = false;
                        foreach (string str14 in strArray5)
                        {
                            if (str14.Trim() == "")
                            {
                                continue;
                            }
                            num2++;
                            // A first piece under 10 characters is the document number alone, and
                            // its check digit starts piece 2. A piece of exactly 10 characters
                            // matches neither branch and is only counted.
                            if ((num2 == 1) && (str14.Length < 10))
                            {
                                passportno = str14;
                                DOCNumber = passportno;
                            }
                            else if ((num2 == 1) && (str14.Length > 10))
                            {
                                // A long first piece holds the line at fixed offsets: number 0-8,
                                // check 9, nationality from 10, birth date 13-18, sex 20, expiry
                                // 21-26. Example: "L898902C36UTO7408122F1204159ZE184226B" gives
                                // L898902C3, 6, UTO, 740812, F and 120415. Setting num2 to 4 skips
                                // the piece-2 and piece-3 branches, so a following piece can only
                                // match the piece-5 branch.
                                num2 = 4;
                                passportno = str14.Substring(0, 9);
                                DOCNumber = passportno;
                                passnocheckdigit = str14.Substring(9, 1);
                                bool passportNoValidate = this.GetPassportNoValidate();
                                // With flag2, nationality is one letter padded with "<<".
                                // Otherwise it is three characters cleaned by GetValidCountryCode.
                                if (flag2)
                                {
                                    nationality = str14.Substring(10, 1);
                                    nationality = nationality + "<<";
                                    Nationality = nationality;
                                }
                                else
                                {
                                    nationality = str14.Substring(10, 3);
                                    nationality = this.GetValidCountryCode(nationality);
                                    Nationality = nationality;
                                }
                                // With a one-letter nationality, the fillers after it end this
                                // piece at the letter, so Substring(13, 6) would run past its end.
                                // The next piece, counted as 5, carries birth date, sex and expiry
                                // instead.
                                if (nationality.Equals("D<<"))
                                {
                                    continue;
                                }
                                first = str14.Substring(13, 6);
                                // Century pivot: a two-digit year above the current two-digit year
                                // plus one gets 19, otherwise 20. If the current year ends in 24,
                                // 850312 becomes 12/03/1985 and 250101 becomes 01/01/2025.
                                // Non-numeric OCR text sets DOB to null instead of a partial date.
                                string str15 = DateTime.Today.Year.ToString();
                                if (first.Length == 6)
                                {
                                    if (Information.IsNumeric(first))
                                    {
                                        if (Convert.ToInt32(first.Substring(0, 2)) > (Convert.ToInt32(str15.Substring(2, 2)) + 1))
                                        {
                                            first = first.Substring(4, 2) + "/" + first.Substring(2, 2) + "/19" + first.Substring(0, 2);
                                        }
                                        else
                                        {
                                            first = first.Substring(4, 2) + "/" + first.Substring(2, 2) + "/20" + first.Substring(0, 2);
                                        }
                                        DOB = first;
                                    }
                                    else
                                    {
                                        DOB = null;
                                    }
                                }
                                string str1 = str14.Substring(20, 1);
                                // F or P counts as female; M, H, N or W count as male. Any other
                                // character is stored as read.
                                if ((str1.ToString() == "F") || (str1.ToString() == "P"))
                                {
                                    Gender = "F";
                                }
                                else if (((str1.ToString() == "M") || (str1.ToString() == "H")) || ((str1.ToString() == "N") || (str1.ToString() == "W")))
                                {
                                    Gender = "M";
                                }
                                else
                                {
                                    Gender = str1;
                                }
                                // Expiry always gets century 20, unlike the birth date: 120415
                                // becomes 15/04/2012.
                                second = str14.Substring(21, 6);
                                string textNationality = str14.Substring(27, 1);
                                if (second.Length == 6)
                                {
                                    if (Information.IsNumeric(second))
                                    {
                                        second = second.Substring(4, 2) + "/" + second.Substring(2, 2) + "/20" + second.Substring(0, 2);
                                        ExpiryDate = second;
                                    }
                                    else
                                    {
                                        ExpiryDate = null;
                                    }
                                }
                                bool dateOfExpiryValidate = this.GetDateOfExpiryValidate(second);
                                continue;
                            }
                            // Piece 2 follows a short document number, and its first character is
                            // that number's check digit. Up to three characters means the piece
                            // ends after a short nationality: "3D" gives check 3 and "D<<", and
                            // flag3 defers the dates to piece 3. A longer piece such as
                            // "3UTO6908061F9406236" gives UTO, birth date 690806, sex F and expiry
                            // 940623.
                            if (num2 == 2)
                            {
                                if (str14.Length <= 3)
                                {
                                    passnocheckdigit = str14.Substring(0, 1);
                                    bool flag6 = this.GetPassportNoValidate();
                                    nationality = str14.Substring(1);
                                    if (nationality.Length == 1)
                                    {
                                        nationality = nationality + "<<";
                                    }
                                    Nationality = nationality;
                                    flag3 = true;
                                }
                                else
                                {
                                    passnocheckdigit = str14.Substring(0, 1);
                                    bool flag7 = this.GetPassportNoValidate();
                                    nationality = str14.Substring(1, 3);
                                    nationality = this.GetValidCountryCode(nationality);
                                    Nationality = nationality;
                                    first = str14.Substring(4, 6);
                                    string textPerDate = str14.Substring(10, 1);
                                    string str9 = DateTime.Today.Year.ToString();
                                    if (first.Length == 6)
                                    {
                                        if (Information.IsNumeric(first))
                                        {
                                            if (Convert.ToInt32(first.Substring(0, 2)) > (Convert.ToInt32(str9.Substring(2, 2)) + 1))
                                            {
                                                first = first.Substring(4, 2) + "/" + first.Substring(2, 2) + "/19" + first.Substring(0, 2);
                                            }
                                            else
                                            {
                                                first = first.Substring(4, 2) + "/" + first.Substring(2, 2) + "/20" + first.Substring(0, 2);
                                            }
                                            DOB = first;
                                        }
                                        else
                                        {
                                            DOB = null;
                                        }
                                    }
                                    string str10 = str14.Substring(11, 1);
                                    if ((str10.ToString() == "F") || (str10.ToString() == "P"))
                                    {
                                        str10 = "F";
                                    }
                                    else if ((str10.ToString() == "M") || (str10.ToString() == "H"))
                                    {
                                        str10 = "M";
                                    }
                                    else if ((str10.ToString() == "W") || (str10.ToString() == "N"))
                                    {
                                        str10 = "M";
                                    }
                                    Gender = str10;
                                    // Expiry sits at 12-17 because the check digit at 10 and the
                                    // sex letter at 11 come before it.
                                    second = str14.Substring(12, 6);
                                    string str12 = str14.Substring(18, 1);
                                    if (second.Length == 6)
                                    {
                                        if (Information.IsNumeric(second))
                                        {
                                            second = second.Substring(4, 2) + "/" + second.Substring(2, 2) + "/20" + second.Substring(0, 2);
                                            ExpiryDate = second;
                                        }
                                        else
                                        {
                                            ExpiryDate = null;
                                        }
                                    }
                                    bool flag9 = this.GetDateOfExpiryValidate(second);
                                }
                            }
                            // Piece 3 continues a line cut after a short nationality: birth date
                            // 0-5, its check 6, sex 7, expiry 8-13. flag3 is then cleared so no
                            // later piece reuses this branch.
                            if (((num2 == 3) && (str14.Length > 5)) && flag3)
                            {
                                first = str14.Substring(0, 6);
                                string textnationality = str14.Substring(6, 1);
                                string str9 = DateTime.Today.Year.ToString();
                                if (first.Length == 6)
                                {
                                    if (Information.IsNumeric(first))
                                    {
                                        if (Convert.ToInt32(first.Substring(0, 2)) > (Convert.ToInt32(str9.Substring(2, 2)) + 1))
                                        {
                                            first = first.Substring(4, 2) + "/" + first.Substring(2, 2) + "/19" + first.Substring(0, 2);
                                        }
                                        else
                                        {
                                            first = first.Substring(4, 2) + "/" + first.Substring(2, 2) + "/20" + first.Substring(0, 2);
                                        }
                                        DOB = first;
                                    }
                                    else
                                    {
                                        DOB = null;
                                    }
                                }
                                bool flag10 = this.GetDateOfBirthValidate(first);
                                string str11 = str14.Substring(7, 1);
                                if ((str11.ToString() == "F") || (str11.ToString() == "P"))
                                {
                                    str11 = "F";
                                }
                                else if ((str11.ToString() == "M") || (str11.ToString() == "H"))
                                {
                                    str11 = "M";
                                }
                                else if ((str11.ToString() == "W") || (str11.ToString() == "N"))
                                {
                                    str11 = "M";
                                }
                                Gender = str11;
                                second = str14.Substring(8, 6);
                                string text7 = str14.Substring(14, 1);
                                if (second.Length == 6)
                                {
                                    if (Information.IsNumeric(second))
                                    {
                                        second = second.Substring(4, 2) + "/" + second.Substring(2, 2) + "/20" + second.Substring(0, 2);
                                        ExpiryDate = second;
                                    }
                                    else
                                    {
                                        ExpiryDate = null;
                                    }
                                }
                                bool flag11 = this.GetDateOfExpiryValidate(second);
                                flag3 = false;
                            }
                            // The piece after a long first piece with nationality "D<<" uses the
                            // same offsets as piece 3. "6408125F2702283" gives birth date 640812,
                            // sex F and expiry 270228.
                            if ((num2 == 5) && nationality.Equals("D<<"))
                            {
                                first = str14.Substring(0, 6);
                                string str16 = str14.Substring(6, 1);
                                string str9 = DateTime.Today.Year.ToString();
                                if (first.Length == 6)
                                {
                                    if (Information.IsNumeric(first))
                                    {
                                        if (Convert.ToInt32(first.Substring(0, 2)) > (Convert.ToInt32(str9.Substring(2, 2)) + 1))
                                        {
                                            first = first.Substring(4, 2) + "/" + first.Substring(2, 2) + "/19" + first.Substring(0, 2);
                                        }
                                        else
                                        {
                                            first = first.Substring(4, 2) + "/" + first.Substring(2, 2) + "/20" + first.Substring(0, 2);
                                        }
                                        DOB = first;
                                    }
                                    else
                                    {
                                        DOB = null;
                                    }
                                }
                                bool flag12 = this.GetDateOfBirthValidate(first);
                                string str2 = str14.Substring(7, 1);
                                if ((str2.ToString() == "F") || (str2.ToString() == "P"))
                                {
                                    str2 = "F";
                                }
                                else if ((str2.ToString() == "M") || (str2.ToString() == "H"))
                                {
                                    str2 = "M";
                                }
                                else if ((str2.ToString() == "W") || (str2.ToString() == "N"))
                                {
                                    str2 = "M";
                                }
                                Gender = str2;
                                second = str14.Substring(8, 6);
                                string text9 = str14.Substring(14, 1);
                                if (second.Length == 6)
                                {
                                    if (Information.IsNumeric(second))
                                    {
                                        second = second.Substring(4, 2) + "/" + second.Substring(2, 2) + "/20" + second.Substring(0, 2);
                                        ExpiryDate = second;
                                    }
                                    else
                                    {
                                        ExpiryDate = null;
                                    }
                                }
                                bool flag13 = this.GetDateOfExpiryValidate(second);
                                flag3 = false;
                            }
                        }
                        // Any type other than "P" marks the shared DocType as "OC". The return
                        // value is decided by typeCode.
                        if (!Doctype.Equals("P"))
                        {
                            IDProcessing.DocType = "OC";
                        }
                        if (!typeCode.Equals("P"))
                        {
                            return 0;
                        }
                        // Names and nationality pass through StringValidn so digits read in place
                        // of letters become letters. Number, sex and dates are copied as parsed,
                        // and DocType ends as "P".
                        IDProcessing.DocType = Doctype;
                        IDProcessing.GivenName = StringValidn(FirstName);
                        IDProcessing.FamilyName = StringValidn(FamilyName);
                        IDProcessing.Nationality = StringValidn(Nationality);
                        IDProcessing.DocNum = DOCNumber;
                        IDProcessing.gender = Gender;
                        IDProcessing.DOB = DOB;
                        IDProcessing.ExpDate = ExpiryDate;
                        IDProcessing.DocType = "P";
                        return 1;
                    }
                    // Only one line was read. Type and names come from it, while number,
                    // nationality and dates keep their earlier values, which are empty on a fresh
                    // instance.
                    if (!Doctype.Equals("P"))
                    {
                        return 0;
                    }
                    IDProcessing.DocType = Doctype;
                    IDProcessing.GivenName = StringValidn(FirstName);
                    IDProcessing.FamilyName = StringValidn(FamilyName);
                    IDProcessing.Nationality = StringValidn(Nationality);
                    IDProcessing.DocNum = DOCNumber;
                    IDProcessing.gender = Gender;
                    IDProcessing.DOB = DOB;
                    IDProcessing.ExpDate = ExpiryDate;
                    IDProcessing.DocType = "P";
                    return 1;
                }
                // Reached when MainArr is empty. Fields keep whatever an earlier call left, so a
                // fresh instance returns 0 here.
                if (!Doctype.Equals("P"))
                {
                    return 0;
                }
                IDProcessing.DocType = Doctype;
                IDProcessing.GivenName = StringValidn(FirstName);
                IDProcessing.FamilyName = StringValidn(FamilyName);
                IDProcessing.Nationality = StringValidn(Nationality);
                IDProcessing.DocNum = DOCNumber;
                IDProcessing.gender = Gender;
                IDProcessing.DOB = DOB;
                IDProcessing.ExpDate = ExpiryDate;
                IDProcessing.DocType = "P";
                return 1;
            }
            catch (Exception exception)
            {
                Exception exp = exception;
                // Any exception, including a null MainArr or a Substring past the end of a piece,
                // returns 0. Fields set before the throw stay on the instance.
                IDProcessing.DocType = "OC";
                Log.SaveErrorFile("Error in GetData()", exp, logflag);
                int num1 = 0;
                return num1;
            }
        }

        /// <summary>
        /// Computes the weighted check digit of passportno and compares it with passnocheckdigit.
        /// Each character's value from myname is multiplied by arr[index], with index cycling 0, 1,
        /// 2, and the sum modulo 10 must match. Example: "AB1" gives 10*7 + 11*3 + 1*1 = 104, so
        /// check digit 4. A null passportno or an empty arr throws, is passed to Log.SaveErrorFile,
        /// and returns false.
        /// </summary>
        private bool GetPassportNoValidate()
        {
            int index = 0;
            int num2 = 0;
            int num3 = 0;
            total = 0;
            try
            {
                int num5 = passportno.Length - 1;
                for (int i = 0; i <= num5; i++)
                {
                    // Wrapping the index after 2 repeats the weights as 7, 3, 1, 7, 3, 1 along the
                    // string.
                    if (index > 2)
                    {
                        index = 0;
                    }
                    num2 = Convert.ToInt32(arr[index].ToString()) * Convert.ToInt32(myname[passportno[i].ToString()]);
                    total += num2;
                    index++;
                }
                // Only the last digit of the sum is compared, as text, so passnocheckdigit must be
                // a single digit character to ever match.
                num3 = total % 10;
                if (num3.ToString() == passnocheckdigit)
                {
                    return true;
                }
                return false;
            }
            catch (Exception exception1)
            {
                Exception exp = exception1;
                Log.SaveErrorFile("Error in GetPassportNoValidate()", exp, logflag);
                return false;
            }
        }

        /// <summary>
        /// Same weighted sum as GetPassportNoValidate, applied to the given text and compared with
        /// DofBcheckdigit. Errors return false without being reported. Example: "520727" sums 35 +
        /// 6 + 0 + 49 + 6 + 7 = 103, giving 3.
        /// </summary>
        public bool GetDateOfBirthValidate(string dateofbirth)
        {
            int index;
            int num2 = 0;
            int num3 = 0;
            total = 0;
            try
            {
                index = 0;
                num3 = dateofbirth.Length - 1;
                for (int i = 0; i <= num3; i++)
                {
                    if (index > 2)
                    {
                        index = 0;
                    }
                    num2 = Convert.ToInt32(arr[index].ToString()) * Convert.ToInt32(myname[dateofbirth[i].ToString()]);
                    total += num2;
                    index++;
                }
                num3 = total % 10;
                if (num3.ToString() == DofBcheckdigit)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same weighted sum, compared with DofEcheckdigit. Formatted text such as "15/04/2012"
        /// contributes only its digits, because '/' maps to 0. A null argument returns false.
        /// </summary>
        public bool GetDateOfExpiryValidate(string dateofexp)
        {
            int index;
            int num2 = 0;
            int num3 = 0;
            total = 0;
            try
            {
                index = 0;
                num3 = dateofexp.Length - 1;
                for (int i = 0; i <= num3; i++)
                {
                    if (index > 2)
                    {
                        index = 0;
                    }
                    num2 = Convert.ToInt32(arr[index].ToString()) * Convert.ToInt32(myname[dateofexp[i].ToString()]);
                    total += num2;
                    index++;
                }
                num3 = total % 10;
                if (num3.ToString() == DofEcheckdigit)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Replaces digits misread for letters in a country code, one character at a time: 1 to I,
        /// 0 to O, 8 to B, 5 to S, 6 to G. Other characters pass through unchanged. Example: "UT0"
        /// becomes "UTO". An empty code returns empty, and a null code throws to the caller's
        /// catch.
        /// </summary>
        private string GetValidCountryCode(string code)
        {
            string str = code;
            string str2 = "";
            char[] chArray = str.ToCharArray();
            foreach (char ch in chArray)
            {
                if (!char.IsDigit(ch))
                {
                    str2 = str2 + ch.ToString();
                    continue;
                }
                if (ch == '1')
                {
                    str2 = str2 + "I";
                    continue;
                }
                if (ch == '0')
                {
                    str2 = str2 + "O";
                    continue;
                }
                if (ch == '8')
                {
                    str2 = str2 + "B";
                    continue;
                }
                if (ch == '5')
                {
                    str2 = str2 + "S";
                    continue;
                }
                if (ch == '6')
                {
                    str2 = str2 + "G";
                    continue;
                }
                str2 = str2 + ch.ToString();
            }
            return str2;
        }

        public void BuildArrayForCheckSum()
        {
            // Clearing first lets this run more than once. Otherwise NameValueCollection.Add would
            // append a second value under each key, the lookup would return a comma-joined string,
            // and Convert.ToInt32 could not parse it.
            arr.Clear();
            arr.Add("7");
            arr.Add("3");
            arr.Add("1");
            myname.Clear();
            myname.Add("A", "10");
            myname.Add("B", "11");
            myname.Add("C", "12");
            myname.Add("D", "13");
            myname.Add("E", "14");
            myname.Add("F", "15");
            myname.Add("G", "16");
            myname.Add("H", "17");
            myname.Add("I", "18");
            myname.Add("J", "19");
            myname.Add("K", "20");
            myname.Add("L", "21");
            myname.Add("M", "22");
            myname.Add("N", "23");
            myname.Add("O", "24");
            myname.Add("P", "25");
            myname.Add("Q", "26");
            myname.Add("R", "27");
            myname.Add("S", "28");
            myname.Add("T", "29");
            myname.Add("U", "30");
            myname.Add("V", "31");
            myname.Add("W", "32");
            myname.Add("X", "33");
            myname.Add("Y", "34");
            myname.Add("Z", "35");
            // Digits keep their own value, so letters and digits share one lookup.
            myname.Add("0", "0");
            myname.Add("1", "1");
            myname.Add("2", "2");
            myname.Add("3", "3");
            myname.Add("4", "4");
            myname.Add("5", "5");
            myname.Add("6", "6");
            myname.Add("7", "7");
            myname.Add("8", "8");
            myname.Add("9", "9");
        }

        /// <summary>
        /// Replaces digits mistaken for similar letters in names and nationality: 0 to O, 6 to G, 5
        /// to S, 8 to B, 2 to Z. Unlike GetValidCountryCode, 1 is left alone. Example: "J0HN"
        /// becomes "JOHN". A null value throws.
        /// </summary>
        public static string StringValidn(string value)
        {
            value = value.Replace("0", "O");
            value = value.Replace('6', 'G');
            value = value.Replace('5', 'S');
            value = value.Replace('8', 'B');
            value = value.Replace('2', 'Z');
            return value;
        }

        public void GetDataNID()
        {
            try
            {
                string first;
                string second;
                string third;
                int num = 0;
                string str = DateTime.Today.Year.ToString();
                if (MainArr.Count > 0)
                {
                    first = MainArr[0].ToString();
                    char[] separator = new char[] { '<' };
                    // The split keeps empty entries, so runs of '<' yield blanks that the Trim
                    // test skips. Only the first non-blank piece, counted by num2, is used.
                    string[] strArray = first.Split(separator);
                    int num2 = 0;
                    int num5 = 0;
                    foreach (string second1 in strArray)
                    {
                        if (second1.Trim() != "")
                        {
                            num2++;
                            if (num2 == 1)
                            {
                                // Math.Min lets a one-character piece yield a one-letter type
                                // instead of throwing.
                                second = second1.Substring(0, Math.Min(2, second1.Length));
                                Doctype = second;
                                // A piece of exactly 30 characters skips this branch for the next
                                // one. Any other length above one takes type 0-1, state 2-4 and
                                // number from 5, and a piece under five characters throws.
                                // Example: "IDUTO123456789" gives ID, UTO and 123456789. When the
                                // whole line has 30 or more characters, the number becomes the 14
                                // characters from position 15.
                                if ((second1.Length > 1) && (second1.Length != 30))
                                {
                                    issustate = second1.Substring(2, 3);
                                    issustate = this.GetValidCountryCode(issustate);
                                    passportno = second1.Substring(5);
                                    DOCNumber = passportno;
                                    if (first.Length >= 30)
                                    {
                                        string str4 = first.Substring(15, 14);
                                        DOCNumber = str4;
                                    }
                                }
                                else if (second1.Length >= 30)
                                {
                                    // A 30-character piece is a line with no fillers. The number
                                    // runs from 15 to the end, and the character at 29 is taken as
                                    // its check for GetPassportNoValidate.
                                    second = second1.Substring(0, 2);
                                    Doctype = second;
                                    issustate = second1.Substring(2, 3);
                                    issustate = this.GetValidCountryCode(issustate);
                                    passportno = second1.Substring(15);
                                    DOCNumber = passportno;
                                    passnocheckdigit = second1.Substring(29, 1);
                                    bool flag1 = this.GetPassportNoValidate();
                                }
                            }
                        }
                    }
                    if (MainArr.Count > 2)
                    {
                        second = MainArr[1].ToString();
                        strArray = second.Split(separator);
                        foreach (string part in strArray)
                        {
                            if (part.Trim() != "")
                            {
                                num5++;
                                if (num5 == 1)
                                {
                                    // Only the first non-blank piece is used, at fixed offsets:
                                    // birth date 0-5, check 6, sex 7, expiry 8-13, check 14,
                                    // nationality 15-17. Example: "7408122F1204159UTO" gives
                                    // 740812, 2, F, 120415, 9 and UTO. A piece shorter than 18
                                    // characters throws into the catch.
                                    first = part.Substring(0, 6);
                                    if (first.Length == 6)
                                    {
                                        if (Information.IsNumeric(first))
                                        {
                                            // Same century pivot as in GetData. Years above the
                                            // current two-digit year plus one get 19, all others
                                            // 20.
                                            if (Convert.ToInt32(first.Substring(0, 2)) > (Convert.ToInt32(str.Substring(2, 2)) + 1))
                                            {
                                                first = first.Substring(4, 2) + "/" + first.Substring(2, 2) + "/19" + first.Substring(0, 2);
                                            }
                                            else
                                            {
                                                first = first.Substring(4, 2) + "/" + first.Substring(2, 2) + "/20" + first.Substring(0, 2);
                                            }
                                            DOB = first;
                                        }
                                        else
                                        {
                                            DOB = null;
                                        }
                                    }
                                    DofBcheckdigit = part.Substring(6, 1);
                                    string textToDect = part.Substring(7, 1);
                                    // F means female; M, N, K or H mean male. Any other letter
                                    // leaves Gender with its earlier value.
                                    if (textToDect.ToString() == "F")
                                    {
                                        Gender = "F";
                                    }
                                    else if (((textToDect.ToString() == "M") || (textToDect.ToString() == "N")) || ((textToDect.ToString() == "K") || (textToDect.ToString() == "H")))
                                    {
                                        Gender = "M";
                                    }
                                    second = part.Substring(8, 6);
                                    DofEcheckdigit = part.Substring(14, 1);
                                    if (second.Length == 6)
                                    {
                                        if (Information.IsNumeric(second))
                                        {
                                            // Expiry always takes century 20.
                                            second = second.Substring(4, 2) + "/" + second.Substring(2, 2) + "/20" + second.Substring(0, 2);
                                            ExpiryDate = second;
                                        }
                                        else
                                        {
                                            ExpiryDate = null;
                                        }
                                    }
                                    if (part.Length > 18)
                                    {
                                        nationality = part.Substring(15, 3);
                                        nationality = this.GetValidCountryCode(nationality);
                                        Nationality = nationality;
                                    }
                                    else
                                    {
                                        nationality = part.Substring(15, 3);
                                        nationality = this.GetValidCountryCode(nationality);
                                        Nationality = nationality;
                                    }
                                }
                            }
                        }
                    }
                    if (MainArr.Count >= 3)
                    {
                        third = MainArr[2].ToString();
                        string[] textSplit = third.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                        int testIndex = 0;
                        int num6 = 0;
                        num = 0;
                        foreach (string textToSplit in textSplit)
                        {
                            testIndex++;
                            if (testIndex == 1)
                            {
                                strArray = textToSplit.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string namePart in strArray)
                                {
                                    num += 1;
                                    if (num == 1)
                                    {
                                        this.familyname = namePart;
                                        FamilyName = this.familyname;
                                    }
                                    else
                                    {
                                        this.familyname = this.familyname + " " + namePart;
                                        FamilyName = this.familyname;
                                    }
                                }
                            }
                            else if (testIndex >= 2)
                            {
                                strArray = textToSplit.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string second2 in strArray)
                                {
                                    num6++;
                                    if (num6 == 1)
                                    {
                                        fisrtname = second2;
                                        FirstName = fisrtname;
                                    }
                                    else
                                    {
                                        fisrtname = fisrtname + " " + second2;
                                        FirstName = fisrtname;
                                    }
                                }
                            }
                        }
                    }
                }
                // "IL" and "ID" publish the same fields. Names and nationality pass through
                // StringValidn, and the rest is copied as parsed.
                if (Doctype.Equals("IL"))
                {
                    IDProcessing.DocType = "NID";
                    IDProcessing.GivenName = StringValidn(FirstName);
                    IDProcessing.FamilyName = StringValidn(FamilyName);
                    IDProcessing.Nationality = StringValidn(Nationality);
                    IDProcessing.DocNum = DOCNumber;
                    IDProcessing.gender = Gender;
                    IDProcessing.DOB = DOB;
                    IDProcessing.ExpDate = ExpiryDate;
                    IDProcessing.DocType = "NID";
                    return;
                }
                if (Doctype.Equals("ID"))
                {
                    IDProcessing.DocType = "NID";
                    IDProcessing.GivenName = StringValidn(FirstName);
                    IDProcessing.FamilyName = StringValidn(FamilyName);
                    IDProcessing.Nationality = StringValidn(Nationality);
                    IDProcessing.DocNum = DOCNumber;
                    IDProcessing.gender = Gender;
                    IDProcessing.DOB = DOB;
                    IDProcessing.ExpDate = ExpiryDate;
                    IDProcessing.DocType = "NID";
                }
            }
            catch (Exception ex)
            {
                // Errors from short pieces or a null MainArr end here. Fields already parsed stay
                // on the instance.
                Log.SaveErrorFile("Error in GetDataNID()", ex, logflag);
                IDProcessing.DocType = "OC";
            }
        }
    }
}
