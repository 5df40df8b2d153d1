/*
 * Runs a document-scan dialog. When the form loads, and on each Scan click, a thread-pool worker
 * queries the scanner and fills a shared Hashtable plus the face and document images. A 500 ms
 * Windows Forms timer on the UI thread copies that state into the text and picture boxes. The
 * worker never touches controls; it only sets fields and pending-text flags, which the timer tick
 * applies. The tick also saves the document image once per scan and, once the worker reports done,
 * either shows the buttons again or closes the form when auto accept is on. The caller reads the
 * collected table through getData after the form closes; Cancel empties it first.
 */
using System;
using System.IO;
using System.Timers;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;
using System.ComponentModel;
using System.Diagnostics;

namespace Capture
{
    /// <summary>
    /// Form where the requested data is shown/can be updated
    /// </summary>
    public class CaptureScreenData : Form
    {
        /// <summary>
        /// Exact patterns for DateTime.ParseExact in readDate, with the short year tried first:
        /// "5/3/21" matches FORMAT_DATE, while "5/3/2021" fails it and then matches
        /// FORMAT_DATE_LONG. Day and month may have one or two digits.
        /// </summary>
        private const string FORMAT_DATE        = "d/M/yy";
        private const string FORMAT_DATE_LONG   = "d/M/yyyy";
        /// <summary>
        /// Prefix of saved document image file names; storeImage appends the current date, the time
        /// and ".jpg".
        /// </summary>
        private const string DOCUMENT_FILE_NAME = "Document_";

        private const int UID_ID  = 3;

        /// <summary>
        /// Scan results keyed by field name, written by the worker thread and read by the timer
        /// tick and by getData. Values are strings, DateTime values from readDate, or raw image
        /// bytes under "Image" and "DocumentImage". Null or empty reader values are never stored,
        /// so a missing key means no data.
        /// </summary>
        private Hashtable m_scanData = new Hashtable();

        /// <summary>
        /// Gates the debug helper; the trace calls that report failures run whether it is set or
        /// not.
        /// </summary>
        private bool m_debug;
        /// <summary>
        /// When set, displayData closes the form on the first tick that finds the worker done.
        /// </summary>
        private bool m_autoAccept;
        /// <summary>
        /// Target folder for document images; it is null when unset or when
        /// setDocumentImageLocation got a path that does not exist, and null turns storing off.
        /// </summary>
        private string documentStore;

        // dalvitra scanner interface
        private bool deviceReady;
        /// <summary>
        /// Last status code from the scanner's scan call. Only 101 leads to reading fields, and the
        /// codes tested in dataRetrieveWorker each get their own error text. Any other code ends
        /// the run with nothing stored and no message.
        /// </summary>
        private int result;
        /// <summary>
        /// Decoded face and document images, set by the worker and assigned to the picture boxes by
        /// displayData; clearData sets them back to null.
        /// </summary>
        private Image iPhoto;
        private Image iDoc;
        /// <summary>
        /// Set by the first storeImage call so later ticks do not write the same image again; a new
        /// document image and clearData reset it.
        /// </summary>
        private bool iDocStored;

        // status messages
        private string messageText;
        /// <summary>
        /// Pending-text flags. The setters that take an argument only store the text and raise the
        /// flag, so any thread may call them. The parameterless overloads apply the text to
        /// textStatus on the next tick, so when several messages arrive between two ticks only the
        /// last one is shown.
        /// </summary>
        private bool   messageTextAvailable;
        private string errorText;
        private bool   errorTextAvailable;
        /// <summary>
        /// Set true at the end of a worker run and false in ReadCard before the next run is queued;
        /// displayData uses it to restore the buttons and to trigger auto accept.
        /// </summary>
        private bool dataWorkerDone;

        /// <summary>
        /// Polls every 500 ms on the UI thread. It is created outside components, so
        /// ExitApplication stops and disposes it itself.
        /// </summary>
        private System.Windows.Forms.Timer timer;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label labelLastName;
		private System.Windows.Forms.TextBox inputLastName;
		private System.Windows.Forms.TextBox inputInitials;
		private System.Windows.Forms.Label labelInitials;
		private System.Windows.Forms.Label labelNationality;
		private System.Windows.Forms.Label labelGender;
		private System.Windows.Forms.Label labelDateOfBirth;
		private System.Windows.Forms.Label labelDateOfExpiry;
		private System.Windows.Forms.Label labelDocumentIssuer;
		private System.Windows.Forms.TextBox inputDocumentIssuer;
		private System.Windows.Forms.PictureBox inputPhoto;
		private System.Windows.Forms.Label labelDocumentNumber;
		private System.Windows.Forms.TextBox inputDocumentNumber;
		private System.Windows.Forms.Label labelPlaceOfBirth;
		private System.Windows.Forms.TextBox inputPlaceOfBirth;
		private System.Windows.Forms.Label labelDateOfIssue;
		private System.Windows.Forms.TextBox textStatus;
		private System.Windows.Forms.TextBox inputNationality;
		private System.Windows.Forms.TextBox inputDateOfBirth;
		private System.Windows.Forms.TextBox inputDateOfIssue;
		private System.Windows.Forms.TextBox inputDateOfExpiry;
		private System.Windows.Forms.TextBox inputGender;
		private System.Windows.Forms.PictureBox pictureExclamation;
		private System.Windows.Forms.Button buttonScan;
		private System.Windows.Forms.PictureBox inputDoc;
		private System.Windows.Forms.Label labelMiddleName;
		private System.Windows.Forms.TextBox inputMiddleName;
		private System.Windows.Forms.Label labelDocumentType;
		private System.Windows.Forms.TextBox inputDocumentType;
		private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.TextBox inputDateOfIssuePassport;
        private System.Windows.Forms.TextBox inputDateOfExpiryPassport;
		private System.Windows.Forms.Label labelMobilePhone;
		private System.Windows.Forms.TextBox inputCountry;
		private System.Windows.Forms.TextBox inputMobilePhone;
        private System.Windows.Forms.TextBox inputAge;
		private System.Windows.Forms.Label labelAge;
		private System.Windows.Forms.Label labelCompany;
		private System.Windows.Forms.TextBox inputCompany;
		private System.Windows.Forms.TextBox inputFullName;
		private System.Windows.Forms.Label labelFullName;
		private System.Windows.Forms.Label labelCardNumber;
		private System.Windows.Forms.TextBox inputCardNumber;
        private Label labelCountry;

        #region PUBLIC METHODS

        /// <summary>
        /// Starts the polling timer right away; the empty SetMessageText call makes the first tick
        /// blank the status box.
        /// </summary>
        public CaptureScreenData()
        {
			InitializeComponent();
            SetMessageText("");
            m_scanData.Clear();
            timer = new System.Windows.Forms.Timer();
            timer.Interval = 500;
            timer.Enabled = true;
            timer.Tick += new EventHandler(displayData);
            timer.Start();
        }

        /// <summary>
        /// Keeps the form above other windows; ReadCard also sets TopMost on every scan.
        /// </summary>
        public void MakeOnTop()
        {
            TopMost = true;
        }

