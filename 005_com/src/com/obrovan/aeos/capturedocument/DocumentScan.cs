	/*
	 * Runs as a hidden form whose only visible part is a tray icon with an Exit menu, and
	 * publishes a capture driver object to remote callers. On load it reads the settings and fills
	 * blanks with defaults, then sets up the shared channel. It creates the driver by reflection,
	 * marshals it, and starts a background thread that binds it by name on the channel about once
	 * a minute. The volatile running flag is the only link between the UI thread and that
	 * background thread. Exit, form closing and Dispose all clear the flag, and the thread notices
	 * within about a second.
	 */
	using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Remoting;

using com.obrovan.aeos;

namespace com.obrovan.aeos.capturedocument
{
	public class DocumentScan : Form
	{
		/// <summary>
		/// Milliseconds. The wait loop in ThreadServer sleeps SECOND ms for SECONDS_IN_MINUTE
		/// turns, so bind attempts are about 60 s apart.
		/// </summary>
		static int SECOND = 1000;
		static int SECONDS_IN_MINUTE = 60;
		
		DWebChannel m_DWeb_Channel = null;
		
		String m_Prefix;
		String m_CaptureName;
		String m_DebugMode;
		String m_TitleCase;

		String m_strHostName;
		int m_iHostPort;
		int m_iClientPort;

		CaptureDriver m_captureService = null;		
		Thread m_threadServer = null;
		/// <summary>
		/// Volatile so the background thread sees the UI thread clearing it without a stale cached
		/// read.
		/// </summary>
		volatile bool m_bThreadrunning = false;
		private NotifyIcon notifyDocumentScan;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem exitToolStripMenuItem;
		private System.ComponentModel.IContainer components;
		
		public DocumentScan()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Clearing the running flag here stops ThreadServer even when disposal comes from
		/// Capture_Load failing rather than from Exit or close.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			Trace.WriteLine("Dispose(disposing)");
			if( disposing && (components != null)) 
			{
				components.Dispose();
			}
			if (m_captureService != null)
			{
				m_captureService.Dispose();
			}
			if (notifyDocumentScan != null)
			{
				notifyDocumentScan.Dispose();
			}
			if( m_DWeb_Channel != null )
			{
				m_DWeb_Channel.Dispose();
			}
			m_bThreadrunning = false;
			Trace.WriteLine("Dispose(base.disposing)");
			base.Dispose( disposing );
		}
		
		// MAIN FUNCTION
		
		[STAThread]
		private static void Main()
		{
			// From here on every Trace call goes to a timestamping listener over this file stream,
			// which is opened in append mode; AutoFlush writes each line out at once.
			FileStreamWithBackup toSwb = 
			            new FileStreamWithBackup("Trace_DocumentScan.txt", 60000, 10, FileMode.Append);
			toSwb.CanSplitData = false;
			TextWriterTraceListenerWithTime toFltbwt = new TextWriterTraceListenerWithTime(toSwb);

			// Set settings for Tracing from this point
			Trace.AutoFlush = true;
			Trace.Listeners.Add(toFltbwt);
			
			Trace.Indent();
			{
				Trace.WriteLine("");
				Trace.WriteLine("========================================================");
				Trace.WriteLine("Starting the DocumentScan application");
				Trace.WriteLine("documentscan .NET 3.5 - Version: " 
						+ System.Reflection.Assembly.GetEntryAssembly().GetName().Version);
				// Blocks until the form is disposed, so the process lives exactly as long as the
				// form.
				Application.Run(new DocumentScan());
			}
		}


