/*
 * Implements the control's COM event interface as a sink bound to one AxIDPrintX wrapper.
 */
#pragma warning disable 1591

namespace AxIDPRINTXLib {
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// None exposes only the implemented event interface to COM, with no generated class interface.
    /// </summary>
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class AxIDPrintXEventMulticaster : IDPRINTXLib._DIDPrintXEvents {
        
        private AxIDPrintX parent;
        
        public AxIDPrintXEventMulticaster(AxIDPrintX parent) {
            this.parent = parent;
        }
    }
}

#pragma warning restore 1591
