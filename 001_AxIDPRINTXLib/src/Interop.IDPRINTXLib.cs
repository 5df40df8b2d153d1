/*
 * Hosts a COM ActiveX control inside a Windows Forms control so .NET code can place it on a form
 * and drive it through typed members. The constructor gives AxHost the class id, AxHost creates
 * the COM object, and AttachInterfaces then stores its dispatch interface in ocx. Nearly every
 * property and method checks ocx and forwards the call to it unchanged. While ocx is null, every
 * forwarding member except BackColor and ForeColor throws InvalidActiveXStateException. Events go
 * the other way: CreateSink connects a multicaster object to the control's event interface, and
 * DetachSink releases that connection through the saved cookie.
 */
namespace AxIDPRINTXLib {
    /// <summary>
    ///This definition corresponds to IDPrintX ActiveX Control.
    ///
    ///</summary>
    [System.ComponentModel.DesignTimeVisible(true)]
    [System.Windows.Forms.AxHost.ClsidAttribute("{fe0cb749-ba9a-11d2-a7d1-006008a474fd}")]
    public class AxIDPrintX: System.Windows.Forms.AxHost {
        /// <summary>
        /// Typed view of the hosted COM object, assigned only in AttachInterfaces. It is null
        /// before the object exists, and it stays null if GetOcx returns null or the cast fails.
        /// Every null check in this class reads this field, so it alone decides whether a call
        /// reaches COM or throws.
        /// </summary>
        private IDPRINTXLib._DIDPrintX ocx;
        /// <summary>
        /// Object handed to COM as the event sink in CreateSink, constructed with this control as
        /// its argument. Each CreateSink call replaces it with a new instance, and the old instance
        /// is not disconnected here.
        /// </summary>
        private AxIDPrintXEventMulticaster eventMulticaster;
        /// <summary>
        /// Handle for the event connection made in CreateSink, which DetachSink later disconnects.
        /// If connecting throws, the field keeps its previous value. On the first attempt that
        /// value is null.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        /// <summary>
        /// The class id string passed to the base matches the one in ClsidAttribute above. AxHost
        /// uses it to create the COM object, so the COM calls below only work once creation and
        /// AttachInterfaces have run.
        /// </summary>
        public AxIDPrintX(): base("fe0cb749-ba9a-11d2-a7d1-006008a474fd") {
            // Registers AboutBox as the handler AxHost uses when it is asked to show the about
            // box. That path therefore throws InvalidActiveXStateException if the COM object is
            // not attached yet.
            this.SetAboutBoxDelegate(new System.Windows.Forms.AxHost.AboutBoxDelegate(this.AboutBox));
        }