        /// <summary>
        /// Turns on debug tracing; this call itself is traced even while debug is off.
        /// </summary>
        public void setDebugOn() 
        {
            Trace.WriteLine("setDebugOn()");
            m_debug = true;
        }

        /// <summary>
        /// Makes displayData close the form on the first tick after the worker reports done.
        /// </summary>
        public void setAutoAcceptOn()
        {
            debug("setAutoAcceptOn()");
            m_autoAccept = true;
        }

        #endregion

        #region GUI EVENT HANDLERS
            
		/// <summary>
		/// Clears leftovers before the first scan, which starts as soon as the form loads.
		/// </summary>
		private void MainForm_Load( object sender, EventArgs e )
		{
            clearData();
			ReadCard();
		}

		/// <summary>
		/// Starts a new scan without clearing earlier data, so fields the new document lacks keep
		/// their old values. The "Scan" text is queued after the worker has started, so the
		/// worker's own messages may replace it before the next tick.
		/// </summary>
		private void buttonScan_Click(object sender, System.EventArgs e)
		{
			ReadCard();
            SetMessageText("Scan");
		}

		/// <summary>
		/// displayData only rewrites the text boxes while the table has entries, so clearing the
		/// table leaves their current text in place.
		/// </summary>
		private void buttonClear_Click(object sender, System.EventArgs e)
		{
            SetMessageText("Clear");
            clearData();
		}
        
        #endregion

        /// <summary>
        /// Resets read data, images and statuses
        /// </summary>
        private void clearData()
        {
            m_scanData.Clear();
            iPhoto = null;
            iDoc = null;
            iDocStored = false;
            messageText = null;
            messageTextAvailable = false;
            errorText = null;
            errorTextAvailable = false;
            // Hides the icon that the parameterless SetErrorText shows.
            pictureExclamation.Visible = false;
        }

        /// <summary>
        /// Will display currently read card data
        /// </summary>
        /// <param name="sender">Timer</param>
        /// <param name="e"></param>
        /// <remarks>Form will disable itself if auto accept switch is on.<br />
        /// This is checked only once the data is received (it's done via Timer)</remarks>
        private void displayData( Object sender, EventArgs e )
        {
            // Runs on the UI thread every tick. The boxes are rewritten from the table only when
            // it has entries, and a missing key gives an empty box.
            if (m_scanData.Count > 0) {
                debug("displayData(): nr=" + m_scanData.Count);
                // card data
                inputFullName.Text = (m_scanData.Contains("FullName")) ? (string)m_scanData["FullName"] : "";
		        inputLastName.Text = (m_scanData.Contains("Surname")) ? (string)m_scanData["Surname"] : "";
		        inputInitials.Text = (m_scanData.Contains("GivenName")) ? (string)m_scanData["GivenName"] : "";
		        inputMiddleName.Text = (m_scanData.Contains("MiddleName")) ? (string)m_scanData["MiddleName"] : "";
		        inputNationality.Text = (m_scanData.Contains("NationalityCode")) ? (string)m_scanData["NationalityCode"] : "";
		        inputGender.Text = (m_scanData.Contains("Sex")) ? (string)m_scanData["Sex"] : "";
		        // Date keys hold DateTime values stored by readDate, so these casts hold; they are
		        // shown in the current culture's long date format.
		        inputDateOfBirth.Text = 
                    (m_scanData.Contains("DateOfBirth")) ? ((DateTime)m_scanData["DateOfBirth"]).ToLongDateString() : "";
		        inputDateOfIssue.Text = 
                    (m_scanData.Contains("DateOfIssue")) ? ((DateTime)m_scanData["DateOfIssue"]).ToLongDateString() : "";
		        inputDateOfExpiry.Text = 
                    (m_scanData.Contains("DateOfExpiry")) ? ((DateTime)m_scanData["DateOfExpiry"]).ToLongDateString() : "";
		        inputPlaceOfBirth.Text = (m_scanData.Contains("PlaceOfBirth")) ? (string)m_scanData["PlaceOfBirth"] : "";
		        inputDocumentIssuer.Text = (m_scanData.Contains("DocumentIssuer")) ? (string)m_scanData["DocumentIssuer"] : "";
		        inputDocumentNumber.Text = (m_scanData.Contains("DocumentNumber")) ? (string)m_scanData["DocumentNumber"] : "";
                inputCardNumber.Text = (m_scanData.Contains("CardNumber")) ? (string)m_scanData["CardNumber"] : "";
		        inputDocumentType.Text = (m_scanData.Contains("DocumentType")) ? (string)m_scanData["DocumentType"] : "";
		        inputDateOfIssuePassport.Text = (m_scanData.Contains("PassportIssueDate")) ? ((DateTime)m_scanData["PassportIssueDate"]).ToLongDateString() : "";
		        inputDateOfExpiryPassport.Text = (m_scanData.Contains("PassportExpiryDate")) ? ((DateTime)m_scanData["PassportExpiryDate"]).ToLongDateString() : "";
		        inputCountry.Text = (m_scanData.Contains("Country")) ? (string)m_scanData["Country"] : "";
		        inputCompany.Text = (m_scanData.Contains("Company")) ? (string)m_scanData["Company"] : "";
		        inputMobilePhone.Text = (m_scanData.Contains("MobilePhone")) ? (string)m_scanData["MobilePhone"] : "";
		        inputAge.Text = (m_scanData.Contains("Age")) ? (string)m_scanData["Age"] : "";
                // images
                inputPhoto.Image = iPhoto;
                inputDoc.Image = iDoc;
            }
            // Called on every tick while a document image exists; the iDocStored check in
            // storeImage limits the save to once.
            if (iDoc != null) {
                storeImage(iDoc);
            }
            // statuses
            SetMessageText();
            // Errors are applied after messages, so an error queued in the same interval ends up
            // in the status box.
            SetErrorText();
            Refresh();
            // enable buttons
            if (dataWorkerDone) {
                // Closing through auto accept leaves m_scanData intact for getData, unlike Cancel.
                if (m_autoAccept) {
                    Close();
                }
                // re-enable buttons
                buttonOk.Visible = true;
                buttonScan.Visible = true;
                buttonClear.Visible = true;
            }
        }

        #region CARD READER
        