		/// <summary>
		/// Settings must be read before the channel is configured, because ConfigureDWebChanel
		/// copies the host and port fields.
		/// </summary>
		private void Capture_Load(object sender, EventArgs e)
		{ 
			String error = null;
			
			ReadProperties();

			ConfigureDWebChanel();
			
			// Without an assembly name, GetType searches only the calling assembly and mscorlib,
			// and returns null when the type is not found.
			Type capDriver = Type.GetType("com.obrovan.aeos.capturedocument.StandardDriver");

			if ((capDriver != null) && (capDriver.IsClass))
			{
				if ("com.obrovan.aeos.capturedocument".Equals(capDriver.Namespace) == true) 
				{
					Object[] args = { m_DebugMode, m_TitleCase };

					try
					{
						Trace.WriteLine("Create instance of <StandardDriver>");
						// Activator picks the constructor taking two strings. It throws
						// MissingMethodException if there is none, and TargetInvocationException
						// wrapping whatever that constructor throws.
						m_captureService = (CaptureDriver) (Activator.CreateInstance(capDriver, args));
					}
					catch (System.MissingMethodException e1)
					{
						error = e1.Message;
						Trace.WriteLine("Create instance of <StandardDriver> FAILED." + error);
					}
					catch (System.Reflection.TargetInvocationException e2)
					{
						error = e2.Message;
						Trace.WriteLine("Create instance of <StandardDriver> FAILED." + error);
					}

					// With the default prefix and machine name PC01 this is "CaptureDoc_PC01".
					string capName = m_Prefix + m_CaptureName;

					if (m_captureService != null)
					{
						RemotingServices.Marshal(m_captureService, capName);

						m_threadServer = new Thread(new ThreadStart(ThreadServer));
						// Background, so this thread never keeps the process alive once
						// Application.Run returns.
						m_threadServer.IsBackground = true;
						// Set before Start so the loop condition is already true when the thread first
						// checks it.
						m_bThreadrunning = true;
						m_threadServer.Start();		
					}
				}
			}
			else
			{
				Trace.WriteLine("<CaptureDriver> is not a known class");
			}
			// Still false when the type was missing or in another namespace, or the driver was not
			// created, so the form disposes itself and Application.Run returns.
			if (m_bThreadrunning != true)
			{
				Dispose(true);// Exit the application
			}

			return;
		}

		private void ReadProperties()
		{
			Trace.WriteLine("ReadProperties()");

			try
			{
				m_Prefix = documentscan.Properties.Settings.Default.Prefix;
				m_CaptureName = documentscan.Properties.Settings.Default.CaptureName;
				m_DebugMode = documentscan.Properties.Settings.Default.DebugMode;
				m_TitleCase = documentscan.Properties.Settings.Default.TitleCase;

				m_strHostName = documentscan.Properties.Settings.Default.HostName;
				m_iHostPort = documentscan.Properties.Settings.Default.HostPortNr;
				m_iClientPort = documentscan.Properties.Settings.Default.ClientPortNr;
			}
			catch (Exception ex)
			{
				// An exception here leaves the remaining fields null or 0, and the checks below
				// then give them defaults.
				Trace.WriteLine("ReadProperties(): Exception:" + ex.ToString());
			}

			if ((m_Prefix == null) || (m_Prefix.Trim().Length == 0))
			{
				m_Prefix = "CaptureDoc_";
			}

			if ((m_CaptureName == null) || (m_CaptureName.Trim().Length == 0))
			{
				m_CaptureName = Environment.GetEnvironmentVariable("COMPUTERNAME");
			}

			if ((m_DebugMode == null) || (m_DebugMode.Trim().Length == 0))
			{
				m_DebugMode = "0"; // Default Debug is OFF
			}
			if ((m_TitleCase == null) || (m_TitleCase.Trim().Length == 0))
			{
				m_TitleCase = "0"; // Default TitleCase is OFF
			}

			if ((m_strHostName == null) || (m_strHostName.Trim().Length == 0))
			{
				m_strHostName = "localhost";
			}
			// A port read as 0 is taken as unset, so HostPortNr 0 becomes 3528.
			if (m_iHostPort == 0)
			{
				m_iHostPort = 3528;
			}
			if (m_iClientPort == 0)
			{
				m_iClientPort = 3630;
			}
		}
		
		private void ConfigureDWebChanel()
		{
			m_DWeb_Channel = DWebChannel.GetChannel();

			m_DWeb_Channel.HostName = m_strHostName;
			m_DWeb_Channel.HostPort = m_iHostPort;
			m_DWeb_Channel.ClientPort = m_iClientPort;

			m_DWeb_Channel.Init();
		}
		
