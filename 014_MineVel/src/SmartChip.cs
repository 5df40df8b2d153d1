/*
 * Reads identity data from smart cards in PC/SC readers and copies it into the shared static
 * fields of StaticDataFeilds, which callers read after a call returns. A shared ReaderManagement
 * in SmartChipStaticVariables is created in the constructor or on demand, and each public method
 * re-runs EstablishContext and DiscoverReaders before using it. readChip picks a reader and runs
 * validateReader, then loads two phases of public data through the selected reader's
 * PublicDataFacade. When validation rejects the card type and mode allows it, readChip reads the
 * card through a CardManager instead. Failures are reported by returning false or null and by
 * leaving an error code and message in StaticDataFeilds; apart from the constructor and one
 * rethrow that readChip catches, these methods do not throw. processCountryCode resolves
 * nationality and issuing-country values against a country XML resource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using BH.CIO.Smartcard.Data;
using RalreLia.AE;
using RalreLia.AE.Exceptions;
using RalreLia.AE.PublicData;
using RalreLia.AE.ReadersMgt;
using RalreLia.AE.Utils;
using BH.CIO.Smartcard.IDCardManager;

namespace MineVel
{
    /// <summary>
    /// Holds only logging and mode settings itself. Reader handles, the last card data read and
    /// error state all live in static classes, so every instance shares them and a call can
    /// overwrite results from a previous one.
    /// </summary>
    class SmartChip
    {

        public bool timed_out = false;
        /// <summary>
        /// Passed to most Log calls so one instance can switch routine logging on or off; a few
        /// calls in processCountryCode pass true instead.
        /// </summary>
        public bool log_flag;
        /// <summary>
        /// Default only; the constructor replaces it with Config.getMode(). readChip treats null or
        /// "Normal" as turning off its fallback CardManager path, and any other value enables it.
        /// </summary>
        public string mode = "Normal";
        public string saudiMode = "Disabled";
        /// <summary>
        /// Log.log_path is set before the first log call so that call and all later ones use the
        /// given path; it is a static setting, so the most recent instance's path applies to every
        /// instance. A MiddlewareException from LoadConfiguration is recorded as error 1025 and
        /// construction continues. Any other exception is recorded as 1037 and rethrown, so the
        /// caller gets no instance.
        /// </summary>
        public SmartChip(bool log, string log_path)
        {
            mode = Config.getMode();
            log_flag = log;
            timed_out = false;
            Log.log_path = log_path;

            Log.SaveLogFile("Initializing smart chip", log_flag);
            try
            {
                IDCardWrapper.LoadConfiguration();
            }
            catch (MiddlewareException mex)
            {
                StaticDataFeilds.errorMessage = mex.Message.ToString();
                StaticDataFeilds.errorCode = "1025";
                Log.SaveErrorFile("Smart Card Initialization error ", mex, log_flag);
            }
            catch (Exception e)
            {
                StaticDataFeilds.errorMessage = e.Message.ToString();
                StaticDataFeilds.errorCode = "1037";
                Log.SaveErrorFile("Smart Card Initialization error ", e, log_flag);
                throw e;
            }

            // If creating ReaderManagement fails, the error is recorded as 1026 and readerMgr
            // keeps its previous value, which is null on a first run. deviceList,
            // isSmartCardInserted and readChip each create it again when they find it null.
            try
            {
                SmartChipStaticVariables.readerMgr = new ReaderManagement();
            }
            catch (Exception e)
            {
                StaticDataFeilds.errorMessage = e.Message.ToString();
                StaticDataFeilds.errorCode = "1026";
                Log.SaveErrorFile("Smart Card readerManager error ", e, log_flag);
            }

        }
      
        /// <summary>
        /// Returns the names of all detected readers in the order ReaderManagement lists them. It
        /// returns null when none are found or when any step throws, and sets code 1027 in the
        /// second case. An empty list is never returned, so callers must test for null rather than
        /// Count.
        /// </summary>
        public List<string> deviceList()
        {
            Log.SaveLogFile("Getting Device list", log_flag);
            List<string> devices;
            devices = new List<string>();

            try
            {
                // Context setup and discovery run on every call, not only at creation, so Readers
                // reflects the latest discovery.
                if (SmartChipStaticVariables.readerMgr != null)
                {
                    SmartChipStaticVariables.readerMgr.EstablishContext();
                    SmartChipStaticVariables.readerMgr.DiscoverReaders();
                }
                else
                {
                    SmartChipStaticVariables.readerMgr = new ReaderManagement();
                    SmartChipStaticVariables.readerMgr.EstablishContext();
                    SmartChipStaticVariables.readerMgr.DiscoverReaders();
                }
                // Null and zero-length Readers both count as no reader. No error code is set on
                // this path, so StaticDataFeilds keeps the code from whatever failed before.
                if (SmartChipStaticVariables.readerMgr.Readers == null || SmartChipStaticVariables.readerMgr.Readers.Length == 0)
                {
                    Log.SaveLogFile("No Reader Detected", log_flag);
                    return null;
                }

                for (int i = 0; i < SmartChipStaticVariables.readerMgr.Readers.Length; i++)
                {
                    devices.Add(SmartChipStaticVariables.readerMgr.Readers[i].ReaderName);
                }
                Log.SaveLogFile("Device list returned successfully", log_flag);
                return devices;
            }
            catch (Exception e)
            {
                // Any exception ends here, including one from creating the manager or from
                // EstablishContext.
                StaticDataFeilds.errorMessage = e.Message.ToString();
                StaticDataFeilds.errorCode = "1027";
                Log.SaveErrorFile("Error in getting device list", e, log_flag);
                return null;
            }
        }

        /// <summary>
        /// Returns true only when the named reader is among the discovered ones and its card
        /// reports one of the two types IsUAECard accepts. Otherwise it returns false with the code
        /// validateReader set, or with 1040 on an exception. Because validateReader selects the
        /// reader, a true result also leaves SmartChipStaticVariables.reader pointing at it.
        /// </summary>
        public bool isSmartCardInserted(string readerName)
        {
            Log.SaveLogFile("Checking the reader whether the smart card is inserted or not : " + readerName, log_flag);
            try
            {
                // Rebuilds the manager when the constructor could not create it, then refreshes it
                // the same way the else branch does.
                if (SmartChipStaticVariables.readerMgr == null)
                {
                    Log.SaveLogFile("Reader Manager is not initialized, re initializing", log_flag);
                    SmartChipStaticVariables.readerMgr = new ReaderManagement();
                    SmartChipStaticVariables.readerMgr.EstablishContext();
                    SmartChipStaticVariables.readerMgr.DiscoverReaders();
                }
                else
                {
                    SmartChipStaticVariables.readerMgr.EstablishContext();
                    SmartChipStaticVariables.readerMgr.DiscoverReaders();
                }
                return validateReader(readerName);
            }
            catch (Exception e)
            {
                StaticDataFeilds.errorMessage = e.Message.ToString();
                StaticDataFeilds.errorCode = "1040";
                Log.SaveErrorFile("Smart Card detection error ", e, log_flag);
                return false;
            }
        }

        /// <summary>
        /// Returns true once card data has been written into StaticDataFeilds. On the main path,
        /// validateReader must accept the card and LoadPublicData and LoadPublicDataEx must both
        /// succeed. On the fallback path, validation must have failed with code 1034, mode must be
        /// neither null nor "Normal", and CardManager.ReadCard must succeed. Any other case returns
        /// false with an error code left in StaticDataFeilds, and exceptions from the main path end
        /// as code 1030.
        /// </summary>
        public bool readChip(string readerName)
        {
            // A null or empty name means the first reader deviceList reports is used. Errors there
            // are only logged, so the name can stay blank, and validateReader then rejects it with
            // 1036.
            if ((readerName == null) || (readerName == "") )
            {
                try
                {

                    List<string> deviceList1 = deviceList();
                    if(deviceList1.Count>0)
                    readerName = deviceList1[0];
                }
                catch(Exception e)
                {
                    Log.SaveErrorFile("Error in getting device list : ", e, log_flag);
                }
                
            }
            Log.SaveLogFile("Reading Smart card from : " + readerName, log_flag);
            try
            {
                // The manager is refreshed again here, so validation uses the discovery made just
                // before it.
                if (SmartChipStaticVariables.readerMgr == null)
                {
                    Log.SaveLogFile("Reader Manager is not initialized, re initializing", log_flag);
                    SmartChipStaticVariables.readerMgr = new ReaderManagement();
                    SmartChipStaticVariables.readerMgr.EstablishContext();
                    SmartChipStaticVariables.readerMgr.DiscoverReaders();
                }
                else
                {
                    SmartChipStaticVariables.readerMgr.EstablishContext();
                    SmartChipStaticVariables.readerMgr.DiscoverReaders();
                }
                // Besides checking, validateReader stores the selected reader in
                // SmartChipStaticVariables.reader, and every later step of the main path reads it
                // from there.
                if (!validateReader(readerName))
                {

                    // In null or "Normal" mode, a failed validation ends the call here with
                    // validateReader's error code.
                    if (mode == null)
                        return false;
                    if (mode.Equals("Normal"))
                        return false;
                    Log.SaveLogFile("Reader is validated", log_flag);
                    Log.SaveLogFile("Checking whther it is GCC ID card or not", log_flag);
                    // The fallback runs only for code 1034, which validateReader sets when the
                    // reader is found but its card is not a type IsUAECard accepts; changing that
                    // code in validateReader disables this path. Other validation failures (blank
                    // name, no reader, unknown name) fall through to the return false at the end
                    // of this block.
                    if (StaticDataFeilds.errorCode.Equals("1034"))
                    {
                        // Context is closed and all readers are disconnected before CardManager
                        // starts its own reader library. The success, not-read and exception
                        // outcomes of ReadCard each re-run EstablishContext and DiscoverReaders
                        // afterwards, so readerMgr is usable on the next call.
                        SmartChipStaticVariables.readerMgr.CloseContext();
                        SmartChipStaticVariables.readerMgr.DisconnectAllReaders();
                        CardManager cardManager1 = new CardManager();

                        if (cardManager1 == null)
                        {
                            Log.SaveErrorFile("Not able initialized GCC chip card manger ", null, log_flag);
                            StaticDataFeilds.errorCode = "1026";
                            StaticDataFeilds.errorMessage = "Not able initialized GCC chip card manger ";
                            try
                            {
                                SmartChipStaticVariables.readerMgr.EstablishContext();
                                SmartChipStaticVariables.readerMgr.DiscoverReaders();
                            }
                            catch (Exception e)
                            {
                                Log.SaveErrorFile("Error in reconnecting the reader ", e, log_flag);
                            }
                            return false;
                        }
                        // InitializesSCReaderLibrary and the ToInclude flags sit outside the inner
                        // try, so an exception from them reaches the outer catch as code 1030
                        // without the reconnect step.
                        cardManager1.InitializesSCReaderLibrary();
                        cardManager1.ToIncludePersonalInfo = true;
                        cardManager1.ToIncludePassportInfo = true;
                        cardManager1.ToIncludeEmploymentInfo = true;
                        cardManager1.ToIncludeAddressInfo = true;
                        cardManager1.ToIncludePhoto = true;
                        cardManager1.ToIncludeSignature = true;
                        cardManager1.ToIncludeBiometricSupportInfo = true;
                        try
                        {
                            // True means data was read. False is reported as code 1039, and the
                            // call then reaches the return false after this block.
                            bool cardSignal = cardManager1.ReadCard();
                            if (cardSignal == true)
                            {
                                Log.SaveLogFile("It is a GCC id card", log_flag);

                                try
                                {
                                    StaticDataFeilds.firstName = cardManager1.SmartcardData.EnglishFirstName;
                                    StaticDataFeilds.lastName = cardManager1.SmartcardData.EnglishLastName;
                                    StaticDataFeilds.fullName = cardManager1.SmartcardData.EnglishFullName;
                                    StaticDataFeilds.arabicName = cardManager1.SmartcardData.ArabicFullName;
                                    // Names are derived only when the card gave neither an English
                                    // first name nor an English last name and
                                    // Config.getSaudiMode() returns "Enabled".
                                    if (StaticDataFeilds.firstName == null && StaticDataFeilds.lastName == null )
                                    {
                                        if (Config.getSaudiMode() != null)
                                        {
                                            if (Config.getSaudiMode().Equals("Enabled"))
                                            {
                                                if (StaticDataFeilds.firstName == null && StaticDataFeilds.lastName == null )
                                                {
                                                    try
                                                    {
                                                        string fullname = null;
                                                        string firstName = "", lastName = "";
                                                        // The English full name is preferred, and the Arabic
                                                        // one is used only when the English one is null. If
                                                        // both are null, Trim throws, the catch below logs
                                                        // it, and firstName and lastName stay null.
                                                        if (StaticDataFeilds.fullName == null)
                                                            fullname = StaticDataFeilds.arabicName.Trim();
                                                        else
                                                            fullname = StaticDataFeilds.fullName.Trim();
                                                        Log.SaveLogFile(fullname, log_flag);
                                                        // Every word except the last becomes the first name,
                                                        // joined with single spaces, and the last word
                                                        // becomes the last name: "A B C" gives first "A B"
                                                        // and last "C". A name with no space becomes the
                                                        // first name with an empty last name. Split keeps
                                                        // empty entries, so "A  B" gives first "A " and last
                                                        // "B".
                                                        if (fullname.Contains(" "))
                                                        {
                                                            string[] splitNmaes = fullname.Split(' ');
                                                            Log.SaveLogFile("Splitnames length" + splitNmaes.Length, log_flag);
                                                            if (splitNmaes.Length > 1)
                                                            {
                                                                for (int i = 0; i < splitNmaes.Length; i++)
                                                                {
                                                                    if (i == splitNmaes.Length - 1)
                                                                    {
                                                                        lastName = splitNmaes[i];
                                                                    }
                                                                    else
                                                                    {
                                                                        firstName = (firstName == "") ? splitNmaes[i] : firstName + " " + splitNmaes[i];
                                                                    }
                                                                }
                                                                Log.SaveLogFile("strLastName : " + lastName + " First Name :" + firstName, log_flag);
                                                            }
                                                            else
                                                            {
                                                                firstName = fullname;
                                                            }

                                                        }
                                                        else
                                                        {
                                                            firstName = fullname;

                                                        }
                                                        // Both fields are assigned only after the split
                                                        // finishes, so an exception during it leaves the
                                                        // null values read from the card.
                                                        StaticDataFeilds.firstName = firstName;
                                                        StaticDataFeilds.lastName = lastName;
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        Log.SaveErrorFile("Error while splitting the full name", e, log_flag);

                                                    }

                                                }

                                            }
                                        }
                                    }
                                    
                                    // The remaining fields are copied as CardManager returns them,
                                    // with no date or gender conversion. The card country fills
                                    // the issue-country fields (data type 2), and the nationality
                                    // code fills the nationality fields through a full-name match
                                    // (code type 1). processCountryCode overrides either code type
                                    // when the trimmed value has two or three characters.
                                    StaticDataFeilds.dateOfBirth = cardManager1.SmartcardData.BirthDate;
                                    processCountryCode(cardManager1.SmartcardData.CardCountry, 3, 2);
                                    StaticDataFeilds.expiryDate = cardManager1.SmartcardData.CardexpiryDate;
                                    StaticDataFeilds.issueDate = cardManager1.SmartcardData.CardIssueDate;
                                   
                                    StaticDataFeilds.gender = cardManager1.SmartcardData.Gender;
                                    StaticDataFeilds.documentNumber = cardManager1.SmartcardData.IdNumber;
                                    processCountryCode(cardManager1.SmartcardData.NationalityCode, 1, 1);
                                    StaticDataFeilds.faceImage = cardManager1.SmartcardData.Photo;
                                    StaticDataFeilds.idType = "NID";
                                }
                                catch (Exception e)
                                {
                                    // A failure while copying is only logged. The method still
                                    // reconnects and returns true with whatever fields were set
                                    // before the failure.
                                    Log.SaveErrorFile("Error in processing the chip : ", e, log_flag);
                                }
                                try
                                {
                                    SmartChipStaticVariables.readerMgr.EstablishContext();
                                    SmartChipStaticVariables.readerMgr.DiscoverReaders();
                                }
                                catch (Exception e)
                                {
                                    Log.SaveErrorFile("Error in reconnecting the reader ", e, log_flag);
                                }
                                return true;
                            }
                            else
                            {
                                StaticDataFeilds.errorMessage = "Smart card not identified or not inserted";
                                StaticDataFeilds.errorCode = "1039";
                                try
                                {
                                    SmartChipStaticVariables.readerMgr.EstablishContext();
                                    SmartChipStaticVariables.readerMgr.DiscoverReaders();
                                }
                                catch (Exception e)
                                {
                                    Log.SaveErrorFile("Error in reconnecting the reader ", e, log_flag);
                                }
                                Log.SaveLogFile("Smart card not identified or not inserted", log_flag);
                            }
                        }
                        catch (Exception e)
                        {
                            // An exception from ReadCard returns false with code 1038 and the
                            // exception's own message.
                            StaticDataFeilds.errorCode = "1038";
                            StaticDataFeilds.errorMessage = e.Message;
                            Log.SaveErrorFile("Error in reading the un identified chip ", e, log_flag);
                            try
                            {
                                SmartChipStaticVariables.readerMgr.EstablishContext();
                                SmartChipStaticVariables.readerMgr.DiscoverReaders();
                            }
                            catch (Exception e1)
                            {
                                Log.SaveErrorFile("Error in reconnecting the reader ", e1, log_flag);
                            }
                            return false;
                        }
                    }
                    // Reached for validation codes other than 1034 and when ReadCard returned
                    // false; this method writes no card data on these paths.
                    return false;

                }
                // Timing covers both read phases and is only logged. Every exit below disconnects
                // the selected reader. A false from either phase returns false with that phase's
                // error code, and an exception is rethrown after disconnecting so the outer catch
                // records it as 1030.
                DateTime st = DateTime.Now;
                double dur = 0;
                try
                {
                    // LoadPublicDataEx runs only after LoadPublicData succeeds. It overwrites some
                    // first-phase fields, such as gender.
                    if (LoadPublicData())
                    {
                        if (!LoadPublicDataEx())
                        {
                            SmartChipStaticVariables.reader.Disconnect();
                            return false;
                        }

                    }
                    else
                    {
                        SmartChipStaticVariables.reader.Disconnect();
                        return false;
                    }
                }
                catch (Exception)
                {
                    SmartChipStaticVariables.reader.Disconnect();
                    throw;
                }
                TimeSpan elapsed = DateTime.Now.Subtract(st);
                dur = elapsed.TotalSeconds;
                Log.SaveLogFile("Reading Public Data In " + dur + " seconds", log_flag);
                SmartChipStaticVariables.reader.Disconnect();
                return true;
            }
            catch (Exception ex)
            {
                // This catch also receives exceptions from refreshing the manager and from
                // Disconnect, all recorded under code 1030.
                StaticDataFeilds.errorMessage = ex.Message.ToString();
                StaticDataFeilds.errorCode = "1030";
                Log.SaveErrorFile("Chip reading error ", ex, log_flag);
                return false;
            }

        }

        /// <summary>
        /// Checks a reader name against the latest discovery and, when the name is found, selects
        /// that reader into SmartChipStaticVariables.reader before checking the card type. Each
        /// failure sets its own code: blank name 1036, no readers 1035, unknown name 1029, other
        /// card type 1034, exception 1028. readChip relies on 1034 to choose its fallback. A null
        /// readerMgr throws into the catch and gives 1028.
        /// </summary>
        private bool validateReader(string readerName)
        {
            Log.SaveLogFile("Validating Reader " + readerName, log_flag);
            if(readerName == null || "".Equals(readerName))
            {
                StaticDataFeilds.errorMessage = "Reader name is Blank";
                StaticDataFeilds.errorCode = "1036";
                Log.SaveLogFile("Reader name is Blank", log_flag);
                return false;
            }
            try
            {
                if (SmartChipStaticVariables.readerMgr.Readers == null || SmartChipStaticVariables.readerMgr.Readers.Length == 0)
                {
                    Log.SaveLogFile("No Reader Detected", log_flag);
                    StaticDataFeilds.errorMessage = "No Reader Detected";
                    StaticDataFeilds.errorCode = "1035";

                    return false;
                }
                bool flag = false;
                // Names must match exactly, including case and spacing, as ReaderName reports
                // them.
                for (int i = 0; i < SmartChipStaticVariables.readerMgr.Readers.Length; i++)
                {
                    if (SmartChipStaticVariables.readerMgr.Readers[i].ReaderName.Equals(readerName))
                    {
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    StaticDataFeilds.errorMessage = "Reader is not connected or configured name is not correct";
                    StaticDataFeilds.errorCode = "1029";
                    Log.SaveLogFile("Reader is not connected or configured name is not correct", log_flag);
                    return false;
                }

                // The reader is stored even when the card check below fails, so reader can refer
                // to a reader whose card was rejected.
                SmartChipStaticVariables.reader = SmartChipStaticVariables.readerMgr.SelectReaderByName(readerName);
                if (!IsUAECard(SmartChipStaticVariables.reader))
                {
                    StaticDataFeilds.errorMessage = "Smart Card is not inserted or not identifed";
                    StaticDataFeilds.errorCode = "1034";
                    Log.SaveLogFile("Smart Card is not a UAE card", log_flag);
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                StaticDataFeilds.errorMessage = e.Message.ToString();
                StaticDataFeilds.errorCode = "1028";
                Log.SaveErrorFile("Reader Validation error ", e, log_flag);
                return false;
            }

        }

        /// <summary>
        /// Returns true for exactly two CardTypeEnum values, UAE_ID_CARD and UAE_ID_TEST_CARD; any
        /// other Type returns false.
        /// </summary>
        private bool IsUAECard(PCSCReader reader)
        {
            if (reader.Type == CardTypeEnum.UAE_ID_CARD)
                return true;
            else if (reader.Type == CardTypeEnum.UAE_ID_TEST_CARD)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Phase one of the main read: fetches the public data record through the selected reader's
        /// PublicDataFacade and hands it to setPublicData. A false from setPublicData returns false
        /// and leaves the error code unchanged. A MiddlewareException sets 1030 for a photograph
        /// read error and 1031 otherwise. Exceptions of other types are not caught here; they reach
        /// readChip, which disconnects and reports 1030.
        /// </summary>
        bool LoadPublicData()
        {
            try
            {
                PublicDataFacade pdf = SmartChipStaticVariables.reader.GetPublicDataFacade();

                CardHolderPublicData pd = pdf.ReadPublicData(true, true, true, true, false);
                if (setPublicData(pd))
                {
                    return true;
                }
                return false;
            }
            catch (MiddlewareException mex)
            {
                if (mex.Code == ErrorCodes.E_ID_READ_PHOTOGRAPHY)
                {
                    StaticDataFeilds.errorMessage = "Error reading photography";
                    StaticDataFeilds.errorCode = "1030";
                    Log.SaveLogFile("Error reading photography from chip ", log_flag);
                    return false;
                }
                else
                {
                    StaticDataFeilds.errorMessage = "Error reading public data phase 1";
                    StaticDataFeilds.errorCode = "1031";
                    Log.SaveLogFile("Error in reading public data phase 1 ", log_flag);
                    return false;
                }

            }
        }

        /// <summary>
        /// Converts the raw byte fields of the record into StaticDataFeilds values. Text goes
        /// through UTF-8 decoding, dates through ByteArrayToStringDate, and coded values through
        /// their hex form and the matching PublicDataUtils lookup. An exception outside the inner
        /// try blocks is logged and returns false, which fails phase one; fields set before it keep
        /// their new values.
        /// </summary>
        bool setPublicData(CardHolderPublicData publicData)
        {
            try
            {
                StaticDataFeilds.gender = PublicDataUtils.GetSex(Utils.ByteArrayToUTF8String(publicData.Sex));
                // Only the exact spellings "Male", "MALE", "Female" and "FEMALE" are shortened to
                // M or F. Any other non-empty value from GetSex is kept as it is.
                if ((StaticDataFeilds.gender != null) && (StaticDataFeilds.gender != ""))
                {
                    if ((StaticDataFeilds.gender == "Male") || (StaticDataFeilds.gender == "MALE"))
                    {
                        StaticDataFeilds.gender = "M";
                    }
                    else if ((StaticDataFeilds.gender == "Female") || (StaticDataFeilds.gender == "FEMALE"))
                        StaticDataFeilds.gender = "F";
                }
                StaticDataFeilds.faceImage = publicData.Photography;
                StaticDataFeilds.dateOfBirth = Utils.ByteArrayToStringDate(publicData.DateOfBirth);
                StaticDataFeilds.issueDate = Utils.ByteArrayToStringDate(publicData.IssueDate);
                StaticDataFeilds.expiryDate = Utils.ByteArrayToStringDate(publicData.ExpiryDate);
                StaticDataFeilds.fullName = PublicDataUtils.RemoveCommas(Utils.ByteArrayToUTF8String(publicData.FullName));
                StaticDataFeilds.arabicName = PublicDataUtils.RemoveCommas(Utils.ByteArrayToUTF8String(publicData.ArabicFullName));
                try
                {
                    if (Config.getSaudiMode() != null)
                    {
                        if (Config.getSaudiMode().Equals("Enabled"))
                        {
                            // This method does not assign firstName or lastName before this test,
                            // so it sees whatever the shared fields already hold. The split runs
                            // only when both are null.
                            if (StaticDataFeilds.firstName == null && StaticDataFeilds.lastName == null )
                            {
                                try
                                {
                                    string fullname = null;
                                    if (StaticDataFeilds.fullName == null)
                                        fullname = StaticDataFeilds.arabicName.Trim();
                                    else
                                        fullname = StaticDataFeilds.fullName.Trim();
                                    // Unlike the fallback in readChip, only the first and last
                                    // words are kept and middle words are dropped: "A B C" gives
                                    // first "A" and last "C". A single-word name leaves both
                                    // fields null.
                                    if (fullname.Contains(" "))
                                    {
                                        string[] splitNmaes = fullname.Split(' ');
                                        if (splitNmaes.Length > 1)
                                        {
                                            StaticDataFeilds.firstName = splitNmaes[0];
                                            StaticDataFeilds.lastName = splitNmaes[splitNmaes.Length - 1];
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    Log.SaveErrorFile("Error while splitting the full name", e, log_flag);

                                }

                            }

                        }
                    }
                }
                catch (Exception e)
                {
                    Log.SaveErrorFile("Error reading config in saudi mode ", e, log_flag);
                }
                StaticDataFeilds.documentNumber = PublicDataUtils.RemoveCommas(Utils.ByteArrayToUTF8String(publicData.IdNumber));
                StaticDataFeilds.cardNumber = PublicDataUtils.RemoveCommas(Utils.ByteArrayToUTF8String(publicData.CardNumber));
                StaticDataFeilds.arabicNationality = PublicDataUtils.RemoveCommas(Utils.ByteArrayToUTF8String(publicData.ArabicNationality));
                StaticDataFeilds.idCardType = PublicDataUtils.RemoveCommas(Utils.ByteArrayToUTF8String(publicData.IdType));
                // Marital status, occupation, residency type and sponsor type are looked up from
                // the hex string of their bytes, built with an empty separator. The sponsor number
                // is kept as that hex string.
                StaticDataFeilds.martialStatus = PublicDataUtils.GetMaritalStatus(Utils.ByteArrayToHex(publicData.MaritalStatus, ""));
                // The value is passed as code type 3 for the nationality fields.
                // processCountryCode switches to a two-letter match for a two-character value; for
                // lengths other than two or three it keeps type 3 and compares the whole value
                // against ISO_3_Code.
                processCountryCode(PublicDataUtils.RemoveCommas(Utils.ByteArrayToUTF8String(publicData.Nationality)), 3, 1);
                StaticDataFeilds.occupation = PublicDataUtils.GetOccupation(Utils.ByteArrayToHex(publicData.Occupation, ""));
                StaticDataFeilds.cardNumber = PublicDataUtils.RemoveCommas(Utils.ByteArrayToUTF8String(publicData.CardNumber));
                StaticDataFeilds.ResidencyType = PublicDataUtils.GetResidencyType(Utils.ByteArrayToHex(publicData.ResidencyType, ""));
                StaticDataFeilds.SponsorNumber = Utils.ByteArrayToHex(publicData.SponsorNumber, "");
                StaticDataFeilds.SponsorType = PublicDataUtils.GetSponsorType(Utils.ByteArrayToHex(publicData.SponsorType, ""));
                StaticDataFeilds.idType = "NID";
                // The issue country is always set from the fixed code "ARE" here, whatever the
                // card holds, and resolved through the type-3 match in processCountryCode.
                processCountryCode("ARE", 3, 2);
                return true;
            }
            catch (Exception e)
            {
                Log.SaveErrorFile("Error in setting public data phase 1", e, log_flag);
                return false;
            }

        }

        /// <summary>
        /// Phase two reads the extended record and stores it, and its HomeAddress, in
        /// SmartChipStaticVariables before calling setHomeAddress. setHomeAddress reads both from
        /// there, so the two assignments must come first. MiddlewareException handling mirrors
        /// LoadPublicData, with 1032 as the general code.
        /// </summary>
        bool LoadPublicDataEx()
        {
            try
            {
                PublicDataFacade pdf = SmartChipStaticVariables.reader.GetPublicDataFacade();

                SmartChipStaticVariables.publicDataEx = pdf.ReadPublicDataEx(true, false, true, true, false, true, false, true);
                SmartChipStaticVariables.homeAddress = SmartChipStaticVariables.publicDataEx.HomeAddress;
                if (setHomeAddress())
                    return true;

                return false;

            }
            catch (MiddlewareException mex)
            {
                if (mex.Code == ErrorCodes.E_ID_READ_PHOTOGRAPHY)
                {
                    StaticDataFeilds.errorMessage = "Error reading photography";
                    StaticDataFeilds.errorCode = "1030";
                    Log.SaveLogFile("Error reading photography from chip ", log_flag);
                    return false;
                }
                else
                {
                    StaticDataFeilds.errorMessage = "Error reading public data phase 2";
                    StaticDataFeilds.errorCode = "1032";
                    Log.SaveLogFile("Error in reading public data phase 2 ", log_flag);
                    return false;
                }

            }
        }

        /// <summary>
        /// Copies the extended record and home address into StaticDataFeilds with the same kinds of
        /// conversion as phase one. Gender is set again from the raw UTF-8 string, replacing the M
        /// or F value setPublicData stored. Any exception is logged and returns false, which fails
        /// phase two without setting an error code.
        /// </summary>
        bool setHomeAddress()
        {
            try
            {
                // MobilePhoneNumber comes from the separately stored homeAddress, while the other
                // address fields go through publicDataEx.HomeAddress. LoadPublicDataEx assigns the
                // first from the second.
                StaticDataFeilds.mobileNumber = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.homeAddress.MobilePhoneNumber);
                StaticDataFeilds.placeOfBirth = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.PlaceOfBirthEnglish);
                StaticDataFeilds.CompanyNameArabic = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.CompanyNameArabic);
                StaticDataFeilds.FieldofStudyArabic = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.FieldofStudyArabic);
                StaticDataFeilds.FieldofStudyEnglish = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.FieldofStudyEnglish);
                StaticDataFeilds.PassportIssueCountryDescriptionArabic = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.PassportCountryDescriptionArabic);
                StaticDataFeilds.QualificationLevelDescriptionArabic = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.QualificationLevelDescriptionArabic);
                StaticDataFeilds.CompanyNameEnglish = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.CompanyNameEnglish);
                StaticDataFeilds.OccupationField = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.OccupationField);
                StaticDataFeilds.PassportIssueCountry = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.PassportCountry);
                StaticDataFeilds.PassportIssueCountryDescriptionEnglish = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.PassportCountryDescriptionEnglish);
                StaticDataFeilds.PassportExpiryDate = Utils.ByteArrayToStringDate(SmartChipStaticVariables.publicDataEx.PassportExpiryDate);
                StaticDataFeilds.PassportIssueDate = Utils.ByteArrayToStringDate(SmartChipStaticVariables.publicDataEx.PassportIssueDate);
                StaticDataFeilds.PassportNumber = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.PassportNumber);
                StaticDataFeilds.PassportType = Utils.ByteArrayToHex(SmartChipStaticVariables.publicDataEx.PassportType);
                StaticDataFeilds.QualificationLevel = Utils.ByteArrayToHex(SmartChipStaticVariables.publicDataEx.QualificationLevel);
                StaticDataFeilds.QualificationLevelDescriptionEnglish = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.QualificationLevelDescriptionEnglish);
                StaticDataFeilds.ResidencyExpiryDate = Utils.ByteArrayToStringDate(SmartChipStaticVariables.publicDataEx.ResidencyExpiryDate);
                StaticDataFeilds.ResidencyNumber = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.ResidencyNumber);
                StaticDataFeilds.gender = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.Sex);
                StaticDataFeilds.HomeAreaCode = Utils.ByteArrayToHex(SmartChipStaticVariables.publicDataEx.HomeAddress.AreaCode);
                StaticDataFeilds.HomeAddressTypeCode = Utils.ByteArrayToHex(SmartChipStaticVariables.publicDataEx.HomeAddress.AddressTypeCode);
                StaticDataFeilds.HomeAreaDescriptionArabic = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.HomeAddress.AreaDescriptionArabic);
                StaticDataFeilds.HomeAreaDescriptionEnglish = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.HomeAddress.AreaDescriptionEnglish);
                StaticDataFeilds.HomeCityCode = Utils.ByteArrayToHex(SmartChipStaticVariables.publicDataEx.HomeAddress.CityCode);
                StaticDataFeilds.HomeCityDescriptionArabic = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.HomeAddress.CityDescriptionArabic);
                StaticDataFeilds.HomeCityDescriptionEnglish = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.HomeAddress.CityDescriptionEnglish);
                StaticDataFeilds.EmirateCode = Utils.ByteArrayToHex(SmartChipStaticVariables.publicDataEx.HomeAddress.EmirateCode);
                StaticDataFeilds.EmirateDescriptionArabic = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.HomeAddress.EmirateDescriptionArabic);
                StaticDataFeilds.EmirateDescriptionEnglish = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.HomeAddress.EmirateDescriptionEnglish);
                StaticDataFeilds.POBox = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.HomeAddress.POBox);
                StaticDataFeilds.HomeStreetArabic = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.HomeAddress.StreetArabic);
                StaticDataFeilds.HomeStreetEnglish = Utils.ByteArrayToUTF8String(SmartChipStaticVariables.publicDataEx.HomeAddress.StreetEnglish);
                return true;
            }
            catch (Exception e)
            {
                Log.SaveErrorFile("Error in setting public data phase 2", e, log_flag);
                return false;
            }
        }
        /// <summary>
        /// Keeps only ASCII letters, spaces and hyphens, so "Côte d'Ivoire" becomes "Cte dIvoire".
        /// Null or empty input returns a single space, not an empty string.
        /// </summary>
        private string allowAlphabetsOnly(string str)
        {

            if ((str != null) && (str != ""))
            {

                StringBuilder sb = new StringBuilder();
                foreach (var c in str)
                {
                    if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c == ' ') || (c == '-'))
                    {
                        sb.Append(c);
                    }
                }
                return sb.ToString();
            }
            else
                return " ";
        }

        /// <summary>
        /// Lower-cases first because TextInfo.ToTitleCase leaves all-capital words unchanged, so
        /// "UNITED STATES" becomes "United States". Casing follows the current culture. On any
        /// exception, such as a null name, it logs and returns a single space.
        /// </summary>
        private string nameFormating(string name)
        {
            try
            {
                // Change To Lower Case
                string lowerCase = name.ToLower();
                string titleCase = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(lowerCase);
                return titleCase;
            }
            catch (Exception e)
            {
                Log.SaveErrorFile("Error in name formatting", e, log_flag);
                return " ";
            }
        }
        /// <summary>
        /// Resolves a country value and writes the result into the nationality fields (data_type 1)
        /// or the issue-country fields (data_type 2); other data_type values write nothing.
        /// code_type selects the match against the CountryCodes XML resource: 1 by full-name
        /// fragment, 2 by ISO_2_Code, 3 by ISO_3_Code. The input is stored first, so those fields
        /// keep it when no record matches. Any exception clears all six country fields of both
        /// kinds.
        /// </summary>
        private void processCountryCode(string country_code, int code_type,int data_type)
        {
            try
            {
                Log.SaveLogFile("Processing Country code : " + country_code + "code_type : " + code_type, log_flag);
                // A null value leaves every field untouched.
                if (country_code != null)
                {
                    // The trimmed length overrides the caller's code_type: three characters force
                    // 3 and two force 2.
                    if (country_code.Trim().Length == 3)
                    {
                        code_type = 3;

                        // Only the exact trimmed text "KSA" is replaced, by "SAU", before
                        // matching.
                        if (country_code.Trim().Equals("KSA"))
                            country_code = "SAU";
                    }
                    else if (country_code.Trim().Length == 2)
                        code_type = 2;

                    // The value compared below is country_code as passed, apart from the
                    // replacement above, and not its trimmed form.
                    string orig_country_code = country_code;
                    try
                    {
                        // Full-name input is reduced to letters, spaces and hyphens, trimmed,
                        // shortened by its last two characters when longer than two, and
                        // title-cased, so "FRANCE" becomes "Fran". Errors here are only logged,
                        // and the partly processed value carries on.
                        if (code_type == 1)
                        {
                            try
                            {
                                if ((orig_country_code != null) && (orig_country_code != ""))
                                {
                                    orig_country_code = allowAlphabetsOnly(orig_country_code);
                                    orig_country_code = orig_country_code.Trim();
                                    if (orig_country_code.Length > 2)
                                        orig_country_code = orig_country_code.Substring(0, orig_country_code.Length - 2);
                                    orig_country_code = nameFormating(orig_country_code);
                                }
                            }
                            catch (Exception e)
                            {
                                Log.SaveErrorFile("Error in Country name processing ", e, log_flag);
                            }
                            // The processed fragment is stored as the full name now and replaced
                            // below only if a record matches.
                            if (data_type == 1)
                                StaticDataFeilds.nationality_fullname = orig_country_code;
                            else if (data_type == 2)
                                StaticDataFeilds.issueCountry_fullname = orig_country_code;
                        }
                        if (code_type == 2)
                        {
                            if (data_type == 1)
                                StaticDataFeilds.nationality_code2 = orig_country_code;
                            else if (data_type == 2)
                                StaticDataFeilds.issueCountry_code2 = orig_country_code;
                        }
                        if (code_type == 3)
                        {
                            if (data_type == 1)
                            {
                                StaticDataFeilds.nationality = orig_country_code;
                            }
                            else if (data_type == 2)
                            {
                                StaticDataFeilds.issueCountry = orig_country_code;
                            }
                        }
                        Log.SaveLogFile("Fetching xountry xml", true);
                        // The resource is parsed again on every call. Single throws when a record
                        // it reads has none or several of the requested element, and the catch
                        // then clears all country fields.
                        XDocument doc = XDocument.Parse(Properties.Resources.CountryCodes);
                        string value;
                        foreach (XElement level1Element in doc.Descendants("record"))
                        {
                            if (code_type == 1)
                            {
                                // A fragment matches when it appears case-insensitively in
                                // Full_Name and the name is one to three characters longer. "Fran"
                                // (4) accepts names of 5 to 7 characters, so a Full_Name of
                                // "France" (6) would match. The first matching record wins.
                                value = level1Element.Descendants("Full_Name").Single().Value;
                                if (value.ToLower().Contains(orig_country_code.ToLower()))
                                {
                                    Log.SaveLogFile("Xml Country :" + value, true);
                                    if (value.Length > orig_country_code.Length && value.Length < (orig_country_code.Length + 4))
                                    {
                                        if (data_type == 1)
                                        {
                                            StaticDataFeilds.nationality_code2 = level1Element.Descendants("ISO_2_Code").Single().Value;
                                            StaticDataFeilds.nationality = level1Element.Descendants("ISO_3_Code").Single().Value;
                                            StaticDataFeilds.nationality_fullname = level1Element.Descendants("Full_Name").Single().Value;
                                            break;
                                        }

                                        else if (data_type == 2)
                                        {
                                            StaticDataFeilds.issueCountry = level1Element.Descendants("ISO_3_Code").Single().Value;
                                            StaticDataFeilds.issueCountry_code2 = level1Element.Descendants("ISO_2_Code").Single().Value;
                                            StaticDataFeilds.issueCountry_fullname = level1Element.Descendants("Full_Name").Single().Value;
                                            break;
                                        }
                                    }

                                }
                            }
                            else if (code_type == 2)
                            {
                                // The input is written to code2 for every record visited, so it
                                // stays there when no ISO_2_Code matches exactly. A match fills
                                // all three fields from the record.
                                if (data_type == 1)
                                    StaticDataFeilds.nationality_code2 = orig_country_code;
                                else if (data_type == 2)
                                    StaticDataFeilds.issueCountry_code2 = orig_country_code;
                                value = level1Element.Descendants("ISO_2_Code").Single().Value;
                                if (value.Equals(orig_country_code))
                                {
                                    if (data_type == 1)
                                    {
                                        StaticDataFeilds.nationality_code2 = level1Element.Descendants("ISO_2_Code").Single().Value;
                                        StaticDataFeilds.nationality = level1Element.Descendants("ISO_3_Code").Single().Value;
                                        StaticDataFeilds.nationality_fullname = level1Element.Descendants("Full_Name").Single().Value;
                                        break;
                                    }

                                    else if (data_type == 2)
                                    {
                                        StaticDataFeilds.issueCountry = level1Element.Descendants("ISO_3_Code").Single().Value;
                                        StaticDataFeilds.issueCountry_code2 = level1Element.Descendants("ISO_2_Code").Single().Value;
                                        StaticDataFeilds.issueCountry_fullname = level1Element.Descendants("Full_Name").Single().Value;
                                        break;
                                    }
                                }

                            }
                            else if (code_type == 3)
                            {
                                // Exact, case-sensitive match on ISO_3_Code; the first match fills
                                // all three fields for the chosen data type.
                                value = level1Element.Descendants("ISO_3_Code").Single().Value;
                                if (value.Equals(orig_country_code))
                                {
                                    if (data_type == 1)
                                    {
                                        StaticDataFeilds.nationality_code2 = level1Element.Descendants("ISO_2_Code").Single().Value;
                                        StaticDataFeilds.nationality = level1Element.Descendants("ISO_3_Code").Single().Value;
                                        StaticDataFeilds.nationality_fullname = level1Element.Descendants("Full_Name").Single().Value;
                                        break;
                                    }
                                    else if (data_type == 2)
                                    {
                                        StaticDataFeilds.issueCountry = level1Element.Descendants("ISO_3_Code").Single().Value;
                                        StaticDataFeilds.issueCountry_code2 = level1Element.Descendants("ISO_2_Code").Single().Value;
                                        StaticDataFeilds.issueCountry_fullname = level1Element.Descendants("Full_Name").Single().Value;
                                        break;
                                    }
                                }
                            }
                        }
                        return;
                    }
                    catch (Exception e)
                    {
                        Log.SaveErrorFile("Error In processCountryCode function ", e, log_flag);
                        // Clears the fields of both data types, including values an earlier call
                        // stored for the other type, such as the nationality set before the
                        // issue-country call in setPublicData.
                        StaticDataFeilds.nationality_fullname = null;
                        StaticDataFeilds.issueCountry_fullname = null;
                        StaticDataFeilds.issueCountry = null;
                        StaticDataFeilds.issueCountry_code2 = null;
                        StaticDataFeilds.nationality = null;
                        StaticDataFeilds.nationality_code2 = null;

                        return;
                    }

                }
            }
            catch(Exception)
            {
                // Catches exceptions from the steps before the inner try, such as logging or
                // trimming, and clears the same six fields.
                StaticDataFeilds.nationality_fullname = null;
                StaticDataFeilds.issueCountry_fullname = null;
                StaticDataFeilds.issueCountry = null;
                StaticDataFeilds.issueCountry_code2 = null;
                StaticDataFeilds.nationality = null;
                StaticDataFeilds.nationality_code2 = null;
            }
            

        }
    }
}
