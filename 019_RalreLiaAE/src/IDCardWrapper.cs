using System;
using System.Text;
using System.Runtime.InteropServices;
using RalreLia.AE.Exceptions;
using RalreLia.AE.SM;
using RalreLia.AE.SM.Common;
using System.Security.Cryptography;
using RalreLia.AE.Containers;
using RalreLia.AE.Biometrics;
using RalreLia.AE.PublicData;
using RalreLia.AE.FamilyBookData;

namespace RalreLia.AE
{
    public class IDCardWrapper
    {
        #region DLLImports

        private static WrappedByteArray ByteArrayToStruct(byte[] source)
        {
            if (source == null)
            {
                return WrappedByteArray.Empty;
            }
            else
            {
                int size = source.Length;
                IntPtr arrayPtr = Marshal.AllocHGlobal(size);
                Marshal.Copy(source, 0, arrayPtr, source.Length);
                return new WrappedByteArray() { Length = source.Length, Value = arrayPtr };
            }
        }

        private static byte[] StructToByteArray(WrappedByteArray structure)
        {
            if (structure.Length == 0)
            {
                return null;
            }
            else
            {
                byte[] managedArray = new byte[structure.Length];
                Marshal.Copy(structure.Value, managedArray, 0, structure.Length);
                return managedArray;
            }
        }

        private const string dllName = "UAE_IDCardLib.dll";



        #region General Functions

        [DllImport(dllName)]
        internal static extern uint MW_Init();

        [DllImport(dllName)]
        internal static extern uint MW_EstablishContext();

        [DllImport(dllName)]
        internal static extern IntPtr MW_ListReaders(uint Context, ref int NumberOfReaders);

        [DllImport(dllName)]
        internal static extern uint MW_Connect(uint Context, [MarshalAs(UnmanagedType.LPWStr)] string ReaderName);

        [DllImport(dllName)]
        internal static extern int MW_GetATR(uint CardHandle, ref WrappedByteArray ATR);

        [DllImport(dllName)]
        internal static extern int MW_Disconnect(uint CardHandle);

        [DllImport(dllName)]
        internal static extern int MW_CloseContext(uint Context);

        [DllImport(dllName)]
        internal static extern int MW_IsUAECard(ref WrappedByteArray ATR);

        [DllImport(dllName)]
        internal static extern int MW_IsUAESAM(ref WrappedByteArray ATR);

        [DllImport(dllName)]
        internal static extern int MW_IsUAETestCard(ref WrappedByteArray ATR);

        [DllImport(dllName)]
        internal static extern int MW_GetCardSerialNumber(uint CardHandle, ref WrappedByteArray CSN);

        [DllImport(dllName)]
        internal static extern int MW_GetChipSerialNumber(uint CardHandle, ref WrappedByteArray ChipSN);

        [DllImport(dllName)]
        internal static extern int MW_GetIssuerSerialNumber(uint CardHandle, ref WrappedByteArray IssuerSN);

        [DllImport(dllName)]
        internal static extern int MW_GetIssuerReferenceNumber(uint CardHandle, ref WrappedByteArray IssuerReferenceNumber);

        [DllImport(dllName)]
        internal static extern int MW_GetCPLC0101(uint CardHandle, ref WrappedByteArray CPLC0101);

        [DllImport(dllName)]
        internal static extern int MW_GetCPLC9F7F(uint CardHandle, ref WrappedByteArray CPLC9F7F);

        [DllImport(dllName)]
        internal static extern int MW_GetCardVersion(uint CardHandle,ref int CardVersion);

        [DllImport(dllName)]
        internal static extern int MW_ReadPublicData(uint CardHandle, ref WrappedCardHolderPublicData PublicData, bool ReadPhotography, bool ReadNonModifiableData, bool ReadModifiableData, bool SignatureValidation);

        #region Version 2. Contactless

        [DllImport(dllName)]
        internal static extern int MW_IsContactlessReader(uint CardHandle);

        [DllImport(dllName)]
        internal static extern int MW_ReadPublicDataContactlessWithMRZData(uint CardHandle, ref WrappedByteArray MRZData, ref WrappedCardHolderPublicData PublicData, bool ReadPhotography, bool ReadNonModifiableData, bool ReadModifiableData, bool SignatureValidation, bool ReadV2Data, bool ReadSignatureImage, bool ReadAddress);

        [DllImport(dllName)]
        internal static extern int MW_ReadPublicDataContactless(uint CardHandle, ref WrappedByteArray CardNumber, ref WrappedByteArray DateOfBirth, ref WrappedByteArray ExpiryDate, ref WrappedCardHolderPublicData PublicData, bool ReadPhotography, bool ReadNonModifiableData, bool ReadModifiableData, bool SignatureValidation, bool ReadV2Data, bool ReadSignatureImage, bool ReadAddress);
        #endregion
        #region Version 2 with optional V2 Field

        [DllImport(dllName)]
        internal static extern int MW_ReadPublicDataEx(uint CardHandle, ref WrappedCardHolderPublicData PublicData, bool ReadPhotography, bool ReadNonModifiableData, bool ReadModifiableData, bool SignatureValidation, bool ReadV2Fields, bool ReadSignatureImage, bool ReadAddress);
        #endregion

        [DllImport(dllName)]
        internal static extern int MW_ReadFamilyBookData(uint CardHandle,ref WrappedFamilyBookData FamilyBook);

        [DllImport(dllName)]
        internal static extern int MW_IsCardGenuine(uint CardHandle);

        [DllImport(dllName)]
        internal static extern int MW_IsCardGenuineEx(uint CardHandle);

        #endregion

        #region MOC Functions V2


        /// <summary>
        /// Reads the BITs from MOC
        /// </summary>
        [DllImport(dllName)]
        internal static extern int MW_GetMOCBiometricInformationTemplate(uint CardHandle, ref WrappedBIT Bit1, ref WrappedBIT Bit2);

        /// <summary>
        /// Gets the MOC serial number
        /// </summary>
        [DllImport(dllName)]
        internal static extern int MW_GetMOCSerialNumber(uint CardHandle, ref WrappedByteArray MOCSerialNumber);

        /// <summary>
        /// Gets the states of the MOC applet e.g. INITIAL, PERSONALIZED, FAILED_MATCH_REACHED
        /// </summary>
        [DllImport(dllName)]
        internal static extern int MW_GetMOCAppletState(uint CardHandle, ref WrappedByteArray MOCAppletState);

        /// <summary>
        /// Gets the MaxFailedMatch value
        /// </summary>
       [DllImport(dllName)]
        internal static extern int MW_GetMaxFailedMatch(uint CardHandle, ref WrappedByteArray MaxFailedMatch);

        /// <summary>
        /// Gets the MOC's algorithm version
        /// </summary>
        [DllImport(dllName)]
        internal static extern int MW_GetMOCAlgorithmVersion(uint CardHandle, ref WrappedByteArray AlgorithmVersion);

        #endregion

        #region Biometric Functions V2

        [DllImport(dllName)]
        internal static extern int MW_CaptureAndConvert(int SensorID, int seconds_TimeOut, ref WrappedFTP_Template Template1);
        [DllImport(dllName)]
        internal static extern int MW_CaptureImage(int SensorID, int seconds_TimeOut, ref WrappedFTP_Image Image);
        [DllImport(dllName)]
        internal static extern int MW_ConvertImage(ref WrappedFTP_Image Image, ref WrappedFTP_Template Template1);
        [DllImport(dllName)]
        internal static extern int MW_ConvertBmpImage(ref WrappedByteArray BmpImage, ref WrappedFTP_Template Template1);

        [DllImport(dllName)]
        internal static extern int MW_MatchOnCard(uint CardHandle, ref WrappedBIT Bit, ref WrappedFTP_Template Template1);

        [DllImport(dllName)]
        internal static extern int MW_ReadFingerprints(uint CardHandle, ref WrappedFTP_Template Tpl1, ref WrappedFTP_Template Tpl2);

        [DllImport(dllName)]
        internal static extern int MW_ReadFingerprintsBinaryData(uint CardHandle, ref WrappedByteArray ATR);

        [DllImport(dllName)]
        internal static extern int MW_Match(ref WrappedFTP_Template Tpl1, ref WrappedFTP_Template Tpl2);

        #endregion

        #region PKI Functions

        [DllImport(dllName)]
        internal static extern int MW_GenerateCardCryptogram(uint CardHandle, ref WrappedByteArray SM_Challenge, ref WrappedByteArray CardCryptogram);

        [DllImport(dllName)]
        internal static extern int MW_GetFamilyBookCryptogram(uint CardHandle, ref WrappedByteArray SM_Challenge, ref WrappedByteArray CardCryptogram);

        [DllImport(dllName)]
        internal static extern int MW_VerifyCipheredPIN(uint CardHandle, ref WrappedByteArray CipheredPIN);

        [DllImport(dllName)]
        internal static extern int MW_ExportCertificates(uint CardHandle, int CardVersion, ref WrappedByteArray authCert, ref WrappedByteArray signCert);

        [DllImport(dllName)]
        internal static extern int MW_ExportRFUCertificate(uint CardHandle, int RFUNumber, ref WrappedByteArray certCert);
        
        [DllImport(dllName)]
       internal static extern int MW_SignWithRFU(uint CardHandle,ref WrappedByteArray PIN,int RFUNumber,ref WrappedByteArray Data, ref WrappedByteArray Signature);

        [DllImport(dllName)]
       internal static extern int MW_SignData(uint CardHandle, ref WrappedByteArray PIN,ref WrappedByteArray Data, ref WrappedByteArray Signature);

        [DllImport(dllName)]
        internal static extern int MW_SignDataZF(uint CardHandle,int CardVersion, ref WrappedByteArray Data, ref WrappedByteArray Signature);

        [DllImport(dllName)]
        internal static extern int MW_Authenticate_PinCached(uint CardHandle, ref WrappedByteArray Data, ref WrappedByteArray Signature);

        [DllImport(dllName)]
        internal static extern int MW_Authenticate(uint CardHandle, ref WrappedByteArray PIN, ref WrappedByteArray Data, ref WrappedByteArray Signature);

        #endregion

        #region Secure Messaging Functions

        /// <summary>
        /// Perform MOC Verify SM
        /// </summary>
        [DllImport(dllName)]
        internal static extern int MW_MOC_Verify(uint CardHandle, ref WrappedByteArray SM_Command);

        /// <param name="CardHandle"></param>
        /// <param name="SMCryptogramAndMac">SM Cryptogram and Mac = VariantId + Crypt + Mac</param>
        /// <param name="SMCryptogram">variant of SM = Success / VerificationFailedXBlocks / ApplicationBlocked</param>
        [DllImport(dllName)]
        internal static extern int MW_MOC_MutualAuthentication(uint CardHandle, ref WrappedByteArray SMCryptogramAndMac, ref WrappedByteArray SMCryptogram);

        [DllImport(dllName)]
        internal static extern int MW_MOC_GetChallenge(uint CardHandle, ref WrappedByteArray Challenge);

        [DllImport(dllName)]
        internal static extern int MW_SM_LoadRefIdInfo(uint SM_ID, int RefId, ref WrappedByteArray RefInfo);

        [DllImport(dllName)]
        internal static extern int MW_SM_LoadRefIds(uint SM_ID, ref WrappedByteArray RefIds);

        [DllImport(dllName)]
        internal static extern int MW_SM_Init(uint SM_ID, ref WrappedByteArray PIN);

        [DllImport(dllName)]
        internal static extern int MW_SM_OpenContext(uint SM_ID);

        [DllImport(dllName)]
        internal static extern int MW_SM_CloseContext(uint SM_ID, int SM_Context);

        [DllImport(dllName)]
        internal static extern int MW_SM_MOC_GenerateSessionKeys(uint SM_ID, int Context, int ContextExt, ref WrappedByteArray CardCryptogram, ref WrappedByteArray Kauth, ref WrappedByteArray Kmac, ref WrappedByteArray TRND, ref WrappedByteArray SessionKeys);

        [DllImport(dllName)]
        internal static extern int MW_SM_MOC_BuildSMCommand(ref WrappedByteArray APDU_Command, ref WrappedByteArray APDU_Data, int SM_Command_Case, ref WrappedByteArray Kmac_session, ref WrappedByteArray ICV_session, ref WrappedByteArray SM_Command);

        [DllImport(dllName)]
        internal static extern int MW_SM_MOC_MutualAuthentication(uint SM_ID, int Context, int ContextExt, int RefAuthKey, int RefMacKey, ref WrappedByteArray CSN, ref WrappedByteArray RNDICC, ref WrappedByteArray SNICC, ref WrappedByteArray Kauth, ref WrappedByteArray Kmac, ref WrappedByteArray TRND, ref WrappedByteArray SMCryptogram);

        [DllImport(dllName)]
        internal static extern int MW_SM_GetChallenge(uint SM_ID, int Context, ref WrappedByteArray SM_Challenge);

        [DllImport(dllName)]
        internal static extern int MW_SM_GetCipheredPIN(uint SM_ID, int Context, int RefId_Pin1, int RefId_Key1, ref WrappedByteArray CSN, ref WrappedByteArray SM_Challenge, ref WrappedByteArray CardCryptogram, ref WrappedByteArray CipheredPin);

        [DllImport(dllName)]
        internal static extern int MW_SM_GetFamilyBookCipheredPIN(uint SM_ID, int Context, int RefId_Pin1, int RefId_Key1, ref WrappedByteArray CSN, ref WrappedByteArray SM_Challenge, ref WrappedByteArray CardCryptogram, ref WrappedByteArray CipheredPin);

        [DllImport(dllName)]
        internal static extern int MW_SM_PKI_GenerateSessionKeys(uint SM_ID, int Context, int ContextExt, ref WrappedByteArray CardCryptogram, ref WrappedByteArray Kauth, ref WrappedByteArray Kmac, ref WrappedByteArray TRND, ref WrappedByteArray IFDRND, ref WrappedByteArray SessionKeys);

        [DllImport(dllName)]
        internal static extern int MW_SM_PKI_BuildSMCommand(ref WrappedByteArray APDU_Command, ref WrappedByteArray Kauth_session, ref WrappedByteArray Kmac_session, ref WrappedByteArray ICV_session, ref WrappedByteArray SM_Command);

        [DllImport(dllName)]
        internal static extern int MW_PKI_MutualAuthentication(uint CardHandle, ref WrappedByteArray SMCryptogramAndMac, ref WrappedByteArray Cryptogram);

        [DllImport(dllName)]
        internal static extern int MW_SM_PKI_MutualAuthentication(uint SM_ID, int Context, int ContextExt, int RefAuthKey, int RefMacKey, ref WrappedByteArray CSN, ref WrappedByteArray RNDICC, ref WrappedByteArray SNICC, ref WrappedByteArray Kauth, ref WrappedByteArray Kmac, ref WrappedByteArray TRND, ref WrappedByteArray SMCryptogram, ref WrappedByteArray IFDRND);

        [DllImport(dllName)]
        internal static extern int MW_SM_PKI_BuildSMResetCommand(uint SM_ID, int Context, int RefAdminPKIKey, ref WrappedByteArray APDUCommand, ref WrappedByteArray CSN, ref WrappedByteArray NewEncodedPIN, ref WrappedByteArray Kenc_session, ref WrappedByteArray Kmac_session, ref WrappedByteArray ICV_session, ref WrappedByteArray SM_Command);

        [DllImport(dllName)]
        internal static extern int MW_PKI_EncodePIN(ref WrappedByteArray PIN, ref WrappedByteArray EncodedPIN);

        [DllImport(dllName)]
        internal static extern int MW_PKI_GetChallenge(uint CardHandle, ref WrappedByteArray Challenge);

        [DllImport(dllName)]
        internal static extern int MW_PKI_GetSerialNumber(uint CardHandle, ref WrappedByteArray SerialNumber);
        
        [DllImport(dllName)]
        internal static extern int MW_PKI_SendSMCommand(uint CardHandle, ref WrappedByteArray SM_Command);

        [DllImport(dllName)]
        internal static extern int MW_SM_CheckCrycks(uint SM_ID, int Context, int Ref_ID3F02, ref WrappedByteArray CSN, ref WrappedByteArray Crycks, ref WrappedByteArray TRND);

        [DllImport(dllName)]
        internal static extern int MW_InternalAuthenticate(uint CardHandle, ref WrappedByteArray challenge, ref WrappedByteArray Crycks);
        #endregion

        #region Card Functions

        [DllImport(dllName)]
        internal static extern int MW_UnBlockPIN(uint CardHandle, ref WrappedByteArray PIN);

        [DllImport(dllName)]
        internal static extern int MW_ChangePIN(uint CardHandle, ref WrappedByteArray oldPIN, ref WrappedByteArray newPIN);

        [DllImport(dllName)]
        internal static extern int MW_VerifyPIN(uint CardHandle, ref WrappedByteArray PIN);
        #endregion

        #region MIFARE Functions
        [DllImport(dllName)]
        internal static extern int MW_MF1_IsMifareEmulationActive(uint CardHandle);

        /// <summary>
        /// Switches the card to Mifare Emulation mode
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <returns>0 for success, otherwise error code</returns>
        [DllImport(dllName)]
        internal static extern uint MW_MF1_SwitchToMifareEmulation(int ReaderID, uint Context, uint CardHandle, [MarshalAs(UnmanagedType.LPWStr)] string ReaderName);

        /// <summary>
        /// Loads the MIFare Key
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="KeyNr">key index</param>
        /// <param name="Key">key value</param>
        /// <returns> O for success. othrewise error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_MF1_LoadKey(uint CardHandle, byte KeyNr, ref WrappedByteArray Key);

        /// <summary>
        /// Reads the MIFARE block
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="BlockNr">block index</param>
        /// <param name="KeyNr">key index</param>
        /// <param name="KeyType">key type (KeyA / KeyB)</param>
        /// <param name="data">block data</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_MF1_ReadBinary(uint CardHandle, byte BlockNr, byte KeyNr, byte KeyType, ref WrappedByteArray Data);

        /// <summary>
        /// Updates the MIFARE block
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="BlockNr">block index</param>
        /// <param name="KeyNr">key index</param>
        /// <param name="KeyType">key type (KeyA / KeyB)</param>
        /// <param name="data">RalreLia.AE.Containers.WrappedMifareDataBlock modified block bytes only. excluding block nr. 16 bytes only</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_MF1_UpdateBinary(uint CardHandle, byte BlockNr, byte KeyNr, byte KeyType, ref WrappedByteArray Data);

        /// <summary>
        /// Updates the MIFARE Key
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="SectorNumber">sector to update</param>
        /// <param name="KeyNumber">key index to update</param>
        /// <param name="KeyType">key type (KeyA / KeyB)</param>
        /// <param name="AuthKey">authentication key</param>
        /// <param name="Key">WrappedMifareAccessKey with KeyA, KeyB and Access Control tho new key ta be written in the sector</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_MF1_UpdateKey(uint CardHandle, byte SectorNumber, byte KeyNumber, byte KeyType, ref WrappedByteArray AuthKey, ref WrappedByteArray Key);
        #endregion

        #region Labour Functions


        #region Admin Functions

        /// <summary>
        /// Creates a Key File with the given key in the KeyFileID. This kdrive is the parent of the KeyNumber directory and the key will be created also.
        /// Grants The Access Condition to apply any operation on its path. If the Keyfile already exists with an the given KeyNumber, this directory and KeyValue are overwritten.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="KeyFileID">Key File Id</param>
        /// <param name="KeyNumber">Key Number</param>
        /// <param name="KeyValue">Key Value to write in the KeyFile</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_LabourCreateKey(uint CardHandle, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue);