		///////////////////////////////////////////////////////////////////////////////////
		// ThreadServer -- performs the repetitive re-binding with SERVER (when needed )
		// if the port/process have restarted....
		//
		///////////////////////////////////////////////////////////////////////////////////
		private void ThreadServer()
		{
			// Lowercased, so "CaptureDoc_PC01" is bound as "capturedoc_pc01", unlike the
			// case-preserved marshal name.
			String textNameOfCaptureObject = (m_Prefix + m_CaptureName).ToLower();
			
			Trace.WriteLine("Start binding (" + textNameOfCaptureObject + ")");
			bool bFirstTime = true;
			try
			{
				if (m_DWeb_Channel != null)
				{
					// Clears any binding left under this name before the first bind.
					m_DWeb_Channel.unbind(textNameOfCaptureObject);
				}
				
				while (m_bThreadrunning == true)
				{					
					if ((m_DWeb_Channel != null) && (m_captureService != null))
					{
						try
						{
							// Patient waiting for binding to succeed, continously retrying at interval
							m_DWeb_Channel.bind(m_captureService, textNameOfCaptureObject);
							// bFirstTime means "last attempt succeeded". Fail, fail, succeed logs
							// the problem once, stays silent the second time, then logs "Binding
							// successful".
							if (bFirstTime == false)
							{	// Re-log after problem occurred
								Trace.WriteLine("Binding successful (" + textNameOfCaptureObject + ")");
							}
							bFirstTime = true;
						}
						catch (Exception e1) 
						{
							if (bFirstTime == true)
							{	// Only show errormessage one and until problem is solved.
								Trace.WriteLine("Binding problem with: " + textNameOfCaptureObject + "  Err=<" + e1.Message +">");
								bFirstTime = false;
							}
						}
			
						// Checking the flag each second means shutdown waits at most about 1 s,
						// not a full minute.
						for (int i = 0; (i < SECONDS_IN_MINUTE) && (m_bThreadrunning == true) ; i++)
						{	// Wait a few seconds, but work towards terminating the thread
							Thread.Sleep(SECOND);
						}
					}
				}
				
				// Upon receiving a shutdown signal
				m_DWeb_Channel.unbind(textNameOfCaptureObject);
			}
			catch (ThreadInterruptedException e)
			{
				Trace.WriteLine("ThreadServer problem; Err=<" + e.ToString() + ">" );
				Trace.WriteLine("========================================================");
			}
			if (m_bThreadrunning == false)
			{
				Trace.WriteLine("ThreadServer: terminating gracefully");
			} 
		}

		private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Trace.WriteLine("Exit_MenuItem_Click");
			m_bThreadrunning = false;
			// Gives the server thread one sleep period to see the flag and unbind before the
			// channel is disposed.
			Thread.Sleep(SECOND);

			Dispose(true); // Exit the application
		}

		private void DocumentScan_FormClosing(object sender, FormClosingEventArgs e)
		{
			Trace.WriteLine("Close Form: Reason = " + e.CloseReason);
			m_bThreadrunning = false;
			// Hiding the icon before disposing removes it from the tray at once.
			notifyDocumentScan.Visible = false;
			notifyDocumentScan.Dispose();
			notifyDocumentScan = null; // To avoid that the Dispose() function detects it and disposes it again

			Thread.Sleep(SECOND);
			Dispose(true); // Exit the application
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(com.obrovan.aeos.capturedocument.DocumentScan));
			this.notifyDocumentScan = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// notifyDocumentScan
			// 
			this.notifyDocumentScan.ContextMenuStrip = this.contextMenuStrip1;
			this.notifyDocumentScan.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyDocumentScan.Icon")));
			this.notifyDocumentScan.Text = "DocumentScan";
			this.notifyDocumentScan.Visible = true;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(103, 28);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(102, 24);
			this.exitToolStripMenuItem.Text = "Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// DocumentScan
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(192, 73);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "DocumentScan";
			this.ShowInTaskbar = false;
			this.Text = "DocumentScan";
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DocumentScan_FormClosing);
			this.Load += new System.EventHandler(this.Capture_Load);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
