/*
 * What a capture dialog offers its caller (CaptureData implements it): getData shows the dialog
 * and returns the data read, Dispose ends it.
 */
using System.Collections;

namespace Capture
{
    public interface RemoteCaptureDocument
    {
        Hashtable getData();

        void Dispose(bool disposing);
    }
}