        /// <summary>
        /// Runs on a thread-pool thread queued by ReadCard and must not touch controls. Every
        /// status goes through the storing SetMessageText and SetErrorText overloads, and the data
        /// goes into m_scanData, iPhoto and iDoc for displayData to pick up.
        /// </summary>
        private void dataRetrieveWorker( Object o )
        {
            debug("dataRetrieveWorker()");
            try
            {
                DalvitraScannerInterface.DalvitraDataReader r = new DalvitraScannerInterface.DalvitraScanner();
                // check if device is ready and scan if it is
                deviceReady = r.DeviceReady();
                if(!deviceReady)
                {
                    SetErrorText("Device not ready");
                }
                else
                {
                    SetMessageText("Start scanning ...");
                    result = 0;
                    // Blocking call. The codes tested below end the run early with an error text,
                    // and only 101 leads to reading the fields.
                    result = r.scan();

                    // scanner error?
                    if (result == 401)
                    {
                        SetErrorText(result + ": Rotate The card");
                        return;    
                    }
                    else if (result == 104)
                    {
                        SetErrorText(result + ": Device not ready");
                        return;
                    }
                    else if (result == 103)
                    {
                        SetErrorText(result + ": Error In Scanning Document");
                        return;
                    }
                    else if (result == 303)
                    {
                        SetErrorText(result + ": Scanner Timed Out");
                        return;
                    }
                    else if(result == 301) // other problem
                    {
                        SetErrorText(result + ": Error In Process. Error = " + r.getError());
                        return;
                    }
                    else if (result == 101)
                    {
                        // fill data
                        int sequenceNr = 0;
                        // Each call passes the running sequence number for the status line, so
                        // Surname shows "00/11 : Surname", GivenName shows "01/11 : GivenName",
                        // and so on.
                        readString(m_scanData, "Surname", 		r.getLastName(), 		sequenceNr++);
				        readString(m_scanData, "GivenName", 	r.getFirstName(), 		sequenceNr++);
				        readString(m_scanData, "MiddleName", 	r.getMiddleName(), 		sequenceNr++);
				        readString(m_scanData, "NationalityCode",r.getNationality(),	sequenceNr++);
				        readString(m_scanData, "Sex", 			r.getGender(), 			sequenceNr++);
				        // The face image bytes are stored under "Image" and decoded into iPhoto;
				        // null bytes give a null image.
				        iPhoto = byteArrayToImage(
                            readBytes(m_scanData, "Image", 	        r.getFaceImage(), 		sequenceNr++));
				        readDate(m_scanData, "DateOfBirth", 	r.getDateOfBirth(), 	sequenceNr++);
				        readString(m_scanData, "PlaceOfBirth", 	r.getPlaceOfBirth(),	sequenceNr++);
				        readString(m_scanData, "DocumentIssuer",r.getIssuingPlace(),	sequenceNr++);
                        readString(m_scanData, "DocumentPersonalNumber", r.getPersonalNumber(), sequenceNr++);

                        // The type code decides which reader fields map to which keys. It is also
                        // stored as text, so 3 becomes "3".
                        int docType = r.getIDType();

				        readString(m_scanData, "DocumentType",  ""+docType,				sequenceNr++);
                        // In this branch the optional data fields carry the company, passport
                        // dates, country, card number and document number, and the reader's
                        // document number goes under "DocumentID" instead.
                        if (docType == 3) // FEID
                        {
                            readDate(m_scanData, "DateOfIssue", r.getIssueDate(),       sequenceNr++);
                            readDate(m_scanData, "DateOfExpiry", r.getExpiryDate(),     sequenceNr++);
                            readString(m_scanData, "Company", r.getOptionalData2(),     sequenceNr++);
                            readDate(m_scanData, "PassportExpiryDate", r.getOptionalData5(), sequenceNr++);
                            readString(m_scanData, "Country", r.getOptionalData6(), sequenceNr++);
                            readDate(m_scanData, "PassportIssueDate", r.getOptionalData7(),   sequenceNr++);
                            readString(m_scanData, "CardNumber", r.getOptionalData8(),  sequenceNr++);
                            // An empty string here leaves the key unset, just as null would.
                            readString(m_scanData, "DocumentNumber", r.getOptionalData9() ?? "", sequenceNr++);
                            readString(m_scanData, "DocumentID", r.getDocumentNumber(), sequenceNr++);
                        }
                        else // passport
                        {
                            // Here the issue and expiry dates go under the passport keys, so the
                            // DateOfIssue and DateOfExpiry boxes stay empty for this type.
                            readDate(m_scanData, "PassportIssueDate", r.getIssueDate(), 		sequenceNr++);
                            readDate(m_scanData, "PassportExpiryDate", r.getExpiryDate(), 		sequenceNr++);
                            readString(m_scanData, "DocumentNumber", r.getDocumentNumber(),  	sequenceNr++);
                            // passport is standard and should contain 1 of these 3 countries
                            string country = r.getCountryFullName(); 
                            // Falls back from the full country name to the three-character code
                            // and then to the two-character code, taking the first one that is
                            // non-empty.
                            if (country == null || country.Length == 0) {
                                country = r.getCountryCharCode3();
                            }
                            if (country == null || country.Length == 0) {
                                country = r.getCountryCharCode2();
                            }
                            readString(m_scanData, "Country", country, sequenceNr++);
                        }
                        // Read for both document types.
                        readString(m_scanData, "MobilePhone", r.getOptionalData1(),        sequenceNr++);
                        readString(m_scanData, "Age", r.getOptionalData3(),                sequenceNr++);
                        // Built from what was stored, not from the raw reader values. For surname
                        // X, given name Y and no middle name it gives "X,  Y" with two spaces.
                        // Because the string always contains ", ", the FullName key is always set
                        // on a successful read.
                        string fullName = ((m_scanData.Contains("Surname")) ? (string)m_scanData["Surname"] : "") +
                            ", " +
                            ((m_scanData.Contains("MiddleName")) ? (string)m_scanData["MiddleName"] : "") +
                            " " +
                            ((m_scanData.Contains("GivenName")) ? (string)m_scanData["GivenName"] : "");
                        readString(m_scanData, "FullName", fullName, sequenceNr++);  
                        // note: first wait for values..., then readout image!!!
                        iDoc = byteArrayToImage(
                            readBytes(m_scanData, "DocumentImage", 	r.getFullImage(), 		sequenceNr++));
                        iDocStored = false;
                        SetMessageText("Done");
                    }
                }

                // free object
                r = null;
            }
            catch (Exception e) 
            {
                // Logged even with debug off and shown in the status box; an exception left to
                // escape this thread-pool thread would end the process.
                Trace.WriteLine("new DalvitraScanner(): Failed; Error = " + e);
                SetErrorText(e.Message);
            }
            finally
            {
                // Set after every run, the early returns and a failure included.
                dataWorkerDone = true;
            }
        }

        /// <summary>
        /// Starts card reader
        /// </summary>
        /// <remarks>Card reader is IO blockable therefore we need to 
        /// delegate the call to a job scheduling thread</remarks>
        private void ReadCard()
        {
            debug("ReadCard()");
            // Forces the form visible and on top before the worker starts.
            TopMost = true;
            Show();
            // disable buttons 
            buttonOk.Visible = false;
            buttonScan.Visible = false;
            buttonClear.Visible = false;
            // call it once and then keep checking for timer
            dataWorkerDone = false;
            // No state object is passed; the worker reads and writes the form's fields directly.
            ThreadPool.QueueUserWorkItem(new WaitCallback(dataRetrieveWorker));
		}

        #endregion
        
        #region COMPUTATION METHODS

        /// <summary>
        /// Sets status field with error text
        /// </summary>
        /// <param name="text">error text</param>
        private void SetErrorText( String text ) 
        {
            // Only stores the text and raises the flag, so the worker thread can call it.
            debug("Error = " + text); 
            errorText = text;
            errorTextAvailable = true;
        }

