/*
 * Runs a hidden tray form that turns registry settings into a remoting-published card printer
 * service. Main sets up file tracing and starts the form. The Load handler reads the registry,
 * configures the shared DWebChannel, creates the PrinterDriver type named in the registry and
 * marshals it under the prefix plus printer name. A background thread then binds that name at the
 * host once a minute until m_bThreadrunning is cleared. The Exit menu, form closing and Dispose
 * all clear that flag, and Dispose also interrupts the thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Runtime.Remoting;
using System.Diagnostics;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace com.obrovan.aeos.cardprinter
{
    /// <summary>
    /// Class to control starting, initializing and running the CardPrinter application
    /// </summary>
    public class Cardprinter : System.Windows.Forms.Form
    {
        #region ***** Attributes *****

        /** DWeb channel object */
        private DWebChannel m_DWeb_Channel = null;
        /** Print driver object */
        private PrinterDriver m_printService = null;
        /** Print driver name */
        private string m_PrinterDriver = null;
        /** Prefix of channel name */
        private string m_Prefix = null;
        /** Printer name, part of the channel name */
        private string m_PrinterName = null;
        /** Name of image file */
        private string m_ImageFileName = null;
        /** Directory of image file */
        private string m_ImageDir = null;
        /** Directory of layout file */
        private string m_LayoutDir = null;
        /** Directory of logo file */
        private string m_LogoDir = null;
        /** Indicates to show debug screen or not */
        private string m_DebugMode = null;
        /** Indicates if only preview should be shown or card should be printed/encoded as well */
        private string m_PreviewCard = null;
        /** Indicates if only print encode card or magnetic encode should be used */
        private string m_EncodeMode = null;
        /** Host name */
        private String m_strHostName = null;
        /** Host port */
        private int m_iHostPort = 0;
        /** Client Port */
        private int m_iClientPort = 0;
        /** Server Thread object */
        private Thread m_threadServer = null;
        /** Indicates that the server thread should keep running */
        private volatile bool m_bThreadrunning = false;
        /** a second in milliseconds */
        static int SECOND = 1000;
        /** seconds in a minute */
        static int SECONDS_IN_MINUTE = 60;
        /** Tray application which shows the CardPrinter in the system tray */
        private System.Windows.Forms.NotifyIcon notifyCardPrinter;
        /// <summary>
        /// Tray menu holding only the Exit item; it is attached to notifyCardPrinter in
        /// InitializeComponent.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        /// <summary>
        /// Container that owns the tray icon and context menu because both are constructed with it;
        /// disposing it releases them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion

        /// <summary>
        /// Only builds the hidden UI; settings, channel and driver are set up later in
        /// Cardprinter_Load.
        /// </summary>
        public Cardprinter()
        {
            InitializeComponent();
        }

        #region Clean up any resources being used.
        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing">Boolean</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The driver and channel are not owned by components, so they are released here
            // separately.
            if (m_printService != null)
            {
                // deallocate or clean up
                m_printService.Dispose();
            }
            if (notifyCardPrinter != null)
            {
                notifyCardPrinter.Dispose();
            }
            if (m_DWeb_Channel != null)
            {
                m_DWeb_Channel.Dispose();
            }
            // The flag is cleared before Interrupt so that ThreadServer leaves its loop rather
            // than starting another bind cycle.
            m_bThreadrunning = false;
            if (m_threadServer != null)
            {
                // Interrupt thread and release resources
                m_threadServer.Interrupt();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Initialize of form for minimizing
        /// <summary>
        /// Initialize of components
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Cardprinter));
            this.notifyCardPrinter = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyCardPrinter
            // 
            this.notifyCardPrinter.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyCardPrinter.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyCardPrinter.Icon")));
            this.notifyCardPrinter.Text = "CardPrinter";
            this.notifyCardPrinter.Visible = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(109, 30);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(108, 26);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // Cardprinter
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(192, 73);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Cardprinter";
            this.ShowInTaskbar = false;
            this.Text = "CardPrinter";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CardPrinter_FormClosing);
            this.Load += new System.EventHandler(this.Cardprinter_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region main
        /// <summary>
        /// The main entry point for the application
        /// </summary>
        [STAThread]
        static void Main() 
        {
            // Tracing is set up before Application.Run so that every later step, including a
            // failed driver load, is written to Trace_CardPrinter.txt.
            FileStreamWithBackup fsPrinterData;
 
            fsPrinterData = new FileStreamWithBackup("Trace_CardPrinter.txt", 60000, 10, FileMode.Append);
            fsPrinterData.CanSplitData = false;

            TextWriterTraceListenerWithTime twtl = new TextWriterTraceListenerWithTime(fsPrinterData);

            // AutoFlush writes each trace line to the file at once, so the log is complete even if
            // the process ends abruptly.
            Trace.AutoFlush = true;
            Trace.Listeners.Add(twtl);
            Trace.Indent();
            Trace.WriteLine("");
            Trace.WriteLine("========================================================");
            Trace.WriteLine("Starting the CardPrinter application");
            Trace.WriteLine(@"CardPrinter x86 (.NET 4.6) - Version: " + Assembly.GetEntryAssembly().GetName().Version);

            Application.Run(new Cardprinter());
        }
        #endregion

        #region private voids
        /// <summary>
        /// Load event of the minimized form 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cardprinter_Load(object sender, EventArgs e)
        {
            string strErr = null;

            //Read all settings from registry
            ReadRegistry();
            // The channel must be configured before the driver is published, because ThreadServer
            // binds through m_DWeb_Channel.
            ConfigureDWebChanel();

            // Type.GetType with a bare type name only finds types in the calling assembly or
            // mscorlib. A driver name that does not resolve leads to the not-known-class trace and
            // then to disposal.
            Type type = m_PrinterDriver == null ? null : Type.GetType(m_PrinterDriver);
            if ((type != null) && (type.IsClass))
            {
                // Only driver classes in this namespace are instantiated; a resolvable class in
                // any other namespace is skipped without a trace line.
                if ("com.obrovan.aeos.cardprinter".Equals(type.Namespace))
                {
                    // The order of these eight values must match the driver constructor's
                    // parameters, because Activator.CreateInstance picks the constructor by its
                    // argument list.
                    Object[] paramsArray = new Object[] { m_PrinterName, m_ImageFileName, m_ImageDir, m_LayoutDir,
                                                 m_LogoDir, m_DebugMode, m_PreviewCard, m_EncodeMode };

                    try
                    {
                        Trace.WriteLine(@"Create instance of " + m_PrinterDriver);
                        m_printService = (PrinterDriver)Activator.CreateInstance(type, paramsArray);
                    }
                    catch (MissingMethodException mmex)
                    {
                        // MissingMethodException means no constructor accepts these eight values.
                        // TargetInvocationException wraps an exception thrown inside the driver
                        // constructor. In both cases m_printService stays null and nothing is
                        // published.
                        strErr = mmex.Message;
                        Trace.WriteLine(@"Create instance of " + m_PrinterDriver + " FAILED." + strErr);
                    }
                    catch (TargetInvocationException tiex)
                    {
                        strErr = tiex.Message;
                        Trace.WriteLine(@"Create instance of " + m_PrinterDriver + " FAILED." + strErr);
                    }

                    if (m_printService != null)
                    {
                        String strChannelName;

                        // For example, the default prefix "CardPrinter_" and the name "Desk1" give
                        // "CardPrinter_Desk1". ThreadServer builds the same string, so the
                        // marshalled URI and the bound name match.
                        strChannelName = m_Prefix + m_PrinterName;

                        // CardPrinter is mounted. Channel is ready to use.
                        // Make the object available by other classes
                        RemotingServices.Marshal((MarshalByRefObject)m_printService, strChannelName);

                        // Start thread to provide remoting service
                        m_threadServer = new Thread(new ThreadStart(this.ThreadServer));
                        // The flag is set before Start so the thread's while loop sees it as true
                        // on its first check.
                        m_bThreadrunning = true;
                        m_threadServer.Start();
                    }
                }
            }
            else
            {
                Trace.WriteLine(m_PrinterDriver + " is not a known class");
            }

            // The flag is only true when the driver was created and the thread started; otherwise
            // the form disposes itself straight away.
            if (!m_bThreadrunning)
            {
                // PrinterDriver Thread didn't start, so exit
                Dispose(true);
            }
        }

        /// <summary>
        /// Read all static variables which are stored in the Registry
        /// </summary>
        private void ReadRegistry()
        {
            #region REGISTRY
            // When neither key opens, every field keeps its initial value. Only host name and
            // ports are then given defaults below.
            RegistryKey regLocalMachine = Microsoft.Win32.Registry.LocalMachine;
            RegistryKey regKeyAppRoot;

            Trace.WriteLine(@"ReadRegistry()");

            regKeyAppRoot = regLocalMachine.OpenSubKey(@"Software\Obrovan\AEOS_CardPrinter");
            if (regKeyAppRoot == null)
            {
                Trace.WriteLine(@"ReadRegistry(): Open <Software\Obrovan\AEOS_CardPrinter>  FAILED");

                regKeyAppRoot = regLocalMachine.OpenSubKey(@"Software\Wow6432Node\Obrovan\AEOS_CardPrinter");

                if (regKeyAppRoot != null)
                {
                    Trace.WriteLine(@"ReadRegistry(): Open <Software\Wow6432Node\Obrovan\AEOS_CardPrinter>  SUCCESSFULL");
                }
                else
                {
                    Trace.WriteLine(@"ReadRegistry(): Open <Software\Wow6432Node\Obrovan\AEOS_CardPrinter>  FAILED");
                }
            }
            else
            {
                Trace.WriteLine(@"ReadRegistry(): Open <Software\Obrovan\AEOS_CardPrinter>  SUCCESSFULL");
            }

            if (regKeyAppRoot != null)
            {
                // GetValue returns the second argument when the named value is absent, so each
                // missing setting falls back to the default shown.
                m_PrinterDriver = (String)regKeyAppRoot.GetValue("PrinterDriver", "com.obrovan.aeos.cardprinter.IDVisionPrinterDriver");
                m_Prefix = (String)regKeyAppRoot.GetValue("Prefix", "CardPrinter_");
                m_PrinterName = (String)regKeyAppRoot.GetValue("Name", "");
                m_ImageFileName = (String)regKeyAppRoot.GetValue("ImageFileName", "MyImage.jpg");
                m_ImageDir = (String)regKeyAppRoot.GetValue("ImageDirectory", @"C:\temp");
                m_LayoutDir = (String)regKeyAppRoot.GetValue("LayoutDirectory", @"C:\temp");
                m_LogoDir = (String)regKeyAppRoot.GetValue("LogoDirectory", @"C:\temp");
                m_DebugMode = (String)regKeyAppRoot.GetValue("DebugMode", "0");
                m_PreviewCard = (String)regKeyAppRoot.GetValue("PreviewCard", "0");
                m_EncodeMode = (String)regKeyAppRoot.GetValue("CardEncodeType", "");
                m_strHostName = (String)regKeyAppRoot.GetValue("HostName", "localhost");
                m_iHostPort = (int)regKeyAppRoot.GetValue("HostPortNr", 3528);
                m_iClientPort = (int)regKeyAppRoot.GetValue("PortNr", 3628);
            }
            #endregion

            // This also covers a blank stored host name, e.g. "  " trims to length 0 and becomes
            // "localhost". A stored port of 0 is replaced by the same defaults as a missing one.
            if ((m_strHostName == null) || (m_strHostName.Trim().Length == 0))
            {
                m_strHostName = "localhost";
            }
            if (m_iHostPort == 0)
            {
                m_iHostPort = 3528;
            }
            if (m_iClientPort == 0)
            {
                m_iClientPort = 3628;
            }
        }

        private void ConfigureDWebChanel()
        {
            // Host name and ports must be assigned before Init, which is called last.
            m_DWeb_Channel = DWebChannel.GetChannel();
            m_DWeb_Channel.HostName = m_strHostName;
            m_DWeb_Channel.HostPort = m_iHostPort;
            m_DWeb_Channel.ClientPort = m_iClientPort;
            m_DWeb_Channel.Init();
        }

        private void ThreadServer()
        {
            String strChannelName = null;
            // The name stands as written. It is true while binds succeed. A failure is traced only
            // when it follows a success or the start of the thread. After failures, a success is
            // traced once. E.g. fail, fail, succeed, succeed traces the first failure and the
            // first success only.
            Boolean bFirstTimePerDay = true;

            strChannelName = m_Prefix + m_PrinterName;

            Trace.WriteLine(@"Start binding (" + strChannelName + ")");

            try
            {
                if (m_DWeb_Channel != null)
                {
                    // Unbinding first clears any binding left under this name before the periodic
                    // binds start.
                    m_DWeb_Channel.unbind(strChannelName);
                }
                while (m_bThreadrunning)
                {
                    if ((m_DWeb_Channel != null) && (m_printService != null))
                    {
                        try
                        {
                            m_DWeb_Channel.bind(m_printService, strChannelName);
                            if (!bFirstTimePerDay)
                            {
                                Trace.WriteLine(@"Binding successful (" + strChannelName + ")");
                            }
                            bFirstTimePerDay = true;
                        }
                        catch (Exception ex)
                        {
                            if (bFirstTimePerDay)
                            {
                                Trace.WriteLine(@"Binding problem with: " + strChannelName + "  Err=<" + ex.Message + ">");
                            }
                            bFirstTimePerDay = false;
                        }
                        // The minute is slept in sixty one-second steps, so clearing
                        // m_bThreadrunning stops the thread within about a second rather than
                        // after a full minute.
                        for (int i = 0; (i < SECONDS_IN_MINUTE) && m_bThreadrunning; i++)
                        {
                            Thread.Sleep(SECOND);
                        }
                    }
                }
                // This final unbind runs only when the loop ends because the flag was cleared. An
                // Interrupt during Thread.Sleep throws ThreadInterruptedException and jumps past
                // it to the catch.
                m_DWeb_Channel.unbind(strChannelName);
            }
            catch (ThreadInterruptedException ex)
            {
                /* 
                    * This exception will normally be thrown when Interrupt
                    * gets called.
                    *
                    * When we get here, we can assume the Thread is terminating.
                    */
                Trace.WriteLine(@"ThreadServer problem; Err=<" + ex.ToString() + ">");
                Trace.WriteLine("========================================================");
            }
            // The flag is normally false on both the loop exit and the interrupt path.
            if (!m_bThreadrunning)
            {
                Trace.WriteLine(@"ThreadServer: terminating gracefully");
            }
        }
        #endregion

        #region user input eventhandlers
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Trace.WriteLine(@"Exit_MenuItem_Click");
            // Clearing the flag and then waiting one second gives the server thread time to finish
            // its current one-second sleep, leave the loop and unbind before Dispose interrupts
            // it.
            m_bThreadrunning = false;
            Thread.Sleep(SECOND);
            Dispose(true);
        }

        /// <summary>
        /// Close application and dispose
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CardPrinter_FormClosing(object sender, FormClosingEventArgs e)
        {
            Trace.WriteLine(@"Close Form: Reason = " + e.CloseReason);
            m_bThreadrunning = false;
            // The icon is hidden and disposed here, and the field is set to null so that Dispose
            // skips it.
            notifyCardPrinter.Visible = false;
            notifyCardPrinter.Dispose();
            notifyCardPrinter = null;
            // As with Exit, the one-second wait lets ThreadServer notice the cleared flag and
            // unbind before Dispose interrupts it.
            Thread.Sleep(SECOND);
            Dispose(true);
        }
        #endregion
    }
}
