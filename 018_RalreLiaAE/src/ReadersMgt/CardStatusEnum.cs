/*
 * Connection states kept by PCSCReader; zero, DISCONNECTED, is the default before Connect.
 */
namespace RalreLia.AE.ReadersMgt
{
    /// <summary>
    /// enumerator to reader's status 
    /// </summary>
    public enum CardStatusEnum
    {
        CONNECTION_FAILED = -1, DISCONNECTED = 0, CONNECTED = 1

    }
}