        /// <summary>
        /// Applied by displayData on the UI thread. It shows the stored error in red with a fixed
        /// prefix and reveals the exclamation icon, which stays visible until clearData.
        /// </summary>
        private void SetErrorText() 
        {
            if (errorTextAvailable) {
                errorTextAvailable = false;
			    textStatus.BackColor = Color.LightGray;
			    textStatus.ForeColor = Color.Red;
                textStatus.Text = "Reading Canceled:  " + errorText;
                pictureExclamation.Visible = true; 
            }
        }

        private void SetMessageText( String text ) 
        {
            messageTextAvailable = true;    
            messageText = text;
        }

        /// <summary>
        /// Applies the queued message in black; only displayData calls it, on the UI thread.
        /// </summary>
        private void SetMessageText() 
        {
            if (messageTextAvailable) {
                messageTextAvailable = false;
                textStatus.BackColor = Color.LightGray;
                textStatus.ForeColor = Color.Black;
                textStatus.Text = messageText;
            }
        }

        /// <summary>
        /// Returns null for null input. The MemoryStream is left open because an Image built by
        /// Image.FromStream needs its stream for the image's whole lifetime. Bytes that are not a
        /// valid image make FromStream throw.
        /// </summary>
        public Image byteArrayToImage( byte[] byteArrayIn )
        {
            if (byteArrayIn == null)
            {
                return null;
            }
            
            MemoryStream ms = new MemoryStream(byteArrayIn);
            Image returnImage = Image.FromStream(ms);
            return returnImage;
        }

        /// <summary>
        /// Stores data in in/out Hashtable
        /// </summary>
        /// <param name="scanData"></param>
        /// <param name="keyName"></param>
        /// <param name="fieldData"></param>
        /// <remarks>Logic is used to prevent null assignment to hashelement</remarks>
        private string readString( Hashtable scanData, string keyName, string fieldData, int seq )
        {
            // "D2" pads the sequence number to two digits, so 3 gives "03/11 : NationalityCode";
            // the "/11" part is fixed text.
            SetMessageText(seq.ToString("D2")+"/11 : "+keyName);
            debug(keyName + " = " + fieldData);
            // Null or empty values are skipped, so an earlier value for the key stays. Otherwise
            // the old entry is removed first, because Hashtable.Add throws on a duplicate key. The
            // input is returned as given either way.
            if (fieldData != null && fieldData.Length > 0) {
                if (scanData.ContainsKey(keyName)) { scanData.Remove(keyName); }
                scanData.Add(keyName, fieldData);    
            }    
            return fieldData;
        }

        /// <summary>
        /// Parses reader dates with the invariant culture, stores the DateTime under keyName and
        /// returns it. On empty input, or when neither pattern matches, it stores nothing and
        /// returns DateTime.MinValue, keeping any earlier value for the key. The callers here
        /// ignore the return value.
        /// </summary>
        private DateTime readDate( Hashtable scanData, string keyName, string dateStr, int seq )
        {
            SetMessageText(seq.ToString("D2")+"/11 : "+keyName);
            // processing
            // d/m/yy or d/m/yyyy -> transform to d/m/yyyy
            if (dateStr != null && dateStr.Length > 0) {
                DateTime parsed; 
                CultureInfo prov = CultureInfo.InvariantCulture;
                // try to parse as short year
                try
                {
                    // A four-digit year fails this pattern and falls through to FORMAT_DATE_LONG.
                    // A two-digit year is placed in a century by the invariant calendar's
                    // two-digit-year rule.
                    parsed = DateTime.ParseExact(dateStr, FORMAT_DATE, prov);
                    if (scanData.ContainsKey(keyName)) { scanData.Remove(keyName); }
                    scanData.Add(keyName, parsed);    
                    debug(keyName + " = " + dateStr + "   ==>" + (parsed.ToLongDateString()));
                    return parsed;
                }
                catch(Exception)
                {
                    // try to parse as long year
                    try
                    {
                        parsed = DateTime.ParseExact(dateStr, FORMAT_DATE_LONG, prov);
                        if (scanData.ContainsKey(keyName)) { scanData.Remove(keyName); }
                        scanData.Add(keyName, parsed);    
                        debug(keyName + " = " + dateStr + "   ==>" + (parsed.ToLongDateString()));
                        return parsed;
                    }
                    catch(Exception e)
                    {
                        // failed to read - do nothing
                        Trace.WriteLine(keyName + " = " + dateStr + "   failed converting; Error =" + e);
                    }
                }
            }
            else	// Default to 01/01/0001
            {
                debug(keyName + " not found");
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Reads image from byte array
        /// </summary>
        /// <param name="scanData">Hashtable with image</param>
        /// <param name="keyName">Name to use to store image into scanData</param>
        /// <param name="imgBytes"></param>
        /// <param name="seq">Sequence nr is used for status display in label input</param>
        /// <returns>byte[] image as read</returns>
        private byte[] readBytes( Hashtable scanData, string keyName, byte[] imgBytes, int seq )
        {
            // Stores the raw bytes only when they are non-empty, replacing any earlier entry, and
            // returns the input unchanged for the caller to decode.
            SetMessageText(seq.ToString("D2") + "/11 : " + keyName);
            if (imgBytes != null && imgBytes.Length > 0) {
                if (scanData.ContainsKey(keyName)) { scanData.Remove(keyName); }
                scanData.Add(keyName, imgBytes);                     
            }
            debug(keyName + " = " + ((imgBytes != null) ? imgBytes.Length : 0));
            return imgBytes;
        }

        #endregion

        #region EXIT ROUTINES

        /// <summary>
        /// Keeps m_scanData so the caller can read it through getData after the form closes.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            SetMessageText("Ok");
			ExitApplication();
        }

        /// <summary>
        /// Clears the table first, so getData returns an empty table after Cancel.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            m_scanData.Clear();
			ExitApplication();
        }

        /// <summary>
        /// The timer is stopped and disposed before the form, so no tick runs against disposed
        /// controls.
        /// </summary>
        private void ExitApplication()
        {
            timer.Stop();
            timer.Dispose();
            Dispose();
            Close();
        }
        #endregion

        /// <summary>
        /// Gets most recent data
        /// </summary>
        /// <returns>Hashtable with data from card</returns>
        public Hashtable getData()
        {
            // Returns the live table, not a copy, so a later scan or Clear on this form changes
            // what the caller holds.
            return m_scanData;
        }

        /// <summary>
        /// Stores image in a file
        /// </summary>
        /// <param name="iDoc"></param>
        /// <remarks>documentStore might not exist -> it will fail</remarks>
        private void storeImage( Image iDoc )
        {
            debug("storeImage");
            // Saves only when a folder is set and this scan's image is not yet saved. A failed
            // save is traced and not retried, since iDocStored is set either way.
            if (documentStore != null && !iDocStored) {
                DateTime now = DateTime.Now;
                // The name is folder + prefix + current short date with "-" and "/" removed + "_" +
                // long time with ":" removed + ".jpg"; both the date and time formats follow the
                // current culture.
                String fileName = documentStore + Path.DirectorySeparatorChar + DOCUMENT_FILE_NAME +
                    now.ToShortDateString().Replace("-","").Replace("/","") + "_" + now.ToLongTimeString().Replace(":","") + ".jpg";
                try {
                    iDoc.Save(fileName);
                }
                catch (Exception e) {
                    Trace.WriteLine("storeImage(): Failed; FileName:"+fileName+"  Error = " + e);
                }
            }
            iDocStored = true;
        }

