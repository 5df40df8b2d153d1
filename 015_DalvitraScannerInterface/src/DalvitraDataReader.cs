/*
 * A COM-visible contract that exposes one getter per holder field. A caller runs scan (or read)
 * first, then pulls each value with its own call. The getters return fields that those calls
 * stored, so their results depend on which call ran last.
 */
using System.Runtime.InteropServices;
using System.ServiceModel;

namespace DalvitraScannerInterface
{
    /// <summary>
    /// ComVisible lets COM clients bind to the interface. DalvitraScanner implements it alongside
    /// the smaller DalvitraReader contract.
    /// </summary>
    [ComVisible(true)]
    public interface DalvitraDataReader
    {
        [OperationContract]
        bool DeviceReady();

        /// <summary>
        /// DalvitraScanner returns 101 on success, 102 when no scanner adapter exists, 103 on a
        /// read failure and 104 when the scanner is not ready.
        /// </summary>
        [OperationContract]
        int scan();

        [OperationContract]
        string getError();

        /// <summary>
        /// The image getters return the byte arrays exactly as the adapters supplied them, or null
        /// when no image was read.
        /// </summary>
        [OperationContract]
        byte[] getFullImage();

        [OperationContract]
        byte[] getFaceImage();

        /// <summary>
        /// Maps the stored document type text to the numeric ID type without touching any device.
        /// </summary>
        [OperationContract]
        int read();

        [OperationContract]
        string getFirstName();

        [OperationContract]
        string getMiddleName();

        [OperationContract]
        string getLastName();

        [OperationContract]
        string getAddress();

        [OperationContract]
        string getAddress2();

        [OperationContract]
        string getCity();

        [OperationContract]
        string getZip();

        [OperationContract]
        string getState();

        [OperationContract]
        string getCountryCharCode2();

        [OperationContract]
        string getCountryCharCode3();

        [OperationContract]
        string getCountryNumCode3();

        [OperationContract]
        string getCountryFullName();

        [OperationContract]
        string getGender();

        [OperationContract]
        string getDateOfBirth();

        [OperationContract]
        string getNationality();

        [OperationContract]
        string getDocumentNumber();

        [OperationContract]
        string getPersonalNumber();

        [OperationContract]
        string getIssueDate();

        [OperationContract]
        string getExpiryDate();

        [OperationContract]
        string getOptionalData1();

        [OperationContract]
        string getOptionalData2();

        [OperationContract]
        string getPersonalEyeColor();

        [OperationContract]
        string getPersonalHeight();

        [OperationContract]
        string getIssuingPlace();

        [OperationContract]
        string getPlaceOfBirth();

        [OperationContract]
        string getCountryOfBirth();

        /// <summary>
        /// A numeric document type. In the chip path of scan, 1 to 4 mean passport, driving
        /// licence, national ID card and visa.
        /// </summary>
        [OperationContract]
        int getIDType();

        [OperationContract]
        string getOptionalData3();

        [OperationContract]
        string getOptionalData4();

        [OperationContract]
        string getOptionalData5();

        [OperationContract]
        string getOptionalData6();

        [OperationContract]
        string getOptionalData7();

        [OperationContract]
        string getOptionalData8();

        [OperationContract]
        string getOptionalData9();

        /// <summary>
        /// In DalvitraScanner this always returns 0.
        /// </summary>
        [OperationContract]
        int getOptionalData10();
    }
}