        /// <summary>
        /// Creates the Pin file directory and writes any given value to Pin File. If the Pin file already exists, this directory and the Pin Value are overwritten.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="PinNumber">Pin Number</param>
        /// <param name="PinValue">Pin Value must be in ASCII</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_LabourCreatePIN(uint CardHandle, byte PinNumber, ref WrappedByteArray PinValue);

        /// <summary>
        /// Creates a Data File directory and its Access Conditions if the File Id does not exist in the card. If the file ID is not zero, than will create the File directory with the access condition
        /// and the given size.
        /// Make sure that the KeyFile is created. otherwise an error code will returned.
        /// We can create Public and Private File but if we want to create a private file, the parent keyfile should be created before 
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id</param>
        /// <param name="ReadAC">WrappedFAC: Read protection level FAC(Public: 10,PIN: 21, Private: 31), PinNumber from 1 to 15, KeyFile is the ID of an existing key file. If not, the required will be created with the corresponding access condition.</param>
        /// <param name="UpdateAC">WrappedFAC: Update protection level FAC (Public: 10,PIN: 21, Private: 31), PinNumber from 1 to 15, KeyFile is the ID of an existing key file. If not, the required will be created with the corresponding access condition.</param>
        /// <param name="fileSize">size in Bytes</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_LabourCreateDataFile(uint CardHandle, byte FileID, ref WrappedFAC ReadAC, ref WrappedFAC UpdateAC, int FileSize);
        #endregion

        #region General Functions
        /// <summary>
        /// Updates a remanant Asset file, i.e. Plain Data or private Data, in the Reserved Environment for the Personalization Process.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id of the file to update</param>
        /// <param name="PinNumber">Pin public record. Used to acquire access on the File</param>
        /// <param name="PinValue">Pin Value. if PINNumber is 0, it should be 16 Bytes of 0xFF</param>
        /// <param name="KeyFileID">Key File Id in which the key number exists to acquire access on the file</param>
        /// <param name="KeyNumber">Key number to acquire access on the file</param>
        /// <param name="KeyValue">Key Value to acquire access on the file of 8 bytes</param>
        /// <param name="offset">Position of the updated data in the File</param>
        /// <param name="Data">Updated Data</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_LabourUpdateBinary(uint CardHandle, byte FileID, byte PinNumber, ref WrappedByteArray PinValue, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue, int offset, ref WrappedByteArray Data);

        /// <summary>
        /// Reads the data as per the access condition conditions of the chosen files.
        /// For PinNumber: if PIN Number is greater the previous one, we must first perform the AAPE to acquire access on the file
        /// Then read data is possible only by unblocking the file through a VER command. The file is readable only if it needs the   previous Pin Number value for Access
        /// the Unblocked status is tracked by Reserved env and File ID,..etc. if we read a different file that is blocked, we must repeat the VER and AAPE procedure before read it
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id of the file to update</param>
        /// <param name="PinNumber">Pin public record. Used to acquire access on the File</param>
        /// <param name="PinValue">Pin Value. if PINNumber is 0, it should be 16 Bytes of 0xFF</param>
        /// <param name="KeyFileID">Key File Id in which the key number exists to acquire access on the filee</param>
        /// <param name="KeyNumber">Key number to acquire access on the file</param>
        /// <param name="KeyValue">Key Value to acquire access on the file of 8 bytes</param>
        /// <param name="offset">Position of the read data in the File</param>
        /// <param name="size">Size of the data to be read</param>
        /// <param name="Data">read Data</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_LabourReadBinary(uint CardHandle, byte FileID, byte PinNumber, ref WrappedByteArray PinValue, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue, int offset, int size, ref WrappedByteArray Data);

        /// <summary>
        /// Locks Write / Read Access for the given FileID
        /// after that any update operation won't permitted on the file (must create a new file with new access conditions). Read Access is read only after updating
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="LockWrite">Locks Write Access</param>
        /// <param name="LockRead">Locks Read Access</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_LabourFreezeAccessConditions(uint CardHandle, byte FileID, bool lockUpdate, bool lockRead);
        #endregion
        #endregion

        #region Health Insurance Functions


        #region Admin Functions

        /// <summary>
        /// Creates a Key File with the given key in the KeyFileID. This kdrive is the parent of the KeyNumber directory and the key will be created also.
        /// Grants The Access Condition to apply any operation on its path. If the Keyfile already exists with an the given KeyNumber, this directory and KeyValue are overwritten.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="KeyFileID">Key File Id</param>
        /// <param name="KeyNumber">Key Number</param>
        /// <param name="KeyValue">Key Value to write in the KeyFile</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_HealthInsuranceCreateKey(uint CardHandle, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue);

        /// <summary>
        /// Creates the Pin file directory and writes any given value to Pin File. If the Pin file already exists, this directory and the Pin Value are overwritten.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="PinNumber">Pin Number</param>
        /// <param name="PinValue">Pin Value must be in ASCII</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_HealthInsuranceCreatePIN(uint CardHandle, byte PinNumber, ref WrappedByteArray PinValue);

        /// <summary>
        /// Creates a Data File directory and its Access Conditions if the File Id does not exist in the card. If the file ID is not zero, than will create the File directory with the access condition
        /// and the given size.
        /// Make sure that the KeyFile is created. otherwise an error code will returned.
        /// We can create Public and Private File but if we want to create a private file, the parent keyfile should be created before 
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id</param>
        /// <param name="ReadAC">WrappedFAC: Read protection level FAC(Public: 10,PIN: 21, Private: 31), PinNumber from 1 to 15, KeyFile is the ID of an existing key file. If not, the required will be created with the corresponding access condition.</param>
        /// <param name="UpdateAC">WrappedFAC: Update protection level FAC (Public: 10,PIN: 21, Private: 31), PinNumber from 1 to 15, KeyFile is the ID of an existing key file. If not, the required will be created with the corresponding access condition.</param>
        /// <param name="fileSize">size in Bytes</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_HealthInsuranceCreateDataFile(uint CardHandle, byte FileID, ref WrappedFAC ReadAC, ref WrappedFAC UpdateAC, int FileSize);
        #endregion

        #region General Functions
        /// <summary>
        /// Updates a remanant Asset file, i.e. Plain Data or private Data, in the Reserved Environment for the Personalization Process.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id of the file to update</param>
        /// <param name="PinNumber">Pin public record. Used to acquire access on the File</param>
        /// <param name="PinValue">Pin Value. if PINNumber is 0, it should be 16 Bytes of 0xFF</param>
        /// <param name="KeyFileID">Key File Id in which the key number exists to acquire access on the file</param>
        /// <param name="KeyNumber">Key number to acquire access on the file</param>
        /// <param name="KeyValue">Key Value to acquire access on the file of 8 bytes</param>
        /// <param name="offset">Position of the updated data in the File</param>
        /// <param name="Data">Updated Data</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_HealthInsuranceUpdateBinary(uint CardHandle, byte FileID, byte PinNumber, ref WrappedByteArray PinValue, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue, int offset, ref WrappedByteArray Data);

        /// <summary>
        /// Reads the data as per the access condition conditions of the chosen files.
        /// For PinNumber: if PIN Number is greater the previous one, we must first perform the AAPE to acquire access on the file
        /// Then read data is possible only by unblocking the file through a VER command. The file is readable only if it needs the   previous Pin Number value for Access
        /// the Unblocked status is tracked by Reserved env and File ID,..etc. if we read a different file that is blocked, we must repeat the VER and AAPE procedure before read it
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id of the file to update</param>
        /// <param name="PinNumber">Pin public record. Used to acquire access on the File</param>
        /// <param name="PinValue">Pin Value. if PINNumber is 0, it should be 16 Bytes of 0xFF</param>
        /// <param name="KeyFileID">Key File Id in which the key number exists to acquire access on the filee</param>
        /// <param name="KeyNumber">Key number to acquire access on the file</param>
        /// <param name="KeyValue">Key Value to acquire access on the file of 8 bytes</param>
        /// <param name="offset">Position of the read data in the File</param>
        /// <param name="size">Size of the data to be read</param>
        /// <param name="Data">read Data</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_HealthInsuranceReadBinary(uint CardHandle, byte FileID, byte PinNumber, ref WrappedByteArray PinValue, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue, int offset, int size, ref WrappedByteArray Data);

        /// <summary>
        /// Locks Write / Read Access for the given FileID
        /// after that any update operation won't permitted on the file (must create a new file with new access conditions). Read Access is read only after updating
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="LockWrite">Locks Write Access</param>
        /// <param name="LockRead">Locks Read Access</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_HealthInsuranceFreezeAccessConditions(uint CardHandle, byte FileID, bool lockUpdate, bool lockRead);
        #endregion
        #endregion
        #region Defense Functions


        #region Admin Functions

        /// <summary>
        /// Creates a Key File with the given key in the KeyFileID. This kdrive is the parent of the KeyNumber directory and the key will be created also.
        /// Grants The Access Condition to apply any operation on its path. If the Keyfile already exists with an the given KeyNumber, this directory and KeyValue are overwritten.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="KeyFileID">Key File Id</param>
        /// <param name="KeyNumber">Key Number</param>
        /// <param name="KeyValue">Key Value to write in the KeyFile</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_DefenseCreateKey(uint CardHandle, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue);

        /// <summary>
        /// Creates the Pin file directory and writes any given value to Pin File. If the Pin file already exists, this directory and the Pin Value are overwritten.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="PinNumber">Pin Number</param>
        /// <param name="PinValue">Pin Value must be in ASCII</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_DefenseCreatePIN(uint CardHandle, byte PinNumber, ref WrappedByteArray PinValue);

        /// <summary>
        /// Creates a Data File directory and its Access Conditions if the File Id does not exist in the card. If the file ID is not zero, than will create the File directory with the access condition
        /// and the given size.
        /// Make sure that the KeyFile is created. otherwise an error code will returned.
        /// We can create Public and Private File but if we want to create a private file, the parent keyfile should be created before 
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id</param>
        /// <param name="ReadAC">WrappedFAC: Read protection level FAC(Public: 10,PIN: 21, Private: 31), PinNumber from 1 to 15, KeyFile is the ID of an existing key file. If not, the required will be created with the corresponding access condition.</param>
        /// <param name="UpdateAC">WrappedFAC: Update protection level FAC (Public: 10,PIN: 21, Private: 31), PinNumber from 1 to 15, KeyFile is the ID of an existing key file. If not, the required will be created with the corresponding access condition.</param>
        /// <param name="fileSize">size in Bytes</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_DefenseCreateDataFile(uint CardHandle, byte FileID, ref WrappedFAC ReadAC, ref WrappedFAC UpdateAC, int FileSize);
        #endregion

        #region General Functions
        /// <summary>
        /// Updates a remanant Asset file, i.e. Plain Data or private Data, in the Reserved Environment for the Personalization Process.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id of the file to update</param>
        /// <param name="PinNumber">Pin public record. Used to acquire access on the File</param>
        /// <param name="PinValue">Pin Value. if PINNumber is 0, it should be 16 Bytes of 0xFF</param>
        /// <param name="KeyFileID">Key File Id in which the key number exists to acquire access on the file</param>
        /// <param name="KeyNumber">Key number to acquire access on the file</param>
        /// <param name="KeyValue">Key Value to acquire access on the file of 8 bytes</param>
        /// <param name="offset">Position of the updated data in the File</param>
        /// <param name="Data">Updated Data</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_DefenseUpdateBinary(uint CardHandle, byte FileID, byte PinNumber, ref WrappedByteArray PinValue, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue, int offset, ref WrappedByteArray Data);

        /// <summary>
        /// Reads the data as per the access condition conditions of the chosen files.
        /// For PinNumber: if PIN Number is greater the previous one, we must first perform the AAPE to acquire access on the file
        /// Then read data is possible only by unblocking the file through a VER command. The file is readable only if it needs the   previous Pin Number value for Access
        /// the Unblocked status is tracked by Reserved env and File ID,..etc. if we read a different file that is blocked, we must repeat the VER and AAPE procedure before read it
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id of the file to update</param>
        /// <param name="PinNumber">Pin public record. Used to acquire access on the File</param>
        /// <param name="PinValue">Pin Value. if PINNumber is 0, it should be 16 Bytes of 0xFF</param>
        /// <param name="KeyFileID">Key File Id in which the key number exists to acquire access on the filee</param>
        /// <param name="KeyNumber">Key number to acquire access on the file</param>
        /// <param name="KeyValue">Key Value to acquire access on the file of 8 bytes</param>
        /// <param name="offset">Position of the read data in the File</param>
        /// <param name="size">Size of the data to be read</param>
        /// <param name="Data">read Data</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_DefenseReadBinary(uint CardHandle, byte FileID, byte PinNumber, ref WrappedByteArray PinValue, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue, int offset, int size, ref WrappedByteArray Data);

        /// <summary>
        /// Locks Write / Read Access for the given FileID
        /// after that any update operation won't permitted on the file (must create a new file with new access conditions). Read Access is read only after updating
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="LockWrite">Locks Write Access</param>
        /// <param name="LockRead">Locks Read Access</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_DefenseFreezeAccessConditions(uint CardHandle, byte FileID, bool lockUpdate, bool lockRead);
        #endregion
        #endregion

        #region Social Services Functions


        #region Admin Functions

        /// <summary>
        /// Creates a Key File with the given key in the KeyFileID. This kdrive is the parent of the KeyNumber directory and the key will be created also.
        /// Grants The Access Condition to apply any operation on its path. If the Keyfile already exists with an the given KeyNumber, this directory and KeyValue are overwritten.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="KeyFileID">Key File Id</param>
        /// <param name="KeyNumber">Key Number</param>
        /// <param name="KeyValue">Key Value to write in the KeyFile</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_SocialServicesCreateKey(uint CardHandle, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue);

        /// <summary>
        /// Creates the Pin file directory and writes any given value to Pin File. If the Pin file already exists, this directory and the Pin Value are overwritten.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="PinNumber">Pin Number</param>
        /// <param name="PinValue">Pin Value must be in ASCII</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_SocialServicesCreatePIN(uint CardHandle, byte PinNumber, ref WrappedByteArray PinValue);

        /// <summary>
        /// Creates a Data File directory and its Access Conditions if the File Id does not exist in the card. If the file ID is not zero, than will create the File directory with the access condition
        /// and the given size.
        /// Make sure that the KeyFile is created. otherwise an error code will returned.
        /// We can create Public and Private File but if we want to create a private file, the parent keyfile should be created before 
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id</param>
        /// <param name="ReadAC">WrappedFAC: Read protection level FAC(Public: 10,PIN: 21, Private: 31), PinNumber from 1 to 15, KeyFile is the ID of an existing key file. If not, the required will be created with the corresponding access condition.</param>
        /// <param name="UpdateAC">WrappedFAC: Update protection level FAC (Public: 10,PIN: 21, Private: 31), PinNumber from 1 to 15, KeyFile is the ID of an existing key file. If not, the required will be created with the corresponding access condition.</param>
        /// <param name="fileSize">size in Bytes</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_SocialServicesCreateDataFile(uint CardHandle, byte FileID, ref WrappedFAC ReadAC, ref WrappedFAC UpdateAC, int FileSize);
        #endregion

        #region General Functions
        /// <summary>
        /// Updates a remanant Asset file, i.e. Plain Data or private Data, in the Reserved Environment for the Personalization Process.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id of the file to update</param>
        /// <param name="PinNumber">Pin public record. Used to acquire access on the File</param>
        /// <param name="PinValue">Pin Value. if PINNumber is 0, it should be 16 Bytes of 0xFF</param>
        /// <param name="KeyFileID">Key File Id in which the key number exists to acquire access on the file</param>
        /// <param name="KeyNumber">Key number to acquire access on the file</param>
        /// <param name="KeyValue">Key Value to acquire access on the file of 8 bytes</param>
        /// <param name="offset">Position of the updated data in the File</param>
        /// <param name="Data">Updated Data</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_SocialServicesUpdateBinary(uint CardHandle, byte FileID, byte PinNumber, ref WrappedByteArray PinValue, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue, int offset, ref WrappedByteArray Data);

        /// <summary>
        /// Reads the data as per the access condition conditions of the chosen files.
        /// For PinNumber: if PIN Number is greater the previous one, we must first perform the AAPE to acquire access on the file
        /// Then read data is possible only by unblocking the file through a VER command. The file is readable only if it needs the   previous Pin Number value for Access
        /// the Unblocked status is tracked by Reserved env and File ID,..etc. if we read a different file that is blocked, we must repeat the VER and AAPE procedure before read it
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id of the file to update</param>
        /// <param name="PinNumber">Pin public record. Used to acquire access on the File</param>
        /// <param name="PinValue">Pin Value. if PINNumber is 0, it should be 16 Bytes of 0xFF</param>
        /// <param name="KeyFileID">Key File Id in which the key number exists to acquire access on the filee</param>
        /// <param name="KeyNumber">Key number to acquire access on the file</param>
        /// <param name="KeyValue">Key Value to acquire access on the file of 8 bytes</param>
        /// <param name="offset">Position of the read data in the File</param>
        /// <param name="size">Size of the data to be read</param>
        /// <param name="Data">read Data</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_SocialServicesReadBinary(uint CardHandle, byte FileID, byte PinNumber, ref WrappedByteArray PinValue, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue, int offset, int size, ref WrappedByteArray Data);

        /// <summary>
        /// Locks Write / Read Access for the given FileID
        /// after that any update operation won't permitted on the file (must create a new file with new access conditions). Read Access is read only after updating
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="LockWrite">Locks Write Access</param>
        /// <param name="LockRead">Locks Read Access</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_SocialServicesFreezeAccessConditions(uint CardHandle, byte FileID, bool lockUpdate, bool lockRead);
        #endregion
        #endregion

        #region Qualification Functions


        #region Admin Functions

        /// <summary>
        /// Creates a Key File with the given key in the KeyFileID. This kdrive is the parent of the KeyNumber directory and the key will be created also.
        /// Grants The Access Condition to apply any operation on its path. If the Keyfile already exists with an the given KeyNumber, this directory and KeyValue are overwritten.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="KeyFileID">Key File Id</param>
        /// <param name="KeyNumber">Key Number</param>
        /// <param name="KeyValue">Key Value to write in the KeyFile</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_QualificationCreateKey(uint CardHandle, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue);

        /// <summary>
        /// Creates the Pin file directory and writes any given value to Pin File. If the Pin file already exists, this directory and the Pin Value are overwritten.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="PinNumber">Pin Number</param>
        /// <param name="PinValue">Pin Value must be in ASCII</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_QualificationCreatePIN(uint CardHandle, byte PinNumber, ref WrappedByteArray PinValue);

        /// <summary>
        /// Creates a Data File directory and its Access Conditions if the File Id does not exist in the card. If the file ID is not zero, than will create the File directory with the access condition
        /// and the given size.
        /// Make sure that the KeyFile is created. otherwise an error code will returned.
        /// We can create Public and Private File but if we want to create a private file, the parent keyfile should be created before 
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id</param>
        /// <param name="ReadAC">WrappedFAC: Read protection level FAC(Public: 10,PIN: 21, Private: 31), PinNumber from 1 to 15, KeyFile is the ID of an existing key file. If not, the required will be created with the corresponding access condition.</param>
        /// <param name="UpdateAC">WrappedFAC: Update protection level FAC (Public: 10,PIN: 21, Private: 31), PinNumber from 1 to 15, KeyFile is the ID of an existing key file. If not, the required will be created with the corresponding access condition.</param>
        /// <param name="fileSize">size in Bytes</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_QualificationCreateDataFile(uint CardHandle, byte FileID, ref WrappedFAC ReadAC, ref WrappedFAC UpdateAC, int FileSize);
        #endregion

