/*
 * Describes the Sagem fingerprint sensor as a SensorDevice whose identifier is SAGEM_SENSOR_ID.
 */
using System;
using RalreLia.AE.Exceptions;

namespace RalreLia.AE.Biometrics
{

    /// <summary>
    /// This class represents a fingerprint sensor device.
    /// </summary>
    public class SagemSensorDevice : SensorDevice
    {
        // code of the Sagem sensor
        public static int SAGEM_SENSOR_ID = -1;        

        /// <summary>
        /// Empty Sagem sensor constructor
        /// </summary>
        public SagemSensorDevice()
        {
            // The constructor copies the current static value, so changing SAGEM_SENSOR_ID affects
            // only sensors created afterwards.
            this.sensorID = SAGEM_SENSOR_ID;            
        }

        /// <summary>
        /// Sagem Sensor toString method
        /// </summary>
        /// <returns>a descriptive string value of a Sagem sensor</returns>
        public override String ToString()
        {
            // Returns the same fixed model label for every instance, whatever its state.
            return "Sagem MSO 1350";
        }
    }

}
