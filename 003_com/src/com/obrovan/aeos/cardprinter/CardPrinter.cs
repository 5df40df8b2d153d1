/*
 * A tray-only Windows Forms application that creates a printer driver class named in the registry,
 * publishes it for remote calls, and re-binds it to a remote channel about once a minute on a
 * background thread. Main sets up the rolling trace file and runs the form. The Load handler reads
 * the registry, configures the channel, builds the driver by reflection from eight strings,
 * marshals it and starts the binding thread. The volatile running flag is shared between the UI
 * thread and that thread: exit, form closing and Dispose clear it, and Dispose also interrupts the
 * thread.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using com.obrovan.aeos;
using System.Runtime.Remoting;
using System.Threading;
using Microsoft.Win32;
using System.Reflection;


namespace com.obrovan.aeos.cardprinter
{
	public class CardPrinter : System.Windows.Forms.Form 
	{
		private DWebChannel m_DWeb_Channel;
		private PrinterDriver m_printService = null;
		private String m_strHostName;
		// remote port
		private int m_iHostPort;
		//local port :
		private int m_iClientPort;
		private Thread m_threadServer;
		/// <summary>
		/// Written on the UI thread and read by the binding thread, so volatile makes a cleared
		/// flag visible to the loop and its sleep checks.
		/// </summary>
		private volatile bool m_bThreadrunning;
		private static int SECOND = 1000;
		private static int SECONDS_IN_MINUTE = 60;
		// Registry Keys
		private String m_PrinterDriver = null;
		private String m_Prefix = null;
		private String m_PrinterName = null;
		private String m_ImageFileName = null;
		private String m_ImageDir = null;
		private String m_LayoutDir = null;
		private String m_LogoDir = null;
		private String m_DebugMode = null;
		private String m_PreviewCard = null;
		private String m_CardEncodeType = "";
		
		private System.Windows.Forms.NotifyIcon notifyCardPrinter;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.ComponentModel.IContainer components = null;

		public CardPrinter()
		{
			InitializeComponent();
		}

		// The main entry point for the application.
		[STAThread]
		private static void Main() 
		{
			FileStreamWithBackup fileStream = new FileStreamWithBackup("Trace_CardPrinter.txt", 
				60000L,				// Split after 1 minute
				10,					//max LifeTime in minutes
				FileMode.Append		// Append or Truncate 
				);
			fileStream.CanSplitData = false; // only cut after a line has been finished

			TextWriterTraceListenerWithTime textWriter = new TextWriterTraceListenerWithTime(fileStream);

			Trace.AutoFlush = true;
			Trace.Listeners.Add(textWriter);
			Trace.Indent();
			Trace.WriteLine("");
			Trace.WriteLine("========================================================");
			Trace.WriteLine("Starting the CardPrinter application");
			Trace.WriteLine("CardPrinter x64 - Version: " +Assembly.GetEntryAssembly().GetName().Version );

			Application.Run(new CardPrinter());
		}

		private void Cardprinter_Load(object sender, EventArgs e)
		{
			String sReason = null;

			ReadRegistry();

			ConfigureDWebChanel();

			// A null name or an unresolvable type leaves pd null, so the else branch traces the
			// name and the form is disposed below.
			Type pd = m_PrinterDriver == null ? null : Type.GetType(m_PrinterDriver);

			//Create the Driver Object
			if (pd != null && pd.IsClass)
			{
				// A class outside this namespace is skipped without any trace, and no driver is
				// started.
				if ("com.obrovan.aeos.cardprinter".Equals(pd.Namespace))
				{
					// The driver type needs a public constructor taking these eight strings in
					// this order. Otherwise Activator throws MissingMethodException, which is
					// traced. An exception thrown inside the constructor arrives wrapped as
					// TargetInvocationException.
					String[] arguments = new String[] { m_PrinterName, m_ImageFileName, m_ImageDir, m_LayoutDir, m_LogoDir, m_DebugMode, m_PreviewCard,m_CardEncodeType};

					try
					{
						Trace.WriteLine("Create instance of " + m_PrinterDriver);
						m_printService = (PrinterDriver) Activator.CreateInstance(pd, (Object[]) arguments);

					}
					catch (System.MissingMethodException miex)
					{
						sReason = miex.Message;
						Trace.WriteLine("Create instance of " + m_PrinterDriver + " FAILED." + sReason);
					}
					catch (System.Reflection.TargetInvocationException tiex)
					{
						sReason = tiex.Message;
						Trace.WriteLine("Create instance of " + m_PrinterDriver + " FAILED." + sReason);
					}


					if(m_printService != null)
					{
						// With the defaults and an empty Name value, the bind name is just
						// "CardPrinter_".
						String strBindName = m_Prefix + m_PrinterName;
						RemotingServices.Marshal( m_printService, strBindName );

						m_threadServer = new Thread(new ThreadStart(ThreadServer));
						m_bThreadrunning = true;
						m_threadServer.Start();
					}
				}
			}
			else
			{
				Trace.WriteLine(m_PrinterDriver + " is not a known class");
			}

			// The flag is set only once a driver was created and published, so every failed path
			// above disposes the form.
			if (!m_bThreadrunning)
			{
				Dispose(true);
			}
		}

		/// <summary>
		/// Read Registry Key to find directory of pictures
		/// </summary>
		private void ReadRegistry()
		{
			Trace.WriteLine("ReadRegistry()");
			RegistryKey rLocalMachine = Registry.LocalMachine;
			// The key is opened read-only. If it is missing, every registry field keeps its
			// initial value: the driver name stays null, so no driver is created, and host and
			// ports take the defaults below.
			RegistryKey rCardPrinter = rLocalMachine.OpenSubKey("Software\\Obrovan\\AEOS_CardPrinter");
			if(rCardPrinter != null)
			{
				Trace.WriteLine("ReadRegistry(): Open <Software\\Obrovan\\AEOS_CardPrinter>  SUCCESSFULL");
				m_PrinterDriver  =  (String) rCardPrinter.GetValue("PrinterDriver", "com.obrovan.aeos.cardprinter.IDVisionPrinterDriver");
				m_Prefix         =  (String) rCardPrinter.GetValue("Prefix", "CardPrinter_");
				m_PrinterName    =  (String) rCardPrinter.GetValue("Name", "");
				m_ImageFileName  =  (String) rCardPrinter.GetValue("ImageFileName", "MyImage.jpg");
				m_ImageDir       =  (String) rCardPrinter.GetValue("ImageDirectory", "C:\\temp");
				m_LayoutDir      =  (String) rCardPrinter.GetValue("LayoutDirectory", "C:\\temp");
				m_LogoDir        =  (String) rCardPrinter.GetValue("LogoDirectory", "C:\\temp");
				m_DebugMode      =  (String)rCardPrinter.GetValue("DebugMode", "0");
				m_PreviewCard    = (String)rCardPrinter.GetValue("PreviewCard", "0");
				m_CardEncodeType = (String) rCardPrinter.GetValue("CardEncodeType", ""); 
				m_strHostName = (String)     rCardPrinter.GetValue("HostName", "localhost");
				// A value stored as a string rather than a DWORD makes this cast throw
				// InvalidCastException.
				m_iHostPort   = (int)        rCardPrinter.GetValue("HostPortNr", 3528);
				m_iClientPort = (int)        rCardPrinter.GetValue("PortNr", 3628);
			}

			// don't allow it to be null or an empty String:
			if (m_strHostName == null || m_strHostName.Trim().Length == 0) m_strHostName = "localhost";
			// don't allow to be 0
			if (m_iHostPort   == 0) m_iHostPort   = 3528;
			if (m_iClientPort == 0) m_iClientPort = 3628;

		}

		private void ConfigureDWebChanel()
		{
			// All three properties are assigned before Init, so Init works with the registry
			// values.
			m_DWeb_Channel = DWebChannel.GetChannel();
			m_DWeb_Channel.HostName = m_strHostName;
			m_DWeb_Channel.HostPort = m_iHostPort;
			m_DWeb_Channel.ClientPort = m_iClientPort;
			m_DWeb_Channel.Init();
		}

		private void ThreadServer()
		{
			String strBindName = m_Prefix + m_PrinterName;
			Trace.WriteLine("Start binding (" + strBindName + ")");
			// Tracks whether the last attempt succeeded. A failure is traced only once, and a
			// success is traced only after a failure, so the log does not repeat every minute.
			bool info = true;

			try
			{
				//Sometimes the port is not yet freed, due to delays in the operating system
				if (m_DWeb_Channel != null) m_DWeb_Channel.unbind(strBindName);
			
				while (m_bThreadrunning)
				{
					if (m_DWeb_Channel != null && m_printService != null)
					{
						try
						{
							m_DWeb_Channel.bind(m_printService, strBindName);
							if (!info) Trace.WriteLine("Binding successful (" + strBindName + ")");
							info = true;
						}
						catch (Exception ex)
						{
							if(info) 
							{
								Trace.WriteLine("Binding problem with: " + strBindName + "  Err=<" + ex.Message + ">");
								info = false;
							}
						}
						// Sleeping in sixty one-second steps lets a cleared flag end the wait
						// within about a second instead of a full minute.
						for (int counter = 0; counter < SECONDS_IN_MINUTE && m_bThreadrunning; counter++)
						{
							Thread.Sleep(SECOND);
						}
					}
				}

				// Reached only after the flag clears, so the name is unbound on a normal exit.
				m_DWeb_Channel.unbind(strBindName);
			}
			catch (ThreadInterruptedException e)
			{
				// An Interrupt from Dispose during Sleep lands here, and the unbind above is then
				// skipped.
				Trace.WriteLine("ThreadServer problem; Err=<" + e.ToString() + ">");
				Trace.WriteLine("========================================================");
			}

			if(!m_bThreadrunning) Trace.WriteLine("ThreadServer: terminating gracefully");
		}

		private void exitToolStripMenuItem_Click(Object sender, EventArgs e)
		{
			Trace.WriteLine("Exit_MenuItem_Click");
			
			m_bThreadrunning = false;
			// The pause gives the binding thread time to see the cleared flag and unbind before
			// Dispose interrupts it.
			Thread.Sleep(SECOND);
			Dispose(true);
		}
		
		private void CardPrinter_FormClosing(object sender, FormClosingEventArgs e)
		{
			Trace.WriteLine("Close Form: Reason = " + e.CloseReason);
			m_bThreadrunning = false;
			// The icon is hidden first so it leaves the tray at once, and the field is nulled so
			// Dispose does not dispose it again.
			notifyCardPrinter.Visible = false;
			notifyCardPrinter.Dispose();
			notifyCardPrinter = null;
			Thread.Sleep(SECOND);
			Dispose(true);
		}
		
		/// <summary>
		/// Disposes the driver and the channel, clears the flag and interrupts the thread whatever
		/// the disposing argument. The designer components are released only when disposing is
		/// true.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			if (m_printService != null)
			{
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
			m_bThreadrunning = false;
			if (m_threadServer != null)
			{
				// Wakes the thread if it is blocked in Sleep, so it leaves through its interrupt
				// handler.
				m_threadServer.Interrupt();
			}
				
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary> 
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CardPrinter));
            this.notifyCardPrinter = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyCardPrinter
            // 
            this.notifyCardPrinter.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyCardPrinter.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.notifyCardPrinter.Text = "CardPrinter";
            this.notifyCardPrinter.Visible = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(93, 26);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // CardPrinter
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(192, 73);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "CardPrinter";
            this.ShowInTaskbar = false;
            this.Text = "CardPrinter";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CardPrinter_FormClosing);
            this.Load += new System.EventHandler(this.Cardprinter_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        #endregion
    }
}