        #region General Functions
        /// <summary>
        /// Updates a remanant Asset file, i.e. Plain Data or private Data, in the Reserved Environment for the Personalization Process.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id of the file to update</param>
        /// <param name="PinNumber">Pin public record. Used to acquire access on the File</param>
        /// <param name="PinValue">Pin Value. if PINNumber is 0, it should be 16 Bytes of 0xFF</param>
        /// <param name="KeyFileID">Key File Id in which the key number exists to acquire access on the file</param>
        /// <param name="KeyNumber">Key number to acquire access on the file</param>
        /// <param name="KeyValue">Key Value to acquire access on the file of 8 bytes</param>
        /// <param name="offset">Position of the updated data in the File</param>
        /// <param name="Data">Updated Data</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_QualificationUpdateBinary(uint CardHandle, byte FileID, byte PinNumber, ref WrappedByteArray PinValue, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue, int offset, ref WrappedByteArray Data);

        /// <summary>
        /// Reads the data as per the access condition conditions of the chosen files.
        /// For PinNumber: if PIN Number is greater the previous one, we must first perform the AAPE to acquire access on the file
        /// Then read data is possible only by unblocking the file through a VER command. The file is readable only if it needs the   previous Pin Number value for Access
        /// the Unblocked status is tracked by Reserved env and File ID,..etc. if we read a different file that is blocked, we must repeat the VER and AAPE procedure before read it
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id of the file to update</param>
        /// <param name="PinNumber">Pin public record. Used to acquire access on the File</param>
        /// <param name="PinValue">Pin Value. if PINNumber is 0, it should be 16 Bytes of 0xFF</param>
        /// <param name="KeyFileID">Key File Id in which the key number exists to acquire access on the filee</param>
        /// <param name="KeyNumber">Key number to acquire access on the file</param>
        /// <param name="KeyValue">Key Value to acquire access on the file of 8 bytes</param>
        /// <param name="offset">Position of the read data in the File</param>
        /// <param name="size">Size of the data to be read</param>
        /// <param name="Data">read Data</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_QualificationReadBinary(uint CardHandle, byte FileID, byte PinNumber, ref WrappedByteArray PinValue, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue, int offset, int size, ref WrappedByteArray Data);

        /// <summary>
        /// Locks Write / Read Access for the given FileID
        /// after that any update operation won't permitted on the file (must create a new file with new access conditions). Read Access is read only after updating
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="LockWrite">Locks Write Access</param>
        /// <param name="LockRead">Locks Read Access</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_QualificationFreezeAccessConditions(uint CardHandle, byte FileID, bool lockUpdate, bool lockRead);
        #endregion
        #endregion

        #region Driving License Functions


        #region Admin Functions

        /// <summary>
        /// Creates a Key File with the given key in the KeyFileID. This kdrive is the parent of the KeyNumber directory and the key will be created also.
        /// Grants The Access Condition to apply any operation on its path. If the Keyfile already exists with an the given KeyNumber, this directory and KeyValue are overwritten.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="KeyFileID">Key File Id</param>
        /// <param name="KeyNumber">Key Number</param>
        /// <param name="KeyValue">Key Value to write in the KeyFile</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_DrivingLicenseCreateKey(uint CardHandle, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue);

        /// <summary>
        /// Creates the Pin file directory and writes any given value to Pin File. If the Pin file already exists, this directory and the Pin Value are overwritten.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="PinNumber">Pin Number</param>
        /// <param name="PinValue">Pin Value must be in ASCII</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_DrivingLicenseCreatePIN(uint CardHandle, byte PinNumber, ref WrappedByteArray PinValue);

        /// <summary>
        /// Creates a Data File directory and its Access Conditions if the File Id does not exist in the card. If the file ID is not zero, than will create the File directory with the access condition
        /// and the given size.
        /// Make sure that the KeyFile is created. otherwise an error code will returned.
        /// We can create Public and Private File but if we want to create a private file, the parent keyfile should be created before 
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id</param>
        /// <param name="ReadAC">WrappedFAC: Read protection level FAC(Public: 10,PIN: 21, Private: 31), PinNumber from 1 to 15, KeyFile is the ID of an existing key file. If not, the required will be created with the corresponding access condition.</param>
        /// <param name="UpdateAC">WrappedFAC: Update protection level FAC (Public: 10,PIN: 21, Private: 31), PinNumber from 1 to 15, KeyFile is the ID of an existing key file. If not, the required will be created with the corresponding access condition.</param>
        /// <param name="fileSize">size in Bytes</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_DrivingLicenseCreateDataFile(uint CardHandle, byte FileID, ref WrappedFAC ReadAC, ref WrappedFAC UpdateAC, int FileSize);
        #endregion

        #region General Functions
        /// <summary>
        /// Updates a remanant Asset file, i.e. Plain Data or private Data, in the Reserved Environment for the Personalization Process.
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id of the file to update</param>
        /// <param name="PinNumber">Pin public record. Used to acquire access on the File</param>
        /// <param name="PinValue">Pin Value. if PINNumber is 0, it should be 16 Bytes of 0xFF</param>
        /// <param name="KeyFileID">Key File Id in which the key number exists to acquire access on the file</param>
        /// <param name="KeyNumber">Key number to acquire access on the file</param>
        /// <param name="KeyValue">Key Value to acquire access on the file of 8 bytes</param>
        /// <param name="offset">Position of the updated data in the File</param>
        /// <param name="Data">Updated Data</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_DrivingLicenseUpdateBinary(uint CardHandle, byte FileID, byte PinNumber, ref WrappedByteArray PinValue, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue, int offset, ref WrappedByteArray Data);

        /// <summary>
        /// Reads the data as per the access condition conditions of the chosen files.
        /// For PinNumber: if PIN Number is greater the previous one, we must first perform the AAPE to acquire access on the file
        /// Then read data is possible only by unblocking the file through a VER command. The file is readable only if it needs the   previous Pin Number value for Access
        /// the Unblocked status is tracked by Reserved env and File ID,..etc. if we read a different file that is blocked, we must repeat the VER and AAPE procedure before read it
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="FileID">File Id of the file to update</param>
        /// <param name="PinNumber">Pin public record. Used to acquire access on the File</param>
        /// <param name="PinValue">Pin Value. if PINNumber is 0, it should be 16 Bytes of 0xFF</param>
        /// <param name="KeyFileID">Key File Id in which the key number exists to acquire access on the filee</param>
        /// <param name="KeyNumber">Key number to acquire access on the file</param>
        /// <param name="KeyValue">Key Value to acquire access on the file of 8 bytes</param>
        /// <param name="offset">Position of the read data in the File</param>
        /// <param name="size">Size of the data to be read</param>
        /// <param name="Data">read Data</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_DrivingLicenseReadBinary(uint CardHandle, byte FileID, byte PinNumber, ref WrappedByteArray PinValue, byte KeyFileID, byte KeyNumber, ref WrappedByteArray KeyValue, int offset, int size, ref WrappedByteArray Data);

        /// <summary>
        /// Locks Write / Read Access for the given FileID
        /// after that any update operation won't permitted on the file (must create a new file with new access conditions). Read Access is read only after updating
        /// </summary>
        /// <param name="CardHandle">card handle</param>
        /// <param name="LockWrite">Locks Write Access</param>
        /// <param name="LockRead">Locks Read Access</param>
        /// <returns>0 for success. otherwise is error code</returns>
        [DllImport(dllName)]
        internal static extern int MW_DrivingLicenseFreezeAccessConditions(uint CardHandle, byte FileID, bool lockUpdate, bool lockRead);
        #endregion
        #endregion


        #region Secure Modification
        [DllImport(dllName)]
        internal static extern int MW_UpdateModifiablePublicData(uint CardHandle, ref WrappedByteArray PublicModifiableDataFile);
        [DllImport(dllName)]
        internal static extern int MW_UpdateAdress(uint CardHandle, byte FileID, ref WrappedByteArray AdressDataFile);
        [DllImport(dllName)]
        internal static extern int MW_UpdateFamilyBook(uint CardHandle, byte FileID, ref WrappedByteArray FamilyBookDataFile);
        #endregion
        #region Certificates
        [DllImport(dllName)]
        internal static extern int MW_SetRFUPIN(uint CardHandle, ref WrappedByteArray PIN);

        [DllImport(dllName)]
        internal static extern int MW_LoadRFUCertificate(uint CardHandle, int RfuNumber, ref WrappedByteArray PIN, ref WrappedByteArray PublicKeyParameter, ref WrappedByteArray CertificateParameter, [MarshalAs(UnmanagedType.LPStr)] string P12FilePath, [MarshalAs(UnmanagedType.LPStr)] string P12Password);
        #endregion




        #region Contactless

        [DllImport(dllName)]
        internal static extern int MW_ReadFingerprintsContactlessWithMRZData(uint CardHandle, ref WrappedByteArray MRZData, ref WrappedFTP_Template tpl1, ref WrappedFTP_Template tpl2);
        [DllImport(dllName)]
        internal static extern int MW_ReadFingerprintsContactless(uint CardHandle, ref WrappedByteArray CardNumber, ref WrappedByteArray DateOfBirth, ref WrappedByteArray ExpiryDate, ref WrappedFTP_Template tpl1, ref WrappedFTP_Template tpl2);

        #endregion

        #endregion
        #region Wrapper Methods

        private static RalreLia.AE.FamilyBookData.WifeData GetWifeData(WrappedWifeData wrappedData)
        {
            RalreLia.AE.FamilyBookData.WifeData wife = new RalreLia.AE.FamilyBookData.WifeData();
            wife.WifeIDN = StructToByteArray(wrappedData.WifeIDN);
            wife.FullNameArabic = StructToByteArray(wrappedData.FullNameArabic);
            wife.FullNameEnglish = StructToByteArray(wrappedData.FullNameEnglish);
            wife.NationalityCode = StructToByteArray(wrappedData.NationalityCode);
            wife.NationalityArabic = StructToByteArray(wrappedData.NationalityArabic);
            wife.NationalityEnglish = StructToByteArray(wrappedData.NationalityEnglish);
            wife.DataSignature = StructToByteArray(wrappedData.DataSignature);
            return wife;
        }

        private static RalreLia.AE.FamilyBookData.ChildData GetChildData(WrappedChildData wrappedData)
        {
            RalreLia.AE.FamilyBookData.ChildData child = new RalreLia.AE.FamilyBookData.ChildData();
            child.ChildIDN = StructToByteArray(wrappedData.ChildIDN);
            child.FirstNameArabic = StructToByteArray(wrappedData.FirstNameArabic);
            child.FirstNameEnglish = StructToByteArray(wrappedData.FirstNameEnglish);
            child.Sex = StructToByteArray(wrappedData.Sex);
            child.DateOfBirth = StructToByteArray(wrappedData.DateOfBirth);
            child.PlaceOfBirthArabic = StructToByteArray(wrappedData.PlaceOfBirthArabic);
            child.PlaceOfBirthEnglish = StructToByteArray(wrappedData.PlaceOfBirthEnglish);
            child.MotherIDN = StructToByteArray(wrappedData.MotherIDN);
            child.MotherFullNameArabic = StructToByteArray(wrappedData.MotherFullNameArabic);
            child.MotherFullNameEnglish = StructToByteArray(wrappedData.MotherFullNameEnglish);
            child.DataSignature = StructToByteArray(wrappedData.DataSignature);
            return child;
        }
        #endregion
        #region General Functions

        public static UInt32 EstablishContext()
        {
            UInt32 context = MW_EstablishContext();
            if (context == 0)
                throw new MiddlewareException("Error Establishing Context.");
            return context;
        }

        public static String[] ListReaders(UInt32 context)
        {
            int numberOfReaders = 0;
            IntPtr ptrReaderNames = MW_ListReaders(context, ref numberOfReaders);
            if (numberOfReaders == 0)
                return null;
            String[] readerNames = new String[numberOfReaders];
            if (numberOfReaders > 0)
            {
                for (int i = 0; i < numberOfReaders; i++)
                {
                    IntPtr ptrReaderName = Marshal.ReadIntPtr(ptrReaderNames, i * IntPtr.Size);
                    readerNames[i] = Marshal.PtrToStringAuto(ptrReaderName);
                }
            }

            return readerNames;
        }

        public static UInt32 Connect(UInt32 context, String readerName)
        {
            uint cardHandle = MW_Connect(context, readerName);
            if (cardHandle == 0)
                throw new MiddlewareException("Connection Error To Reader : " + readerName);
            return cardHandle;
        }

        public static int GetATR(UInt32 CardHandle, out Byte[] ATR)
        {
            WrappedByteArray array = new WrappedByteArray();
            int ret = MW_GetATR(CardHandle, ref array);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            ATR = StructToByteArray(array);
            return ret;
        }

        public static int IsUAECard(byte[] ATR)
        {
            WrappedByteArray array = ByteArrayToStruct(ATR);
            int ret = MW_IsUAECard(ref array);
            return ret;
        }

        public static int IsUAETestCard(byte[] ATR)
        {
            WrappedByteArray array = ByteArrayToStruct(ATR);
            int ret = MW_IsUAETestCard(ref array);
            return ret;
        }

        public static int IsUAESAM(byte[] ATR)
        {
            WrappedByteArray array = ByteArrayToStruct(ATR);
            int ret = MW_IsUAESAM(ref array);
            return ret;
        }

        public static int Disconnect(UInt32 CardHandle)
        {
            int ret = MW_Disconnect(CardHandle);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            return ret;
        }

        public static int CloseContext(UInt32 context)
        {
            int ret = MW_CloseContext(context);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            return ret;
        }

        public static int GetCardSerialNumber(UInt32 CardHandle, out Byte[] CSN)
        {
            WrappedByteArray array = new WrappedByteArray();
            int ret = MW_GetCardSerialNumber(CardHandle, ref array);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            CSN = StructToByteArray(array);
            return ret;
        }

        public static int GetChipSerialNumber(UInt32 CardHandle, out Byte[] chipSN)
        {
            WrappedByteArray array = new WrappedByteArray();
            int ret = MW_GetChipSerialNumber(CardHandle, ref array);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            chipSN = StructToByteArray(array);
            return ret;
        }

        public static int GetIssuerSerialNumber(UInt32 CardHandle, out Byte[] issuerSN)
        {
            WrappedByteArray array = new WrappedByteArray();
            int ret = MW_GetIssuerSerialNumber(CardHandle, ref array);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            issuerSN = StructToByteArray(array);
            return ret;
        }

        public static int GetIssuerReferenceNumber(UInt32 CardHandle, out Byte[] issuerReferenceNumber)
        {
            WrappedByteArray array = new WrappedByteArray();
            int ret = MW_GetIssuerReferenceNumber(CardHandle, ref array);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            issuerReferenceNumber = StructToByteArray(array);
            return ret;
        }

        public static int GetCPLC0101(UInt32 CardHandle, out Byte[] CPLC0101)
        {
            WrappedByteArray array = new WrappedByteArray();
            int ret = MW_GetCPLC0101(CardHandle, ref array);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            CPLC0101 = StructToByteArray(array);
            return ret;
        }

        public static int GetCPLC9F7F(UInt32 CardHandle, out Byte[] CPLC9F7F)
        {
            WrappedByteArray array = new WrappedByteArray();
            int ret = MW_GetCPLC9F7F(CardHandle, ref array);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            CPLC9F7F = StructToByteArray(array);
            return ret;
        }

        public static int GetCardVersion(uint CardHandle, out int cardVersion)
        {
            cardVersion = 0;
            int ret = MW_GetCardVersion(CardHandle, ref cardVersion);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            return ret;
        }

        public static int IsContactlessReader(uint CardHandle)
        {
            int ret = MW_IsContactlessReader(CardHandle);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            return ret;
        }