        #region Properties
        /// <summary>
        ///This definition corresponds to the property BackColor.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(-501)]
        [System.Runtime.InteropServices.ComAliasName("System.UInt32")]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        [System.ComponentModel.Browsable((bool)(true))]
        public override System.Drawing.Color BackColor {
            // Reads from COM only when ocx is set and PropsValid reports that properties may be
            // read. Otherwise it returns the color the base Control keeps, so a designer or an
            // early caller gets a value instead of an exception.
            get {
                if (this.ocx != null && this.PropsValid()) {
                    // COM hands back a color in OLE form, which GetColorFromOleColor turns into a
                    // System.Drawing.Color.
                    return GetColorFromOleColor(this.ocx.BackColor);
                }
                // This fallback returns whatever the setter last stored in the base, or the base
                // default if the setter never ran.
                return base.BackColor;
            }
            set {
                // The base is updated first and unconditionally. That keeps the getter's fallback
                // and Control's own painting in step with the last value set, even before COM
                // exists.
                base.BackColor = value;
                // Pushes the color to COM only when attached. Unlike the getter, there is no
                // PropsValid check here.
                if (this.ocx != null) {
                    // Converts the color to OLE form before the COM call.
                    this.ocx.BackColor = GetOleColorFromColor(value);
                }
            }
        }
        /// <summary>
        ///This definition corresponds to the property BorderStyle.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(-504)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual short BorderStyle {
            get {
                // Unlike BackColor, a missing COM object is an error here. There is no base value
                // to fall back on, so reading or writing BorderStyle before attachment throws.
                if (this.ocx == null) {
                    // The exception carries the member name and whether the call was a get, a set
                    // or a method invoke. Every forwarding member below uses the same pattern so
                    // callers can tell which access failed.
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BorderStyle", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.BorderStyle;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BorderStyle", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The short value goes to COM with no range check. The wrapper keeps no copy, so a
                // later get returns whatever COM reports.
                this.ocx.BorderStyle = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property ForeColor.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(-513)]
        [System.Runtime.InteropServices.ComAliasName("System.UInt32")]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        [System.ComponentModel.Browsable((bool)(true))]
        public override System.Drawing.Color ForeColor {
            get {
                // Follows the same rule as BackColor: the COM value is used only when attached and
                // PropsValid is true, and otherwise the base value is returned.
                if (this.ocx != null && this.PropsValid()) {
                    return GetColorFromOleColor(this.ocx.ForeColor);
                }
                return base.ForeColor;
            }
            set {
                // Stores the value in the base before touching COM, as the BackColor setter does,
                // so a value set before attachment is still kept by the base.
                base.ForeColor = value;
                if (this.ocx != null) {
                    // Converts the color to OLE form and sends it only when ocx is set.
                    this.ocx.ForeColor = GetOleColorFromColor(value);
                }
            }
        }
        /// <summary>
        ///This definition corresponds to the property FirstName.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(2)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual string FirstName {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FirstName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The string comes straight from COM, and no cached copy exists on the .NET side.
                return this.ocx.FirstName;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FirstName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The string reaches COM as given. The wrapper applies no trimming, length or null
                // check.
                this.ocx.FirstName = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property LastName.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual string LastName {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LastName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.LastName;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LastName", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // LastName is forwarded the same way as FirstName. The wrapper does nothing to
                // keep the two name properties consistent with each other.
                this.ocx.LastName = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property Number.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(3)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual string Number {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Number", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Number;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Number", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Number is typed as a string, so any formatting or validation of its contents
                // happens only inside COM.
                this.ocx.Number = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property PhotoPath.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(4)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual string PhotoPath {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PhotoPath", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PhotoPath;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PhotoPath", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The path string is passed on as is. This class neither checks that the file
                // exists nor resolves a relative path against any folder.
                this.ocx.PhotoPath = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property SignPath.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(5)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual string SignPath {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SignPath", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SignPath;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SignPath", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // SignPath is forwarded like PhotoPath, unchanged and unchecked.
                this.ocx.SignPath = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property CtlLayout.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(6)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual string CtlLayout {
            // The public name CtlLayout maps to the COM member Layout. A member named Layout on
            // this class would hide the Layout event it inherits from Control.
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CtlLayout", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Reads the COM property Layout, not a member of this class.
                return this.ocx.Layout;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CtlLayout", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Writes the COM property Layout. The string is not compared with the names
                // returned by GetLayoutName or GetLayoutNext before it is sent.
                this.ocx.Layout = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property ShowFront.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(7)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual bool ShowFront {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowFront", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // ShowFront and ShowBack are separate COM properties. The wrapper does not stop
                // both from being false or both true.
                return this.ocx.ShowFront;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowFront", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowFront = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property ShowBack.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(8)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual bool ShowBack {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowBack", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The value is read fresh from COM on each access.
                return this.ocx.ShowBack;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowBack", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowBack = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property ProdPrintFront.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(9)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual bool ProdPrintFront {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdPrintFront", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Each Prod* boolean is its own COM property with no local copy. Reading one right
                // after setting it returns what COM reports, which need not equal the value
                // written.
                return this.ocx.ProdPrintFront;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdPrintFront", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // ProdPrintFront and ProdPrintBack are set independently, and the wrapper does not
                // combine them with the other Prod* properties.
                this.ocx.ProdPrintFront = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property ProdPrintBack.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(10)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual bool ProdPrintBack {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdPrintBack", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ProdPrintBack;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdPrintBack", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ProdPrintBack = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property ProdCodeMagstripe.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(11)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual bool ProdCodeMagstripe {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdCodeMagstripe", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Whether setting these code flags changes what GetProdFlags later returns is
                // decided inside COM. The wrapper ties nothing together.
                return this.ocx.ProdCodeMagstripe;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdCodeMagstripe", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The boolean is sent to COM unchanged, like every Prod* setter in this region.
                this.ocx.ProdCodeMagstripe = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property ProdCodeChip.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(12)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual bool ProdCodeChip {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdCodeChip", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // ProdCodeChip is forwarded the same way as ProdCodeMagstripe.
                return this.ocx.ProdCodeChip;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdCodeChip", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ProdCodeChip = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property ProdCodeMifare.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(13)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual bool ProdCodeMifare {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdCodeMifare", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // ProdCodeMifare is forwarded the same way, with no local state.
                return this.ocx.ProdCodeMifare;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdCodeMifare", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ProdCodeMifare = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property ProdCodeLegic.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(14)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual bool ProdCodeLegic {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdCodeLegic", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // ProdCodeLegic is forwarded the same way.
                return this.ocx.ProdCodeLegic;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdCodeLegic", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ProdCodeLegic = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property ProdCodeHitag.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(15)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual bool ProdCodeHitag {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdCodeHitag", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // ProdCodeHitag is forwarded the same way.
                return this.ocx.ProdCodeHitag;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdCodeHitag", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ProdCodeHitag = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property ProdEject.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(16)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual bool ProdEject {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdEject", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // ProdEject is a plain pass-through boolean, and the wrapper issues no eject call
                // of its own.
                return this.ocx.ProdEject;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdEject", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ProdEject = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property ProdCodeMode.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(17)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual IDPRINTXLib.enumProdCodeMode ProdCodeMode {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdCodeMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The value is typed as the interop enum and returned as COM reports it.
                return this.ocx.ProdCodeMode;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdCodeMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                // C# lets any integer be cast to an enum type. A value with no named member is
                // therefore forwarded as is, and only COM decides what happens with it.
                this.ocx.ProdCodeMode = value;
            }
        }
        /// <summary>
        ///This definition corresponds to the property ProdCodeProxif.
        ///
        ///</summary>
        [System.Runtime.InteropServices.DispId(18)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute((System.ComponentModel.DesignerSerializationVisibility)(System.ComponentModel.DesignerSerializationVisibility.Hidden))]
        public virtual bool ProdCodeProxif {
            get {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdCodeProxif", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // ProdCodeProxif is forwarded like the other code flags, with no local state.
                return this.ocx.ProdCodeProxif;
            }
            set {
                if (this.ocx == null) {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ProdCodeProxif", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ProdCodeProxif = value;
            }
        }
        #endregion            
        #region Methods
        /// <summary>
        ///This definition corresponds to the method Refresh.
        ///
        ///</summary>
        public virtual void Refresh() {
            // Declared virtual without override, so this hides Control.Refresh instead of
            // overriding it. Code holding the control as a Control, or as any base type, calls the
            // base Refresh and never reaches this COM method.
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Refresh", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Calls Refresh on the COM object, which is separate from the Windows Forms
            // invalidate-and-repaint done by Control.Refresh.
            this.ocx.Refresh();
        }
        /// <summary>
        ///This definition corresponds to the method SetDataField.
        ///
        ///</summary>
        public virtual bool SetDataField(string fieldname, string fieldvalue) {
            // Field name and value are both plain strings sent to COM. The wrapper does not check
            // the name against any list.
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetDataField", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The bool result comes from COM unchanged. A false result is not turned into an
            // exception, so callers must check the return value themselves.
            bool retVal = this.ocx.SetDataField(fieldname, fieldvalue);
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method PrintCard.
        ///
        ///</summary>
        public virtual int PrintCard() {
            // The calling thread waits until the COM method returns.
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PrintCard", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The int result is passed back without interpretation, so any meaning of zero or
            // other codes is defined only by COM.
            int retVal = this.ocx.PrintCard();
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method SetProdFlags.
        ///
        ///</summary>
        public virtual short SetProdFlags(object varulProdFlag) {
            // Takes object rather than a typed value, so interop marshalling decides how the
            // argument reaches COM. The wrapper does no conversion.
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetProdFlags", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // This returns a short, while GetProdFlags returns an int. A caller comparing the two
            // must widen the short.
            short retVal = this.ocx.SetProdFlags(varulProdFlag);
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method GetLayoutNext.
        ///
        ///</summary>
        public virtual bool GetLayoutNext(ref int plFlags, ref string pstrLayoutName) {
            // Both ref arguments go in with the caller's current values. Whatever COM writes back
            // lands in the same variables, separate from the bool result.
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetLayoutNext", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The wrapper keeps no iteration state, so any position advanced by repeated calls
            // lives inside the COM object.
            bool retVal = this.ocx.GetLayoutNext(ref plFlags, ref pstrLayoutName);
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method SetLayoutHead.
        ///
        ///</summary>
        public virtual bool SetLayoutHead() {
            // Like the other Head and Next calls, this only forwards. Because any position is held
            // by the single COM object, two loops run at the same time over the same control share
            // it.
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetLayoutHead", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.SetLayoutHead();
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method GetDeviceField.
        ///
        ///</summary>
        public virtual bool GetDeviceField(string lpszFieldname, ref string pstrFieldvalue) {
            // Looks a field up by name and returns its value through the ref string. The bool
            // result is passed back so callers can tell whether COM filled the value.
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetDeviceField", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // pstrFieldvalue may be changed by COM even when the result is false, because the
            // wrapper does not restore it.
            bool retVal = this.ocx.GetDeviceField(lpszFieldname, ref pstrFieldvalue);
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method SetDeviceFieldListHead.
        ///
        ///</summary>
        public virtual bool SetDeviceFieldListHead() {
            // Starts the name/value list walk that GetDeviceFieldListNext continues. The wrapper
            // does not relate this list walk to SetDeviceField and SetDeviceFieldNext below.
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetDeviceFieldListHead", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.SetDeviceFieldListHead();
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method GetDeviceFieldListNext.
        ///
        ///</summary>
        public virtual bool GetDeviceFieldListNext(ref string strName, ref string strValue) {
            // Returns the name and value through ref strings and the continue flag as bool. A
            // typical loop calls SetDeviceFieldListHead once, then calls this until it returns
            // false.
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetDeviceFieldListNext", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.GetDeviceFieldListNext(ref strName, ref strValue);
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method ChangeDatabase.
        ///
        ///</summary>
        public virtual void ChangeDatabase(string strDir) {
            // Returns nothing, so a failure can only show up as an exception from COM interop.
            // There is no status value to check.
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ChangeDatabase", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The directory string is passed as given, and nothing on the .NET side is reloaded
            // afterward.
            this.ocx.ChangeDatabase(strDir);
        }
        /// <summary>
        ///This definition corresponds to the method ChangeMailID.
        ///
        ///</summary>
        public virtual void ChangeMailID(string strID) {
            // ChangeMailID is a void pass-through like ChangeDatabase, sending the id string
            // unchanged.
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ChangeMailID", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ChangeMailID(strID);
        }
        /// <summary>
        ///This definition corresponds to the method SetLayoutNext.
        ///
        ///</summary>
        public virtual bool SetLayoutNext() {
            // Moves the COM object's own position forward. GetLayoutName and GetLayoutFlags below
            // take no arguments, so they read whatever entry that position currently selects.
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetLayoutNext", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The bool result is returned as is, and no exception is raised when it is false.
            bool retVal = this.ocx.SetLayoutNext();
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method GetLayoutName.
        ///
        ///</summary>
        public virtual string GetLayoutName() {
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetLayoutName", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The name comes back from COM with no change. It can be passed to CtlLayout, which
            // maps to the COM member Layout.
            string retVal = this.ocx.GetLayoutName();
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method GetLayoutFlags.
        ///
        ///</summary>
        public virtual int GetLayoutFlags() {
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetLayoutFlags", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The flags are an int read from COM with no decoding in this class.
            int retVal = this.ocx.GetLayoutFlags();
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method SetStrParam.
        ///
        ///</summary>
        public virtual bool SetStrParam(string strDesc, string strValue) {
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetStrParam", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Sets a named string parameter inside COM. The wrapper keeps no dictionary, so
            // GetStrParam always asks COM again.
            bool retVal = this.ocx.SetStrParam(strDesc, strValue);
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method GetStrParam.
        ///
        ///</summary>
        public virtual string GetStrParam(string strDesc) {
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetStrParam", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The descriptor string selects the parameter, and the result is whatever string COM
            // returns for it.
            string retVal = this.ocx.GetStrParam(strDesc);
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method GetDeviceFieldName.
        ///
        ///</summary>
        public virtual string GetDeviceFieldName() {
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetDeviceFieldName", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Takes no arguments, so it reads from whichever device field the COM object currently
            // has selected, for example after SetDeviceField or SetDeviceFieldNext.
            string retVal = this.ocx.GetDeviceFieldName();
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method GetDeviceFieldValue.
        ///
        ///</summary>
        public virtual string GetDeviceFieldValue() {
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetDeviceFieldValue", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Pairs with GetDeviceFieldName and reads the value of the same current field inside
            // COM.
            string retVal = this.ocx.GetDeviceFieldValue();
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method SetDeviceFieldNext.
        ///
        ///</summary>
        public virtual bool SetDeviceFieldNext() {
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetDeviceFieldNext", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Advances the COM object's current device field. The bool result is passed through
            // unchanged.
            bool retVal = this.ocx.SetDeviceFieldNext();
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method SetDeviceField.
        ///
        ///</summary>
        public virtual bool SetDeviceField(string strName) {
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetDeviceField", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Selects a device field by name. The result is COM's answer, with no check against
            // names returned earlier.
            bool retVal = this.ocx.SetDeviceField(strName);
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method GetProdFlags.
        ///
        ///</summary>
        public virtual int GetProdFlags() {
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetProdFlags", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Returns an int, though SetProdFlags returns a short. The wrapper does not keep
            // either value.
            int retVal = this.ocx.GetProdFlags();
            return retVal;
        }
        /// <summary>
        ///This definition corresponds to the method AboutBox.
        ///
        ///</summary>
        public virtual void AboutBox() {
            // Reached both by direct calls and through the delegate registered in the constructor.
            // Both paths throw if the COM object is not attached.
            if (this.ocx == null) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AboutBox", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Shows the COM object's own about box.
            this.ocx.AboutBox();
        }
        #endregion Methods
        /// <summary>
        /// AxHost calls this to connect the COM control's events to .NET.
        /// </summary>
        protected override void CreateSink() {
            try {
                // A new multicaster is built on every call and replaces the field's previous
                // object.
                this.eventMulticaster = new AxIDPrintXEventMulticaster(this);
                // Connects the multicaster to the COM object's connection point for the event
                // interface. The result is stored so DetachSink can undo it.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(IDPRINTXLib._DIDPrintXEvents));
            } catch (System.Exception) {
            }
        }
        /// <summary>
        /// AxHost calls this to end the event connection.
        /// </summary>
        protected override void DetachSink() {
            try {
                // Any exception from Disconnect is caught and dropped. That includes a
                // NullReferenceException when no cookie was ever stored, so detaching never
                // throws. The cookie field is not cleared afterward.
                this.cookie.Disconnect();
            } catch (System.Exception) {
            }
        }

        #region attach & detach interface in a .NET-friendly way

        ///<summary>
        ///The function AttachInterfaces is automatically invoked by the framework.  This function
        ///is called when the ocx is instantiated. 
        ///</summary> 
        protected override void AttachInterfaces() {
            // Any exception while fetching or casting the COM object is caught and dropped, so
            // creating the control does not fail here.
            try {
                // If GetOcx returns null, or the cast throws and is caught, ocx stays null. Every
                // forwarding member then reports the problem as InvalidActiveXStateException at
                // the moment it is used.
                this.ocx = ((IDPRINTXLib._DIDPrintX)(this.GetOcx()));
            } catch (System.Exception) {
            }
        }
        #endregion
    }
}
