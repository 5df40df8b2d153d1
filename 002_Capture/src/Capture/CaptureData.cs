/*
 * Opens a capture dialog, waits for it to close, and returns whatever the dialog holds as a
 * Hashtable. The debug, auto-accept and image-folder settings come from property.xml and the
 * screen texts from translation.xml. Both are flat key/value files opened by relative name, parsed
 * by readXmlFile. property.xml is read again for each setting: twice in the constructor and once
 * more in getData.
 */
using System;
using System.Diagnostics;

namespace Capture
{
    using System.Collections;
    using System.Xml;

    public class CaptureData : RemoteCaptureDocument
    {
        bool m_autoAccept = false;
        /// <summary>
        /// This starts as true, so the getProperties call made while working out debug mode is
        /// always traced.
        /// </summary>
        bool m_debug = true;

        public CaptureData()
        {
            Trace.WriteLine("Dalvitra: Starting CaptureData.");

            // Debug mode is set first, so the trace from the auto-accept lookup depends on the
            // value just read.
            m_debug = isDebugMode();
            m_autoAccept = isAutoAccept();

        }


        /// <summary> 
        /// Read document image and data.
        /// </summary>
        [STAThread]
        public Hashtable getData()
        {
            var l_captureData = new CaptureScreenData();

            try
            {

                if (m_debug) { l_captureData.setDebugOn(); }
                if (m_autoAccept) { l_captureData.setAutoAcceptOn(); }

                l_captureData.setLanguage(getTranslations());
                l_captureData.setDocumentImageLocation(getDocumentImageLocation());

                l_captureData.TopLevel = true;
                l_captureData.MakeOnTop();
                // ShowDialog blocks until the dialog closes. The result is read below even after
                // an InvalidOperationException, so a dialog that failed to open still returns its
                // data.
                l_captureData.ShowDialog();

            }
            catch (System.InvalidOperationException e)
            {
                Trace.WriteLine("getData(): Failed; Error = " + e.ToString());

            }

            var l_returnData = l_captureData.getData();
            l_captureData.Dispose();

            return l_returnData;

        }

        public void Dispose(bool disposing)
        {
            Trace.WriteLine("Dalvitra: Dispose");

        }

        private bool isDebugMode()
        {
            var l_properties = getProperties();

            // The ToUpper comparison makes "true", "True" and "TRUE" all count. A missing key, any
            // other value, or an unreadable file gives false.
            return l_properties != null && l_properties.ContainsKey("DebugMode") && ((string)l_properties["DebugMode"]).ToUpper().Equals("TRUE");

        }

        private bool isAutoAccept()
        {
            var l_properties = getProperties();

            return l_properties != null && l_properties.ContainsKey("AutoAccept") && ((string)l_properties["AutoAccept"]).ToUpper().Equals("TRUE");

        }

        private string getDocumentImageLocation()
        {
            var l_properties = getProperties();

            if (l_properties != null && l_properties.ContainsKey("DocumentImageLocation"))
            {
                return (string)l_properties["DocumentImageLocation"];
            }
            else
            {
                // Null means no folder is configured, and it is passed to the dialog unchanged.
                return null;
            }
        }

        private Hashtable getTranslations()
        {
            if (m_debug) Trace.WriteLine("getTranslations()");
            return readXmlFile("translation.xml");

        }

        private Hashtable getProperties()
        {
            if (m_debug) Trace.WriteLine("getProperties()");
            return readXmlFile("property.xml");
        }

        /// <summary>
        /// A textlabel or property element clears the pending key and value. Key text is stored,
        /// and value text adds the pair. For example,
        /// &lt;property&gt;&lt;key&gt;AutoAccept&lt;/key&gt;&lt;value&gt;true&lt;/value&gt;&lt;/property&gt;
        /// adds AutoAccept → "true". A repeated key makes Add throw, which ends the parse but keeps
        /// the earlier pairs.
        /// </summary>
        private Hashtable readXmlFile(string fileName)
        {
            if (m_debug) Trace.WriteLine("readXmlFile()");

            var l_returnHash = new Hashtable();

            try
            {
                var l_key = "";
                var l_value = "";

                using (var l_xmlReader = new XmlTextReader(fileName))
                {
                    // Setting this to null stops the reader from fetching external DTDs or entities.
                    l_xmlReader.XmlResolver = null;
                    while (l_xmlReader.Read())
                    {
                        if (XmlNodeType.Element.Equals(l_xmlReader.NodeType)) // start of new xml node
                        {
                            if ("textlabel".Equals(l_xmlReader.Name) || "property".Equals(l_xmlReader.Name))
                            {
                                l_key = "";
                                l_value = "";
                            }
                        }

                        if (XmlNodeType.Element.Equals(l_xmlReader.NodeType) && "key".Equals(l_xmlReader.Name))
                        {
                            // Only a text node directly inside key or value is taken. An empty element
                            // adds nothing.
                            l_xmlReader.Read();
                            if (XmlNodeType.Text.Equals(l_xmlReader.NodeType))
                            {
                                l_key = l_xmlReader.Value.Trim(new[] { '\n', '\r', '\t', ' ' });
                            }
                        }

                        if (XmlNodeType.Element.Equals(l_xmlReader.NodeType) && "value".Equals(l_xmlReader.Name))
                        {
                            l_xmlReader.Read();
                            if (XmlNodeType.Text.Equals(l_xmlReader.NodeType))
                            {
                                l_value = l_xmlReader.Value.Trim(new[] { '\n', '\r', '\t', ' ' });
                                l_returnHash.Add(l_key, l_value);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A missing file, malformed XML or a duplicate key lands here, and the pairs read
                // so far are still returned.
                Trace.WriteLine("getText(): Exception:" + e.ToString());
            }

            return l_returnHash;

        }


    }
}