        public static int ReadPublicDataContactlessWithMRZData(uint CardHandle, Byte[] MRZData, out CardHolderPublicDataEx publicData, bool ReadPhotography, bool ReadNonModifiableData, bool ReadModifiableData, bool SignatureValidation, bool ReadV2Data, bool ReadSignatureImage, bool ReadAddress)
        {
            WrappedCardHolderPublicData wrappedPublicData = new WrappedCardHolderPublicData();
            WrappedByteArray wrappedMRZData = ByteArrayToStruct(MRZData);
            int ret = MW_ReadPublicDataContactlessWithMRZData(CardHandle, ref wrappedMRZData, ref wrappedPublicData, ReadPhotography, ReadNonModifiableData, ReadModifiableData, SignatureValidation, ReadV2Data, ReadSignatureImage, ReadAddress);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            publicData = new CardHolderPublicDataEx();
            publicData.Photography_DataSigned = StructToByteArray(wrappedPublicData.Photography_DataSigned);
            publicData.CardHolderData_SF3_DataSigned = StructToByteArray(wrappedPublicData.CardHolderData_SF3_DataSigned);
            publicData.CardHolderData_SF5_DataSigned = StructToByteArray(wrappedPublicData.CardHolderData_SF5_DataSigned);
            publicData.Photography_Signature = StructToByteArray(wrappedPublicData.Photography_Signature);
            publicData.CardHolderData_SF3_Signature = StructToByteArray(wrappedPublicData.CardHolderData_SF3_Signature);
            publicData.CardHolderData_SF5_Signature = StructToByteArray(wrappedPublicData.CardHolderData_SF5_Signature);
            publicData.IdNumber = StructToByteArray(wrappedPublicData.IdNumber);
            publicData.CardNumber = StructToByteArray(wrappedPublicData.CardNumber);
            publicData.Photography = StructToByteArray(wrappedPublicData.Photography);
            publicData.IdType = StructToByteArray(wrappedPublicData.IdType);
            publicData.IssueDate = StructToByteArray(wrappedPublicData.IssueDate);
            publicData.ExpiryDate = StructToByteArray(wrappedPublicData.ExpiryDate);
            publicData.ArabicTitle = StructToByteArray(wrappedPublicData.ArabicTitle);
            publicData.ArabicFullName = StructToByteArray(wrappedPublicData.ArabicFullName);
            publicData.Title = StructToByteArray(wrappedPublicData.Title);
            publicData.FullName = StructToByteArray(wrappedPublicData.FullName);
            publicData.Sex = StructToByteArray(wrappedPublicData.Sex);
            publicData.ArabicNationality = StructToByteArray(wrappedPublicData.ArabicNationality);
            publicData.Nationality = StructToByteArray(wrappedPublicData.Nationality);
            publicData.DateOfBirth = StructToByteArray(wrappedPublicData.DateOfBirth);
            publicData.ArabicMotherFirstName = StructToByteArray(wrappedPublicData.ArabicMotherFirstName);
            publicData.MotherFirstName = StructToByteArray(wrappedPublicData.MotherFirstName);
            publicData.Occupation = StructToByteArray(wrappedPublicData.Occupation);
            publicData.MaritalStatus = StructToByteArray(wrappedPublicData.MaritalStatus);
            publicData.FamilyID = StructToByteArray(wrappedPublicData.FamilyID);
            publicData.HusbandIDN = StructToByteArray(wrappedPublicData.HusbandIDN);
            publicData.SponsorType = StructToByteArray(wrappedPublicData.SponsorType);
            publicData.SponsorNumber = StructToByteArray(wrappedPublicData.SponsorNumber);
            publicData.SponsorName = StructToByteArray(wrappedPublicData.SponsorName);
            publicData.ResidencyType = StructToByteArray(wrappedPublicData.ResidencyType);
            publicData.ResidencyNumber = StructToByteArray(wrappedPublicData.ResidencyNumber);
            publicData.ResidencyExpiryDate = StructToByteArray(wrappedPublicData.ResidencyExpiryDate);
            publicData.MOIRootCertificate = StructToByteArray(wrappedPublicData.MOIRootCertificate);
            publicData.OccupationArabic = StructToByteArray(wrappedPublicData.OccupationArabic);
            publicData.OccupationEnglish = StructToByteArray(wrappedPublicData.OccupationEnglish);
            publicData.OccupationTypeArabic = StructToByteArray(wrappedPublicData.OccupationTypeArabic);
            publicData.OccupationTypeEnglish = StructToByteArray(wrappedPublicData.OccupationTypeEnglish);
            publicData.OccupationField = StructToByteArray(wrappedPublicData.OccupationField);
            publicData.CompanyNameArabic = StructToByteArray(wrappedPublicData.CompanyNameArabic);
            publicData.CompanyNameEnglish = StructToByteArray(wrappedPublicData.CompanyNameEnglish);
            publicData.SponsorUnifiedNumber = StructToByteArray(wrappedPublicData.SponsorUnifiedNumber);
            publicData.PassportNumber = StructToByteArray(wrappedPublicData.PassportNumber);
            publicData.PassportType = StructToByteArray(wrappedPublicData.PassportType);
            publicData.PassportCountry = StructToByteArray(wrappedPublicData.PassportCountry);
            publicData.PassportCountryDescriptionArabic = StructToByteArray(wrappedPublicData.PassportCountryDescriptionArabic);
            publicData.PassportCountryDescriptionEnglish = StructToByteArray(wrappedPublicData.PassportCountryDescriptionEnglish);
            publicData.PassportIssueDate = StructToByteArray(wrappedPublicData.PassportIssueDate);
            publicData.PassportExpiryDate = StructToByteArray(wrappedPublicData.PassportExpiryDate);
            publicData.QualificationLevel = StructToByteArray(wrappedPublicData.QualificationLevel);
            publicData.QualificationLevelDescriptionArabic = StructToByteArray(wrappedPublicData.QualificationLevelDescriptionArabic);
            publicData.QualificationLevelDescriptionEnglish = StructToByteArray(wrappedPublicData.QualificationLevelDescriptionEnglish);
            publicData.DegreeDescriptionArabic = StructToByteArray(wrappedPublicData.DegreeDescriptionArabic);
            publicData.DegreeDescriptionEnglish = StructToByteArray(wrappedPublicData.DegreeDescriptionEnglish);
            publicData.FieldofStudy = StructToByteArray(wrappedPublicData.FieldofStudy);
            publicData.FieldofStudyArabic = StructToByteArray(wrappedPublicData.FieldofStudyArabic);
            publicData.FieldofStudyEnglish = StructToByteArray(wrappedPublicData.FieldofStudyEnglish);
            publicData.PlaceofStudyArabic = StructToByteArray(wrappedPublicData.PlaceofStudyArabic);
            publicData.PlaceofStudyEnglish = StructToByteArray(wrappedPublicData.PlaceofStudyEnglish);
            publicData.DateofGraduation = StructToByteArray(wrappedPublicData.DateofGraduation);
            publicData.MotherFullNameArabic = StructToByteArray(wrappedPublicData.MotherFullNameArabic);
            publicData.MotherFullNameEnglish = StructToByteArray(wrappedPublicData.MotherFullNameEnglish);
            publicData.PlaceOfBirthArabic = StructToByteArray(wrappedPublicData.PlaceOfBirthArabic);
            publicData.PlaceOfBirthEnglish = StructToByteArray(wrappedPublicData.PlaceOfBirthEnglish);
            publicData.HolderSignatureImage = StructToByteArray(wrappedPublicData.HolderSignatureImage);
            publicData.CardHolderData_SF7_Signature = StructToByteArray(wrappedPublicData.CardHolderData_SF7_Signature);
            publicData.HomeAddress = new CardHolderHomeAddress();
            publicData.HomeAddress.AddressTypeCode = StructToByteArray(wrappedPublicData.HomeAddress.AddressTypeCode);
            publicData.HomeAddress.LocationCode = StructToByteArray(wrappedPublicData.HomeAddress.LocationCode);
            publicData.HomeAddress.EmirateCode = StructToByteArray(wrappedPublicData.HomeAddress.EmirateCode);
            publicData.HomeAddress.EmirateDescriptionArabic = StructToByteArray(wrappedPublicData.HomeAddress.EmirateDescriptionArabic);
            publicData.HomeAddress.EmirateDescriptionEnglish = StructToByteArray(wrappedPublicData.HomeAddress.EmirateDescriptionEnglish);
            publicData.HomeAddress.CityCode = StructToByteArray(wrappedPublicData.HomeAddress.CityCode);
            publicData.HomeAddress.CityDescriptionArabic = StructToByteArray(wrappedPublicData.HomeAddress.CityDescriptionArabic);
            publicData.HomeAddress.CityDescriptionEnglish = StructToByteArray(wrappedPublicData.HomeAddress.CityDescriptionEnglish);
            publicData.HomeAddress.StreetArabic = StructToByteArray(wrappedPublicData.HomeAddress.StreetArabic);
            publicData.HomeAddress.StreetEnglish = StructToByteArray(wrappedPublicData.HomeAddress.StreetEnglish);
            publicData.HomeAddress.POBox = StructToByteArray(wrappedPublicData.HomeAddress.POBox);
            publicData.HomeAddress.AreaCode = StructToByteArray(wrappedPublicData.HomeAddress.AreaCode);
            publicData.HomeAddress.AreaDescriptionArabic = StructToByteArray(wrappedPublicData.HomeAddress.AreaDescriptionArabic);
            publicData.HomeAddress.AreaDescriptionEnglish = StructToByteArray(wrappedPublicData.HomeAddress.AreaDescriptionEnglish);
            publicData.HomeAddress.BuildingNameArabic = StructToByteArray(wrappedPublicData.HomeAddress.BuildingNameArabic);
            publicData.HomeAddress.BuildingNameEnglish = StructToByteArray(wrappedPublicData.HomeAddress.BuildingNameEnglish);
            publicData.HomeAddress.FlatNo = StructToByteArray(wrappedPublicData.HomeAddress.FlatNo);
            publicData.HomeAddress.ResidentPhoneNumber = StructToByteArray(wrappedPublicData.HomeAddress.ResidentPhoneNumber);
            publicData.HomeAddress.MobilePhoneNumber = StructToByteArray(wrappedPublicData.HomeAddress.MobilePhoneNumber);
            publicData.HomeAddress.Email = StructToByteArray(wrappedPublicData.HomeAddress.Email);
            publicData.HomeAddress.DataSignature = StructToByteArray(wrappedPublicData.HomeAddress.DataSignature);
            publicData.WorkAddress = new CardHolderWorkAddress();
            publicData.WorkAddress.AddressTypeCode = StructToByteArray(wrappedPublicData.WorkAddress.AddressTypeCode);
            publicData.WorkAddress.LocationCode = StructToByteArray(wrappedPublicData.WorkAddress.LocationCode);
            publicData.WorkAddress.CompanyNameArabic = StructToByteArray(wrappedPublicData.WorkAddress.CompanyNameArabic);
            publicData.WorkAddress.CompanyNameEnglish = StructToByteArray(wrappedPublicData.WorkAddress.CompanyNameEnglish);
            publicData.WorkAddress.EmirateCode = StructToByteArray(wrappedPublicData.WorkAddress.EmirateCode);
            publicData.WorkAddress.EmirateDescriptionArabic = StructToByteArray(wrappedPublicData.WorkAddress.EmirateDescriptionArabic);
            publicData.WorkAddress.EmirateDescriptionEnglish = StructToByteArray(wrappedPublicData.WorkAddress.EmirateDescriptionEnglish);
            publicData.WorkAddress.CityCode = StructToByteArray(wrappedPublicData.WorkAddress.CityCode);
            publicData.WorkAddress.CityDescriptionArabic = StructToByteArray(wrappedPublicData.WorkAddress.CityDescriptionArabic);
            publicData.WorkAddress.CityDescriptionEnglish = StructToByteArray(wrappedPublicData.WorkAddress.CityDescriptionEnglish);
            publicData.WorkAddress.StreetArabic = StructToByteArray(wrappedPublicData.WorkAddress.StreetArabic);
            publicData.WorkAddress.StreetEnglish = StructToByteArray(wrappedPublicData.WorkAddress.StreetEnglish);
            publicData.WorkAddress.POBox = StructToByteArray(wrappedPublicData.WorkAddress.POBox);
            publicData.WorkAddress.AreaCode = StructToByteArray(wrappedPublicData.WorkAddress.AreaCode);
            publicData.WorkAddress.AreaDescriptionArabic = StructToByteArray(wrappedPublicData.WorkAddress.AreaDescriptionArabic);
            publicData.WorkAddress.AreaDescriptionEnglish = StructToByteArray(wrappedPublicData.WorkAddress.AreaDescriptionEnglish);
            publicData.WorkAddress.BuildingNameArabic = StructToByteArray(wrappedPublicData.WorkAddress.BuildingNameArabic);
            publicData.WorkAddress.BuildingNameEnglish = StructToByteArray(wrappedPublicData.WorkAddress.BuildingNameEnglish);
            publicData.WorkAddress.LandPhoneNo = StructToByteArray(wrappedPublicData.WorkAddress.LandPhoneNo);
            publicData.WorkAddress.MobilePhoneNumber = StructToByteArray(wrappedPublicData.WorkAddress.MobilePhoneNumber);
            publicData.WorkAddress.Email = StructToByteArray(wrappedPublicData.WorkAddress.Email);
            publicData.WorkAddress.DataSignature = StructToByteArray(wrappedPublicData.WorkAddress.DataSignature);
            return ret;
        }



        public static int ReadPublicDataContactless(uint CardHandle, Byte[] CardNumber, Byte[] DateOfBirth, Byte[] ExpiryDate, out CardHolderPublicDataEx publicData, bool ReadPhotography, bool ReadNonModifiableData, bool ReadModifiableData, bool SignatureValidation, bool ReadV2Data, bool ReadSignatureImage, bool ReadAddress)
        {
            WrappedCardHolderPublicData wrappedPublicData = new WrappedCardHolderPublicData();
            WrappedByteArray wrappedCardNumber = ByteArrayToStruct(CardNumber);
            WrappedByteArray wrappedDateOfBirth = ByteArrayToStruct(DateOfBirth);
            WrappedByteArray wrappedExpiryDate = ByteArrayToStruct(ExpiryDate);
            int ret = MW_ReadPublicDataContactless(CardHandle, ref wrappedCardNumber, ref wrappedDateOfBirth, ref wrappedExpiryDate, ref wrappedPublicData, ReadPhotography, ReadNonModifiableData, ReadModifiableData, SignatureValidation, ReadV2Data, ReadSignatureImage, ReadAddress);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            publicData = new CardHolderPublicDataEx();
            publicData.Photography_DataSigned = StructToByteArray(wrappedPublicData.Photography_DataSigned);
            publicData.CardHolderData_SF3_DataSigned = StructToByteArray(wrappedPublicData.CardHolderData_SF3_DataSigned);
            publicData.CardHolderData_SF5_DataSigned = StructToByteArray(wrappedPublicData.CardHolderData_SF5_DataSigned);
            publicData.Photography_Signature = StructToByteArray(wrappedPublicData.Photography_Signature);
            publicData.CardHolderData_SF3_Signature = StructToByteArray(wrappedPublicData.CardHolderData_SF3_Signature);
            publicData.CardHolderData_SF5_Signature = StructToByteArray(wrappedPublicData.CardHolderData_SF5_Signature);

            publicData.IdNumber = StructToByteArray(wrappedPublicData.IdNumber);
            publicData.CardNumber = StructToByteArray(wrappedPublicData.CardNumber);
            publicData.Photography = StructToByteArray(wrappedPublicData.Photography);
            publicData.IdType = StructToByteArray(wrappedPublicData.IdType);
            publicData.IssueDate = StructToByteArray(wrappedPublicData.IssueDate);
            publicData.ExpiryDate = StructToByteArray(wrappedPublicData.ExpiryDate);
            publicData.ArabicTitle = StructToByteArray(wrappedPublicData.ArabicTitle);
            publicData.ArabicFullName = StructToByteArray(wrappedPublicData.ArabicFullName);
            publicData.Title = StructToByteArray(wrappedPublicData.Title);
            publicData.FullName = StructToByteArray(wrappedPublicData.FullName);
            publicData.Sex = StructToByteArray(wrappedPublicData.Sex);
            publicData.ArabicNationality = StructToByteArray(wrappedPublicData.ArabicNationality);
            publicData.Nationality = StructToByteArray(wrappedPublicData.Nationality);
            publicData.DateOfBirth = StructToByteArray(wrappedPublicData.DateOfBirth);
            publicData.ArabicMotherFirstName = StructToByteArray(wrappedPublicData.ArabicMotherFirstName);
            publicData.MotherFirstName = StructToByteArray(wrappedPublicData.MotherFirstName);
            publicData.Occupation = StructToByteArray(wrappedPublicData.Occupation);
            publicData.MaritalStatus = StructToByteArray(wrappedPublicData.MaritalStatus);
            publicData.FamilyID = StructToByteArray(wrappedPublicData.FamilyID);
            publicData.HusbandIDN = StructToByteArray(wrappedPublicData.HusbandIDN);
            publicData.SponsorType = StructToByteArray(wrappedPublicData.SponsorType);
            publicData.SponsorNumber = StructToByteArray(wrappedPublicData.SponsorNumber);
            publicData.SponsorName = StructToByteArray(wrappedPublicData.SponsorName);
            publicData.ResidencyType = StructToByteArray(wrappedPublicData.ResidencyType);
            publicData.ResidencyNumber = StructToByteArray(wrappedPublicData.ResidencyNumber);
            publicData.ResidencyExpiryDate = StructToByteArray(wrappedPublicData.ResidencyExpiryDate);
            publicData.MOIRootCertificate = StructToByteArray(wrappedPublicData.MOIRootCertificate);
            publicData.OccupationArabic = StructToByteArray(wrappedPublicData.OccupationArabic);
            publicData.OccupationEnglish = StructToByteArray(wrappedPublicData.OccupationEnglish);
            publicData.OccupationTypeArabic = StructToByteArray(wrappedPublicData.OccupationTypeArabic);
            publicData.OccupationTypeEnglish = StructToByteArray(wrappedPublicData.OccupationTypeEnglish);
            publicData.OccupationField = StructToByteArray(wrappedPublicData.OccupationField);
            publicData.CompanyNameArabic = StructToByteArray(wrappedPublicData.CompanyNameArabic);
            publicData.CompanyNameEnglish = StructToByteArray(wrappedPublicData.CompanyNameEnglish);
            publicData.SponsorUnifiedNumber = StructToByteArray(wrappedPublicData.SponsorUnifiedNumber);
            publicData.PassportNumber = StructToByteArray(wrappedPublicData.PassportNumber);
            publicData.PassportType = StructToByteArray(wrappedPublicData.PassportType);
            publicData.PassportCountry = StructToByteArray(wrappedPublicData.PassportCountry);
            publicData.PassportCountryDescriptionArabic = StructToByteArray(wrappedPublicData.PassportCountryDescriptionArabic);
            publicData.PassportCountryDescriptionEnglish = StructToByteArray(wrappedPublicData.PassportCountryDescriptionEnglish);
            publicData.PassportIssueDate = StructToByteArray(wrappedPublicData.PassportIssueDate);
            publicData.PassportExpiryDate = StructToByteArray(wrappedPublicData.PassportExpiryDate);
            publicData.QualificationLevel = StructToByteArray(wrappedPublicData.QualificationLevel);
            publicData.QualificationLevelDescriptionArabic = StructToByteArray(wrappedPublicData.QualificationLevelDescriptionArabic);
            publicData.QualificationLevelDescriptionEnglish = StructToByteArray(wrappedPublicData.QualificationLevelDescriptionEnglish);
            publicData.DegreeDescriptionArabic = StructToByteArray(wrappedPublicData.DegreeDescriptionArabic);
            publicData.DegreeDescriptionEnglish = StructToByteArray(wrappedPublicData.DegreeDescriptionEnglish);
            publicData.FieldofStudy = StructToByteArray(wrappedPublicData.FieldofStudy);
            publicData.FieldofStudyArabic = StructToByteArray(wrappedPublicData.FieldofStudyArabic);
            publicData.FieldofStudyEnglish = StructToByteArray(wrappedPublicData.FieldofStudyEnglish);
            publicData.PlaceofStudyArabic = StructToByteArray(wrappedPublicData.PlaceofStudyArabic);
            publicData.PlaceofStudyEnglish = StructToByteArray(wrappedPublicData.PlaceofStudyEnglish);
            publicData.DateofGraduation = StructToByteArray(wrappedPublicData.DateofGraduation);
            publicData.MotherFullNameArabic = StructToByteArray(wrappedPublicData.MotherFullNameArabic);
            publicData.MotherFullNameEnglish = StructToByteArray(wrappedPublicData.MotherFullNameEnglish);
            publicData.PlaceOfBirthArabic = StructToByteArray(wrappedPublicData.PlaceOfBirthArabic);
            publicData.PlaceOfBirthEnglish = StructToByteArray(wrappedPublicData.PlaceOfBirthEnglish);
            publicData.HolderSignatureImage = StructToByteArray(wrappedPublicData.HolderSignatureImage);
            publicData.CardHolderData_SF7_Signature = StructToByteArray(wrappedPublicData.CardHolderData_SF7_Signature);
            publicData.HomeAddress = new CardHolderHomeAddress();
            publicData.HomeAddress.AddressTypeCode = StructToByteArray(wrappedPublicData.HomeAddress.AddressTypeCode);
            publicData.HomeAddress.LocationCode = StructToByteArray(wrappedPublicData.HomeAddress.LocationCode);
            publicData.HomeAddress.EmirateCode = StructToByteArray(wrappedPublicData.HomeAddress.EmirateCode);
            publicData.HomeAddress.EmirateDescriptionArabic = StructToByteArray(wrappedPublicData.HomeAddress.EmirateDescriptionArabic);
            publicData.HomeAddress.EmirateDescriptionEnglish = StructToByteArray(wrappedPublicData.HomeAddress.EmirateDescriptionEnglish);
            publicData.HomeAddress.CityCode = StructToByteArray(wrappedPublicData.HomeAddress.CityCode);
            publicData.HomeAddress.CityDescriptionArabic = StructToByteArray(wrappedPublicData.HomeAddress.CityDescriptionArabic);
            publicData.HomeAddress.CityDescriptionEnglish = StructToByteArray(wrappedPublicData.HomeAddress.CityDescriptionEnglish);
            publicData.HomeAddress.StreetArabic = StructToByteArray(wrappedPublicData.HomeAddress.StreetArabic);
            publicData.HomeAddress.StreetEnglish = StructToByteArray(wrappedPublicData.HomeAddress.StreetEnglish);
            publicData.HomeAddress.POBox = StructToByteArray(wrappedPublicData.HomeAddress.POBox);
            publicData.HomeAddress.AreaCode = StructToByteArray(wrappedPublicData.HomeAddress.AreaCode);
            publicData.HomeAddress.AreaDescriptionArabic = StructToByteArray(wrappedPublicData.HomeAddress.AreaDescriptionArabic);
            publicData.HomeAddress.AreaDescriptionEnglish = StructToByteArray(wrappedPublicData.HomeAddress.AreaDescriptionEnglish);
            publicData.HomeAddress.BuildingNameArabic = StructToByteArray(wrappedPublicData.HomeAddress.BuildingNameArabic);
            publicData.HomeAddress.BuildingNameEnglish = StructToByteArray(wrappedPublicData.HomeAddress.BuildingNameEnglish);
            publicData.HomeAddress.FlatNo = StructToByteArray(wrappedPublicData.HomeAddress.FlatNo);
            publicData.HomeAddress.ResidentPhoneNumber = StructToByteArray(wrappedPublicData.HomeAddress.ResidentPhoneNumber);
            publicData.HomeAddress.MobilePhoneNumber = StructToByteArray(wrappedPublicData.HomeAddress.MobilePhoneNumber);
            publicData.HomeAddress.Email = StructToByteArray(wrappedPublicData.HomeAddress.Email);
            publicData.HomeAddress.DataSignature = StructToByteArray(wrappedPublicData.HomeAddress.DataSignature);
            publicData.WorkAddress = new CardHolderWorkAddress();
            publicData.WorkAddress.AddressTypeCode = StructToByteArray(wrappedPublicData.WorkAddress.AddressTypeCode);
            publicData.WorkAddress.LocationCode = StructToByteArray(wrappedPublicData.WorkAddress.LocationCode);
            publicData.WorkAddress.CompanyNameArabic = StructToByteArray(wrappedPublicData.WorkAddress.CompanyNameArabic);
            publicData.WorkAddress.CompanyNameEnglish = StructToByteArray(wrappedPublicData.WorkAddress.CompanyNameEnglish);
            publicData.WorkAddress.EmirateCode = StructToByteArray(wrappedPublicData.WorkAddress.EmirateCode);
            publicData.WorkAddress.EmirateDescriptionArabic = StructToByteArray(wrappedPublicData.WorkAddress.EmirateDescriptionArabic);
            publicData.WorkAddress.EmirateDescriptionEnglish = StructToByteArray(wrappedPublicData.WorkAddress.EmirateDescriptionEnglish);
            publicData.WorkAddress.CityCode = StructToByteArray(wrappedPublicData.WorkAddress.CityCode);
            publicData.WorkAddress.CityDescriptionArabic = StructToByteArray(wrappedPublicData.WorkAddress.CityDescriptionArabic);
            publicData.WorkAddress.CityDescriptionEnglish = StructToByteArray(wrappedPublicData.WorkAddress.CityDescriptionEnglish);
            publicData.WorkAddress.StreetArabic = StructToByteArray(wrappedPublicData.WorkAddress.StreetArabic);
            publicData.WorkAddress.StreetEnglish = StructToByteArray(wrappedPublicData.WorkAddress.StreetEnglish);
            publicData.WorkAddress.POBox = StructToByteArray(wrappedPublicData.WorkAddress.POBox);
            publicData.WorkAddress.AreaCode = StructToByteArray(wrappedPublicData.WorkAddress.AreaCode);
            publicData.WorkAddress.AreaDescriptionArabic = StructToByteArray(wrappedPublicData.WorkAddress.AreaDescriptionArabic);
            publicData.WorkAddress.AreaDescriptionEnglish = StructToByteArray(wrappedPublicData.WorkAddress.AreaDescriptionEnglish);
            publicData.WorkAddress.BuildingNameArabic = StructToByteArray(wrappedPublicData.WorkAddress.BuildingNameArabic);
            publicData.WorkAddress.BuildingNameEnglish = StructToByteArray(wrappedPublicData.WorkAddress.BuildingNameEnglish);
            publicData.WorkAddress.LandPhoneNo = StructToByteArray(wrappedPublicData.WorkAddress.LandPhoneNo);
            publicData.WorkAddress.MobilePhoneNumber = StructToByteArray(wrappedPublicData.WorkAddress.MobilePhoneNumber);
            publicData.WorkAddress.Email = StructToByteArray(wrappedPublicData.WorkAddress.Email);
            publicData.WorkAddress.DataSignature = StructToByteArray(wrappedPublicData.WorkAddress.DataSignature);

            return ret;
        }