        /// <summary>
        /// Sets localized terms
        /// </summary>
        /// <param name="text">Hashtable with text to be displayed/used</param>
        public void setLanguage( Hashtable text )
        {
            // Null leaves all texts as they are, and each label or button changes only when its
            // key is present. Some label keys differ from the data keys, such as "LastName" for
            // the Surname box and "Initials" for the GivenName box.
            if (text != null) {
                if (text.ContainsKey("FullName"))       {labelFullName.Text = (string)text["FullName"];}
                if (text.ContainsKey("LastName"))       {labelLastName.Text = (string)text["LastName"];}
                if (text.ContainsKey("Initials"))       {labelInitials.Text = (string)text["Initials"];} 
                if (text.ContainsKey("MiddleName"))     {labelMiddleName.Text = (string)text["MiddleName"];}                  
                if (text.ContainsKey("Nationality"))    {labelNationality.Text = (string)text["Nationality"];}                  
                if (text.ContainsKey("Gender"))         {labelGender.Text = (string)text["Gender"];}         
                if (text.ContainsKey("DateOfBirth"))    {labelDateOfBirth.Text = (string)text["DateOfBirth"];}
                if (text.ContainsKey("DateOfIssue"))    {labelDateOfIssue.Text = (string)text["DateOfIssue"];}
                if (text.ContainsKey("DateOfExpiry"))   {labelDateOfExpiry.Text = (string)text["DateOfExpiry"];}
                if (text.ContainsKey("PlaceOfBirth"))   {labelPlaceOfBirth.Text = (string)text["PlaceOfBirth"];}                  
                if (text.ContainsKey("DocumentIssuer")) {labelDocumentIssuer.Text = (string)text["DocumentIssuer"];}                  
                if (text.ContainsKey("DocumentNumber")) {labelDocumentNumber.Text = (string)text["DocumentNumber"];}                  
                if (text.ContainsKey("CardNumber"))     {labelCardNumber.Text = (string)text["CardNumber"];}
                if (text.ContainsKey("DocumentType"))   {labelDocumentType.Text = (string)text["DocumentType"];}
                if (text.ContainsKey("Country"))        {labelCountry.Text = (string)text["Country"];}
                if (text.ContainsKey("Company"))        {labelCompany.Text = (string)text["Company"];}
                if (text.ContainsKey("MobilePhone"))    {labelMobilePhone.Text = (string)text["MobilePhone"];}
                if (text.ContainsKey("Age"))            {labelAge.Text = (string)text["Age"];}
                if (text.ContainsKey("ButtonOk"))       {buttonOk.Text = (string)text["ButtonOk"];}
                if (text.ContainsKey("ButtonCancel"))   {buttonCancel.Text = (string)text["ButtonCancel"];}   
                if (text.ContainsKey("ButtonClear"))    {buttonClear.Text = (string)text["ButtonClear"];}
                if (text.ContainsKey("ButtonScan"))     {buttonScan.Text = (string)text["ButtonScan"];}
                Refresh();
            }
        }

        /// <summary>
        /// Sets Location where to store Document image
        /// </summary>
        /// <param name="location"></param>
        /// <remarks>We need to check existance of location.
        /// We could also check for permissions/FS accessibility</remarks>
        public void setDocumentImageLocation( string location )
        {
            // Directory.Exists returns false for null, empty or non-existent paths, which leaves
            // storing off. The folder is checked only here, when this method is called.
            documentStore = null;
            if (Directory.Exists(location)) {
                documentStore = location;
            }
        }

