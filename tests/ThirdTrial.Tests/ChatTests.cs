/*
 * Drives the chat board through real HTTP requests to the server that WebServerRun starts. Form
 * posts with command=insert add messages, GETs of /chat/ and /notify/ read the board back, and
 * assertions check the HTML against DStorage.DChat. The board is expected to start with one
 * message, the welcome, shown as id 0, so the first insert gets id 1. The notifier checks depend
 * on the ids the inserts hand out. The restart check depends on Restart saving the chat before it
 * starts again.
 */
using System.Text;
using MyWebServerNS;
using Xunit;

namespace ThirdTrial.Tests
{
	/// <summary>The chat board and its new-message notifier.</summary>
	public class ChatTests : WebServerRun
	{
		/// <summary>
		/// Values go into the form body as given, so callers must URL-encode them. A '+' decodes to
		/// a space on the server, which is how the blank name and blank message below are sent.
		/// </summary>
		private string Insert(string name, string message)
		{
			return Post("/chat/", "command=insert&name=" + name + "&message=" + message);
		}

		[Fact]
		public void APostedMessageIsShownWithEmoticonsLinksAndTheNextId()
		{
			Insert("ann", "hi");
			// Sent by hand rather than through Post, so the raw reply with its header is kept for
			// the Content-Length check. The name and message are percent-encoded UTF-8, so
			// multi-byte text reaches the server.
			byte[] reply = Send(PostRequest("/chat/",
				"command=insert&name=Jos%C3%A9&message=%E0%B8%AA%E0%B8%A7+:)+see+http://example.com/x"));
			string page = Encoding.UTF8.GetString(WebServerRun.Body(reply));

			Assert.Contains("<td>0</td>", page);
			Assert.Contains("<td>1</td>", page);
			// After the welcome (0) and ann's message (1), this is id 2. The ':)' becomes the
			// bigsmile image and the bare URL becomes a link. The time is read back from the
			// stored message so the whole row can be matched.
			Assert.Contains("<td>2</td><td>" + DStorage.DChat.Msg(2).sTime + "</td><td>José</td>" +
				"<td>สว <img src=\"/image/bigsmile.jpg\"> see <a href=\"http://example.com/x\">http://example.com/x</a></td>", page);
			// The name box is refilled with the last poster's name, with é written as the numeric
			// entity for its code point, 233.
			Assert.Contains("value=\"Jos&#233;\"", page);
			Assert.Contains("src=\"/notify/?event=chat&type=html&id=2\"", page);
			// Content-Length must count the bytes of the UTF-8 body, not its characters, because
			// the name and message hold multi-byte text.
			Assert.Contains("Content-Length: " + WebServerRun.Body(reply).Length + "\r\n", Encoding.UTF8.GetString(reply));
			Assert.EndsWith("</html>\n", page);
		}

		[Fact]
		public void BlankNameBlankMessageAndOverlongMessageAreRefused()
		{
			Assert.Equal("Name cannot be null.\n", Insert("+", "hi"));
			Assert.Equal("Message cannot be null.\n", Insert("ann", "+"));
			// A message of 256 characters is refused, so the length limit lies below that.
			Assert.Equal("Message length is too long\n", Insert("ann", new string('x', 256)));
			// None of the three refusals stored anything; the one message left is the welcome.
			Assert.Equal(1, DStorage.DChat.iCount);
		}

		[Fact]
		public void InverseOrderAndNoEmoticonOptions()
		{
			Insert("ann", "first+:)");
			string page = Get("/chat/?option2=inverse&option=noemoticon");
			// With option2=inverse, the newer message is listed before the older welcome message.
			Assert.True(page.IndexOf("first :)") < page.IndexOf("Welcome to the chat board."));
			Assert.DoesNotContain("bigsmile", page);
			// The notifier still waits for a message after the newest.
			Assert.Contains("src=\"/notify/?event=chat&type=html&id=1\"", page);
		}

		[Fact]
		public void OnlyChatMaxLineMessagesAreKept()
		{
			// Set directly on ConfigData, which the running server reads, so no restart is needed.
			ConfigData.ChatMaxLine = 2;
			Insert("ann", "one");
			Insert("ann", "two");
			string page = Insert("ann", "three");
			// With a limit of two, both the welcome and 'one' are dropped once 'three' arrives.
			Assert.DoesNotContain("Welcome", page);
			Assert.DoesNotContain("one", page);
			Assert.Contains("two", page);
			Assert.Contains("three", page);
		}

		[Fact]
		public void NotifierForwardsAnswersAndComplains()
		{
			Insert("ann", "one");
			Insert("ann", "two");
			// Without a type or id, the notifier forwards to its own html URL for the newest id, 2
			// here.
			Assert.Contains("Forwarding to new URL.<script LANGUAGE=\"javascript\">change_url('/notify/?event=chat&type=html&id=2');</script>",
				Get("/notify/?event=chat"));
			Assert.Contains("No new message.", Get("/notify/?event=chat&type=html&id=2"));
			// Id 1 is older than the newest, so the notifier tells the parent page to reload the
			// chat.
			Assert.Contains("Got new message. Refresh the page.<script LANGUAGE=\"javascript\">" +
				"change_parent_url('/chat/?command=display&type=html');</script>", Get("/notify/?event=chat&type=html&id=1"));
			Assert.Equal("There is an error at the notify program.\n", Get("/notify/?type=html"));
		}

		[Fact]
		public void IdsGoOnAfterARestart()
		{
			Insert("ann", "one");
			// Restart saves the chat and clears the in-memory ids, so the next id, 2, must come
			// from the saved data.
			Restart();
			Insert("ann", "two");
			Assert.Equal(2, DStorage.DChat.iLastEventID);
			Assert.Equal(2, DStorage.DChat.Msg(2).iEventID);
		}
	}
}