        public static int ReadPublicData(UInt32 CardHandle, out CardHolderPublicData publicData, bool ReadPhotography, bool ReadNonModifiableData, bool ReadModifiableData, bool SignatureValidation)
        {
            WrappedCardHolderPublicData wrappedPublicData = new WrappedCardHolderPublicData();
            int ret = MW_ReadPublicData(CardHandle, ref wrappedPublicData ,ReadPhotography, ReadNonModifiableData, ReadModifiableData, SignatureValidation);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            publicData = new CardHolderPublicData();
            publicData.Photography_DataSigned = StructToByteArray(wrappedPublicData.Photography_DataSigned);
            publicData.CardHolderData_SF3_DataSigned = StructToByteArray(wrappedPublicData.CardHolderData_SF3_DataSigned);
            publicData.CardHolderData_SF5_DataSigned = StructToByteArray(wrappedPublicData.CardHolderData_SF5_DataSigned);
            publicData.Photography_Signature = StructToByteArray(wrappedPublicData.Photography_Signature);
            publicData.CardHolderData_SF3_Signature = StructToByteArray(wrappedPublicData.CardHolderData_SF3_Signature);
            publicData.CardHolderData_SF5_Signature = StructToByteArray(wrappedPublicData.CardHolderData_SF5_Signature);

            publicData.IdNumber = StructToByteArray(wrappedPublicData.IdNumber);
            publicData.CardNumber = StructToByteArray(wrappedPublicData.CardNumber);
            publicData.Photography = StructToByteArray(wrappedPublicData.Photography);
            publicData.IdType = StructToByteArray(wrappedPublicData.IdType);
            publicData.IssueDate = StructToByteArray(wrappedPublicData.IssueDate);
            publicData.ExpiryDate = StructToByteArray(wrappedPublicData.ExpiryDate);
            publicData.ArabicTitle = StructToByteArray(wrappedPublicData.ArabicTitle);
            publicData.ArabicFullName = StructToByteArray(wrappedPublicData.ArabicFullName);
            publicData.Title = StructToByteArray(wrappedPublicData.Title);
            publicData.FullName= StructToByteArray(wrappedPublicData.FullName);
            publicData.Sex = StructToByteArray(wrappedPublicData.Sex);
            publicData.ArabicNationality= StructToByteArray(wrappedPublicData.ArabicNationality);
            publicData.Nationality= StructToByteArray(wrappedPublicData.Nationality);
            publicData.DateOfBirth= StructToByteArray(wrappedPublicData.DateOfBirth);
            publicData.ArabicMotherFirstName= StructToByteArray(wrappedPublicData.ArabicMotherFirstName);
            publicData.MotherFirstName= StructToByteArray(wrappedPublicData.MotherFirstName);
            publicData.Occupation= StructToByteArray(wrappedPublicData.Occupation);
            publicData.MaritalStatus= StructToByteArray(wrappedPublicData.MaritalStatus);
            publicData.FamilyID= StructToByteArray(wrappedPublicData.FamilyID);
            publicData.HusbandIDN= StructToByteArray(wrappedPublicData.HusbandIDN);
            publicData.SponsorType= StructToByteArray(wrappedPublicData.SponsorType);
            publicData.SponsorNumber= StructToByteArray(wrappedPublicData.SponsorNumber);
            publicData.SponsorName= StructToByteArray(wrappedPublicData.SponsorName);
            publicData.ResidencyType= StructToByteArray(wrappedPublicData.ResidencyType);
            publicData.ResidencyNumber= StructToByteArray(wrappedPublicData.ResidencyNumber);
            publicData.ResidencyExpiryDate= StructToByteArray(wrappedPublicData.ResidencyExpiryDate);
            publicData.MOIRootCertificate= StructToByteArray(wrappedPublicData.MOIRootCertificate);
            return ret;
        }
        public static int ReadPublicDataEx(UInt32 CardHandle, out CardHolderPublicDataEx publicData, bool ReadPhotography, bool ReadNonModifiableData, bool ReadModifiableData, bool SignatureValidation, bool ReadV2Fields, bool ReadSignatureImage, bool ReadAddress)
        {
            WrappedCardHolderPublicData wrappedPublicData = new WrappedCardHolderPublicData();
            int ret = MW_ReadPublicDataEx(CardHandle, ref wrappedPublicData, ReadPhotography, ReadNonModifiableData, ReadModifiableData, SignatureValidation, ReadV2Fields, ReadSignatureImage, ReadAddress);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            publicData = new CardHolderPublicDataEx();
            publicData.Photography_DataSigned = StructToByteArray(wrappedPublicData.Photography_DataSigned);
            publicData.CardHolderData_SF3_DataSigned = StructToByteArray(wrappedPublicData.CardHolderData_SF3_DataSigned);
            publicData.CardHolderData_SF5_DataSigned = StructToByteArray(wrappedPublicData.CardHolderData_SF5_DataSigned);
            publicData.Photography_Signature = StructToByteArray(wrappedPublicData.Photography_Signature);
            publicData.CardHolderData_SF3_Signature = StructToByteArray(wrappedPublicData.CardHolderData_SF3_Signature);
            publicData.CardHolderData_SF5_Signature = StructToByteArray(wrappedPublicData.CardHolderData_SF5_Signature);

            publicData.IdNumber = StructToByteArray(wrappedPublicData.IdNumber);
            publicData.CardNumber = StructToByteArray(wrappedPublicData.CardNumber);
            publicData.Photography = StructToByteArray(wrappedPublicData.Photography);
            publicData.IdType = StructToByteArray(wrappedPublicData.IdType);
            publicData.IssueDate = StructToByteArray(wrappedPublicData.IssueDate);
            publicData.ExpiryDate = StructToByteArray(wrappedPublicData.ExpiryDate);
            publicData.ArabicTitle = StructToByteArray(wrappedPublicData.ArabicTitle);
            publicData.ArabicFullName = StructToByteArray(wrappedPublicData.ArabicFullName);
            publicData.Title = StructToByteArray(wrappedPublicData.Title);
            publicData.FullName = StructToByteArray(wrappedPublicData.FullName);
            publicData.Sex = StructToByteArray(wrappedPublicData.Sex);
            publicData.ArabicNationality = StructToByteArray(wrappedPublicData.ArabicNationality);
            publicData.Nationality = StructToByteArray(wrappedPublicData.Nationality);
            publicData.DateOfBirth = StructToByteArray(wrappedPublicData.DateOfBirth);
            publicData.ArabicMotherFirstName = StructToByteArray(wrappedPublicData.ArabicMotherFirstName);
            publicData.MotherFirstName = StructToByteArray(wrappedPublicData.MotherFirstName);
            publicData.Occupation = StructToByteArray(wrappedPublicData.Occupation);
            publicData.MaritalStatus = StructToByteArray(wrappedPublicData.MaritalStatus);
            publicData.FamilyID = StructToByteArray(wrappedPublicData.FamilyID);
            publicData.HusbandIDN = StructToByteArray(wrappedPublicData.HusbandIDN);
            publicData.SponsorType = StructToByteArray(wrappedPublicData.SponsorType);
            publicData.SponsorNumber = StructToByteArray(wrappedPublicData.SponsorNumber);
            publicData.SponsorName = StructToByteArray(wrappedPublicData.SponsorName);
            publicData.ResidencyType = StructToByteArray(wrappedPublicData.ResidencyType);
            publicData.ResidencyNumber = StructToByteArray(wrappedPublicData.ResidencyNumber);
            publicData.ResidencyExpiryDate = StructToByteArray(wrappedPublicData.ResidencyExpiryDate);
            publicData.MOIRootCertificate = StructToByteArray(wrappedPublicData.MOIRootCertificate);
            publicData.OccupationArabic = StructToByteArray(wrappedPublicData.OccupationArabic);
            publicData.OccupationEnglish = StructToByteArray(wrappedPublicData.OccupationEnglish);
            publicData.OccupationTypeArabic = StructToByteArray(wrappedPublicData.OccupationTypeArabic);
            publicData.OccupationTypeEnglish = StructToByteArray(wrappedPublicData.OccupationTypeEnglish);
            publicData.OccupationField = StructToByteArray(wrappedPublicData.OccupationField);
            publicData.CompanyNameArabic = StructToByteArray(wrappedPublicData.CompanyNameArabic);
            publicData.CompanyNameEnglish = StructToByteArray(wrappedPublicData.CompanyNameEnglish);
            publicData.SponsorUnifiedNumber = StructToByteArray(wrappedPublicData.SponsorUnifiedNumber);
            publicData.PassportNumber = StructToByteArray(wrappedPublicData.PassportNumber);
            publicData.PassportType = StructToByteArray(wrappedPublicData.PassportType);
            publicData.PassportCountry = StructToByteArray(wrappedPublicData.PassportCountry);
            publicData.PassportCountryDescriptionArabic = StructToByteArray(wrappedPublicData.PassportCountryDescriptionArabic);
            publicData.PassportCountryDescriptionEnglish = StructToByteArray(wrappedPublicData.PassportCountryDescriptionEnglish);
            publicData.PassportIssueDate = StructToByteArray(wrappedPublicData.PassportIssueDate);
            publicData.PassportExpiryDate = StructToByteArray(wrappedPublicData.PassportExpiryDate);
            publicData.QualificationLevel = StructToByteArray(wrappedPublicData.QualificationLevel);
            publicData.QualificationLevelDescriptionArabic = StructToByteArray(wrappedPublicData.QualificationLevelDescriptionArabic);
            publicData.QualificationLevelDescriptionEnglish = StructToByteArray(wrappedPublicData.QualificationLevelDescriptionEnglish);
            publicData.DegreeDescriptionArabic = StructToByteArray(wrappedPublicData.DegreeDescriptionArabic);
            publicData.DegreeDescriptionEnglish = StructToByteArray(wrappedPublicData.DegreeDescriptionEnglish);
            publicData.FieldofStudy = StructToByteArray(wrappedPublicData.FieldofStudy);
            publicData.FieldofStudyArabic = StructToByteArray(wrappedPublicData.FieldofStudyArabic);
            publicData.FieldofStudyEnglish = StructToByteArray(wrappedPublicData.FieldofStudyEnglish);
            publicData.PlaceofStudyArabic = StructToByteArray(wrappedPublicData.PlaceofStudyArabic);
            publicData.PlaceofStudyEnglish = StructToByteArray(wrappedPublicData.PlaceofStudyEnglish);
            publicData.DateofGraduation = StructToByteArray(wrappedPublicData.DateofGraduation);
            publicData.MotherFullNameArabic = StructToByteArray(wrappedPublicData.MotherFullNameArabic);
            publicData.MotherFullNameEnglish = StructToByteArray(wrappedPublicData.MotherFullNameEnglish);
            publicData.PlaceOfBirthArabic = StructToByteArray(wrappedPublicData.PlaceOfBirthArabic);
            publicData.PlaceOfBirthEnglish = StructToByteArray(wrappedPublicData.PlaceOfBirthEnglish);
            publicData.HolderSignatureImage = StructToByteArray(wrappedPublicData.HolderSignatureImage);
            publicData.CardHolderData_SF7_Signature = StructToByteArray(wrappedPublicData.CardHolderData_SF7_Signature);
            publicData.HomeAddress = new CardHolderHomeAddress();
            publicData.HomeAddress.AddressTypeCode = StructToByteArray(wrappedPublicData.HomeAddress.AddressTypeCode);
            publicData.HomeAddress.LocationCode = StructToByteArray(wrappedPublicData.HomeAddress.LocationCode);
            publicData.HomeAddress.EmirateCode = StructToByteArray(wrappedPublicData.HomeAddress.EmirateCode);
            publicData.HomeAddress.EmirateDescriptionArabic = StructToByteArray(wrappedPublicData.HomeAddress.EmirateDescriptionArabic);
            publicData.HomeAddress.EmirateDescriptionEnglish = StructToByteArray(wrappedPublicData.HomeAddress.EmirateDescriptionEnglish);
            publicData.HomeAddress.CityCode = StructToByteArray(wrappedPublicData.HomeAddress.CityCode);
            publicData.HomeAddress.CityDescriptionArabic = StructToByteArray(wrappedPublicData.HomeAddress.CityDescriptionArabic);
            publicData.HomeAddress.CityDescriptionEnglish = StructToByteArray(wrappedPublicData.HomeAddress.CityDescriptionEnglish);
            publicData.HomeAddress.StreetArabic = StructToByteArray(wrappedPublicData.HomeAddress.StreetArabic);
            publicData.HomeAddress.StreetEnglish = StructToByteArray(wrappedPublicData.HomeAddress.StreetEnglish);
            publicData.HomeAddress.POBox = StructToByteArray(wrappedPublicData.HomeAddress.POBox);
            publicData.HomeAddress.AreaCode = StructToByteArray(wrappedPublicData.HomeAddress.AreaCode);
            publicData.HomeAddress.AreaDescriptionArabic = StructToByteArray(wrappedPublicData.HomeAddress.AreaDescriptionArabic);
            publicData.HomeAddress.AreaDescriptionEnglish = StructToByteArray(wrappedPublicData.HomeAddress.AreaDescriptionEnglish);
            publicData.HomeAddress.BuildingNameArabic = StructToByteArray(wrappedPublicData.HomeAddress.BuildingNameArabic);
            publicData.HomeAddress.BuildingNameEnglish = StructToByteArray(wrappedPublicData.HomeAddress.BuildingNameEnglish);
            publicData.HomeAddress.FlatNo = StructToByteArray(wrappedPublicData.HomeAddress.FlatNo);
            publicData.HomeAddress.ResidentPhoneNumber = StructToByteArray(wrappedPublicData.HomeAddress.ResidentPhoneNumber);
            publicData.HomeAddress.MobilePhoneNumber = StructToByteArray(wrappedPublicData.HomeAddress.MobilePhoneNumber);
            publicData.HomeAddress.Email = StructToByteArray(wrappedPublicData.HomeAddress.Email);
            publicData.HomeAddress.DataSignature = StructToByteArray(wrappedPublicData.HomeAddress.DataSignature);

            publicData.WorkAddress = new CardHolderWorkAddress();
            publicData.WorkAddress.AddressTypeCode = StructToByteArray(wrappedPublicData.WorkAddress.AddressTypeCode);
            publicData.WorkAddress.LocationCode = StructToByteArray(wrappedPublicData.WorkAddress.LocationCode);
            publicData.WorkAddress.CompanyNameArabic = StructToByteArray(wrappedPublicData.WorkAddress.CompanyNameArabic);
            publicData.WorkAddress.CompanyNameEnglish = StructToByteArray(wrappedPublicData.WorkAddress.CompanyNameEnglish);
            publicData.WorkAddress.EmirateCode = StructToByteArray(wrappedPublicData.WorkAddress.EmirateCode);
            publicData.WorkAddress.EmirateDescriptionArabic = StructToByteArray(wrappedPublicData.WorkAddress.EmirateDescriptionArabic);
            publicData.WorkAddress.EmirateDescriptionEnglish = StructToByteArray(wrappedPublicData.WorkAddress.EmirateDescriptionEnglish);
            publicData.WorkAddress.CityCode = StructToByteArray(wrappedPublicData.WorkAddress.CityCode);
            publicData.WorkAddress.CityDescriptionArabic = StructToByteArray(wrappedPublicData.WorkAddress.CityDescriptionArabic);
            publicData.WorkAddress.CityDescriptionEnglish = StructToByteArray(wrappedPublicData.WorkAddress.CityDescriptionEnglish);
            publicData.WorkAddress.StreetArabic = StructToByteArray(wrappedPublicData.WorkAddress.StreetArabic);
            publicData.WorkAddress.StreetEnglish = StructToByteArray(wrappedPublicData.WorkAddress.StreetEnglish);
            publicData.WorkAddress.POBox = StructToByteArray(wrappedPublicData.WorkAddress.POBox);
            publicData.WorkAddress.AreaCode = StructToByteArray(wrappedPublicData.WorkAddress.AreaCode);
            publicData.WorkAddress.AreaDescriptionArabic = StructToByteArray(wrappedPublicData.WorkAddress.AreaDescriptionArabic);
            publicData.WorkAddress.AreaDescriptionEnglish = StructToByteArray(wrappedPublicData.WorkAddress.AreaDescriptionEnglish);
            publicData.WorkAddress.BuildingNameArabic = StructToByteArray(wrappedPublicData.WorkAddress.BuildingNameArabic);
            publicData.WorkAddress.BuildingNameEnglish = StructToByteArray(wrappedPublicData.WorkAddress.BuildingNameEnglish);
            publicData.WorkAddress.LandPhoneNo = StructToByteArray(wrappedPublicData.WorkAddress.LandPhoneNo);
            publicData.WorkAddress.MobilePhoneNumber = StructToByteArray(wrappedPublicData.WorkAddress.MobilePhoneNumber);
            publicData.WorkAddress.Email = StructToByteArray(wrappedPublicData.WorkAddress.Email);
            publicData.WorkAddress.DataSignature = StructToByteArray(wrappedPublicData.WorkAddress.DataSignature);
            return ret;
        }
        public static int ReadFamilyBookData(UInt32 cardHandle, out RalreLia.AE.FamilyBookData.FamilyBookData familyBookData)
        {

            WrappedFamilyBookData familyBook = new WrappedFamilyBookData();

            int ret = MW_ReadFamilyBookData(cardHandle, ref familyBook);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);

