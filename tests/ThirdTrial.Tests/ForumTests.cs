/*
 * Exercises the forum pages over HTTP against the categories and sessions the storage starts with.
 * Topics and replies are added either straight into DStorage.DForum or by posting forms to
 * /forum/. Paging settings in ConfigData are changed before the pages are fetched. Restart is used
 * to check what the forum file and the topic files keep. Upload checks post multipart forms with
 * command=upload and compare both the reply's tags and the written files.
 */
using System.IO;
using MyWebServerNS;
using Xunit;

namespace ThirdTrial.Tests
{
	/// <summary>The forum: reading, writing and its upload popup.</summary>
	public class ForumTests : WebServerRun
	{
		/// <summary>
		/// Topics are named Topic0, Topic1, ... with matching details, so page checks can find each
		/// one by index. Every topic gets its own new log entry for the poster.
		/// </summary>
		private void AddTopics(CSession session, int count)
		{
			for (int i = 0; i < count; i++)
				session.NewTopic("Topic" + i, "Detail" + i, CLogKeeper.TheInstance.NewLog("bob", "127.0.0.1", "now"));
		}

		[Fact]
		public void MainPageAndOneCategoryListTheirSessions()
		{
			// Category 1, session 0 is Discussion under General. After one topic, the main page
			// lists one topic and no replies for it.
			AddTopics(DStorage.DForum.Category(1).Session(0), 1);
			string main = Get("/forum/");
			Assert.Contains("Topics: 1 Replies: 0", main);
			Assert.Contains("<h2>Announce</h2>", main);
			Assert.Contains("<h2>Links</h2>", main);
			Assert.Contains("<tr><td><a href=\"/forum/?category=1&session=0\">Discussion</a></td>" +
				"<td>Anything you want to have discuss post em here</td><td>1</td><td>0</td><td>0</td></tr>", main);
			Assert.Contains("<a href=\"/upload/\">Files</a>", main);

			// A category query shows only that category's sessions.
			string general = Get("/forum/?category=1");
			Assert.Contains("<h2>General</h2>", general);
			Assert.DoesNotContain("Announce", general);
			// Three categories exist at the start, ids 0 to 2, so id 3 is out of range.
			Assert.Equal("Category ID is outside the range\n", Get("/forum/?category=3"));
		}

		[Fact]
		public void SessionPagesShowForumNumTopicTopicsEach()
		{
			// With two topics a page, three topics split across two pages: page 0 holds Topic0 and
			// Topic1, and page 1 holds Topic2. The current page is shown plain and the other as a
			// link.
			ConfigData.ForumNumTopic = 2;
			AddTopics(DStorage.DForum.Category(1).Session(0), 3);
			string first = Get("/forum/?category=1&session=0");
			Assert.Contains("Topic0", first);
			Assert.Contains("Topic1", first);
			Assert.DoesNotContain("Topic2", first);
			Assert.Contains("Page:  0 <a href=\"/forum/?category=1&session=0&page=1\">1</a>", first);
			string second = Get("/forum/?category=1&session=0&page=1");
			// Topic links carry the category, the session and the topic's index, which is 2 for
			// the third topic.
			Assert.Contains("<a href=\"/forum/?view=topic&category=1&session=0&topic=2\">Topic2</a>", second);
			Assert.DoesNotContain("Topic0", second);

			// Category 2, session 1 is not a topic list; its page sends the browser on to
			// /upload/.
			Assert.Contains("window.location.href = '/upload/'", Get("/forum/?category=2&session=1"));
			// Session 3 lies past the sessions of category 1.
			Assert.Equal("Session ID is outside the range\n", Get("/forum/?category=1&session=3"));
		}

		[Fact]
		public void ATopicShowsItsRepliesForumNumReplyAPage()
		{
			// With two replies a page, three replies put Reply0 and Reply1 on page 0 and Reply2 on
			// page 1.
			ConfigData.ForumNumReply = 2;
			AddTopics(DStorage.DForum.Category(1).Session(0), 1);
			CTopic topic = DStorage.DForum.Category(1).Session(0).STopic(0).Topic;
			for (int i = 0; i < 3; i++)
				topic.AddReply("Reply" + i, CLogKeeper.TheInstance.NewLog("ann", "127.0.0.1", "now"));

			string first = Get("/forum/?view=topic&category=1&session=0&topic=0");
			Assert.Contains("<h1>Topic0</h1>", first);
			Assert.Contains("<p>Detail0</p>", first);
			Assert.Contains("<tr><td>ann</td><td>now</td><td>Reply1</td></tr>", first);
			Assert.DoesNotContain("Reply2", first);
			string second = Get("/forum/?view=topic&category=1&session=0&topic=0&page=1");
			Assert.Contains("Reply2", second);
			Assert.DoesNotContain("Reply0", second);
			// The session holds only topic 0, so topic 1 is out of range.
			Assert.Equal("Topic ID is outside the range\n", Get("/forum/?view=topic&category=1&session=0&topic=1"));
		}

