/*
 * Runs the real MainForm inside the test process. Open creates and shows the form, then pumps its
 * messages once so its start-up work is done before the checks. Find looks controls up by name
 * anywhere in the form, and Click presses a button and pumps again so the handler's effects can be
 * seen. The settings, chat and forum files are read and edited on disk between two opens, to check
 * what a start loads and what a close saves. The two server checks listen directly on a free port
 * and pump the window on the test thread while they wait.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using MyWebServerNS;
using Xunit;

namespace ThirdTrial.Tests
{
	/// <summary>The window, as Main runs it, under Xvfb.</summary>
	public class WindowTests : IDisposable
	{
		/// <summary>
		/// Set by Open, and disposed after each test if it is still open.
		/// </summary>
		private MainForm form;

		public WindowTests()
		{
			WorkingFolder.Create();
		}

		public void Dispose()
		{
			if (form != null && !form.IsDisposed)
				form.Dispose();
		}

		private MainForm Open()
		{
			form = new MainForm();
			form.Show();
			Application.DoEvents();
			return form;
		}

		private T Find<T>(string name) where T : Control
		{
			// Searches nested controls too and takes the first match; a name that is not found
			// throws.
			return (T)form.Controls.Find(name, true)[0];
		}

		[Fact]
		public void FirstStartWritesTheDataFilesAndASecondStartReadsThemBack()
		{
			Open();
			// The title joins the title setting, the host name and the machine's first address.
			Assert.Equal(ConfigData.Title + " - " + ConfigData.HostName + " - " +
				Dns.GetHostEntry(Dns.GetHostName()).AddressList[0], form.Text);
			// With no files present, the first start writes the settings with port 80, plus the
			// chat and forum files with their starting content.
			Assert.Contains("<Port_Integer>80</Port_Integer>", File.ReadAllText("ConfigData.xml"));
			Assert.Contains("Welcome to the chat board.", File.ReadAllText("ChatData.xml"));
			string forum = File.ReadAllText("ForumData.xml");
			Assert.Contains("<Title>Announce</Title>", forum);
			Assert.Contains("<Title>General</Title>", forum);
			Assert.Contains("<Title>Links</Title>", forum);

			// A topic and its reply, then a second start.
			CSession session = form.DStorage.DForum.Category(1).Session(0);
			// Added straight to storage, without the server, so only closing the window can save
			// them.
			session.NewTopic("Hello", "First post", CLogKeeper.TheInstance.NewLog("bob", "127.0.0.1", "now"));
			session.STopic(0).Topic.AddReply("A reply", CLogKeeper.TheInstance.NewLog("ann", "127.0.0.1", "now"));
			form.Close();
			// The port is changed in the file while the window is closed. Reading back 8123 rather
			// than the 80 still in memory shows that the second start reloads the settings file.
			File.WriteAllText("ConfigData.xml", File.ReadAllText("ConfigData.xml").Replace("<Port_Integer>80<", "<Port_Integer>8123<"));
			// Stale totals in the file are rebuilt from the topics on load.
			File.WriteAllText("ForumData.xml", File.ReadAllText("ForumData.xml").Replace("<Reply>1</Reply>", "<Reply>7</Reply>"));

			Open();
			Assert.Equal("8123", ConfigData.Port);
			Assert.Equal("Welcome to the chat board.", form.DStorage.DChat.Msg(0).sMessage);
			CForum loaded = form.DStorage.DForum;
			// Three categories, one topic and one reply are loaded, even though the file claimed
			// seven replies.
			Assert.Equal(3, loaded.nCategory);
			Assert.Equal(1, loaded.nTopic);
			Assert.Equal(1, loaded.nReply);
			Assert.Equal(1, loaded.Category(1).nTopic);
			// The session's link back to its category is the same loaded object, not a copy.
			Assert.Same(loaded.Category(1), loaded.Category(1).Session(0).Category);
			Assert.Equal("First post", loaded.Category(1).Session(0).STopic(0).Topic.sDetail);

			// A forum file that cannot be read is not overwritten by the empty forum.
			form.Close();
			// An unclosed tag cannot be parsed as XML; opening and closing must leave those bytes
			// as they were.
			File.WriteAllText("ForumData.xml", "<Forum");
			Open();
			form.Close();
			Assert.Equal("<Forum", File.ReadAllText("ForumData.xml"));
		}

		private void Click(string button)
		{
			Find<Button>(button).PerformClick();
			Application.DoEvents();
		}

		[Fact]
		public void EachMenuButtonShowsItsOwnPanelOnly()
		{
			Open();
			// panels[i] belongs to buttons[i]; after each click, only the matching panel may be
			// visible.
			string[] panels = { "MainPanel", "StatusPanel", "LogPanel", "ServerPanel", "ChatPanel", "UploadPanel", "ForumPanel" };
			string[] buttons = { "MainButton", "StatusButton", "LogButton", "ServerButton", "ChatButton", "UploadButton", "ForumButton" };
			for (int b = 0; b < buttons.Length; b++)
			{
				Click(buttons[b]);
				for (int p = 0; p < panels.Length; p++)
					Assert.True(Find<Panel>(panels[p]).Visible == (p == b), buttons[b] + " / " + panels[p]);
			}
		}

		/// <summary>
		/// Shows a panel, edits its boxes and accepts; then edits again and resets to the file.
		/// </summary>
		private void AcceptKeepsAndResetReloads(string menu, string accept, string reset, string[] boxes, Func<string>[] settings)
		{
			Open();
			Click(menu);
			// saved holds each setting as the panel first shows it, so the reset can be checked
			// against it.
			string[] saved = new string[boxes.Length];
			for (int i = 0; i < boxes.Length; i++)
			{
				saved[i] = settings[i]();
				Assert.Equal(saved[i], Find<TextBox>(boxes[i]).Text);
				// Box i gets '7' followed by i, for example '70' or '71'. These are all digits, so
				// number settings such as ChatMaxLine still parse.
				Find<TextBox>(boxes[i]).Text = "7" + i;
			}
			Click(accept);
			for (int i = 0; i < boxes.Length; i++)
			{
				Assert.Equal("7" + i, settings[i]());
				// Then '9' followed by i is typed but not accepted.
				Find<TextBox>(boxes[i]).Text = "9" + i;
			}
			// Reset must bring back the values first shown, not the accepted '7' values. So
			// accepting only changed the settings in memory and did not write the file.
			Click(reset);
			for (int i = 0; i < boxes.Length; i++)
			{
				Assert.Equal(saved[i], settings[i]());
				Assert.Equal(saved[i], Find<TextBox>(boxes[i]).Text);
			}
		}

		[Fact]
		public void ServerPanelShowsTheFoldersAppliesAndResets()
		{
			AcceptKeepsAndResetReloads("ServerButton", "ServerApplyButton", "ServerResetButton",
				new[] { "ServerHostTextBox", "ServerPortTextBox" },
				new Func<string>[] { () => ConfigData.HostName, () => ConfigData.Port });
			string folder = Environment.CurrentDirectory;
			Assert.Equal(folder, Find<TextBox>("ServerPathTextBox").Text);
			// The path boxes show the current folder and its www subfolder joined with '/'.
			// HomeDir is the current folder too.
			Assert.Equal(folder + "/www", Find<TextBox>("ServerWwwPathTextBox").Text);
			Assert.Equal(folder, ConfigData.HomeDir);
		}

		[Fact]
		public void ChatPanelAcceptsAndResets()
		{
			AcceptKeepsAndResetReloads("ChatButton", "ChatAcceptButton", "ChatResetButton",
				new[] { "ChatFileTextBox", "ChatXmlFileTextBox", "ChatMsgTextBox" },
				new Func<string>[] { () => ConfigData.ChatTemplateFile, () => ConfigData.ChatXmlFile, () => ConfigData.ChatMaxLine.ToString() });
		}

		[Fact]
		public void UploadPanelAcceptsAndResets()
		{
			AcceptKeepsAndResetReloads("UploadButton", "UploadAcceptButton", "UploadResetButton",
				new[] { "UploadFileTextBox", "UploadFolderTextBox" },
				new Func<string>[] { () => ConfigData.UploadPage_File, () => ConfigData.UploadFolder });
		}

		[Fact]
		public void ForumPanelAcceptsAndResets()
		{
			AcceptKeepsAndResetReloads("ForumButton", "ForumAcceptButton", "ForumResetButton",
				new[] { "ForumMainTextBox", "ForumSessionTextBox", "ForumNTopicTextBox", "ForumVTopicTextBox",
					"ForumUploadTextBox", "ForumNumTopicTextBox", "ForumNumReplyTextBox" },
				new Func<string>[] { () => ConfigData.ForumMainPage_File, () => ConfigData.ForumSessionPage_File,
					() => ConfigData.ForumNewTopicPage_File, () => ConfigData.ForumViewTopicPage_File,
					() => ConfigData.ForumUploadPage_File, () => ConfigData.ForumNumTopic.ToString(),
					() => ConfigData.ForumNumReply.ToString() });
		}

		[Fact]
		public void StartListensStopClosesAndSavesChatAndForum()
		{
			Open();
			Click("StopButton");
			Assert.Contains("The server didn't start yet. It cannot be stoped.", form.LogTextBox.Text);

			// A free port is picked once and reused for all five rounds.
			ConfigData.Port = WebServerRun.FreePort().ToString();
			for (int round = 0; round < 5; round++)
			{
				// Each round starts the server, checks that a second start is refused, adds a chat
				// message and a topic, and stops.
				Click("StartButton");
				Assert.True(form.Server.bListening);
				Assert.Contains(" - Server Listening at " + Dns.GetHostEntry(Dns.GetHostName()).AddressList[0] + ":" + ConfigData.Port,
					form.LogTextBox.Text);
				Click("StartButton");
				Assert.Contains("The server already started. It cannot be started again.", form.LogTextBox.Text);

				form.DStorage.DChat.Add(new CChatMsg("ann", "said " + round, round + 1));
				form.DStorage.DForum.Category(0).Session(0).NewTopic("Topic " + round, "d", CLogKeeper.TheInstance.NewLog("bob", "ip", "t"));
				Click("StopButton");
				Assert.False(form.Server.bListening);
				// The pending accept ends on a pool thread, and must end there without an error.
				System.Threading.Thread.Sleep(300);
				// The pump lets any log line from the accept's ending reach the log box before the
				// box is read.
				Application.DoEvents();
				Assert.DoesNotContain("Error at", form.LogTextBox.Text);
				// Stop saved the chat and forum files, with this round's message and topic in
				// them.
				Assert.Contains("said " + round, File.ReadAllText("ChatData.xml"));
				Assert.Contains("Topic " + round, File.ReadAllText("ForumData.xml"));
			}
		}

		[Fact]
		public void WithTheLogsPanelShownEveryRequestIsAnsweredAndLogged()
		{
			Open();
			Click("LogButton");
			// Listening starts directly, on a free port, instead of through the Start button.
			int port = WebServerRun.FreePort();
			Assert.True(form.Server.Listen("localhost", port.ToString()));
			// Each client's local port is kept so that its own 'Remote:' line can be found in the
			// log afterwards.
			int[] clientPorts = new int[100];
			int answered = 0;
			// Requests run one after another on a separate thread, so the test's thread is free to
			// pump the window.
			Thread requests = new Thread(() =>
			{
				for (int i = 0; i < clientPorts.Length; i++)
					using (TcpClient client = new TcpClient("127.0.0.1", port))
					{
						client.ReceiveTimeout = 5000;
						clientPorts[i] = ((IPEndPoint)client.Client.LocalEndPoint).Port;
						byte[] reply;
						try { reply = WebServerRun.Send(client, WebServerRun.GetRequest("/chat/")); }
						catch (IOException) { return; }
						// Only a reply that begins with the 200 status line counts as answered.
						if (Encoding.UTF8.GetString(reply).StartsWith("HTTP/1.0 200 Ok"))
							answered++;
					}
			});
			// As a background thread, it cannot keep the process alive if the test ends first.
			requests.IsBackground = true;
			requests.Start();
			// A window thread stuck in X cannot be unwound, so a hang ends the test process instead.
			using (new System.Threading.Timer(_ => Environment.FailFast("The window's thread hung while the server logged."),
				null, 90000, Timeout.Infinite))
			{
				// The test's thread pumps the window, as Application.Run does, until every request's
				// closing line is in the log.
				DateTime limit = DateTime.Now.AddSeconds(60);
				// The loop ends once the thread is done and 100 disconnect lines are logged, or
				// after 60 seconds, whichever comes first.
				while ((requests.IsAlive || Regex.Matches(form.LogTextBox.Text, "Disconnect connection: ").Count < clientPorts.Length)
					&& DateTime.Now < limit)
				{
					Application.DoEvents();
					Thread.Sleep(5);
				}
			}
			// Every request was answered, and every client port has its own remote line in the
			// log.
			Assert.Equal(clientPorts.Length, answered);
			foreach (int clientPort in clientPorts)
				Assert.Contains("Remote: 127.0.0.1:" + clientPort + "\n", form.LogTextBox.Text);
			form.Server.Close();
		}

		[Fact]
		public void TheStatusPanelShowsAConnectionUntilItCloses()
		{
			Open();
			Click("StatusButton");
			DataGrid grid = Find<DataGrid>("StatusGrid");
			int port = WebServerRun.FreePort();
			Assert.True(form.Server.Listen("localhost", port.ToString()));
			// Each look pumps the window first, so its timer rebinds the grid.
			using (new TcpClient("127.0.0.1", port))
				WebServerRun.WaitUntil(() => { Application.DoEvents(); return grid.VisibleRowCount == 1; });
			// Once the client is disposed, its row must leave the grid.
			WebServerRun.WaitUntil(() => { Application.DoEvents(); return grid.VisibleRowCount == 0; });
			form.Server.Close();
		}

		[Fact]
		public void ClosingTheWindowSavesChatForumAndSettings()
		{
			Open();
			// These changes exist only in memory, so closing the window alone must write them.
			form.DStorage.DChat.Add(new CChatMsg("ann", "before closing", 1));
			form.DStorage.DForum.Category(0).Session(0).NewTopic("Closing topic", "d", CLogKeeper.TheInstance.NewLog("bob", "ip", "t"));
			// A changed title shows that the settings are saved on close as well.
			ConfigData.Title = "Closed title";
			form.Close();
			Assert.Contains("before closing", File.ReadAllText("ChatData.xml"));
			Assert.Contains("Closing topic", File.ReadAllText("ForumData.xml"));
			Assert.Contains("<Title>Closed title</Title>", File.ReadAllText("ConfigData.xml"));
		}
	}
}