            familyBookData = new RalreLia.AE.FamilyBookData.FamilyBookData();
            FillFamilyBookData(familyBook, familyBookData);

            return ret;
        }

        #region Helpers

        internal static void FillFamilyBookData(WrappedFamilyBookData wrappedFamilybook,
            RalreLia.AE.FamilyBookData.FamilyBookData familyBookData)
        {
            familyBookData.FamilyHead = new FamilyHeadData();
            WrappedFamilyHeadData familyHead =
                ((WrappedFamilyHeadData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.FamilyHead,
                                                               typeof(WrappedFamilyHeadData)));
            familyBookData.FamilyHead.FamilyHeadIDN = StructToByteArray(familyHead.FamilyHeadIDN);
            familyBookData.FamilyHead.FamilyID = StructToByteArray(familyHead.FamilyID);
            familyBookData.FamilyHead.EmirateNameArabic = StructToByteArray(familyHead.EmirateNameArabic);
            familyBookData.FamilyHead.EmirateNameEnglish = StructToByteArray(familyHead.EmirateNameEnglish);
            familyBookData.FamilyHead.FirstNameArabic = StructToByteArray(familyHead.FirstNameArabic);
            familyBookData.FamilyHead.FirstNameEnglish = StructToByteArray(familyHead.FirstNameEnglish);
            familyBookData.FamilyHead.FatherNameArabic = StructToByteArray(familyHead.FatherNameArabic);
            familyBookData.FamilyHead.FatherNameEnglish = StructToByteArray(familyHead.FatherNameEnglish);
            familyBookData.FamilyHead.GrandFatherNameArabic = StructToByteArray(familyHead.GrandFatherNameArabic);
            familyBookData.FamilyHead.GrandFatherNameEnglish = StructToByteArray(familyHead.GrandFatherNameEnglish);
            familyBookData.FamilyHead.TribeArabic = StructToByteArray(familyHead.TribeArabic);
            familyBookData.FamilyHead.TribeEnglish = StructToByteArray(familyHead.TribeEnglish);
            familyBookData.FamilyHead.ClanArabic = StructToByteArray(familyHead.ClanArabic);
            familyBookData.FamilyHead.ClanEnglish = StructToByteArray(familyHead.ClanEnglish);
            familyBookData.FamilyHead.NationalityCode = StructToByteArray(familyHead.NationalityCode);
            familyBookData.FamilyHead.NationalityArabic = StructToByteArray(familyHead.NationalityArabic);
            familyBookData.FamilyHead.NationalityEnglish = StructToByteArray(familyHead.NationalityEnglish);
            familyBookData.FamilyHead.Sex = StructToByteArray(familyHead.Sex);
            familyBookData.FamilyHead.DateOfBirth = StructToByteArray(familyHead.DateOfBirth);
            familyBookData.FamilyHead.PlaceOfBirthArabic = StructToByteArray(familyHead.PlaceOfBirthArabic);
            familyBookData.FamilyHead.PlaceOfBirthEnglish = StructToByteArray(familyHead.PlaceOfBirthEnglish);
            familyBookData.FamilyHead.MotherFullNameArabic = StructToByteArray(familyHead.MotherFullNameArabic);
            familyBookData.FamilyHead.MotherFullNameEnglish = StructToByteArray(familyHead.MotherFullNameEnglish);
            familyBookData.FamilyHead.DataSignature = StructToByteArray(familyHead.DataSignature);

            familyBookData.Wife1 = GetWifeData((WrappedWifeData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Wife1, typeof(WrappedWifeData)));
            familyBookData.Wife2 = GetWifeData((WrappedWifeData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Wife2, typeof(WrappedWifeData)));
            familyBookData.Wife3 = GetWifeData((WrappedWifeData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Wife3, typeof(WrappedWifeData)));
            familyBookData.Wife4 = GetWifeData((WrappedWifeData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Wife4, typeof(WrappedWifeData)));

            familyBookData.Child1 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child1, typeof(WrappedChildData)));
            familyBookData.Child2 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child2, typeof(WrappedChildData)));
            familyBookData.Child3 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child3, typeof(WrappedChildData)));
            familyBookData.Child4 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child4, typeof(WrappedChildData)));
            familyBookData.Child5 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child5, typeof(WrappedChildData)));
            familyBookData.Child6 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child6, typeof(WrappedChildData)));
            familyBookData.Child7 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child7, typeof(WrappedChildData)));
            familyBookData.Child8 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child8, typeof(WrappedChildData)));
            familyBookData.Child9 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child9, typeof(WrappedChildData)));
            familyBookData.Child10 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child10, typeof(WrappedChildData)));
            familyBookData.Child11 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child11, typeof(WrappedChildData)));
            familyBookData.Child12 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child12, typeof(WrappedChildData)));
            familyBookData.Child13 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child13, typeof(WrappedChildData)));
            familyBookData.Child14 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child14, typeof(WrappedChildData)));
            familyBookData.Child15 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child15, typeof(WrappedChildData)));
            familyBookData.Child16 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child16, typeof(WrappedChildData)));
            familyBookData.Child17 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child17, typeof(WrappedChildData)));
            familyBookData.Child18 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child18, typeof(WrappedChildData)));
            familyBookData.Child19 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child19, typeof(WrappedChildData)));
            familyBookData.Child20 = GetChildData((WrappedChildData)System.Runtime.InteropServices.Marshal.PtrToStructure(wrappedFamilybook.Child20, typeof(WrappedChildData)));
        }
        #endregion
        public static int IsCardGenuine(uint CardHandle)
        {
            return MW_IsCardGenuine(CardHandle);
        }
        public static int IsCardGenuineEx(uint CardHandle)
        {
            return MW_IsCardGenuineEx(CardHandle);
        }
        #endregion

        #region MOC Functions V2

        public static int GetMOCBiometricInformationTemplate(uint CardHandle, out BIT bit1, out BIT bit2)
        {
            WrappedBIT wBit1 = new WrappedBIT();
            WrappedBIT wBit2 = new WrappedBIT();
            int ret = MW_GetMOCBiometricInformationTemplate(CardHandle, ref wBit1, ref wBit2);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            bit1 = new BIT();
            bit1.FingerIndex = wBit1.FingerIndex;
            bit1.ReferenceDataQualifier = wBit1.ReferenceDataQualifier;

            bit2 = new BIT();
            bit2.FingerIndex = wBit2.FingerIndex;
            bit2.ReferenceDataQualifier = wBit2.ReferenceDataQualifier;
            
            return ret;

        }
        public static int GetMOCSerialNumber(uint CardHandle, out Byte[] MOCSerialNumber)
        {
            WrappedByteArray array = new WrappedByteArray();
            int ret = MW_GetMOCSerialNumber(CardHandle, ref array);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            MOCSerialNumber = StructToByteArray(array);
            return ret;
        }

        public static int GetMOCAppletState(uint CardHandle, out Byte[] MOCAppletState)
        {
            WrappedByteArray array = new WrappedByteArray();
            int ret = MW_GetMOCAppletState(CardHandle, ref array);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            MOCAppletState = StructToByteArray(array);
            return ret;
        }

        public static int GetMaxFailedMatch(uint CardHandle, out Byte[] maxFailedMatch)
        {
            WrappedByteArray array = new WrappedByteArray();
            int ret = MW_GetMaxFailedMatch(CardHandle, ref array);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            maxFailedMatch = StructToByteArray(array);
            return ret;
        }

        public static int GetMOCAlgorithmVersion(uint CardHandle, out Byte[] algorithmVersion)
        {
            WrappedByteArray array = new WrappedByteArray();
            int ret = MW_GetMOCAlgorithmVersion(CardHandle, ref array);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            algorithmVersion = StructToByteArray(array);
            return ret;
        }
        #endregion

        #region Biometric Functions V2
        public static int CaptureAndConvert(int sensorID, int seconds_TimeOut, FTP_Template template)
        {
            WrappedFTP_Template wTemplate = new WrappedFTP_Template();
            wTemplate.FingerIndex = template.FingerIndex;
            wTemplate.Format = template.Format;
            int ret = MW_CaptureAndConvert(sensorID, seconds_TimeOut, ref wTemplate);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            template.FingerIndex = wTemplate.FingerIndex;
            template.Format = wTemplate.Format;
            template.Fingerprint = StructToByteArray(wTemplate.Fingerprint);
            return ret;
        }

        public static int CaptureImage(int sensorID, int seconds_TimeOut, FTP_Image image)
        {
            WrappedFTP_Image wImage = new WrappedFTP_Image();
            wImage.FingerIndex = image.FingerIndex;
            int ret = MW_CaptureImage(sensorID, seconds_TimeOut, ref wImage);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            image.FingerIndex = wImage.FingerIndex;
            image.Height = wImage.Height;
            image.Width = wImage.Width;
            image.Quality = wImage.Quality;
            image.Pixels = new byte[wImage.Height * wImage.Width];
            Marshal.Copy(wImage.Pixels, image.Pixels, 0, wImage.Height * wImage.Width);
            return ret;

        }

        public static int ConvertImage(FTP_Image image, int FormatType,out FTP_Template template)
        {
            WrappedFTP_Image wImage = new WrappedFTP_Image();
            wImage.FingerIndex = image.FingerIndex;
            wImage.Height = image.Height;
            wImage.Width = image.Width;
            wImage.Pixels = Marshal.AllocHGlobal(image.Width*image.Height);
            Marshal.Copy(image.Pixels, 0, wImage.Pixels, image.Height * image.Width);
            WrappedFTP_Template wTemplate = new WrappedFTP_Template();
            wTemplate.Format = FormatType;
            int ret = MW_ConvertImage(ref wImage, ref wTemplate);
            Marshal.FreeHGlobal(wImage.Pixels);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            template = new FTP_Template();
            template.FingerIndex = wTemplate.FingerIndex;
            template.Format = wTemplate.Format;
            template.Fingerprint = StructToByteArray(wTemplate.Fingerprint);
            return ret;
        }

        public static int ConvertBmpImage(byte[] bmpImage, int FormatType,out FTP_Template template)
        {
            WrappedByteArray array = ByteArrayToStruct(bmpImage);
            WrappedFTP_Template wTemplate = new WrappedFTP_Template();
            wTemplate.Format = FormatType;
            int ret = MW_ConvertBmpImage(ref array, ref wTemplate);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            template = new FTP_Template();
            template.FingerIndex = wTemplate.FingerIndex;
            template.Format = wTemplate.Format;
            template.Fingerprint = StructToByteArray(wTemplate.Fingerprint);
            return ret;

        }
        
        public static int MatchOnCard(UInt32 CardHandle, BIT bit, FTP_Template template)
        {
            WrappedBIT wBit = new WrappedBIT();
            wBit.FingerIndex = bit.FingerIndex;
            wBit.ReferenceDataQualifier = bit.ReferenceDataQualifier;
            WrappedFTP_Template wTemplate = new WrappedFTP_Template();
            wTemplate.FingerIndex = template.FingerIndex;
            wTemplate.Format = template.Format;
            wTemplate.Fingerprint = ByteArrayToStruct(template.Fingerprint);
            int ret = MW_MatchOnCard(CardHandle, ref wBit, ref wTemplate);

            if (ret == ErrorCodes.E_MOC_APPLICATION_BLOCKED)
                throw new MOCApplicationBlockedException(ErrorCodes.GetErrorMessage(ret),ret);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            return ret;
        }

        public static Int32 ReadFingerprints(uint CardHandle, out FTP_Template Tpl1, out FTP_Template Tpl2)
        {
            WrappedFTP_Template wTpl1 = new WrappedFTP_Template();
            WrappedFTP_Template wTpl2 = new WrappedFTP_Template();
            int ret = MW_ReadFingerprints(CardHandle, ref wTpl1, ref wTpl2);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            Tpl1 = new FTP_Template();
            Tpl1.FingerIndex = wTpl1.FingerIndex;
            Tpl1.Format = wTpl1.Format;
            Tpl1.Fingerprint = StructToByteArray(wTpl1.Fingerprint);
            Tpl2 = new FTP_Template();
            Tpl2.FingerIndex = wTpl2.FingerIndex;
            Tpl2.Format = wTpl2.Format;
            Tpl2.Fingerprint = StructToByteArray(wTpl2.Fingerprint);
            return ret;
        }

        public static Int32 ReadFingerprintsBinaryData(uint CardHandle, out Byte[] fingerprintsBinaryData)
        {
            WrappedByteArray wArray = new WrappedByteArray();
            int ret = MW_ReadFingerprintsBinaryData(CardHandle, ref wArray);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            fingerprintsBinaryData = StructToByteArray(wArray);
            return ret;
        }

        public static int Match(FTP_Template template1, FTP_Template template2)
        {
            WrappedFTP_Template wTpl1 = new WrappedFTP_Template();
            WrappedFTP_Template wTpl2 = new WrappedFTP_Template();
            wTpl1.FingerIndex = template1.FingerIndex;
            wTpl1.Format = template1.Format;
            wTpl1.Fingerprint = ByteArrayToStruct(template1.Fingerprint);
            wTpl2.FingerIndex = template2.FingerIndex;
            wTpl2.Format = template2.Format;
            wTpl2.Fingerprint = ByteArrayToStruct(template2.Fingerprint);
            int ret = MW_Match(ref wTpl1, ref wTpl2);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            return ret;
        }

        #endregion

        #region PKI Functions

        public static int GenerateCardCryptogram(UInt32 CardHandle, byte[] SM_Challenge, out byte[] cardCryptogram)
        {
            WrappedByteArray sM_Challenge = ByteArrayToStruct(SM_Challenge);
            WrappedByteArray cryptogram = ByteArrayToStruct(new Byte[12]);
            int ret = MW_GenerateCardCryptogram(CardHandle, ref sM_Challenge, ref cryptogram);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            cardCryptogram = StructToByteArray(cryptogram);
            return ret;
        }
        
        public static int GetFamilyBookCryptogram(UInt32 CardHandle, byte[] SM_Challenge, out byte[] cardCryptogram)
        {
            WrappedByteArray sM_Challenge = ByteArrayToStruct(SM_Challenge);
            WrappedByteArray cryptogram = ByteArrayToStruct(new Byte[12]);
            int ret = MW_GetFamilyBookCryptogram(CardHandle, ref sM_Challenge, ref cryptogram);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            cardCryptogram = StructToByteArray(cryptogram);
            return ret;
        }

        public static int VerifyCipheredPIN(UInt32 CardHandle, byte[] cipheredPIN)
        {
            WrappedByteArray PIN = ByteArrayToStruct(cipheredPIN);
            int ret = MW_VerifyCipheredPIN(CardHandle, ref PIN);
            if (ret == ErrorCodes.E_ID_APPLICATION_BLOCKED)
            {
                throw new IDApplicationBlockedException(ErrorCodes.GetErrorMessage(ret), ret);
            }
            if (ret == ErrorCodes.E_SM_CARD_NOT_GENUINE || ret == ErrorCodes.E_ID_APPLICATION_VERIFY_CIPHERED_PIN)
            {
                throw new CardNotGenuineException(ErrorCodes.GetErrorMessage(ret), ret);
            }
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            return ret;
        }
        
        public static int ExportCertificates(UInt32 CardHandle, int cardVersion, out byte[] authCert, out byte[] signCert)
        {
            WrappedByteArray authC = new WrappedByteArray();
            WrappedByteArray signC = new WrappedByteArray();
            int ret = MW_ExportCertificates(CardHandle,cardVersion, ref authC, ref signC);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            authCert = StructToByteArray(authC);
            signCert = StructToByteArray(signC);
            return ret;
        }



        public static int ExportRFUCertificate(UInt32 CardHandle,int RFUNumber, out byte[] rfuCert)
        {
            WrappedByteArray rfuC = new WrappedByteArray();
            int ret = MW_ExportRFUCertificate(CardHandle, RFUNumber, ref rfuC);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            rfuCert = StructToByteArray(rfuC);
            return ret;
        }


        public static int SignData(UInt32 CardHandle, String Pin,byte[] Data,out byte [] Signature)
        {
            WrappedByteArray pin;
            WrappedByteArray data;
            WrappedByteArray signature = new WrappedByteArray();
            pin=ByteArrayToStruct(Encoding.ASCII.GetBytes(Pin));
            data=ByteArrayToStruct(Data);
            
            int ret = MW_SignData(CardHandle, ref pin, ref data, ref signature);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            Signature=StructToByteArray(signature);
            return ret;
        }


        public static int SignWithRFU(UInt32 CardHandle, String Pin,int RFUNumber,byte[] Data, out byte[] Signature)
        {
            WrappedByteArray pin;
            WrappedByteArray data;
            WrappedByteArray signature = new WrappedByteArray();
            pin = ByteArrayToStruct(ASCIIEncoding.ASCII.GetBytes(Pin));
            data = ByteArrayToStruct(Data);

            int ret = MW_SignWithRFU(CardHandle, ref pin,RFUNumber, ref data, ref signature);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            Signature = StructToByteArray(signature);
            return ret;
        }


        public static int SignDataZF(UInt32 CardHandle,int CardVersion, byte[] Data, out byte[] Signature)
        {
            WrappedByteArray data;
            WrappedByteArray signature = new WrappedByteArray();
            data = ByteArrayToStruct(Data);

            int ret = MW_SignDataZF(CardHandle,CardVersion, ref data, ref signature);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            Signature = StructToByteArray(signature);
            return ret;
        }

        public static int Authenticate_PinCached(UInt32 CardHandle,byte[] Data,out byte [] Signature)
        {
            WrappedByteArray data;
            WrappedByteArray signature = new WrappedByteArray();
            data=ByteArrayToStruct(Data);
            int ret = MW_Authenticate_PinCached(CardHandle, ref data, ref signature);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            Signature = StructToByteArray(signature);
            return ret;
        }

        public static int Authenticate(UInt32 CardHandle,String Pin, byte[] Data, out byte[] Signature)
        {
            WrappedByteArray pin;
            WrappedByteArray data;
            WrappedByteArray signature = new WrappedByteArray();
            pin=ByteArrayToStruct(System.Text.Encoding.ASCII.GetBytes(Pin));
            data=ByteArrayToStruct(Data);
            
            int ret = MW_Authenticate(CardHandle, ref pin, ref data, ref signature);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            Signature = StructToByteArray(signature);
            return ret;
        }
        #endregion

        #region Secure Messaging Functions
        public static int MOC_Verify(uint CardHandle, byte[] SM_Command)
        {
            WrappedByteArray sMC=ByteArrayToStruct(SM_Command);
            int ret=MW_MOC_Verify(CardHandle, ref sMC);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            return ret;
        }

        public static int MOC_MutualAuthentication(uint CardHandle, byte[] SMCryptogramAndMac, out byte[] SMCryptogram)
        {
            WrappedByteArray cryptogrammAndMac = ByteArrayToStruct(SMCryptogramAndMac);
            WrappedByteArray cryptogram = new WrappedByteArray();
            int ret = MW_MOC_MutualAuthentication(CardHandle, ref cryptogrammAndMac, ref cryptogram);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            SMCryptogram = StructToByteArray(cryptogram);
            return ret;
        }

        public static int MOC_GetChallenge(uint CardHandle, out byte[] Challenge)
        {
            WrappedByteArray challenge = new WrappedByteArray();
            int ret = MW_MOC_GetChallenge(CardHandle, ref challenge);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            Challenge = StructToByteArray(challenge);
            return ret;
        }

        public static int SM_LoadRefIdInfo(uint SM_ID, int RefId, out byte[] RefInfo)
        {
            WrappedByteArray refinfo = new WrappedByteArray();
            int ret = MW_SM_LoadRefIdInfo(SM_ID, RefId, ref refinfo);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            RefInfo = StructToByteArray(refinfo);
            return ret;
        }


        public static int SM_LoadRefIds(uint SM_ID, out byte[] RefIds)
        {
            WrappedByteArray refIds = new WrappedByteArray();
            int ret = MW_SM_LoadRefIds(SM_ID, ref refIds);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            RefIds = StructToByteArray(refIds);
            return ret;
        }

        public static int SM_Init(uint SM_ID, byte[] PIN)
        {
            WrappedByteArray pin = ByteArrayToStruct(PIN);
            int ret = MW_SM_Init(SM_ID, ref pin);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            return ret;
        }

        public static int SM_OpenContext(uint SM_ID)
        {
            int ret = MW_SM_OpenContext(SM_ID);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            return ret;
        }


        public static int SM_CloseContext(uint SM_ID, int SM_Context)
        {
            int ret = MW_SM_CloseContext(SM_ID, SM_Context);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            return ret;
        }

        public static int SM_MOC_GenerateSessionKeys(uint SM_ID, int Context, int ContextExt, byte[] CardCryptogram, byte[] Kauth, byte[] Kmac, byte[] TRND, out byte[] SessionKeys)
        {
            WrappedByteArray cardCryptogram=ByteArrayToStruct(CardCryptogram);
            WrappedByteArray kauth = ByteArrayToStruct(Kauth);
            WrappedByteArray kmac = ByteArrayToStruct(Kmac);
            WrappedByteArray trnd = ByteArrayToStruct(TRND);
            WrappedByteArray sessionKeys = new WrappedByteArray();
            int ret = MW_SM_MOC_GenerateSessionKeys(SM_ID,Context,ContextExt,ref cardCryptogram,ref kauth,ref kmac,ref trnd,ref sessionKeys);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            SessionKeys = StructToByteArray(sessionKeys);
            return ret;
        }

        public static int SM_MOC_BuildSMCommand(byte[] APDU_Command, byte[] APDU_Data, int SM_Command_Case, byte[] Kmac_session, byte[] ICV_session, out byte[] SM_Command)
        {
            WrappedByteArray APDU_command = ByteArrayToStruct(APDU_Command);
            WrappedByteArray APDU_data = ByteArrayToStruct(APDU_Data);
            WrappedByteArray kmac_session = ByteArrayToStruct(Kmac_session);
            WrappedByteArray icv_session = ByteArrayToStruct(ICV_session);
            WrappedByteArray SM_command = new WrappedByteArray();
            int ret = MW_SM_MOC_BuildSMCommand(ref APDU_command,ref APDU_data ,SM_Command_Case, ref kmac_session , ref icv_session,ref SM_command);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            SM_Command = StructToByteArray(SM_command);
            return ret;
        }

        public static Terminal SM_MOC_MutualAuthentication(uint SM_ID, int Context, int ContextExt, int RefAuthKey, int RefMacKey, byte[] CSN, byte[] RNDICC, byte[] SNICC)
        {
            WrappedByteArray CSN_ = ByteArrayToStruct(CSN);
            WrappedByteArray RND_ICC = ByteArrayToStruct(RNDICC);
            WrappedByteArray SN_ICC = ByteArrayToStruct(SNICC);
            WrappedByteArray sKauth = new WrappedByteArray();
            WrappedByteArray sKmac = new WrappedByteArray();
            WrappedByteArray tRND = new WrappedByteArray();
            WrappedByteArray smCryptogram = new WrappedByteArray();
            int ret = MW_SM_MOC_MutualAuthentication(SM_ID, Context, ContextExt, RefAuthKey, RefMacKey, ref CSN_, ref RND_ICC, ref SN_ICC, ref sKauth, ref sKmac, ref tRND, ref smCryptogram);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            Terminal r = new Terminal();
            r.DaughterKeyAuth = StructToByteArray(sKauth);
            r.DaughterKeyMac = StructToByteArray(sKmac);
            r.TerminalRandom32Bytes = StructToByteArray(tRND);
            r.SmCryptogram = StructToByteArray(smCryptogram);
            return r;
            
        }

        public static int SM_GetChallenge(uint SM_ID, int Context, out byte[] SM_Challenge)
        {
            WrappedByteArray challenge = ByteArrayToStruct(new byte[8]);
            int ret = MW_SM_GetChallenge(SM_ID, Context, ref challenge);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);

            SM_Challenge = StructToByteArray(challenge);
            return ret;
            
        }

        public static int SM_GetCipheredPIN(uint SM_ID,int Context,int RefId_Pin1,int RefId_Key1,byte[] CSN,byte [] SM_Challenge,byte [] CardCryptogram, out byte []CipheredPin)
        {
            WrappedByteArray csn=ByteArrayToStruct(CSN);
            WrappedByteArray sm_challenge=ByteArrayToStruct(SM_Challenge);
            WrappedByteArray cardCryptogram=ByteArrayToStruct(CardCryptogram);
            WrappedByteArray cipheredPin=ByteArrayToStruct(new Byte[10]);
            int ret=MW_SM_GetCipheredPIN(SM_ID, Context, RefId_Pin1, RefId_Key1, ref csn, ref sm_challenge, ref cardCryptogram, ref cipheredPin);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            CipheredPin = StructToByteArray(cipheredPin);
            return ret;
        }


        public static int SM_GetFamilyBookCipheredPIN(uint SM_ID, int Context, int RefId_Pin1, int RefId_Key1, byte[] CSN, byte[] SM_Challenge, byte[] CardCryptogram, out byte[] CipheredPin)
        {
            WrappedByteArray csn = ByteArrayToStruct(CSN);
            WrappedByteArray sm_challenge = ByteArrayToStruct(SM_Challenge);
            WrappedByteArray cardCryptogram = ByteArrayToStruct(CardCryptogram);
            WrappedByteArray cipheredPin = ByteArrayToStruct(new Byte[10]);
            int ret = MW_SM_GetFamilyBookCipheredPIN(SM_ID, Context, RefId_Pin1, RefId_Key1, ref csn, ref sm_challenge, ref cardCryptogram, ref cipheredPin);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            CipheredPin = StructToByteArray(cipheredPin);
            return ret;
        }

        public static int SM_PKI_GenerateSessionKeys(uint SM_ID, int Context, int ContextExt, byte[] CardCryptogram, byte[] Kauth, byte[] Kmac, byte[] TRND, byte[] IFDRND,out byte[] SessionKeys)
        {
            WrappedByteArray cardCryptogram = ByteArrayToStruct(CardCryptogram);
            WrappedByteArray kauth = ByteArrayToStruct(Kauth);
            WrappedByteArray kmac = ByteArrayToStruct(Kmac);
            WrappedByteArray trnd = ByteArrayToStruct(TRND);
            WrappedByteArray ifdrnd = ByteArrayToStruct(IFDRND);
            WrappedByteArray sessionkeys = new WrappedByteArray();
            int ret = MW_SM_PKI_GenerateSessionKeys(SM_ID, Context, ContextExt, ref cardCryptogram, ref kauth, ref kmac, ref trnd, ref ifdrnd, ref sessionkeys);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            SessionKeys = StructToByteArray(sessionkeys);
            return ret;
        }

        public static int SM_PKI_BuildSMCommand(byte[] APDU_Command, byte[] Kauth_session, byte[] Kmac_session, byte[] ICV_session,out byte[] SM_Command)
        {
            WrappedByteArray APDU_command = ByteArrayToStruct(APDU_Command);
            WrappedByteArray kauth_session = ByteArrayToStruct(Kauth_session);
            WrappedByteArray kmac_session = ByteArrayToStruct(Kmac_session);
            WrappedByteArray icv_session = ByteArrayToStruct(ICV_session);
            WrappedByteArray SM_command = new WrappedByteArray();
            int ret = MW_SM_PKI_BuildSMCommand(ref APDU_command,ref kauth_session,ref kmac_session,ref  icv_session,ref SM_command);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            SM_Command = StructToByteArray(SM_command);
            return ret;
        }


        public static int PKI_MutualAuthentication(uint CardHandle, byte[] SMCryptogramAndMac, out byte[] Cryptogram)
        {
            WrappedByteArray sMCryptogramAndMac = ByteArrayToStruct(SMCryptogramAndMac);
            WrappedByteArray cryptogram = new WrappedByteArray();
            int ret = MW_PKI_MutualAuthentication(CardHandle, ref sMCryptogramAndMac, ref cryptogram);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            Cryptogram = StructToByteArray(cryptogram);
            return ret;
        }

        public static Terminal SM_PKI_MutualAuthentication(uint SM_ID, int Context, int ContextExt, int RefAuthKey, int RefMacKey, byte[] CSN, byte[] RNDICC, byte[] SNICC)
        {
            WrappedByteArray CSN_ = ByteArrayToStruct(CSN);
            WrappedByteArray RND_ICC = ByteArrayToStruct(RNDICC);
            WrappedByteArray SN_ICC = ByteArrayToStruct(SNICC);
            WrappedByteArray sKauth = new WrappedByteArray();
            WrappedByteArray sKmac = new WrappedByteArray();
            WrappedByteArray tRND32 = new WrappedByteArray();
            WrappedByteArray smCryptogram = new WrappedByteArray();
            WrappedByteArray tRND8 = new WrappedByteArray();
            int ret = MW_SM_PKI_MutualAuthentication(SM_ID, Context, ContextExt, RefAuthKey, RefMacKey, ref CSN_, ref RND_ICC, ref SN_ICC, ref sKauth, ref sKmac, ref tRND32, ref smCryptogram, ref tRND8);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            Terminal r = new Terminal();
            r.DaughterKeyAuth = StructToByteArray(sKauth);
            r.DaughterKeyMac = StructToByteArray(sKmac);
            r.TerminalRandom32Bytes = StructToByteArray(tRND32);
            r.SmCryptogram = StructToByteArray(smCryptogram);
            r.TerminalRandom8Bytes = StructToByteArray(tRND8);
            return r;

        }

        public static int SM_PKI_BuildSMResetCommand(uint SM_ID,int Context,int RefAdminPKIKey,byte[] APDU_Command,byte[] CSN,byte[] NewPIN,byte[] Kauth_session, byte[] Kmac_session, byte[] ICV_session, out byte[] SM_Command)
        {
            WrappedByteArray APDU_command = ByteArrayToStruct(APDU_Command);
            WrappedByteArray CSN_ = ByteArrayToStruct(CSN);
            WrappedByteArray newEncodedPIN=ByteArrayToStruct(NewPIN);
            WrappedByteArray kauth_session = ByteArrayToStruct(Kauth_session);
            WrappedByteArray kmac_session = ByteArrayToStruct(Kmac_session);
            WrappedByteArray icv_session = ByteArrayToStruct(ICV_session);
            WrappedByteArray SM_command = new WrappedByteArray();
            int ret = MW_SM_PKI_BuildSMResetCommand(SM_ID, Context,RefAdminPKIKey, ref APDU_command, ref CSN_,ref newEncodedPIN, ref kauth_session, ref kmac_session, ref icv_session, ref SM_command);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            SM_Command = StructToByteArray(SM_command);
            return ret;
        }


        public static int PKI_EncodePIN(byte[] PIN, out byte[] encodedPIN)
        {
            WrappedByteArray pin = ByteArrayToStruct(PIN);
            WrappedByteArray encodedpin = new WrappedByteArray();
            int ret=MW_PKI_EncodePIN(ref pin,ref encodedpin);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            encodedPIN = StructToByteArray(encodedpin);
            return ret;
        }


        public static int PKI_GetChallenge(uint CardHandle, out byte[] Challenge)
        {
            WrappedByteArray challenge = new WrappedByteArray();
            int ret = MW_PKI_GetChallenge(CardHandle, ref challenge);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            Challenge = StructToByteArray(challenge);
            return ret;
        }
        
        public static int PKI_GetSerialNumber(uint CardHandle, out byte[] SerialNumber)
        {
            WrappedByteArray serial = new WrappedByteArray();
            int ret = MW_PKI_GetSerialNumber(CardHandle, ref serial);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            SerialNumber = StructToByteArray(serial);
            return ret;
        }

        public static int PKI_SendSMCommand(uint CardHandle, byte[] SM_Command)
        {
            WrappedByteArray sMC = ByteArrayToStruct(SM_Command);
            int ret = MW_PKI_SendSMCommand(CardHandle, ref sMC);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            return ret;
        }


        public static int SM_CheckCrycks(uint SM_ID, int Context, int Ref_ID3F02, byte[] CSN, byte[] Crycks, byte[] TRND)
        {
            WrappedByteArray cSN=ByteArrayToStruct(CSN);
            WrappedByteArray crycks=ByteArrayToStruct(Crycks);
            WrappedByteArray tRND=ByteArrayToStruct(TRND);
            int ret=MW_SM_CheckCrycks(SM_ID,Context,Ref_ID3F02,ref cSN,ref crycks,ref tRND);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            return ret;
        }
        public static int InternalAuthenticate(UInt32 CardHandle, byte[] challenge, out byte[] Crycks)
        {
            WrappedByteArray challenge_ = ByteArrayToStruct(challenge);
            WrappedByteArray crycks = new WrappedByteArray();
            int ret = MW_InternalAuthenticate(CardHandle, ref challenge_, ref crycks);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            Crycks = StructToByteArray(crycks);
            return ret;
        }
        #endregion

        #region Card Functions

        public static int UnBlockPIN(UInt32 CardHandle, byte[] PIN)
        {
            WrappedByteArray pin = ByteArrayToStruct(PIN);
            int ret = MW_UnBlockPIN(CardHandle, ref pin);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            return ret;
        }
        
        public static int ChangePIN(UInt32 CardHandle, byte[] oldPIN, byte[] newPIN)
        {
            WrappedByteArray oldpin = ByteArrayToStruct(oldPIN);
            WrappedByteArray newpin = ByteArrayToStruct(newPIN);
            int ret = MW_ChangePIN(CardHandle, ref oldpin, ref newpin);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            return ret;
        }

        public static int VerifyPIN(UInt32 CardHandle, byte[] PIN)
        {
            WrappedByteArray pin = ByteArrayToStruct(PIN);
            int ret = MW_VerifyPIN(CardHandle, ref pin);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            return ret;
        }
        #endregion

        #region MIFARE Functions

        public static int MF1_IsMifareEmulationActive(UInt32 CardHandle)
        {
            int ret=MW_MF1_IsMifareEmulationActive(CardHandle);
            if (ret < 0)
                throw ErrorCodes.GetMiddlewareException(ret);
            return ret;
        }

        public static UInt32 MF1_SwitchToMifareEmulation(int ReaderID,UInt32 Context, UInt32 CardHandle,String ReaderName)
        {
            return MW_MF1_SwitchToMifareEmulation(ReaderID,Context,CardHandle, ReaderName);
        }

        public static int MF1_LoadKey(UInt32 CardHandle, byte KeyNr, byte[] Key)
        {

            WrappedByteArray wKey = ByteArrayToStruct(Key);
            return MW_MF1_LoadKey(CardHandle, KeyNr, ref wKey);
        }

        public static int MF1_ReadBinary(UInt32 CardHandle, byte BlockNr, byte KeyNr, byte KeyType, out byte[] Data)
        {
            WrappedByteArray wData = new WrappedByteArray();
            int ret = MW_MF1_ReadBinary(CardHandle, BlockNr, KeyNr, KeyType, ref wData);
            Data = StructToByteArray(wData);
            return ret;
        }

        public static int MF1_UpdateBinary(UInt32 CardHandle, byte BlockNr, byte KeyNr, byte KeyType,byte[] Data)
        {
            WrappedByteArray wData = ByteArrayToStruct(Data);
            int ret = MW_MF1_UpdateBinary(CardHandle, BlockNr, KeyNr, KeyType, ref wData);
            return ret;
        }
        public static int MF1_UpdateKey(UInt32 CardHandle, byte SectorNr, byte KeyNr, byte KeyType, byte[] AuthKey, byte[] Key)
        {
            WrappedByteArray wKey = ByteArrayToStruct(Key);
            WrappedByteArray wAuthKeyKey = ByteArrayToStruct(AuthKey);
            int ret=MW_MF1_UpdateKey(CardHandle, SectorNr, KeyNr, KeyType, ref wAuthKeyKey, ref wKey);
            return ret;

        }
        #endregion

        #region Labour Functions

        #region Admin Functions

        public static int LabourCreateKey(UInt32 CardHandle, byte KeyFileID, byte KeyNumber, byte[] KeyValue)
        {

            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            return MW_LabourCreateKey(CardHandle, KeyFileID, KeyNumber, ref wKeyValue);
        }

        public static int LabourCreatePIN(UInt32 CardHandle, byte PinNumber, byte[] PinValue)
        {
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            return MW_LabourCreatePIN(CardHandle, PinNumber, ref wPinValue);
        }

        public static int LabourCreateDataFile(UInt32 CardHandle, byte FileID, RalreLia.AE.Containers.FAC ReadAC, RalreLia.AE.Containers.FAC UpdateAC, int fileSize)
        {
            WrappedFAC wReadAC = new WrappedFAC();
            wReadAC.ProtectionLevel = ReadAC.ProtectionLevel;
            wReadAC.KeyFile = ReadAC.KeyFile;
            wReadAC.PinNumber = ReadAC.PinNumber;
            WrappedFAC wUpdateAC = new WrappedFAC();
            wUpdateAC.ProtectionLevel = UpdateAC.ProtectionLevel;
            wUpdateAC.KeyFile = UpdateAC.KeyFile;
            wUpdateAC.PinNumber = UpdateAC.PinNumber;
            return MW_LabourCreateDataFile(CardHandle, FileID, ref wReadAC, ref wUpdateAC, fileSize);
        }

        #endregion

        #region General Functions

        public static int LabourUpdateBinary(UInt32 CardHandle, byte FileID, byte PinNumber, byte[] PinValue, byte KeyFileID, byte KeyNumber, byte[] KeyValue, int offset, byte[] Data)
        {
            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            WrappedByteArray wData = ByteArrayToStruct(Data);
            return MW_LabourUpdateBinary(CardHandle, FileID, PinNumber, ref wPinValue, KeyFileID, KeyNumber, ref wKeyValue, offset, ref wData);
        }

        public static int LabourReadBinary(UInt32 CardHandle, byte FileID, byte PinNumber, byte[] PinValue, byte KeyFileID, byte KeyNumber, byte[] KeyValue, int offset, int size, out byte[] Data)
        {
            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            WrappedByteArray wData = new WrappedByteArray();
            int ret = MW_LabourReadBinary(CardHandle, FileID, PinNumber, ref wPinValue, KeyFileID, KeyNumber, ref wKeyValue, offset, size, ref wData);
            if (ret < 0)
                throw new MiddlewareException(ret);
            Data = StructToByteArray(wData);
            return ret;
        }

        public static int LabourFreezeAccessConditions(UInt32 CardHandle, byte FileID, bool lockUpdate, bool lockRead)
        {
            return MW_LabourFreezeAccessConditions(CardHandle, FileID, lockUpdate, lockRead);

        }

        #endregion

        #endregion

        #region Health Insurance Functions

        #region Admin Functions

        public static int HealthInsuranceCreateKey(UInt32 CardHandle, byte KeyFileID, byte KeyNumber, byte[] KeyValue)
        {

            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            return MW_HealthInsuranceCreateKey(CardHandle, KeyFileID, KeyNumber, ref wKeyValue);
        }

        public static int HealthInsuranceCreatePIN(UInt32 CardHandle, byte PinNumber, byte[] PinValue)
        {
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            return MW_HealthInsuranceCreatePIN(CardHandle, PinNumber, ref wPinValue);
        }

        public static int HealthInsuranceCreateDataFile(UInt32 CardHandle, byte FileID, RalreLia.AE.Containers.FAC ReadAC, RalreLia.AE.Containers.FAC UpdateAC, int fileSize)
        {
            WrappedFAC wReadAC = new WrappedFAC();
            wReadAC.ProtectionLevel = ReadAC.ProtectionLevel;
            wReadAC.KeyFile = ReadAC.KeyFile;
            wReadAC.PinNumber = ReadAC.PinNumber;
            WrappedFAC wUpdateAC = new WrappedFAC();
            wUpdateAC.ProtectionLevel = UpdateAC.ProtectionLevel;
            wUpdateAC.KeyFile = UpdateAC.KeyFile;
            wUpdateAC.PinNumber = UpdateAC.PinNumber;
            return MW_HealthInsuranceCreateDataFile(CardHandle, FileID, ref wReadAC, ref wUpdateAC, fileSize);
        }

        #endregion

        #region General Functions

        public static int HealthInsuranceUpdateBinary(UInt32 CardHandle, byte FileID, byte PinNumber, byte[] PinValue, byte KeyFileID, byte KeyNumber, byte[] KeyValue, int offset, byte[] Data)
        {
            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            WrappedByteArray wData = ByteArrayToStruct(Data);
            return MW_HealthInsuranceUpdateBinary(CardHandle, FileID, PinNumber, ref wPinValue, KeyFileID, KeyNumber, ref wKeyValue, offset, ref wData);
        }

        public static int HealthInsuranceReadBinary(UInt32 CardHandle, byte FileID, byte PinNumber, byte[] PinValue, byte KeyFileID, byte KeyNumber, byte[] KeyValue, int offset, int size, out byte[] Data)
        {
            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            WrappedByteArray wData = new WrappedByteArray();
            int ret = MW_HealthInsuranceReadBinary(CardHandle, FileID, PinNumber, ref wPinValue, KeyFileID, KeyNumber, ref wKeyValue, offset, size, ref wData);
            if (ret < 0)
                throw new MiddlewareException(ret);
            Data = StructToByteArray(wData);
            return ret;
        }

        public static int HealthInsuranceFreezeAccessConditions(UInt32 CardHandle, byte FileID, bool lockUpdate, bool lockRead)
        {
            return MW_HealthInsuranceFreezeAccessConditions(CardHandle, FileID, lockUpdate, lockRead);

        }

        #endregion

        #endregion

        #region Defense Functions

        #region Admin Functions

        public static int DefenseCreateKey(UInt32 CardHandle, byte KeyFileID, byte KeyNumber, byte[] KeyValue)
        {

            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            return MW_DefenseCreateKey(CardHandle, KeyFileID, KeyNumber, ref wKeyValue);
        }

        public static int DefenseCreatePIN(UInt32 CardHandle, byte PinNumber, byte[] PinValue)
        {
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            return MW_DefenseCreatePIN(CardHandle, PinNumber, ref wPinValue);
        }

        public static int DefenseCreateDataFile(UInt32 CardHandle, byte FileID, RalreLia.AE.Containers.FAC ReadAC, RalreLia.AE.Containers.FAC UpdateAC, int fileSize)
        {
            WrappedFAC wReadAC = new WrappedFAC();
            wReadAC.ProtectionLevel = ReadAC.ProtectionLevel;
            wReadAC.KeyFile = ReadAC.KeyFile;
            wReadAC.PinNumber = ReadAC.PinNumber;
            WrappedFAC wUpdateAC = new WrappedFAC();
            wUpdateAC.ProtectionLevel = UpdateAC.ProtectionLevel;
            wUpdateAC.KeyFile = UpdateAC.KeyFile;
            wUpdateAC.PinNumber = UpdateAC.PinNumber;
            return MW_DefenseCreateDataFile(CardHandle, FileID, ref wReadAC, ref wUpdateAC, fileSize);
        }

        #endregion

        #region General Functions

        public static int DefenseUpdateBinary(UInt32 CardHandle, byte FileID, byte PinNumber, byte[] PinValue, byte KeyFileID, byte KeyNumber, byte[] KeyValue, int offset, byte[] Data)
        {
            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            WrappedByteArray wData = ByteArrayToStruct(Data);
            return MW_DefenseUpdateBinary(CardHandle, FileID, PinNumber, ref wPinValue, KeyFileID, KeyNumber, ref wKeyValue, offset, ref wData);
        }

        public static int DefenseReadBinary(UInt32 CardHandle, byte FileID, byte PinNumber, byte[] PinValue, byte KeyFileID, byte KeyNumber, byte[] KeyValue, int offset, int size, out byte[] Data)
        {
            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            WrappedByteArray wData = new WrappedByteArray();
            int ret = MW_DefenseReadBinary(CardHandle, FileID, PinNumber, ref wPinValue, KeyFileID, KeyNumber, ref wKeyValue, offset, size, ref wData);
            if (ret < 0)
                throw new MiddlewareException(ret);
            Data = StructToByteArray(wData);
            return ret;
        }

        public static int DefenseFreezeAccessConditions(UInt32 CardHandle, byte FileID, bool lockUpdate, bool lockRead)
        {
            return MW_DefenseFreezeAccessConditions(CardHandle, FileID, lockUpdate, lockRead);

        }

        #endregion

        #endregion

        #region Social Services Functions

        #region Admin Functions

        public static int SocialServicesCreateKey(UInt32 CardHandle, byte KeyFileID, byte KeyNumber, byte[] KeyValue)
        {

            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            return MW_SocialServicesCreateKey(CardHandle, KeyFileID, KeyNumber, ref wKeyValue);
        }

        public static int SocialServicesCreatePIN(UInt32 CardHandle, byte PinNumber, byte[] PinValue)
        {
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            return MW_SocialServicesCreatePIN(CardHandle, PinNumber, ref wPinValue);
        }

        public static int SocialServicesCreateDataFile(UInt32 CardHandle, byte FileID, RalreLia.AE.Containers.FAC ReadAC, RalreLia.AE.Containers.FAC UpdateAC, int fileSize)
        {
            WrappedFAC wReadAC = new WrappedFAC();
            wReadAC.ProtectionLevel = ReadAC.ProtectionLevel;
            wReadAC.KeyFile = ReadAC.KeyFile;
            wReadAC.PinNumber = ReadAC.PinNumber;
            WrappedFAC wUpdateAC = new WrappedFAC();
            wUpdateAC.ProtectionLevel = UpdateAC.ProtectionLevel;
            wUpdateAC.KeyFile = UpdateAC.KeyFile;
            wUpdateAC.PinNumber = UpdateAC.PinNumber;
            return MW_SocialServicesCreateDataFile(CardHandle, FileID, ref wReadAC, ref wUpdateAC, fileSize);
        }

        #endregion

        #region General Functions

        public static int SocialServicesUpdateBinary(UInt32 CardHandle, byte FileID, byte PinNumber, byte[] PinValue, byte KeyFileID, byte KeyNumber, byte[] KeyValue, int offset, byte[] Data)
        {
            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            WrappedByteArray wData = ByteArrayToStruct(Data);
            return MW_SocialServicesUpdateBinary(CardHandle, FileID, PinNumber, ref wPinValue, KeyFileID, KeyNumber, ref wKeyValue, offset, ref wData);
        }

        public static int SocialServicesReadBinary(UInt32 CardHandle, byte FileID, byte PinNumber, byte[] PinValue, byte KeyFileID, byte KeyNumber, byte[] KeyValue, int offset, int size, out byte[] Data)
        {
            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            WrappedByteArray wData = new WrappedByteArray();
            int ret = MW_SocialServicesReadBinary(CardHandle, FileID, PinNumber, ref wPinValue, KeyFileID, KeyNumber, ref wKeyValue, offset, size, ref wData);
            if (ret < 0)
                throw new MiddlewareException(ret);
            Data = StructToByteArray(wData);
            return ret;
        }

        public static int SocialServicesFreezeAccessConditions(UInt32 CardHandle, byte FileID, bool lockUpdate, bool lockRead)
        {
            return MW_SocialServicesFreezeAccessConditions(CardHandle, FileID, lockUpdate, lockRead);

        }

        #endregion

        #endregion

        #region Qualification Functions

        #region Admin Functions

        public static int QualificationCreateKey(UInt32 CardHandle, byte KeyFileID, byte KeyNumber, byte[] KeyValue)
        {

            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            return MW_QualificationCreateKey(CardHandle, KeyFileID, KeyNumber, ref wKeyValue);
        }

        public static int QualificationCreatePIN(UInt32 CardHandle, byte PinNumber, byte[] PinValue)
        {
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            return MW_QualificationCreatePIN(CardHandle, PinNumber, ref wPinValue);
        }

        public static int QualificationCreateDataFile(UInt32 CardHandle, byte FileID, RalreLia.AE.Containers.FAC ReadAC, RalreLia.AE.Containers.FAC UpdateAC, int fileSize)
        {
            WrappedFAC wReadAC = new WrappedFAC();
            wReadAC.ProtectionLevel = ReadAC.ProtectionLevel;
            wReadAC.KeyFile = ReadAC.KeyFile;
            wReadAC.PinNumber = ReadAC.PinNumber;
            WrappedFAC wUpdateAC = new WrappedFAC();
            wUpdateAC.ProtectionLevel = UpdateAC.ProtectionLevel;
            wUpdateAC.KeyFile = UpdateAC.KeyFile;
            wUpdateAC.PinNumber = UpdateAC.PinNumber;
            return MW_QualificationCreateDataFile(CardHandle, FileID, ref wReadAC, ref wUpdateAC, fileSize);
        }

        #endregion

        #region General Functions

        public static int QualificationUpdateBinary(UInt32 CardHandle, byte FileID, byte PinNumber, byte[] PinValue, byte KeyFileID, byte KeyNumber, byte[] KeyValue, int offset, byte[] Data)
        {
            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            WrappedByteArray wData = ByteArrayToStruct(Data);
            return MW_QualificationUpdateBinary(CardHandle, FileID, PinNumber, ref wPinValue, KeyFileID, KeyNumber, ref wKeyValue, offset, ref wData);
        }

        public static int QualificationReadBinary(UInt32 CardHandle, byte FileID, byte PinNumber, byte[] PinValue, byte KeyFileID, byte KeyNumber, byte[] KeyValue, int offset, int size, out byte[] Data)
        {
            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            WrappedByteArray wData = new WrappedByteArray();
            int ret = MW_QualificationReadBinary(CardHandle, FileID, PinNumber, ref wPinValue, KeyFileID, KeyNumber, ref wKeyValue, offset, size, ref wData);
            if (ret < 0)
                throw new MiddlewareException(ret);
            Data = StructToByteArray(wData);
            return ret;
        }

        public static int QualificationFreezeAccessConditions(UInt32 CardHandle, byte FileID, bool lockUpdate, bool lockRead)
        {
            return MW_QualificationFreezeAccessConditions(CardHandle, FileID, lockUpdate, lockRead);

        }

        #endregion

        #endregion

        #region Driving License Functions

        #region Admin Functions

        public static int DrivingLicenseCreateKey(UInt32 CardHandle, byte KeyFileID, byte KeyNumber, byte[] KeyValue)
        {

            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            return MW_DrivingLicenseCreateKey(CardHandle, KeyFileID, KeyNumber, ref wKeyValue);
        }

        public static int DrivingLicenseCreatePIN(UInt32 CardHandle, byte PinNumber, byte[] PinValue)
        {
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            return MW_DrivingLicenseCreatePIN(CardHandle, PinNumber, ref wPinValue);
        }

        public static int DrivingLicenseCreateDataFile(UInt32 CardHandle, byte FileID, RalreLia.AE.Containers.FAC ReadAC, RalreLia.AE.Containers.FAC UpdateAC, int fileSize)
        {
            WrappedFAC wReadAC = new WrappedFAC();
            wReadAC.ProtectionLevel = ReadAC.ProtectionLevel;
            wReadAC.KeyFile = ReadAC.KeyFile;
            wReadAC.PinNumber = ReadAC.PinNumber;
            WrappedFAC wUpdateAC = new WrappedFAC();
            wUpdateAC.ProtectionLevel = UpdateAC.ProtectionLevel;
            wUpdateAC.KeyFile = UpdateAC.KeyFile;
            wUpdateAC.PinNumber = UpdateAC.PinNumber;
            return MW_DrivingLicenseCreateDataFile(CardHandle, FileID, ref wReadAC, ref wUpdateAC, fileSize);
        }

        #endregion

        #region General Functions

        public static int DrivingLicenseUpdateBinary(UInt32 CardHandle, byte FileID, byte PinNumber, byte[] PinValue, byte KeyFileID, byte KeyNumber, byte[] KeyValue, int offset, byte[] Data)
        {
            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            WrappedByteArray wData = ByteArrayToStruct(Data);
            return MW_DrivingLicenseUpdateBinary(CardHandle, FileID, PinNumber, ref wPinValue, KeyFileID, KeyNumber, ref wKeyValue, offset, ref wData);
        }

        public static int DrivingLicenseReadBinary(UInt32 CardHandle, byte FileID, byte PinNumber, byte[] PinValue, byte KeyFileID, byte KeyNumber, byte[] KeyValue, int offset, int size, out byte[] Data)
        {
            WrappedByteArray wKeyValue = ByteArrayToStruct(KeyValue);
            WrappedByteArray wPinValue = ByteArrayToStruct(PinValue);
            WrappedByteArray wData = new WrappedByteArray();
            int ret = MW_DrivingLicenseReadBinary(CardHandle, FileID, PinNumber, ref wPinValue, KeyFileID, KeyNumber, ref wKeyValue, offset, size, ref wData);
            if (ret < 0)
                throw new MiddlewareException(ret);
            Data = StructToByteArray(wData);
            return ret;
        }

        public static int DrivingLicenseFreezeAccessConditions(UInt32 CardHandle, byte FileID, bool lockUpdate, bool lockRead)
        {
            return MW_DrivingLicenseFreezeAccessConditions(CardHandle, FileID, lockUpdate, lockRead);

        }
        #endregion
        #endregion


        #region Secure Modification
        public static int UpdateModifiablePublicData(UInt32 CardHandle, byte[] PublicModifiableDataFile)
        {
            WrappedByteArray wPublicModifiableDataFile = ByteArrayToStruct(PublicModifiableDataFile);
            int ret = MW_UpdateModifiablePublicData(CardHandle, ref wPublicModifiableDataFile);
            if (ret < 0)
                throw new MiddlewareException(ret);
            return ret;
        }

        public static int UpdateAdress(UInt32 CardHandle, byte FileID, byte[] AdressDataFile)
        {
            WrappedByteArray wAdressDataFile = ByteArrayToStruct(AdressDataFile);
            int ret = MW_UpdateAdress(CardHandle, FileID, ref wAdressDataFile);
            if (ret < 0)
                throw new MiddlewareException(ret);
            return ret;
        }

        public static int UpdateFamilyBook(UInt32 CardHandle, byte FileID, byte[] FamilyBookDataFile)
        {
            WrappedByteArray wFamilyBookDataFile = ByteArrayToStruct(FamilyBookDataFile);
            int ret = MW_UpdateFamilyBook(CardHandle, FileID, ref wFamilyBookDataFile);
            if (ret < 0)
                throw new MiddlewareException(ret);
            return ret;
        }

        #endregion

        #region Certificates

        public static int SetRFUPIN(UInt32 CardHandle, byte[] PIN)
        {
            WrappedByteArray pin;

            pin = ByteArrayToStruct(PIN);
            int ret = MW_SetRFUPIN(CardHandle, ref pin);
            if (ret < 0)
                throw new MiddlewareException(ret);
            return ret;
        }



        public static int LoadRFUCertificate(UInt32 CardHandle, int rfuNumber, byte[] PIN, byte[] PublicKeyParameter, byte[] CertificateParameter, String P12FilePath, String P12Password)
        {
            WrappedByteArray pin;
            WrappedByteArray pkc;
            WrappedByteArray cc;

            pin = ByteArrayToStruct(PIN);
            pkc = ByteArrayToStruct(PublicKeyParameter);
            cc = ByteArrayToStruct(CertificateParameter);

            int ret = MW_LoadRFUCertificate(CardHandle, rfuNumber, ref pin, ref pkc, ref cc, P12FilePath, P12Password);
            if (ret < 0)
                throw new MiddlewareException(ret);
            return ret;
        }

        #endregion

        #region Contactless

        public static int ReadFingerprintsContactlessWithMRZData(uint CardHandle, byte[] MRZData, out FTP_Template tpl1, out FTP_Template tpl2)
        {
            WrappedFTP_Template Tpl1 = new WrappedFTP_Template();
            WrappedFTP_Template Tpl2 = new WrappedFTP_Template();

            WrappedByteArray bCardNumber = ByteArrayToStruct(MRZData);
            int ret = MW_ReadFingerprintsContactlessWithMRZData(CardHandle, ref bCardNumber, ref Tpl1, ref Tpl2);
            if (ret < 0)
                throw new MiddlewareException(ret);
            tpl1 = new FTP_Template();
            tpl1.FingerIndex = Tpl1.FingerIndex;
            tpl1.Format = Tpl1.Format;
            tpl1.Fingerprint = StructToByteArray(Tpl1.Fingerprint);
            tpl2 = new FTP_Template();
            tpl2.FingerIndex = Tpl2.FingerIndex;
            tpl2.Format = Tpl2.Format;
            tpl2.Fingerprint = StructToByteArray(Tpl2.Fingerprint);
            return ret;
        }

        public static int ReadFingerprintsContactless(uint CardHandle, byte[] CardNumber, byte[] DateOfBirth, byte[] ExpiryDate, out FTP_Template tpl1, out FTP_Template tpl2)
        {
            WrappedFTP_Template Tpl1 = new WrappedFTP_Template();
            WrappedFTP_Template Tpl2 = new WrappedFTP_Template();

            WrappedByteArray bCardNumber = ByteArrayToStruct(CardNumber);
            WrappedByteArray bDateOfBirth = ByteArrayToStruct(DateOfBirth);
            WrappedByteArray bExpiryDate = ByteArrayToStruct(ExpiryDate);
            int ret = MW_ReadFingerprintsContactless(CardHandle, ref bCardNumber, ref bDateOfBirth, ref bExpiryDate, ref Tpl1, ref Tpl2);
            if (ret < 0)
                throw new MiddlewareException(ret);
            tpl1 = new FTP_Template();
            tpl1.FingerIndex = Tpl1.FingerIndex;
            tpl1.Format = Tpl1.Format;
            tpl1.Fingerprint = StructToByteArray(Tpl1.Fingerprint);
            tpl2 = new FTP_Template();
            tpl2.FingerIndex = Tpl2.FingerIndex;
            tpl2.Format = Tpl2.Format;
            tpl2.Fingerprint = StructToByteArray(Tpl2.Fingerprint);
            return ret;
        }

        #endregion
        #region Init Common Configuration

        public static void LoadConfiguration()
        {
            Int64 apiVersion = (int)IDCardWrapper.MW_Init();
            if (apiVersion < 0)
                throw ErrorCodes.GetMiddlewareException((int)apiVersion);
        }

        #endregion
    }
}
