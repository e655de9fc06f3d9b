/*
 * Runs the window of a small web server program: the left menu buttons pick which panel to show,
 * and the configuration panels copy values between their text boxes and the static ConfigData
 * settings. Showing a panel fills it from ConfigData. Accept or Apply writes the boxes back, and
 * Reset calls ConfigData.Load and refills the boxes. MainFormLoad creates the storage and server
 * objects that the Start, Stop and closing handlers later use. A one-second timer rebinds the
 * status grid to the connection list whenever ConnInfo reports a change.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Runtime.Remoting.Lifetime;
using MyWebServerNS;
using System.Xml;
using System.Net.NetworkInformation;
using System.Net.Sockets;


namespace ThirdTrial
{
	public partial class MainForm : Form
	{
		protected ArrayList aData = new ArrayList();
		/// <summary>
		/// Null until MainFormLoad runs, so the Start and Stop handlers rely on form load having
		/// completed.
		/// </summary>
		public MyWebServer Server;
		/// <summary>
		/// Created and initialised in MainFormLoad and handed to Server. The Stop and closing
		/// handlers save chat and forum data through it.
		/// </summary>
		public CDataStorage DStorage;
		
		public MainForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// Each menu handler sets exactly one of the eight panels visible and hides the other
		/// seven. A new panel must be added to every handler, or two panels could show at once.
		/// </summary>
		void MainButtonClick(object sender, System.EventArgs e)
		{
			
			MainPanel.Visible 	 = true;
			StatusPanel.Visible  = false;
			LogPanel.Visible  	 = false;
			ServerPanel.Visible  = false;
			ChatPanel.Visible    = false;
			UploadPanel.Visible  = false;
			ForumPanel.Visible   = false;	
			TorrentPanel.Visible = false;
		}
		
		void StatusButtonClick(object sender, System.EventArgs e)
		{
			MainPanel.Visible 	 = false;
			StatusPanel.Visible  = true;
			LogPanel.Visible  	 = false;
			ServerPanel.Visible  = false;
			ChatPanel.Visible    = false;
			UploadPanel.Visible  = false;
			ForumPanel.Visible   = false;			
			TorrentPanel.Visible = false;
		}
		
		void LogButtonClick(object sender, System.EventArgs e)
		{
			MainPanel.Visible 	 = false;
			StatusPanel.Visible  = false;
			LogPanel.Visible  	 = true;
			ServerPanel.Visible  = false;
			ChatPanel.Visible    = false;
			UploadPanel.Visible  = false;
			ForumPanel.Visible   = false;		
			TorrentPanel.Visible = false;
		}
		
		/// <summary>
		/// The panel is filled before it is shown. ServerPanelLoad also writes HomeDir and may
		/// rewrite WwwFolder in ConfigData, so just opening this page changes settings that are
		/// saved on close.
		/// </summary>
		void WebserverButtonClick(object sender, System.EventArgs e)
		{
			ServerPanelLoad();
			MainPanel.Visible 	 = false;
			StatusPanel.Visible  = false;
			LogPanel.Visible  	 = false;
			ServerPanel.Visible  = true;
			ChatPanel.Visible    = false;
			UploadPanel.Visible  = false;
			ForumPanel.Visible   = false;		
			TorrentPanel.Visible = false;
		}
		
		void ChatButtonClick(object sender, System.EventArgs e)
		{
			ChatPanelLoad();
			MainPanel.Visible 	 = false;
			StatusPanel.Visible  = false;
			LogPanel.Visible  	 = false;
			ServerPanel.Visible  = false;
			ChatPanel.Visible    = true;
			UploadPanel.Visible  = false;
			ForumPanel.Visible   = false;
			TorrentPanel.Visible = false;
		}
		
		void UploadButtonClick(object sender, System.EventArgs e)
		{
			UploadPanelLoad();
			MainPanel.Visible 	 = false;
			StatusPanel.Visible  = false;
			LogPanel.Visible  	 = false;
			ServerPanel.Visible  = false;
			ChatPanel.Visible    = false;
			UploadPanel.Visible  = true;
			ForumPanel.Visible   = false;
			TorrentPanel.Visible = false;
		}
		
		void ForumButtonClick(object sender, System.EventArgs e)
		{
			ForumPanelLoad();
			ForumPanel.Visible = true;
			MainPanel.Visible 	 = false;
			StatusPanel.Visible  = false;
			LogPanel.Visible  	 = false;
			ServerPanel.Visible  = false;
			ChatPanel.Visible    = false;
			UploadPanel.Visible  = false;
			TorrentPanel.Visible = false;
		}
		
		void TorrentButtonClick(object sender, System.EventArgs e)
		{
			MainPanel.Visible 	 = false;
			StatusPanel.Visible  = false;
			LogPanel.Visible  	 = false;
			ServerPanel.Visible  = false;
			ChatPanel.Visible    = false;
			UploadPanel.Visible  = false;
			ForumPanel.Visible   = false;
			TorrentPanel.Visible = true;
		}
		
		/// <summary>
		/// The config file is written out with current values when it is missing, and loaded
		/// otherwise, so the title and background use settings from the file when one exists.
		/// </summary>
		void MainFormLoad(object sender, System.EventArgs e)
		{
			//Set Windows Title
			if (!File.Exists(ConfigData.sConfigFile)) 
				ConfigData.Save();
			else 
				ConfigData.Load();
			// Only the first address of the local host entry goes into the title. If the list is
			// empty, the index throws.
			IPHostEntry	ipHostEntry = Dns.GetHostEntry(Dns.GetHostName());
			this.Text 		= ConfigData.Title + " - " + ConfigData.HostName + " - " + ipHostEntry.AddressList[0].ToString();
			//Set background picture
			if (File.Exists(ConfigData.BgImage))
			{
				Bitmap bitmap = new Bitmap(ConfigData.BgImage);
				MainPicture.BackgroundImage = bitmap;	
				MainPicture.Refresh();
			}
			//Start web server
			MsgLog.SetTextBox(LogTextBox);
			// Storage is initialised before the server is created, and is assigned to
			// Server.DStorage only after Server.Init has run.
			DStorage = new CDataStorage();
			DStorage.Init();
			Server 	 = new MyWebServer();
			Server.Init();
			Server.DStorage = DStorage;
		}
		
		/// <summary>
		/// Chat and forum data are saved before the configuration, using the chat file path as it
		/// stands in ConfigData at closing time.
		/// </summary>
		void MainFormFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			DStorage.SaveChat(ConfigData.ChatXmlFile);
			DStorage.SaveForum(DStorage.ForumFile);
			ConfigData.Save();
		}
		
		void ServerApplyButtonClick(object sender, System.EventArgs e)
		{
			ServerPanelSave();
		}
		
		/// <summary>
		/// Unapplied edits in the text boxes are overwritten by the values present after
		/// ConfigData.Load.
		/// </summary>
		void ServerResetButtonClick(object sender, System.EventArgs e)
		{
			ConfigData.Load();
			ServerPanelLoad();
		}
		
		private void ServerPanelLoad() 
		{
			try 
			{
				ServerHostTextBox.Text = ConfigData.HostName;
				ServerPortTextBox.Text = ConfigData.Port;
				// HomeDir is set from the process's current directory each time this panel loads.
				// The file-browse dialogs use it as their starting folder.
				DirectoryInfo	dirInfo  = new DirectoryInfo(Environment.CurrentDirectory);
				ServerPathTextBox.Text        = dirInfo.FullName;
				ConfigData.HomeDir		      = dirInfo.FullName;
				// Only the exact value "www" is expanded. For example, with current directory
				// C:\Srv it becomes "C:\Srv/www" in both the text box and ConfigData, so later
				// loads show that stored path unchanged.
				if (ConfigData.WwwFolder.CompareTo("www") == 0)
				{
					ServerWwwPathTextBox.Text = dirInfo.FullName + "/www";
					ConfigData.WwwFolder = dirInfo.FullName + "/www";
				}
				else
				{
					ServerWwwPathTextBox.Text = ConfigData.WwwFolder;
				}
			} 
			catch (Exception e) 
			{
				// Any failure is logged and the remaining boxes keep their previous text.
				MsgLog.WriteErrLog("Error at ServerPanelLoad function: " + e.ToString() + "\n");
			}
		}

		/// <summary>
		/// The text is copied as typed. The port is stored as a string with no check that it is
		/// numeric.
		/// </summary>
		private void ServerPanelSave() 
		{
			ConfigData.HostName  = ServerHostTextBox.Text;
			ConfigData.Port      = ServerPortTextBox.Text;
			ConfigData.WwwFolder = ServerWwwPathTextBox.Text;
		}
		
		void ServerWwwPathButtonClick(object sender, System.EventArgs e)
		{
			// The chosen path is kept only when the dialog returns OK and the folder exists.
			// Otherwise the text box is left as it was.
			if ( (FolderBrowserDialog.ShowDialog() == DialogResult.OK) && (Directory.Exists(FolderBrowserDialog.SelectedPath)) )
				ServerWwwPathTextBox.Text = FolderBrowserDialog.SelectedPath;
		}
		
		void ChatAcceptButtonClick(object sender, System.EventArgs e)
		{
			ChatPanelSave();
		}
		
		void ChatResetButtonClick(object sender, System.EventArgs e)
		{
			ConfigData.Load();
			ChatPanelLoad();
		}
		
		private void ChatPanelLoad() 
		{
			try 
			{
				ChatFileTextBox.Text   = ConfigData.ChatTemplateFile;
				ChatXmlFileTextBox.Text = ConfigData.ChatXmlFile;
				ChatMsgTextBox.Text    = Convert.ToString(ConfigData.ChatMaxLine);
			} 
			catch (Exception e) 
			{
				MsgLog.WriteErrLog("Error at ChatPanelLoad function: " + e.ToString() + "\n");
			}
		}

		/// <summary>
		/// Both file paths are stored before the count is parsed, so an invalid count still keeps
		/// the new paths. For example, "20" sets ChatMaxLine to 20. "abc" or an empty box throws in
		/// Convert.ToInt32, leaves ChatMaxLine unchanged, and shows and logs a message.
		/// </summary>
		private void ChatPanelSave() 
		{
			ConfigData.ChatTemplateFile = ChatFileTextBox.Text;
			ConfigData.ChatXmlFile = ChatXmlFileTextBox.Text;
			try
			{
				int lineNum = Convert.ToInt32(ChatMsgTextBox.Text);
				ConfigData.ChatMaxLine = lineNum;
			}
			catch
			{
				MessageBox.Show("Number of Line is in an incorrect format.\n");
				MsgLog.WriteErrLog("Error at Chat Panel: Number of Line is in an incorrect format.\n");
			}
		}

		void ChatFileButtonClick(object sender, System.EventArgs e)
		{
			// OpenFileDialog is shared by all browse buttons. Each handler therefore sets
			// FileName, InitialDirectory and Filter again, replacing the filter set in the
			// designer.
			OpenFileDialog.FileName   = ConfigData.ChatTemplateFile;
			OpenFileDialog.InitialDirectory = ConfigData.HomeDir;
			OpenFileDialog.Filter     = "Html File (*.html;*.htm)|*.html;*.htm|All File (*.*)|*.*";
			// A path is accepted only after OK and only if the file exists.
			if ( (DialogResult.OK == OpenFileDialog.ShowDialog()) && (File.Exists(OpenFileDialog.FileName)) )
				ChatFileTextBox.Text  = OpenFileDialog.FileName;
		}
		
		void ChatXmlFileButtonClick(object sender, System.EventArgs e)
		{
			OpenFileDialog.FileName   = ConfigData.ChatXmlFile;
			OpenFileDialog.InitialDirectory = ConfigData.HomeDir;
			OpenFileDialog.Filter     = "Xml File (*.xml)|*.xml|All File (*.*)|*.*";
			if ( (DialogResult.OK == OpenFileDialog.ShowDialog()) && (File.Exists(OpenFileDialog.FileName)) )
				ChatXmlFileTextBox.Text  = OpenFileDialog.FileName;
		}
		
		private void UploadPanelLoad()
		{
			UploadFileTextBox.Text   = ConfigData.UploadPage_File;
			UploadFolderTextBox.Text = ConfigData.UploadFolder;
		}
		
		/// <summary>
		/// Paths are copied without checks that the file or folder exists.
		/// </summary>
		private void UploadPanelSave()
		{
			ConfigData.UploadPage_File = UploadFileTextBox.Text;
			ConfigData.UploadFolder    = UploadFolderTextBox.Text;
		}
		
		void UploadFileButtonClick(object sender, System.EventArgs e)
		{
			OpenFileDialog.FileName = ConfigData.UploadPage_File;
			OpenFileDialog.InitialDirectory = ConfigData.HomeDir;
			OpenFileDialog.Filter = "Html File (*.html;*.htm)|*.html;*.htm|All File (*.*)|*.*";
			if ( (DialogResult.OK == OpenFileDialog.ShowDialog()) && (File.Exists(OpenFileDialog.FileName)) )
				UploadFileTextBox.Text =  OpenFileDialog.FileName;
		}
		
		void UploadFolderButtonClick(object sender, System.EventArgs e)
		{
			if ( (FolderBrowserDialog.ShowDialog() == DialogResult.OK) && (Directory.Exists(FolderBrowserDialog.SelectedPath)) )
				UploadFolderTextBox.Text = FolderBrowserDialog.SelectedPath;
		}
		
		void UploadAcceptButtonClick(object sender, System.EventArgs e)
		{
			UploadPanelSave();		
		}
		
		void UploadResetButtonClick(object sender, System.EventArgs e)
		{
			ConfigData.Load();
			UploadPanelLoad();	
		}
		
		private void ForumPanelLoad()
		{
			ForumMainTextBox.Text    = ConfigData.ForumMainPage_File;
			ForumSessionTextBox.Text = ConfigData.ForumSessionPage_File;
			ForumNTopicTextBox.Text  = ConfigData.ForumNewTopicPage_File;
			ForumVTopicTextBox.Text  = ConfigData.ForumViewTopicPage_File;
			ForumUploadTextBox.Text  = ConfigData.ForumUploadPage_File;
			ForumNumTopicTextBox.Text = Convert.ToString(ConfigData.ForumNumTopic);
			ForumNumReplyTextBox.Text = Convert.ToString(ConfigData.ForumNumReply);
		}
		
		/// <summary>
		/// The two counts are parsed in separate try blocks. A bad topic count shows its message
		/// but still lets a valid reply count be stored, and each failed value keeps its old
		/// setting.
		/// </summary>
		private void ForumPanelSave()
		{
			ConfigData.ForumMainPage_File    = ForumMainTextBox.Text;
			ConfigData.ForumSessionPage_File = ForumSessionTextBox.Text;
			ConfigData.ForumNewTopicPage_File = ForumNTopicTextBox.Text;
			ConfigData.ForumViewTopicPage_File = ForumVTopicTextBox.Text;
			ConfigData.ForumUploadPage_File   = ForumUploadTextBox.Text;
			try
			{
				ConfigData.ForumNumTopic = Convert.ToInt32(ForumNumTopicTextBox.Text);
			}
			catch
			{
				MessageBox.Show("Number of topic per page have to be an interger.");
			}
			try
			{
				ConfigData.ForumNumReply = Convert.ToInt32(ForumNumReplyTextBox.Text);
			}
			catch
			{
				MessageBox.Show("Number of reply per page have to be an interger.");
			}
		}
		
		void ForumAcceptButtonClick(object sender, System.EventArgs e)
		{
			ForumPanelSave();
		}
		
		void ForumResetButtonClick(object sender, System.EventArgs e)
		{
			ConfigData.Load();
			ForumPanelLoad();
		}
		
		void ForumMainButtonClick(object sender, System.EventArgs e)
		{
			OpenFileDialog.FileName = ConfigData.ForumMainPage_File;
			OpenFileDialog.InitialDirectory = ConfigData.HomeDir;
			OpenFileDialog.Filter = "Html File (*.html;*.htm)|*.html;*.htm|All File (*.*)|*.*";
			if ( (DialogResult.OK == OpenFileDialog.ShowDialog()) && (File.Exists(OpenFileDialog.FileName)) )
				ForumMainTextBox.Text =  OpenFileDialog.FileName;
		}
		
		void ForumNTopicButtonClick(object sender, System.EventArgs e)
		{		
			OpenFileDialog.FileName = ConfigData.ForumNewTopicPage_File;
			OpenFileDialog.InitialDirectory = ConfigData.HomeDir;
			OpenFileDialog.Filter = "Html File (*.html;*.htm)|*.html;*.htm|All File (*.*)|*.*";
			if ( (DialogResult.OK == OpenFileDialog.ShowDialog()) && (File.Exists(OpenFileDialog.FileName)) )
				ForumNTopicTextBox.Text =  OpenFileDialog.FileName;
		}
		
		void ForumSessionButtonClick(object sender, System.EventArgs e)
		{
			OpenFileDialog.FileName = ConfigData.ForumSessionPage_File;
			OpenFileDialog.InitialDirectory = ConfigData.HomeDir;
			OpenFileDialog.Filter = "Html File (*.html;*.htm)|*.html;*.htm|All File (*.*)|*.*";
			if ( (DialogResult.OK == OpenFileDialog.ShowDialog()) && (File.Exists(OpenFileDialog.FileName)) )
				ForumSessionTextBox.Text =  OpenFileDialog.FileName;
		}
		
		void ForumUploadButtonClick(object sender, System.EventArgs e)
		{
			OpenFileDialog.FileName = ConfigData.ForumUploadPage_File;
			OpenFileDialog.InitialDirectory = ConfigData.HomeDir;
			OpenFileDialog.Filter = "Html File (*.html;*.htm)|*.html;*.htm|All File (*.*)|*.*";
			if ( (DialogResult.OK == OpenFileDialog.ShowDialog()) && (File.Exists(OpenFileDialog.FileName)) )
				ForumUploadTextBox.Text =  OpenFileDialog.FileName;			
		}
		
		void ForumVTopicButtonClick(object sender, System.EventArgs e)
		{
			OpenFileDialog.FileName = ConfigData.ForumViewTopicPage_File;
			OpenFileDialog.InitialDirectory = ConfigData.HomeDir;
			OpenFileDialog.Filter = "Html File (*.html;*.htm)|*.html;*.htm|All File (*.*)|*.*";
			if ( (DialogResult.OK == OpenFileDialog.ShowDialog()) && (File.Exists(OpenFileDialog.FileName)) )
				ForumVTopicTextBox.Text =  OpenFileDialog.FileName;
		}
		
		/// <summary>
		/// bListening guards against a second start. Listen is given the machine's host name, not
		/// ConfigData.HostName, together with the port string from ConfigData.
		/// </summary>
		void StartButtonClick(object sender, System.EventArgs e)
		{
			if (Server.bListening == false)
				Server.Listen(Dns.GetHostName(), ConfigData.Port);
			else
				MsgLog.WriteLog("The server already started. It cannot be started again.\n", false, false, true);
		}
		
		/// <summary>
		/// Chat and forum data are saved only when a running server is stopped. A Stop click on an
		/// idle server only writes a log message.
		/// </summary>
		void StopButtonClick(object sender, System.EventArgs e)
		{
			if (Server.bListening == true)
			{
				Server.Close();
				DStorage.SaveChat(ConfigData.ChatXmlFile);
				DStorage.SaveForum(DStorage.ForumFile);
			}
			else
				MsgLog.WriteLog("The server didn't start yet. It cannot be stoped.\n", false, false, true);
		}
		
		/// <summary>
		/// Runs every 1000 ms on the UI thread.
		/// </summary>
		void Timer1Tick(object sender, System.EventArgs e)
		{
			// The grid is rebound on every change, also when the last connection has gone.
			if (ConnInfo.isChanged == true)
			{
				// Locks on the grid object itself, so any other code that locks StatusGrid waits
				// while the binding changes.
				lock (StatusGrid)
				{
					try
					{
						// Binding to aBlankData first means the next call always changes the
						// grid's data source, even when aData is the same list as before.
						// StatusTableStyle maps to "ArrayList", so its columns apply to these
						// lists.
						StatusGrid.SetDataBinding(ConnInfo.TheInstance.aBlankData,"");
						StatusGrid.SetDataBinding(ConnInfo.TheInstance.aData,"");
						// The flag is cleared only after both bindings succeed. If either call
						// throws, the exception is swallowed and isChanged stays true, so the
						// rebind is retried on the next tick.
						ConnInfo.isChanged = false;
						StatusGrid.Update();
					}
					catch
					{
						
					}
				}
			}
		}
		
		/// <summary>
		/// Main entry point for the application.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			try
			{
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				// Run blocks until the main form closes.
				Application.Run(new MainForm());
			}
			catch (Exception e)
			{
				// Any exception that escapes the message loop ends the program after this message
				// box.
				MessageBox.Show(e.ToString(), "Unknown Error:",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}
}
