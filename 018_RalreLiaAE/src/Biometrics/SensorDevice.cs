/*
 * Represents a fingerprint sensor by an integer ID and a display name, and drives capture through
 * IDCardWrapper. A template capture creates an FTP_Template, sets its format and finger index, and
 * hands it to the wrapper to fill. Image capture works the same way with an FTP_Image. Overloads
 * without a timeout use 10 seconds. The capture methods are virtual so subclasses can replace
 * them. Apart from MiddlewareException, which passes through, exceptions are wrapped in
 * MiddlewareException.
 */
using System;

using RalreLia.AE.Exceptions;
using RalreLia.AE.Biometrics.Exceptions;

namespace RalreLia.AE.Biometrics
{
    public class SensorDevice
    {
        /**
         * Init with deffault value, you shoulf use other constructor to init
         * 
         */
        protected int sensorID = 0;
        /// <summary>
        /// Shown by ToString, for example as the item text in a list control.
        /// </summary>
        protected String sensorName = "Default Sensor";

        /// <summary>
        /// Keeps sensor ID 0 and the name "Default Sensor".
        /// </summary>
        public SensorDevice() { }

        /*
         * Overloaded Construtors to support other hardware requirment
         * 
         */
        public SensorDevice(int sensorId)
        {
            // The name stays "Default Sensor".
            sensorID = sensorId;
        }

        public SensorDevice(int sensorId, String sensorName)
        {
            sensorID = sensorId;
            this.sensorName = sensorName;
        }

        /*
         * getter & setter methods 
         * 
         */
        public int SensorID
        {
            get
            {
                return this.sensorID;
            }
            // Captures read the ID at call time, so changing it redirects later captures to the
            // new sensor.
            set
            {
                this.sensorID = value;
            }
        }


        /*
         * CaptureAndConvert Methods, will trigger the biometrics processes and returns template
         * 
         * Two overloaded methods to give more flexbility 
         * 
         * 
         * @Param formatType: the format of the fingerprint template, (0: ISO_19794 or 1: DIN V 66400)
         * @Param fingerType: the finger type to be used in the generated template
         * @Param TimeOut: the timeout in seconds for the trigger to timeout 
         * 
         */

        public virtual FTP_Template CaptureAndConvert(FormatType formatType, FingerIndexType fingerIndexType)
        {
            return CaptureAndConvert(formatType, fingerIndexType, 10);
        }
        /// <summary>
        /// Format and FingerIndex are set on the object before the wrapper receives it, and the
        /// same object is returned once the wrapper has filled it.
        /// </summary>
        public virtual FTP_Template CaptureAndConvert(FormatType formatType, FingerIndexType fingerIndexType, int seconds_TimeOut)
        {
            FTP_Template fingerprintTemp = new FTP_Template();

            fingerprintTemp.Format = formatType.Format;
            fingerprintTemp.FingerIndex = fingerIndexType.Index;

            try
            {
                IDCardWrapper.CaptureAndConvert(sensorID, seconds_TimeOut, fingerprintTemp);
            }
            catch (MiddlewareException me)
            {
                throw me;
            }
            catch (Exception e)
            {
                throw new MiddlewareException(e);
            }

            return fingerprintTemp;
        }

        /*
         * CaputerImage Methods, will trigger the biometrics processes and returns image
         * 
         * Two overloaded methods to give more flexbility 
         * 
         * 
         * @Param fingerType: the finger type to be used in the generated template
         * @Param TimeOut: the timeout in seconds for the trigger to timeout 
         */
        public virtual FTP_Image CaptureImage(int fingerIndexType, int seconds_TimeOut)
        {
            try
            {
                FTP_Image fingerprintImage = new FTP_Image();
                // Unlike CaptureAndConvert, this takes a raw integer, for example
                // FingerIndexType.RIGHT_INDEX_TYPE.Index, which is 9.
                fingerprintImage.FingerIndex = fingerIndexType;
                IDCardWrapper.CaptureImage(this.SensorID, seconds_TimeOut, fingerprintImage);

                if (fingerprintImage == null)
                {
                    throw new ImageCaptureException("Fingerprint image is null.");
                }

                return fingerprintImage;
            }
            catch (MiddlewareException me)
            {
                throw me;
            }
            catch (Exception e)
            {
                throw new MiddlewareException(e);
            }
        }
        /// <summary>
        /// Uses the same 10-second default as the template overload.
        /// </summary>
        public virtual FTP_Image CaptureImage(int fingerIndexType)
        {
            return CaptureImage(fingerIndexType, 10);
        }

        /*
         * to support print only the sensor name ex: used in comboBox
         */
        public override String ToString()
        {
            // Only the name is shown, so two sensors with the same name look identical in a list.
            return this.sensorName;
        }
    }
}
