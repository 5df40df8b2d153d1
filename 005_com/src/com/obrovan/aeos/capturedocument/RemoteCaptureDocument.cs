/*
 * The capture service as the AEOS server calls it (the remote interface that CaptureDriver
 * implements): captureDocument returns the captured document's data as a map, addRemote adds.
 */
using System.Collections;

namespace com.obrovan.aeos.capturedocument
{
    public interface RemoteCaptureDocument
    {
        Hashtable captureDocument();

        int addRemote(int int_1, int int_2);
    }
}