		[Fact]
		public void TopicsAndRepliesArePostedAndOutliveARestart()
		{
			// The new-post form carries the category and session back as form fields, so the
			// posted topic lands in the right session.
			string form = Get("/forum/?view=newpost&category=1&session=2");
			Assert.Contains("name=\"category\" value=\"1\"", form);
			Assert.Contains("name=\"session\" value=\"2\"", form);

			// A new topic is answered with the session page; a new reply is answered with its
			// topic page.
			string session = Post("/forum/", "command=newtopic&category=1&session=2&name=bob&title=Hello&message=First+post");
			Assert.Contains(">Hello</a>", session);
			string topic = Post("/forum/", "command=newreply&category=1&session=2&topic=0&name=ann&message=Welcome");
			Assert.Contains("<p>First post</p>", topic);
			Assert.Contains("<td>ann</td>", topic);
			Assert.Contains("<td>Welcome</td>", topic);

			// After the restart, the topic's data file and the forum file's last topic id must be
			// on disk. The first topic id is 'a' and the next is 'b', counting as in RuleTests.
			Restart();
			Assert.True(File.Exists("data/a.xml"));
			Assert.Contains("<Last_TopicID>a</Last_TopicID>", File.ReadAllText("ForumData.xml"));
			topic = Get("/forum/?view=topic&category=1&session=2&topic=0");
			Assert.Contains("<p>First post</p>", topic);
			Assert.Contains("<td>Welcome</td>", topic);
			Post("/forum/", "command=newtopic&category=1&session=2&name=bob&title=Again&message=Second");
			// The session's second topic gets id 'b', which shows that the last id survived the
			// restart.
			Assert.Equal("b", DStorage.DForum.Category(1).Session(2).STopic(1).sTopicID);
		}

		[Fact]
		public void ABlankNameTitleOrMessageFails()
		{
			// Each blank field is a lone '+', which decodes to a space. All three cases give the
			// same message and leave the session with no topics.
			const string failed = "Fail to create a new topic. plz contact admisistrator\n";
			Assert.Equal(failed, Post("/forum/", "command=newtopic&category=1&session=0&name=+&title=t&message=m"));
			Assert.Equal(failed, Post("/forum/", "command=newtopic&category=1&session=0&name=n&title=+&message=m"));
			Assert.Equal(failed, Post("/forum/", "command=newtopic&category=1&session=0&name=n&title=t&message=+"));
			Assert.Equal(0, DStorage.DForum.Category(1).Session(0).nTopic);
		}

		[Fact]
		public void TheUploadPopupAnswersWithAnImageOrALinkTag()
		{
			// The data holds NUL and high bytes, so the file comparison shows that no byte changed
			// on the way in.
			byte[] png = WebServerRun.Binary(3000);
			string picture = PostMultipart("/forum/", new object[] { "command", "upload" },
				new object[] { "subdir", "forum" }, new object[] { "file", "photo.jpg", png });
			// The first upload of photo.jpg is stored as photo0.jpg. An image gets an [img=...]
			// tag and a preview; any other file gets a [url=...] tag with its given name.
			Assert.Contains("[img=/upload/forum/photo0.jpg]", picture);
			Assert.Contains("Image:<br> <img src=\"/upload/forum/photo0.jpg\">", picture);
			Assert.Equal(png, File.ReadAllBytes("upload/forum/photo0.jpg"));

			string other = PostMultipart("/forum/", new object[] { "command", "upload" },
				new object[] { "subdir", "forum" }, new object[] { "file", "notes.txt", new byte[] { 65 } });
			Assert.Contains("[url=/upload/forum/notes0.txt]notes.txt[/url]", other);
			Assert.True(File.Exists("upload/forum/notes0.txt"));

			string ampersand = PostMultipart("/forum/", new object[] { "command", "upload" },
				new object[] { "subdir", "forum" }, new object[] { "file", "R&D.txt", new byte[] { 65 } });
			// The ampersand is escaped as &amp; in both the link and the shown name.
			Assert.Contains("[url=/upload/forum/R&amp;D0.txt]R&amp;D.txt[/url]", ampersand);
		}
	}
}
