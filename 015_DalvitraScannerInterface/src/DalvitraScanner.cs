/*
 * Implements both reader contracts over two adapters: a smart card adapter and a document scanner
 * adapter, both built in the constructor with the executable's folder. scan first probes the PC/SC
 * readers for a card. On success it reads the chip through Card, otherwise it falls back to
 * Scanner; either way it copies holder fields into public fields and derives a document
 * description and the holder's age. The getters then return those fields, and most of them log the
 * value first. reset clears the fields before each read. getValues instead fills the fields by
 * fixed positions from the datas list.
 */
using System;
using System.ServiceModel;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using PCSC;
using MineVel;

namespace DalvitraScannerInterface
{
    [ComVisible(true)]
    public class DalvitraScanner : DalvitraReader, DalvitraDataReader
    {
        /// <summary>
        /// Both adapters stay null if the constructor fails, and scan tests Scanner for null before
        /// anything else. Every Scanner call passes the same value, 4.
        /// </summary>
        private MineVel.ScannerAdapter Scanner = null;
        private MineVel.SmartCardAdapter Card = null;
        /// <summary>
        /// Used only to parse DateOfBirth for the age. Under this culture, numeric dates read day
        /// first, so "05/03/1990" becomes 5 March.
        /// </summary>
        System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-AU");
        public static bool done = false;

        /// <summary>
        /// Set from the scanner's ID type in scan and compared against text codes in read.
        /// </summary>
        public string documentType = null;
        public string firstName = null;
        public string middleName = null;
        public string lastName = null;
        public string address = null;
        public string address2 = null;
        /// <summary>
        /// reset sets this to 5, the same value that getValues and read give to unrecognised codes.
        /// </summary>
        public int idType = 0;
        public string city = null;
        public string zip = null;
        public string state = null;
        public string countryCharCode2 = null;
        public string CountryCharCode3 = null;
        public string CountryNumCode3 = null;
        public string CountryFullName = null;
        public string Gender = null;
        public string DateOfBirth = null;
        public string Nationality = null;
        public string DocumentNumber = null;
        public string IssueDate = null;
        public string ExpiryDate = null;
        public string IssueState = null;

        /// <summary>
        /// The OptionalData fields have roles fixed by scan. From the chip: 1 is the mobile number,
        /// 2 the English company name, 5 to 7 the passport expiry date, issuing country and issue
        /// date, 8 the card number and 9 the passport number. Both paths set 3 to the age and 4 to
        /// the document description.
        /// </summary>
        public string OptionalData1 = null;
        public string OptionalData2 = null;
        public string OptionalData3 = null;
        public string OptionalData4 = null;
        public string OptionalData5 = null;
        public string OptionalData6 = null;
        public string OptionalData7 = null;
        public string OptionalData8 = null;
        public string OptionalData9 = null;

        public string PersonalEyeColor = null;
        public string PersonalHeight = null;
        public string IssuingPlace = null;
        public string PlaceOfBirth = null;
        public string CountryOfBirth = null;
        public string personalNumber = null;
        public string arabicName = null;

        public byte[] fullImage = null;
        public byte[] faceImage = null;

        /// <summary>
        /// reset empties this list. getValues reads positions 0 to 28 from it by index.
        /// </summary>
        public List<String> datas = new List<String>();
        public List<byte[]> images = new List<byte[]>();

        /// <summary>
        /// Card is built first. If its constructor throws, Scanner is never assigned, so both stay
        /// null and scan returns 102.
        /// </summary>
        public DalvitraScanner()
        {
            try
            {
                Card = new MineVel.SmartCardAdapter(true, Path.GetDirectoryName(Application.ExecutablePath));
                Scanner = new MineVel.ScannerAdapter(4, true, Path.GetDirectoryName(Application.ExecutablePath));
                // Logged only after both adapters were created without an exception.
                Log.SaveLogFile("Entered constructor", true);
            }
            catch (Exception exception) 
            {
                Log.SaveErrorFile("Error constructor", exception, true); 
            }
        }