        private void debug( string debugStr )
        {
            // Writes to Trace only after setDebugOn.
            if (m_debug) {
                Trace.WriteLine(debugStr);
            }
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components is disposed only when disposing is true; the polling timer is not part of
            // it.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CaptureScreenData));
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.labelLastName = new System.Windows.Forms.Label();
			this.inputLastName = new System.Windows.Forms.TextBox();
			this.inputInitials = new System.Windows.Forms.TextBox();
			this.labelInitials = new System.Windows.Forms.Label();
			this.labelNationality = new System.Windows.Forms.Label();
			this.labelGender = new System.Windows.Forms.Label();
			this.labelDateOfBirth = new System.Windows.Forms.Label();
			this.labelDateOfExpiry = new System.Windows.Forms.Label();
			this.labelDocumentIssuer = new System.Windows.Forms.Label();
			this.inputDocumentIssuer = new System.Windows.Forms.TextBox();
			this.inputPhoto = new System.Windows.Forms.PictureBox();
			this.labelDocumentNumber = new System.Windows.Forms.Label();
			this.inputDocumentNumber = new System.Windows.Forms.TextBox();
			this.labelPlaceOfBirth = new System.Windows.Forms.Label();
			this.inputPlaceOfBirth = new System.Windows.Forms.TextBox();
			this.labelDateOfIssue = new System.Windows.Forms.Label();
			this.textStatus = new System.Windows.Forms.TextBox();
			this.inputNationality = new System.Windows.Forms.TextBox();
			this.inputDateOfBirth = new System.Windows.Forms.TextBox();
			this.inputDateOfIssue = new System.Windows.Forms.TextBox();
			this.inputDateOfExpiry = new System.Windows.Forms.TextBox();
			this.inputGender = new System.Windows.Forms.TextBox();
			this.pictureExclamation = new System.Windows.Forms.PictureBox();
			this.buttonScan = new System.Windows.Forms.Button();
			this.inputDoc = new System.Windows.Forms.PictureBox();
			this.labelMiddleName = new System.Windows.Forms.Label();
			this.inputMiddleName = new System.Windows.Forms.TextBox();
			this.labelDocumentType = new System.Windows.Forms.Label();
			this.inputDocumentType = new System.Windows.Forms.TextBox();
			this.buttonClear = new System.Windows.Forms.Button();
            this.inputDateOfIssuePassport = new System.Windows.Forms.TextBox();
            this.inputDateOfExpiryPassport = new System.Windows.Forms.TextBox();
			this.labelMobilePhone = new System.Windows.Forms.Label();
			this.inputCountry = new System.Windows.Forms.TextBox();
			this.inputMobilePhone = new System.Windows.Forms.TextBox();
			this.inputAge = new System.Windows.Forms.TextBox();
			this.labelAge = new System.Windows.Forms.Label();
			this.labelCompany = new System.Windows.Forms.Label();
			this.inputCompany = new System.Windows.Forms.TextBox();
			this.inputFullName = new System.Windows.Forms.TextBox();
			this.labelFullName = new System.Windows.Forms.Label();
			this.labelCardNumber = new System.Windows.Forms.Label();
			this.inputCardNumber = new System.Windows.Forms.TextBox();
            this.labelCountry = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.inputPhoto)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureExclamation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.inputDoc)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(724, 568);
            this.buttonOk.Margin = new System.Windows.Forms.Padding(4);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(120, 28);
            this.buttonOk.TabIndex = 23;
            this.buttonOk.Text = "&Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(580, 568);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(120, 28);
            this.buttonCancel.TabIndex = 22;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelLastName
            // 
            this.labelLastName.AutoSize = true;
            this.labelLastName.Location = new System.Drawing.Point(30, 57);
            this.labelLastName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLastName.Name = "labelLastName";
            this.labelLastName.Size = new System.Drawing.Size(65, 17);
            this.labelLastName.TabIndex = 25;
            this.labelLastName.Text = "Surname";
            // 
            // inputLastName
            // 
            this.inputLastName.Location = new System.Drawing.Point(215, 52);
            this.inputLastName.Margin = new System.Windows.Forms.Padding(4);
            this.inputLastName.Name = "inputLastName";
            this.inputLastName.Size = new System.Drawing.Size(280, 22);
            this.inputLastName.TabIndex = 1;
            // 
            // inputInitials
            // 
            this.inputInitials.Location = new System.Drawing.Point(215, 87);
            this.inputInitials.Margin = new System.Windows.Forms.Padding(4);
            this.inputInitials.Name = "inputInitials";
            this.inputInitials.Size = new System.Drawing.Size(280, 22);
            this.inputInitials.TabIndex = 2;
            // 
            // labelInitials
            // 
            this.labelInitials.AutoSize = true;
            this.labelInitials.Location = new System.Drawing.Point(29, 91);
            this.labelInitials.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelInitials.Name = "labelInitials";
            this.labelInitials.Size = new System.Drawing.Size(135, 17);
            this.labelInitials.TabIndex = 26;
            this.labelInitials.Text = "Given name / Initials";
            // 
            // labelNationality
            // 
            this.labelNationality.AutoSize = true;
            this.labelNationality.Location = new System.Drawing.Point(29, 155);
            this.labelNationality.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelNationality.Name = "labelNationality";
            this.labelNationality.Size = new System.Drawing.Size(109, 17);
            this.labelNationality.TabIndex = 28;
            this.labelNationality.Text = "Nationality code";
            // 
            // labelGender
            // 
            this.labelGender.AutoSize = true;
            this.labelGender.Location = new System.Drawing.Point(29, 188);
            this.labelGender.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelGender.Name = "labelGender";
            this.labelGender.Size = new System.Drawing.Size(56, 17);
            this.labelGender.TabIndex = 29;
            this.labelGender.Text = "Gender";
            // 
            // labelDateOfBirth
            // 
            this.labelDateOfBirth.AutoSize = true;
            this.labelDateOfBirth.Location = new System.Drawing.Point(29, 220);
            this.labelDateOfBirth.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelDateOfBirth.Name = "labelDateOfBirth";
            this.labelDateOfBirth.Size = new System.Drawing.Size(81, 17);
            this.labelDateOfBirth.TabIndex = 30;
            this.labelDateOfBirth.Text = "Day of birth";
            // 
            // labelDateOfExpiry
            // 
            this.labelDateOfExpiry.AutoSize = true;
            this.labelDateOfExpiry.Location = new System.Drawing.Point(29, 284);
            this.labelDateOfExpiry.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelDateOfExpiry.Name = "labelDateOfExpiry";
            this.labelDateOfExpiry.Size = new System.Drawing.Size(78, 17);
            this.labelDateOfExpiry.TabIndex = 32;
            this.labelDateOfExpiry.Text = "Expiry date";
            // 
            // labelDocumentIssuer
            // 
            this.labelDocumentIssuer.AutoSize = true;
            this.labelDocumentIssuer.Location = new System.Drawing.Point(29, 348);
            this.labelDocumentIssuer.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelDocumentIssuer.Name = "labelDocumentIssuer";
            this.labelDocumentIssuer.Size = new System.Drawing.Size(114, 17);
            this.labelDocumentIssuer.TabIndex = 34;
            this.labelDocumentIssuer.Text = "Document issuer";
            // 
            // inputDocumentIssuer
            // 
            this.inputDocumentIssuer.Location = new System.Drawing.Point(215, 344);
            this.inputDocumentIssuer.Margin = new System.Windows.Forms.Padding(4);
            this.inputDocumentIssuer.Name = "inputDocumentIssuer";
            this.inputDocumentIssuer.Size = new System.Drawing.Size(280, 22);
            this.inputDocumentIssuer.TabIndex = 13;
            // 
            // inputPhoto
            // 
            this.inputPhoto.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.inputPhoto.Location = new System.Drawing.Point(581, 26);
            this.inputPhoto.Margin = new System.Windows.Forms.Padding(4);
            this.inputPhoto.Name = "inputPhoto";
            this.inputPhoto.Size = new System.Drawing.Size(152, 187);
            this.inputPhoto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.inputPhoto.TabIndex = 22;
            this.inputPhoto.TabStop = false;
            // 
            // labelDocumentNumber
            // 
            this.labelDocumentNumber.AutoSize = true;
            this.labelDocumentNumber.Location = new System.Drawing.Point(29, 380);
            this.labelDocumentNumber.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelDocumentNumber.Name = "labelDocumentNumber";
            this.labelDocumentNumber.Size = new System.Drawing.Size(124, 17);
            this.labelDocumentNumber.TabIndex = 35;
            this.labelDocumentNumber.Text = "Document number";
            // 
            // inputDocumentNumber
            // 
            this.inputDocumentNumber.Location = new System.Drawing.Point(215, 376);
            this.inputDocumentNumber.Margin = new System.Windows.Forms.Padding(4);
            this.inputDocumentNumber.Name = "inputDocumentNumber";
            this.inputDocumentNumber.Size = new System.Drawing.Size(280, 22);
            this.inputDocumentNumber.TabIndex = 14;
            // 
            // labelPlaceOfBirth
            // 
            this.labelPlaceOfBirth.AutoSize = true;
            this.labelPlaceOfBirth.Location = new System.Drawing.Point(29, 317);
            this.labelPlaceOfBirth.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelPlaceOfBirth.Name = "labelPlaceOfBirth";
            this.labelPlaceOfBirth.Size = new System.Drawing.Size(92, 17);
            this.labelPlaceOfBirth.TabIndex = 33;
            this.labelPlaceOfBirth.Text = "Place of Birth";
            // 
            // inputPlaceOfBirth
            // 
            this.inputPlaceOfBirth.Location = new System.Drawing.Point(215, 314);
            this.inputPlaceOfBirth.Margin = new System.Windows.Forms.Padding(4);
            this.inputPlaceOfBirth.Name = "inputPlaceOfBirth";
            this.inputPlaceOfBirth.Size = new System.Drawing.Size(280, 22);
            this.inputPlaceOfBirth.TabIndex = 12;
            // 
            // labelDateOfIssue
            // 
            this.labelDateOfIssue.AutoSize = true;
            this.labelDateOfIssue.Location = new System.Drawing.Point(29, 252);
            this.labelDateOfIssue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelDateOfIssue.Name = "labelDateOfIssue";
            this.labelDateOfIssue.Size = new System.Drawing.Size(73, 17);
            this.labelDateOfIssue.TabIndex = 31;
            this.labelDateOfIssue.Text = "Issue date";
            // 
            // textStatus
            // 
            this.textStatus.BackColor = System.Drawing.SystemColors.ControlLight;
            this.textStatus.Location = new System.Drawing.Point(32, 568);
            this.textStatus.Name = "textStatus";
            this.textStatus.Size = new System.Drawing.Size(461, 22);
            this.textStatus.TabIndex = 41;
            // 
            // inputNationality
            // 
            this.inputNationality.Location = new System.Drawing.Point(215, 152);
            this.inputNationality.Margin = new System.Windows.Forms.Padding(4);
            this.inputNationality.Name = "inputNationality";
            this.inputNationality.Size = new System.Drawing.Size(79, 22);
            this.inputNationality.TabIndex = 4;
            // 
            // inputDateOfBirth
            // 
            this.inputDateOfBirth.Location = new System.Drawing.Point(215, 218);
            this.inputDateOfBirth.Margin = new System.Windows.Forms.Padding(4);
            this.inputDateOfBirth.Name = "inputDateOfBirth";
            this.inputDateOfBirth.Size = new System.Drawing.Size(130, 22);
            this.inputDateOfBirth.TabIndex = 6;
            // 
            // inputDateOfIssue
            // 
            this.inputDateOfIssue.Location = new System.Drawing.Point(215, 252);
            this.inputDateOfIssue.Margin = new System.Windows.Forms.Padding(4);
            this.inputDateOfIssue.Name = "inputDateOfIssue";
            this.inputDateOfIssue.Size = new System.Drawing.Size(130, 22);
            this.inputDateOfIssue.TabIndex = 8;
            // 
            // inputDateOfExpiry
            // 
            this.inputDateOfExpiry.Location = new System.Drawing.Point(215, 282);
            this.inputDateOfExpiry.Margin = new System.Windows.Forms.Padding(4);
            this.inputDateOfExpiry.Name = "inputDateOfExpiry";
            this.inputDateOfExpiry.Size = new System.Drawing.Size(130, 22);
            this.inputDateOfExpiry.TabIndex = 10;
            // 
            // inputGender
            // 
            this.inputGender.Location = new System.Drawing.Point(215, 186);
            this.inputGender.Margin = new System.Windows.Forms.Padding(4);
            this.inputGender.Name = "inputGender";
            this.inputGender.Size = new System.Drawing.Size(79, 22);
            this.inputGender.TabIndex = 5;
            // 
            // pictureExclamation
            // 
            this.pictureExclamation.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.pictureExclamation.Image = ((System.Drawing.Image)(resources.GetObject("pictureExclamation.Image")));
            this.pictureExclamation.Location = new System.Drawing.Point(504, 552);
            this.pictureExclamation.Margin = new System.Windows.Forms.Padding(4);
            this.pictureExclamation.Name = "pictureExclamation";
            this.pictureExclamation.Size = new System.Drawing.Size(57, 53);
            this.pictureExclamation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureExclamation.TabIndex = 23;
            this.pictureExclamation.TabStop = false;
            this.pictureExclamation.Visible = false;
            // 
            // buttonScan
            // 
            this.buttonScan.Location = new System.Drawing.Point(724, 532);
            this.buttonScan.Margin = new System.Windows.Forms.Padding(4);
            this.buttonScan.Name = "buttonScan";
            this.buttonScan.Size = new System.Drawing.Size(120, 28);
            this.buttonScan.TabIndex = 21;
            this.buttonScan.Text = "Scan";
            this.buttonScan.UseVisualStyleBackColor = true;
            this.buttonScan.Click += new System.EventHandler(this.buttonScan_Click);
            // 
            // inputDoc
            // 
            this.inputDoc.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.inputDoc.Location = new System.Drawing.Point(581, 224);
            this.inputDoc.Margin = new System.Windows.Forms.Padding(4);
            this.inputDoc.Name = "inputDoc";
            this.inputDoc.Size = new System.Drawing.Size(263, 148);
            this.inputDoc.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.inputDoc.TabIndex = 25;
            this.inputDoc.TabStop = false;
            // 
            // labelMiddleName
            // 
            this.labelMiddleName.AutoSize = true;
            this.labelMiddleName.Location = new System.Drawing.Point(29, 124);
            this.labelMiddleName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelMiddleName.Name = "labelMiddleName";
            this.labelMiddleName.Size = new System.Drawing.Size(88, 17);
            this.labelMiddleName.TabIndex = 27;
            this.labelMiddleName.Text = "Middle name";
            // 
            // inputMiddleName
            // 
            this.inputMiddleName.Location = new System.Drawing.Point(215, 119);
            this.inputMiddleName.Margin = new System.Windows.Forms.Padding(4);
            this.inputMiddleName.Name = "inputMiddleName";
            this.inputMiddleName.Size = new System.Drawing.Size(280, 22);
            this.inputMiddleName.TabIndex = 3;
            // 
            // labelDocumentType
            // 
            this.labelDocumentType.AutoSize = true;
            this.labelDocumentType.Location = new System.Drawing.Point(29, 443);
            this.labelDocumentType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelDocumentType.Name = "labelDocumentType";
            this.labelDocumentType.Size = new System.Drawing.Size(103, 17);
            this.labelDocumentType.TabIndex = 37;
            this.labelDocumentType.Text = "Document type";
            // 
            // inputDocumentType
            // 
            this.inputDocumentType.Location = new System.Drawing.Point(215, 439);
            this.inputDocumentType.Margin = new System.Windows.Forms.Padding(4);
            this.inputDocumentType.Name = "inputDocumentType";
            this.inputDocumentType.Size = new System.Drawing.Size(280, 22);
            this.inputDocumentType.TabIndex = 16;
            // 
            // buttonClear
            // 
            this.buttonClear.Location = new System.Drawing.Point(580, 531);
            this.buttonClear.Margin = new System.Windows.Forms.Padding(4);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(120, 28);
            this.buttonClear.TabIndex = 20;
            this.buttonClear.Text = "Clear";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
            // 
            // inputDateOfIssuePassport
            // 
            this.inputDateOfIssuePassport.Location = new System.Drawing.Point(364, 252);
            this.inputDateOfIssuePassport.Margin = new System.Windows.Forms.Padding(4);
            this.inputDateOfIssuePassport.Name = "inputDateOfIssuePassport";
            this.inputDateOfIssuePassport.Size = new System.Drawing.Size(130, 22);
            this.inputDateOfIssuePassport.TabIndex = 9;
            // 
            // inputDateOfExpiryPassport
            // 
            this.inputDateOfExpiryPassport.Location = new System.Drawing.Point(364, 282);
            this.inputDateOfExpiryPassport.Margin = new System.Windows.Forms.Padding(4);
            this.inputDateOfExpiryPassport.Name = "inputDateOfExpiryPassport";
            this.inputDateOfExpiryPassport.Size = new System.Drawing.Size(130, 22);
            this.inputDateOfExpiryPassport.TabIndex = 11;
            // 
            // labelMobilePhone
            // 
            this.labelMobilePhone.AutoSize = true;
            this.labelMobilePhone.Location = new System.Drawing.Point(30, 504);
            this.labelMobilePhone.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelMobilePhone.Name = "labelMobilePhone";
            this.labelMobilePhone.Size = new System.Drawing.Size(93, 17);
            this.labelMobilePhone.TabIndex = 39;
            this.labelMobilePhone.Text = "Mobile phone";
            // 
            // inputCountry
            // 
            this.inputCountry.Location = new System.Drawing.Point(215, 469);
            this.inputCountry.Margin = new System.Windows.Forms.Padding(4);
            this.inputCountry.Name = "inputCountry";
            this.inputCountry.Size = new System.Drawing.Size(280, 22);
            this.inputCountry.TabIndex = 17;
            // 
            // inputMobilePhone
            // 
            this.inputMobilePhone.Location = new System.Drawing.Point(215, 499);
            this.inputMobilePhone.Margin = new System.Windows.Forms.Padding(4);
            this.inputMobilePhone.Name = "inputMobilePhone";
            this.inputMobilePhone.Size = new System.Drawing.Size(280, 22);
            this.inputMobilePhone.TabIndex = 18;
            // 
            // inputAge
            // 
            this.inputAge.Location = new System.Drawing.Point(452, 218);
            this.inputAge.Margin = new System.Windows.Forms.Padding(4);
            this.inputAge.Name = "inputAge";
            this.inputAge.Size = new System.Drawing.Size(42, 22);
            this.inputAge.TabIndex = 7;
            // 
            // labelAge
            // 
            this.labelAge.AutoSize = true;
            this.labelAge.Location = new System.Drawing.Point(411, 221);
            this.labelAge.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelAge.Name = "labelAge";
            this.labelAge.Size = new System.Drawing.Size(33, 17);
            this.labelAge.TabIndex = 42;
            this.labelAge.Text = "Age";
            this.labelAge.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labelCompany
            // 
            this.labelCompany.AutoSize = true;
            this.labelCompany.Location = new System.Drawing.Point(30, 532);
            this.labelCompany.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelCompany.Name = "labelCompany";
            this.labelCompany.Size = new System.Drawing.Size(67, 17);
            this.labelCompany.TabIndex = 40;
            this.labelCompany.Text = "Company";
            // 
            // inputCompany
            // 
            this.inputCompany.Location = new System.Drawing.Point(215, 529);
            this.inputCompany.Margin = new System.Windows.Forms.Padding(4);
            this.inputCompany.Name = "inputCompany";
            this.inputCompany.Size = new System.Drawing.Size(280, 22);
            this.inputCompany.TabIndex = 19;
            // 
            // inputFullName
            // 
            this.inputFullName.Location = new System.Drawing.Point(215, 23);
            this.inputFullName.Margin = new System.Windows.Forms.Padding(4);
            this.inputFullName.Name = "inputFullName";
            this.inputFullName.Size = new System.Drawing.Size(280, 22);
            this.inputFullName.TabIndex = 0;
            // 
            // labelFullName
            // 
            this.labelFullName.AutoSize = true;
            this.labelFullName.Location = new System.Drawing.Point(30, 26);
            this.labelFullName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelFullName.Name = "labelFullName";
            this.labelFullName.Size = new System.Drawing.Size(69, 17);
            this.labelFullName.TabIndex = 24;
            this.labelFullName.Text = "Full name";
            // 
            // labelCardNumber
            // 
            this.labelCardNumber.AutoSize = true;
            this.labelCardNumber.Location = new System.Drawing.Point(29, 411);
            this.labelCardNumber.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelCardNumber.Name = "labelCardNumber";
            this.labelCardNumber.Size = new System.Drawing.Size(90, 17);
            this.labelCardNumber.TabIndex = 36;
            this.labelCardNumber.Text = "Card number";
            // 
            // inputCardNumber
            // 
            this.inputCardNumber.Location = new System.Drawing.Point(215, 408);
            this.inputCardNumber.Margin = new System.Windows.Forms.Padding(4);
            this.inputCardNumber.Name = "inputCardNumber";
            this.inputCardNumber.Size = new System.Drawing.Size(280, 22);
            this.inputCardNumber.TabIndex = 15;
            // 
            // labelCountry
            // 
            this.labelCountry.AutoSize = true;
            this.labelCountry.Location = new System.Drawing.Point(30, 472);
            this.labelCountry.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelCountry.Name = "labelCountry";
            this.labelCountry.Size = new System.Drawing.Size(57, 17);
            this.labelCountry.TabIndex = 38;
            this.labelCountry.Text = "Country";
            // 
            // CaptureScreenData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(861, 629);
            this.ControlBox = false;
            this.Controls.Add(this.labelCountry);
            this.Controls.Add(this.inputCardNumber);
            this.Controls.Add(this.labelCardNumber);
            this.Controls.Add(this.labelFullName);
            this.Controls.Add(this.inputFullName);
            this.Controls.Add(this.inputCompany);
            this.Controls.Add(this.labelCompany);
            this.Controls.Add(this.labelAge);
            this.Controls.Add(this.inputAge);
            this.Controls.Add(this.inputMobilePhone);
            this.Controls.Add(this.inputCountry);
            this.Controls.Add(this.labelMobilePhone);
            this.Controls.Add(this.inputDateOfExpiryPassport);
            this.Controls.Add(this.inputDateOfIssuePassport);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.inputDocumentType);
            this.Controls.Add(this.labelDocumentType);
            this.Controls.Add(this.inputMiddleName);
            this.Controls.Add(this.labelMiddleName);
            this.Controls.Add(this.inputDoc);
            this.Controls.Add(this.buttonScan);
            this.Controls.Add(this.pictureExclamation);
            this.Controls.Add(this.inputGender);
            this.Controls.Add(this.inputLastName);
            this.Controls.Add(this.inputDateOfExpiry);
            this.Controls.Add(this.inputDateOfIssue);
            this.Controls.Add(this.inputDateOfBirth);
            this.Controls.Add(this.inputNationality);
            this.Controls.Add(this.textStatus);
            this.Controls.Add(this.labelDateOfIssue);
            this.Controls.Add(this.labelPlaceOfBirth);
            this.Controls.Add(this.inputPlaceOfBirth);
            this.Controls.Add(this.labelDocumentNumber);
            this.Controls.Add(this.inputDocumentNumber);
            this.Controls.Add(this.inputPhoto);
            this.Controls.Add(this.labelDocumentIssuer);
            this.Controls.Add(this.inputDocumentIssuer);
            this.Controls.Add(this.labelDateOfExpiry);
            this.Controls.Add(this.labelDateOfBirth);
            this.Controls.Add(this.labelGender);
            this.Controls.Add(this.labelNationality);
            this.Controls.Add(this.labelInitials);
            this.Controls.Add(this.inputInitials);
            this.Controls.Add(this.labelLastName);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CaptureScreenData";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Input capture data";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.inputPhoto)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureExclamation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.inputDoc)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}
}
