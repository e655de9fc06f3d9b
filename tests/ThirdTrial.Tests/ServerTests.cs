/*
 * Checks the HTTP server's own rules through WebServerRun: files served from www, the connection
 * status table, PHP pages run by an external program, which methods are accepted, how a repeated
 * query key is read, and closing then listening again. Requests go out as raw bytes where a reply
 * has no header or the method is not one the helpers build.
 */
using System.IO;
using System.Net.Sockets;
using System.Text;
using MyWebServerNS;
using Xunit;

namespace ThirdTrial.Tests
{
	/// <summary>Static files, the status table, PHP pages and what a request may hold.</summary>
	public class ServerTests : WebServerRun
	{
		[Fact]
		public void StaticFilesComeFromWwwAndNothingOutsideIt()
		{
			// The root path and a path with a query both serve www/index.html unchanged.
			Assert.Equal(File.ReadAllBytes("www/index.html"), GetBytes("/"));
			Assert.Equal(File.ReadAllBytes("www/index.html"), GetBytes("/index.html?from=link"));

			Assert.Equal("Incorret file name.", Get("/missing.html"));
			File.WriteAllText("secret.html", "secret");
			// secret.html sits in the working folder, one level above www, so '/../' must not
			// reach it.
			Assert.Equal("Incorret file name.", Get("/../secret.html"));
		}

		[Fact]
		public void AnOpenConnectionIsInTheStatusTableUntilItIsDone()
		{
			// The connection is opened with nothing sent, so its status entry can be seen waiting
			// for data.
			using (TcpClient client = new TcpClient("127.0.0.1", Port))
			{
				WaitUntil(() => ConnInfo.TheInstance.aData.Count == 1);
				StatusData status = (StatusData)ConnInfo.TheInstance.aData[0];
				Assert.Equal("127.0.0.1", status.IP);
				WaitUntil(() => status.Status == "Waiting for receiving data.");

				// Send reads until the server closes, so by the time it returns the target file
				// has been recorded.
				Send(client, GetRequest("/chat/"));
				Assert.Equal("/chat/", status.TargetFile);
				// The server's end of the connection is closed once the reply is sent.
				WaitUntil(() => { try { return status.socket.Available < 0; } catch (System.ObjectDisposedException) { return true; } });
			}
			// Once the client is disposed as well, the entry leaves the table.
			WaitUntil(() => ConnInfo.TheInstance.aData.Count == 0);
		}

		[Fact]
		public void PhpPagesRunThroughPhpCgiWithTheirQuery()
		{
			File.WriteAllText("t.php", "<?php echo \"got \" . $_GET[\"a\"]; ?>");
			// Without a PHP program set, the reply is the bare message with no header, so the raw
			// reply is compared.
			Assert.Equal("Server-Side doesn't support Php formant.",
				Encoding.UTF8.GetString(Send(Encoding.ASCII.GetBytes("GET /t.php?a=5 HTTP/1.1\r\n\r\n"))));

			// Expects php-cgi at this path; the query a=5 reaches the script as $_GET.
			ConfigData.PHPExeFile = "/usr/bin/php-cgi";
			Assert.EndsWith("got 5", Get("/t.php?a=5"));

			// Posted fields reach the script on its standard input, still encoded.
			File.WriteAllText("p.php", "<?php parse_str(file_get_contents(\"php://stdin\"), $p); echo \"got \" . $p[\"a\"]; ?>");
			Assert.EndsWith("got Tom & Jerry", Post("/p.php", "a=Tom+%26+Jerry"));
		}

		[Fact]
		public void OnlyGetAndPostAreServedAndNegotiateIsDropped()
		{
			Assert.EndsWith("Header is incorrect. plz use a proper browser.",
				Send("PUT / HTTP/1.1\r\nHost: 127.0.0.1\r\n\r\n"));
			// A request with Negotiate authorization is closed with no reply at all.
			Assert.Equal("", Send("GET / HTTP/1.1\r\nHost: 127.0.0.1\r\nAuthorization: Negotiate abc\r\n\r\n"));
		}

		[Fact]
		public void ARepeatedQueryKeyKeepsItsFirstValue()
		{
			// Only id=0 is read. The board starts at id 0, so there is no new message.
			Assert.EndsWith("No new message.\n</body>\n</html>\n",
				Get("/notify/?event=chat&type=html&id=0&id=7"));
		}

		[Fact]
		public void CloseEndsThePendingAcceptQuietlyAndTheServerListensAgain()
		{
			for (int round = 0; round < 3; round++)
			{
				Assert.Contains("<li><a href=\"/chat/\">Chat</a></li>", Get("/"));
				Server.Close();
				System.Threading.Thread.Sleep(300);
				// Close must end the pending accept without an 'Error at' line in the log; the
				// sleep gives that ending time to run first.
				Assert.DoesNotContain("Error at", Log.Text);
				// The same port is listened on again in every round.
				Assert.True(Server.Listen("localhost", Port.ToString()));
			}
		}
	}
}
