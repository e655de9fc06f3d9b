using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using MyWebServerNS;
using Xunit;

namespace ThirdTrial.Tests
{
	/// <summary>The window, as Main runs it, under Xvfb.</summary>
	public class WindowTests : IDisposable
	{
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
			return (T)form.Controls.Find(name, true)[0];
		}

		[Fact]
		public void FirstStartWritesTheDataFilesAndASecondStartReadsThemBack()
		{
			Open();
			Assert.Equal(ConfigData.Title + " - " + ConfigData.HostName + " - " +
				Dns.GetHostEntry(Dns.GetHostName()).AddressList[0], form.Text);
			Assert.Contains("<Port_Integer>80</Port_Integer>", File.ReadAllText("ConfigData.xml"));
			Assert.Contains("Welcome to the chat board.", File.ReadAllText("ChatData.xml"));
			string forum = File.ReadAllText("ForumData.xml");
			Assert.Contains("<Title>Announce</Title>", forum);
			Assert.Contains("<Title>General</Title>", forum);
			Assert.Contains("<Title>Links</Title>", forum);

			// A topic and its reply, then a second start.
			CSession session = form.DStorage.DForum.Category(1).Session(0);
			session.NewTopic("Hello", "First post", CLogKeeper.TheInstance.NewLog("bob", "127.0.0.1", "now"));
			session.STopic(0).Topic.AddReply("A reply", CLogKeeper.TheInstance.NewLog("ann", "127.0.0.1", "now"));
			form.Close();
			File.WriteAllText("ConfigData.xml", File.ReadAllText("ConfigData.xml").Replace("<Port_Integer>80<", "<Port_Integer>8123<"));
			// Stale totals in the file are rebuilt from the topics on load.
			File.WriteAllText("ForumData.xml", File.ReadAllText("ForumData.xml").Replace("<Reply>1</Reply>", "<Reply>7</Reply>"));

			Open();
			Assert.Equal("8123", ConfigData.Post);
			Assert.Equal("Welcome to the chat board.", form.DStorage.DChat.Msg(0).sMessage);
			CForum loaded = form.DStorage.DForum;
			Assert.Equal(3, loaded.nCategory);
			Assert.Equal(1, loaded.nTopic);
			Assert.Equal(1, loaded.nReply);
			Assert.Equal(1, loaded.Category(1).nTopic);
			Assert.Same(loaded.Category(1), loaded.Category(1).Session(0).Category);
			Assert.Equal("First post", loaded.Category(1).Session(0).STopic(0).Topic.sDetail);
		}
	}
}
