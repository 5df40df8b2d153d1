/*
 * Reads a text block from a device on a serial port. ReadMRZ opens the port, sends a three-byte
 * request, collects the reply until it is complete, and stores the payload as ASCII in a field
 * that GetMrz returns. Call ReadMRZ first; until a read succeeds, GetMrz returns an empty string.
 */
using System.Text;
using System.IO.Ports;
using System.IO;

namespace RalreLia.Samples.Mrz
{
    public class IDBoxOneScanner
    {
        public string GetMrz()
        {
            return mrz;
        }

        public bool ReadMRZ(string comPortName, int timeout)
        {
            SerialPort serialPort = null;
            try
            {
                serialPort = new SerialPort(comPortName, 9600, Parity.None, 8);
                serialPort.Open();
                serialPort.DtrEnable = true;
                serialPort.ReadTimeout = timeout;

                serialPort.DiscardInBuffer();
                serialPort.DiscardOutBuffer();

                byte[] req = new byte[] { 0x49, 0x00, 0x00 };
                serialPort.Write(req, 0, 3);

                MemoryStream ms = new MemoryStream();
                while (true)
                {
                    byte[] buf = new byte[256];
                    int readCount = serialPort.Read(buf, 0, buf.Length);
                    if (readCount > 0)
                        ms.Write(buf, 0, readCount);
                    byte[] received = ms.ToArray();
                    // If the first byte received differs from the request's first byte, reading
                    // stops and the check below makes the method return false.
                    if (received.Length > 0 && received[0] != 0x49)
                        break;
                    // The third byte gives the payload length after the three-byte header. For
                    // example, 13 bytes received with received[2] == 10 is complete. A read
                    // timeout throws, and the catch returns false.
                    if (received.Length > 3 && received[2] == (received.Length - 3))
                        break;
                }

                byte[] buffer = ms.ToArray();

                if (buffer != null && buffer.Length > 3 && buffer[0] == 0x49)
                {
                    byte[] bb = new byte[buffer.Length - 3];
                    System.Array.Copy(buffer, 3, bb, 0, bb.Length);
                    mrz = Encoding.ASCII.GetString(bb);
                    mrz = mrz.Replace("\r", "\r\n");
                    return true; 
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            finally
            {
                // Runs on every path, so the port is closed after success, failure or an
                // exception.
                if (serialPort != null)
                    serialPort.Close();
            }

            return false;
        }

        public static string[] GetAvailableSerialPorts()
        {
            return SerialPort.GetPortNames();
        }

        /// <summary>
        /// Keeps the last successful result, since a failed read leaves it unchanged.
        /// </summary>
        private string mrz = "";
    }
}