        /// <summary>
        /// Always returns an empty string. Failures are reported through scan's return codes and
        /// the log instead.
        /// </summary>
        public string getError() 
        { 
            return ""; 
        }

        /// <summary>
        /// Logs the call, then asks the scanner adapter. Any exception, including the
        /// NullReferenceException from a null Scanner, gives false.
        /// </summary>
        public bool DeviceReady()
        {
             
            bool result = false;
            Log.SaveLogFile("Device Ready", true);
            
            try
            {
                result = Scanner.isDeviceReady(4);
            }
            catch (Exception)
            {
                return false;
            }

            return result;
        }

        /// <summary>
        /// Returns 101 after a successful chip or scan read, 102 when Scanner is null, 103 when a
        /// read fails or throws, and 104 when the scanner reports not ready. On every return after
        /// the null check, Scanner.closeDevice is called when Scanner exists.
        /// </summary>
        public int scan()
        {
            bool cardInserted = false;
            Log.SaveLogFile("Entered Scan Function", true);
            try
            {
                try
                {

                    // This check comes before reset, so a 102 result leaves the previous run's
                    // fields readable.
                    if (Scanner == null)
                    {
                        return 102;
                    }
                    if (Scanner == null)
                    {
                        return 102;
                    }
                }
                catch (Exception)
                {
                    return 103;
                }

                // Clears the previous holder's fields, so a run that fails part way does not
                // return stale values from earlier reads.
                reset();

                //Check whether the device is a E-Passport reader or Scanner
                using (var context = new SCardContext())
                {
                    try
                    {
                        // System scope establishes the context at the level of the smart card
                        // service rather than the calling user.
                        context.Establish(SCardScope.System);

                        var readerNames = context.GetReaders();

                        if (readerNames == null)
                        {
                            cardInserted = false;
                        }

                        // The first reader that holds a card ends the probe.
                        foreach (var readerName in readerNames)
                        {
                            using (var reader = new SCardReader(context))
                            {
                                Log.SaveLogFile("Trying to connect to reader {0}." + readerName, true);

                                // In shared mode a connect succeeds only when a card in that
                                // reader responds on some protocol. With an empty reader it
                                // returns an error code instead.
                                var sc = reader.Connect(readerName, SCardShareMode.Shared, SCardProtocol.Any);

                                if (sc == SCardError.Success)
                                {
                                    Log.SaveLogFile("reader inserted", true);

                                    cardInserted = true;

                                    // The probe connection is closed in both branches.
                                    reader.Disconnect(SCardReaderDisposition.Eject);
                                    break;
                                }
                                else
                                {
                                    Log.SaveLogFile("no reader founds", true);
                                    
                                    cardInserted = false;

                                    reader.Disconnect(SCardReaderDisposition.Eject);
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // Any exception during the probe, for example when no smart card service
                        // or reader is available, counts as "no card" and sends control to the
                        // scanner path.
                        System.Exception sexp = exception;
                        cardInserted = false;
                    }
                } // SCardContext.Dispose()

                ////Chip based document found  
                if (cardInserted)
                {
                    try
                    {

                        // A null Card returns 103 below without trying the scanner.
                        if (Card != null)
                        {
                            // processChip returns false when the chip cannot be read. The
                            // adapter's error message is then logged and scan returns 103.
                            bool status = Card.processChip(null);
                            Log.SaveLogFile("Returned Value is : " + status, true);
                            if (status)
                            {
                                faceImage = Card.getFaceImage();
                                idType = Card.getIDType();

                                Log.SaveLogFile("Document Type " + idType, true);
                                try
                                {
                                    
                                    // Maps 1 to Passport, 2 to Driving License, 3 to National ID
                                    // Card and 4 to Visa, and anything else to Unknown. Example:
                                    // idType 3 stores "National ID Card" in OptionalData4.
                                    if (idType.Equals(3))
                                    {
                                        OptionalData4 = "National ID Card";

                                    }
                                    else if (idType.Equals(1))
                                    {
                                        OptionalData4 = "Passport";

                                    }
                                    else if (idType.Equals(2))
                                    {
                                        OptionalData4 = "Driving License";

                                    }
                                    else if (idType.Equals(4))
                                    {
                                        OptionalData4 = "Visa";
                                    }
                                    else OptionalData4 = "Unknown";
                                }
                                catch (Exception)
                                {
                                    OptionalData4 = "Unknown";
                                }

                                Log.SaveLogFile("Document Description " + OptionalData4, true);

                                // firstName receives the adapter's full name, not a given name
                                // only.
                                firstName = Card.getFullName();
                                middleName = Card.getMiddleName();
                                lastName = Card.getLastName();
                                arabicName = Card.getArabicName();
                                Gender = Card.getGender();
                                DateOfBirth = Card.getDateOfBirth();
                                // For the guarded fields, each adapter getter is called twice,
                                // once to test and once to store, and a null result leaves the
                                // reset value of null in place.
                                if (Card.getExpiryDate() != null)
                                {
                                    ExpiryDate = (Card.getExpiryDate());
                                }
                                if (Card.getIssueDate() != null)
                                    IssueDate = (Card.getIssueDate());

                                if (Card.getNationalityFullName() != null)
                                {
                                    // The check uses the full nationality name, but the stored
                                    // value is the three-letter code.
                                    Nationality = Card.getNationalityCode3(); //alpha code 
                                }

                                if (Card.getCountryCharCode3() != null)
                                    CountryCharCode3 = Card.getCountryCharCode3();
                                if (Card.getCountryCharCode2() != null)
                                    countryCharCode2 = Card.getCountryCharCode2();
                                if (Card.getCountryFullName() != null)
                                    CountryFullName = Card.getCountryFullName();

                                if (Card.getDocumentNumber() != null)
                                    DocumentNumber = Card.getDocumentNumber();

                                // personalNumber always mirrors the document number in the chip
                                // path, and it is not null-guarded.
                                personalNumber = Card.getDocumentNumber();

                                if (Card.getAddress() != null)
                                    address = Card.getAddress();
                                if (Card.getAddress2() != null)
                                    address2 = Card.getAddress2();
                                if (Card.getCity() != null)
                                    city = Card.getCity();
                                if (Card.getState() != null)
                                    state = Card.getState();



                                OptionalData1 = Card.getMobileNumber();
                                OptionalData2 = Card.getCompanyNameEnglish();
                               
                                OptionalData5 = Card.getPassportExpiryDate();
                                OptionalData6 = Card.getPassportIssueCountry();
                                OptionalData7 = Card.getPassportIssueDate();

                                OptionalData8 = Card.getCardNumber();

                                OptionalData9 = Card.getPassportNumber();
                                
                                Log.SaveLogFile("CompanyNameEnglish " + OptionalData2, true);
                                try
                                {
                                    // Age in whole years. Example: on 10 June, for a birth date of
                                    // 15 August 34 calendar years earlier, age starts at 34. Today
                                    // minus 34 years is 10 June of the birth year, and the
                                    // birthday is later than that, so age becomes 33. Text that
                                    // cannot be parsed throws FormatException, which is logged,
                                    // and OptionalData3 stays null.
                                    DateTime now = DateTime.Now;
                                    DateTime bdate = Convert.ToDateTime(DateOfBirth, culture);
                                    int age = now.Year - bdate.Year;
                                    if (bdate > now.AddYears(-age)) age--;
                                    OptionalData3 = age.ToString();

                                    Log.SaveLogFile("Age " + OptionalData3, true);
                                }
                                catch (Exception exception)
                                {
                                    Log.SaveLogFile("Error in Age : " + exception, true);
                                }

                                Log.SaveLogFile("Mobile Number : " + OptionalData1, true);
                                // The scanner device is closed even though only the chip was read.
                                if (Scanner != null)
                                    Scanner.closeDevice(4);

                                storeValues();
                                return 101;
                            }
                            else
                            {
                                Log.SaveLogFile("Error returned from Card : " + Card.getErrorMessage(), true);
                                if (Scanner != null)
                                    Scanner.closeDevice(4);
                                return 103;
                            }
                        }
                        else
                        {
                            if (Scanner != null)
                                Scanner.closeDevice(4);
                            return 103;
                        }

                    }
                    catch (Exception)
                    {
                        if (Scanner != null)
                            Scanner.closeDevice(4);
                        // Any exception in the chip path ends the run with 103. The scanner is not
                        // tried as a fallback.
                        return 103;
                    }
                }

                ////Scan the photocopies if any one is digitized. 
                {
                    // Reached only when the probe found no card or failed.
                    try
                    {
                        Log.SaveLogFile("Scanning Started", true);
                        reset();

                        // A scanner that is not ready skips to the close below and returns 104.
                        if (Scanner.isDeviceReady(4))
                        {
                            Log.SaveLogFile("Device Ready successful", true);

                            try
                            {
                                bool g = false;
                                Log.SaveLogFile("Starting scan call", true);
                                // A failed scan call closes the device and returns 103, leaving
                                // the fields as reset cleared them.
                                if (Scanner.scan(4))
                                {
                                    Log.SaveLogFile("Success in scan call", true);

                                    // Only this path sets fullImage. The chip path sets faceImage
                                    // only, so fullImage stays null there.
                                    fullImage = Scanner.getFullImage();
                                    faceImage = Scanner.getFaceImage();
                                    // Stores the scanner's ID type as text. read later compares
                                    // this text against letter codes.
                                    documentType = Scanner.getIDType().ToString();
                                    idType = Scanner.getIDType();
                                    Log.SaveLogFile("Document Type " + idType, true);
                                    try
                                    {

                                        // Same mapping as the chip path: 1 Passport, 2 Driving
                                        // License, 3 National ID Card, 4 Visa, otherwise Unknown.
                                        if (idType.Equals(3))
                                        {
                                            OptionalData4 = "National ID Card";

                                        }
                                        else if (idType.Equals(1))
                                        {
                                            OptionalData4 = "Passport";

                                        }
                                        else if (idType.Equals(2))
                                        {
                                            OptionalData4 = "Driving License";

                                        }
                                        else if (idType.Equals(4))
                                        {
                                            OptionalData4 = "Visa";
                                        }
                                        else OptionalData4 = "Unknown";
                                    }
                                    catch (Exception)
                                    {
                                        OptionalData4 = "Unknown";
                                    }

                                    // Names, gender and birth date are stored unguarded. The
                                    // fields below keep null when the adapter returns null.
                                    firstName = Scanner.getFirstName();
                                    middleName = Scanner.getMiddleName();
                                    lastName = Scanner.getLastName();
                                    Gender = Scanner.getGender();
                                    DateOfBirth = Scanner.getDateOfBirth();

                                    try
                                    {
                                        DateTime now = DateTime.Now;
                                        // Same age calculation as the chip path. A parse failure
                                        // is logged and leaves OptionalData3 null.
                                        DateTime bdate = Convert.ToDateTime(DateOfBirth, culture);
                                        int age = now.Year - bdate.Year;
                                        if (bdate > now.AddYears(-age)) age--;
                                        OptionalData3 = age.ToString();

                                        Log.SaveLogFile("Age " + OptionalData3, true);
                                    }
                                    catch (Exception exception)
                                    {
                                        Log.SaveLogFile("Error in Age : " + exception, true);
                                    }

                                    if (Scanner.getExpiryDate() != null)
                                    {
                                        ExpiryDate = (Scanner.getExpiryDate());
                                    }
                                    if (Scanner.getIssueDate() != null)
                                        IssueDate = (Scanner.getIssueDate());
                                    if (Scanner.getNationalityFullName() != null)
                                    {
                                        // As in the chip path, the check uses the full nationality
                                        // name while the stored value is the three-letter code.
                                        Nationality = Scanner.getNationalityCode3(); //alpha code 
                                    }
                                    if (Scanner.getCountryCharCode3() != null)
                                        CountryCharCode3 = Scanner.getCountryCharCode3();
                                    if (Scanner.getCountryCharCode2() != null)
                                        countryCharCode2 = Scanner.getCountryCharCode2();
                                    if (Scanner.getCountryFullName() != null)
                                        CountryFullName = Scanner.getCountryFullName();
                                    if (Scanner.getDocumentNumber() != null)
                                    {
                                        DocumentNumber = Scanner.getDocumentNumber();
                                    }

                                    if (Scanner.getAddress() != null)
                                        address = Scanner.getAddress();
                                    if (Scanner.getAddress2() != null)
                                        address2 = Scanner.getAddress2();
                                    if (Scanner.getCity() != null)
                                        city = Scanner.getCity();
                                    if (Scanner.getState() != null)
                                        state = Scanner.getState();
                                    // Unlike the chip path, this path takes the scanner's own
                                    // personal number rather than the document number.
                                    personalNumber = Scanner.getPersonalNumber();
                                }
                                else
                                {
                                    if (Scanner != null)
                                        Scanner.closeDevice(4);
                                    return 103;
                                }

                                // Success closes the device and reports 101.
                                if (Scanner != null)
                                    Scanner.closeDevice(4);

                                storeValues();
                                return 101;
                            }
                            catch (Exception)
                            {
                                if (Scanner != null)
                                    Scanner.closeDevice(4);
                                return 103;
                            }
                        }
                        if (Scanner != null)
                            Scanner.closeDevice(4);
                        // Reached only when isDeviceReady returned false.
                        return 104;
                    }
                    catch (Exception exception)
                    {
                        // Catches failures from isDeviceReady itself or from logging, and returns
                        // 103.
                        System.Exception sexp = exception;
                        if (Scanner != null)
                            Scanner.closeDevice(4);
                        return 103;
                    }
                }
            }
            catch (Exception)
            {
                // Last-resort handler for the whole method. It closes the device and returns 103.
                if (Scanner != null)
                    Scanner.closeDevice(4);
                
                return 103;
            }
        }
        /// <summary>
        /// ImageConverter serialises the Image into an encoded byte array.
        /// </summary>
        public static byte[] ImageToByte(Image img)
        {
            ImageConverter converter = new ImageConverter();
            return (byte[])converter.ConvertTo(img, typeof(byte[]));
        }

        /// <summary>
        /// Hands the fields that scan read on to datas, at the positions that getValues reads.
        /// </summary>
        private void storeValues()
        {
            datas.AddRange(new String[] { firstName, middleName, lastName, address, address2, city, zip, state,
                countryCharCode2, CountryCharCode3, CountryNumCode3, CountryFullName, Gender, DateOfBirth,
                Nationality, DocumentNumber, IssueDate, ExpiryDate, IssueState, OptionalData1, OptionalData2,
                PersonalEyeColor, PersonalHeight, IssuingPlace, PlaceOfBirth, CountryOfBirth, documentType,
                OptionalData3, OptionalData4 });
        }

        /// <summary>
        /// Fills the fields from datas by fixed positions. 0 to 18 hold first name through issue
        /// state, 19 and 20 hold optional data 1 and 2, 21 to 25 hold eye colour through country of
        /// birth, 26 holds the document type code, and 27 and 28 hold optional data 3 and 4. Any
        /// exception, including an index past the end of the list, is written to a file and the
        /// method returns null; otherwise it returns the list itself.
        /// </summary>
        public List<String> getValues()
        {
            try
            {
                if (datas != null)
                {
                    firstName = datas[0];
                    middleName = datas[1];
                    lastName = datas[2];
                    address = datas[3];
                    address2 = datas[4];
                    city = datas[5];
                    zip = datas[6];
                    state = datas[7];
                    countryCharCode2 = datas[8];
                    CountryCharCode3 = datas[9];
                    CountryNumCode3 = datas[10];
                    CountryFullName = datas[11];
                    Gender = datas[12];
                    DateOfBirth = datas[13];
                    Nationality = datas[14];
                    DocumentNumber = datas[15];
                    IssueDate = datas[16];
                    ExpiryDate = datas[17];
                    IssueState = datas[18];
                    OptionalData1 = datas[19];
                    OptionalData2 = datas[20];
                    OptionalData3 = datas[27];
                    OptionalData4 = datas[28];
                    PersonalEyeColor = datas[21];
                    PersonalHeight = datas[22];
                    IssuingPlace = datas[23];
                    PlaceOfBirth = datas[24];
                    CountryOfBirth = datas[25];


                    try
                    {
                        // The text code becomes a number, as scan numbers the types. Example: "PAS"
                        // gives 1, "NID" gives 3, "DL" gives 2, "V" gives 4, and any other code, or
                        // a failed comparison, gives 5.
                        if (datas[26].Equals("NID"))
                        {
                            idType = 3;

                        }
                        else if (datas[26].Equals("PAS"))
                        {
                            idType = 1;

                        }
                        else if (datas[26].Equals("DL"))
                        {
                            idType = 2;

                        }
                        else if (datas[26].Equals("V"))
                        {
                            idType = 4;

                        }
                        else idType = 5;
                    }
                    catch (Exception)
                    {
                        idType = 5;
                    }
                }
            }
            catch (Exception exception)
            {
                try
                {
                    // The relative path resolves against the process's current directory, and
                    // WriteAllText replaces the file each time. A failure to write it is ignored.
                    File.WriteAllText("Dalvitraerror.txt", exception.ToString());
                }
                catch (Exception ex)
                {
                }
                return null;
            }
            return datas;
        }
        /// <summary>
        /// Maps documentType with the same codes as getValues. A null documentType throws inside
        /// the inner try and yields 5. Because the inner catch absorbs every exception, the method
        /// returns 101.
        /// </summary>
        public int read()
        {
            try
            {
                try
                {
                    if (documentType.Equals("NID"))
                    {
                        idType = 3;

                    }
                    else if (documentType.Equals("PAS"))
                    {
                        idType = 1;

                    }
                    else if (documentType.Equals("DL"))
                    {
                        idType = 2;

                    }
                    else if (documentType.Equals("V"))
                    {
                        idType = 4;

                    }
                    else idType = 5;
                }
                catch (Exception)
                {
                    idType = 5;
                }
                return 101;
            }
            catch (Exception)
            {
                return 102;
            }
        }

        /// <summary>
        /// Logs the value, then returns it. Log.SaveLogFile handles only IOException, so any other
        /// logging exception lands in this catch and the caller gets null instead of the value. The
        /// getters below follow the same pattern.
        /// </summary>
        public string getFirstName()
        {
            try
            {
                Log.SaveLogFile("Returning First Name : " + firstName, true);
                return firstName;
                
            }
            catch (Exception)
            {
                return null;
            }
        }
        public string getMiddleName()
        {
            try
            {
                Log.SaveLogFile("Returning Middle Name : " + middleName, true);
                return middleName;
                
            }
            catch (Exception)
            {
                return null;
            }
        }
        public string getLastName()
        {
            try
            {
                Log.SaveLogFile("Returning Last Name : " + lastName, true);
                return lastName;
                
            }
            catch (Exception)
            {
                return null;
            }
        }

        public string getAddress()
        {
            try
            {
                Log.SaveLogFile("Returning Address : " + address, true);
                return address;
                
            }
            catch (Exception)
            {
                return null;
            }
        }
        public string getAddress2()
        {
            try
            {
                Log.SaveLogFile("Returning Address Line 2 : " + address2, true);
                return address2;
                
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// City, zip and state are returned without logging.
        /// </summary>
        public string getCity()
        {
            try
            {
                return city;
                
            }
            catch (Exception)
            {
                return null;
            }
        }
        public string getZip()
        {
            try
            {
                return zip;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public string getState()
        {
            try
            {
                return state;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Logged as the issuing country's two-letter code.
        /// </summary>
        public string getCountryCharCode2()
        {
            try
            {
                Log.SaveLogFile("Returning Issue ctry code 2 : " + countryCharCode2, true);
                return countryCharCode2;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public string getCountryCharCode3()
        {
            try
            {
                Log.SaveLogFile("Returning Issue country code 3 : " + CountryCharCode3, true);
                return CountryCharCode3;
            }
            catch (Exception)
            {
                return null;
            }
            
        }

        public string getCountryNumCode3()
        {
            try
            {
                Log.SaveLogFile("Returning Country Num code : " + CountryNumCode3, true);
                return CountryNumCode3;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public string getCountryFullName()
        {
            try
            {
                Log.SaveLogFile("Returning country full name : " + CountryFullName, true);
                return CountryFullName;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public string getGender()
        {
            try
            {
                Log.SaveLogFile("Returning Gender : " + Gender, true);
                return Gender;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public string getDateOfBirth()
        {
            try
            {
                Log.SaveLogFile("Returning Date Of Birth : " + DateOfBirth, true);
                return DateOfBirth;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public string getNationality()
        {
            try
            {
                Log.SaveLogFile("Returning nationality : " + Nationality, true);
                return Nationality;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public string getDocumentNumber()
        {
            try
            {
                Log.SaveLogFile("Returning Document Number : " + DocumentNumber, true);
                return DocumentNumber;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public string getPersonalNumber()
        {
            try
            {
                Log.SaveLogFile("Returning Personal Number : " + personalNumber, true);
                return personalNumber;
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Chooses the conversion by the value's full type name, and any type not listed gives an
        /// empty string. A byte array's ToString yields its type name, not its content. A null
        /// argument throws on GetType.
        /// </summary>
        private static string GetValueAsString(object fieldValue)
            {
                String value = string.Empty;

                switch (fieldValue.GetType().FullName)
                {
                    case "System.Boolean":
                        return ((bool)fieldValue).ToString();

                    case "System.Byte[]":
                        return ((byte[])fieldValue).ToString();

                    case "System.DateTime":
                        return ((DateTime)fieldValue).ToShortDateString();

                    case "System.Decimal":
                        return ((decimal)fieldValue).ToString();

                    case "System.Drawing.Bitmap":
                        return "[image]";

                    case "System.Int32":
                        return ((int)fieldValue).ToString();

                    case "System.String":
                        return (String)fieldValue;

                    default:
                        return value;
                }
            }

        /// <summary>
        /// Keeps only ASCII digits, ASCII letters and spaces. Example: "O'Neil-Smith 2" becomes
        /// "ONeilSmith 2". A null string throws when the loop starts.
        /// </summary>
        public static string RemoveSpecialCharacters(string str)
        {
            StringBuilder sb = new StringBuilder();

            foreach (char c in str)
            {
                if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || c == ' ')
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Lowercases first because ToTitleCase leaves words that are entirely uppercase unchanged.
        /// Example: "JOHN SMITH" becomes "John Smith" under the current culture. A null name throws
        /// in ToLower and is returned as null by the catch.
        /// </summary>
        private static String nameFormating(String name)
        {
            try
            {
                string firstName = name.ToLower();

                return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(firstName);
                
            }
            catch (Exception)
            {
                return name;
            }

        }
        /// <summary>
        /// The getters from here on return the stored field without logging.
        /// </summary>
        public string getIssueDate() 
        {
            try
            {
                return IssueDate;
            }
            catch (Exception exception) 
            {
                return null;
            }
        }
        public string getExpiryDate() 
        { 
            try
            {
                return ExpiryDate;
            }
            catch (Exception exception) 
            {
                return null;
            }
        }
        /// <summary>
        /// Not declared in either contract, so only callers that use the class type directly can
        /// reach it, as with getArabicName.
        /// </summary>
        public string getIssueState() 
        { 
            try
            {
                return IssueState;
            }
            catch (Exception exception) 
            { 
                return null;
            }
        }

        public string getOptionalData1() 
        { 
            try
            {
                return OptionalData1;
            }
            catch (Exception exception) 
            { 
                return null;
            }
        }
        public string getOptionalData2() 
        {
            try
            {
                return OptionalData2;
            }
            catch (Exception exception) 
            { 
                return null;
            }
        }
        public string getPersonalEyeColor() 
        {
            try
            {
                return PersonalEyeColor;
            }
            catch (Exception exception) 
            { 
                return null;
            }
        }
        public string getPersonalHeight() 
        {
            try
            {
                return PersonalHeight;
            }
            catch (Exception exception) 
            { 
                return null;
            }
        }
        public string getIssuingPlace() 
        {
            try
            {
                return IssuingPlace;
            }
            catch (Exception exception) 
            { 
                return null;
            }
        }
        public string getPlaceOfBirth() 
        {
            try
            {
                return PlaceOfBirth;
            }
            catch (Exception exception) 
            { 
                return null;
            }
        }
        public string getCountryOfBirth() 
        {
            try
            {
                return CountryOfBirth;
            }
            catch (Exception exception) 
            { 
                return null;
            }
        }

        /// <summary>
        /// Holds 5 after reset until scan, getValues or read sets it.
        /// </summary>
        public int getIDType()
        {
            return idType;
        }

        /// <summary>
        /// Set only by the chip path of scan.
        /// </summary>
        public string getArabicName()
        {
            return arabicName;
        }

        public string getOptionalData3()
        {
            return OptionalData3;
        }

        public string getOptionalData4()
        {
            return OptionalData4;
        }

        public string getOptionalData5()
        {
            return OptionalData5;
        }

        public string getOptionalData6()
        {
            return OptionalData6;
        }

        public string getOptionalData7()
        {
            return OptionalData7;
        }

        public string getOptionalData8()
        {
            return OptionalData8;
        }

        public string getOptionalData9()
        {
            return OptionalData9;
        }

        /// <summary>
        /// Always returns 0; no field backs this value.
        /// </summary>
        public int getOptionalData10()
        {
            return 0;
        }

        /// <summary>
        /// Returns the stored array itself, so a caller that changes it changes the stored image
        /// too.
        /// </summary>
        public byte[] getFullImage()
        {
            try
            {
                return fullImage;
            }
            catch
            {
                return null;
            }
        }

        public byte[] getFaceImage()
        {
            try
            {
                return faceImage;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Clear old data if present.
        /// </summary>
        public void reset()
        {
            try
            {
                // Any failure to clear the list is ignored so that the field resets below still
                // run.
                datas.Clear();
            }
            catch (Exception exception)
            {
            }
            firstName = null;
            middleName = null;
            lastName = null;
            address = null;
            address2 = null;
            city = null;
            zip = null;
            state = null;
            countryCharCode2 = null;
            CountryCharCode3 = null;
            CountryNumCode3 = null;
            CountryFullName = null;
            Gender = null;
            DateOfBirth = null;
            Nationality = null;
            DocumentNumber = null;
            IssueDate = null;
            ExpiryDate = null;
            IssueState = null;
            OptionalData1 = null;
            OptionalData2 = null;
            OptionalData3 = null;
            OptionalData4 = null;
            OptionalData5 = null;
            OptionalData6 = null;
            OptionalData7 = null;
            OptionalData8 = null;
            OptionalData9 = null;
            PersonalEyeColor = null;
            PersonalHeight = null;
            IssuingPlace = null;
            PlaceOfBirth = null;
            CountryOfBirth = null;
            // 5 matches the value that getValues and read use for unrecognised codes. documentType
            // and personalNumber are not cleared here and keep their values until a later read
            // overwrites them.
            idType = 5;
            fullImage = null;
            faceImage = null;
            arabicName = null;
        }
    }
}
