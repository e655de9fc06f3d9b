using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MyWebServerNS;
using Xunit;

namespace ThirdTrial.Tests
{
	/// <summary>
	/// Joins the settings, the log, the storage and the web server as MainFormLoad does, and
	/// listens on a free port of localhost. Requests go to 127.0.0.1 only.
	/// </summary>
	public class WebServerRun : IDisposable
	{
		public CDataStorage DStorage;
		public MyWebServer Server;
		public RichTextBox Log;
		public int Port;

		public WebServerRun()
		{
			WorkingFolder.Create();
			Start();
		}

		private void Start()
		{
			if (!File.Exists(ConfigData.sConfigFile))
				ConfigData.Save();
			else
				ConfigData.Load();
			Log = new RichTextBox();
			MsgLog.SetTextBox(Log);
			DStorage = new CDataStorage();
			DStorage.Init();
			Server = new MyWebServer();
			Server.Init();
			Server.DStorage = DStorage;

			Port = FreePort();
			Assert.True(Server.Listen("localhost", Port.ToString()));
		}

		public static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		/// <summary>Stops as the Stop button does, then starts again as a new process would.</summary>
		public void Restart()
		{
			Server.Close();
			DStorage.SaveChat(ConfigData.ChatXmlFile);
			DStorage.SaveForum(DStorage.ForumFile);
			ConfigData.Save();
			CTopicKeeper.TheInstance.sLastTopicID = "";
			CLogKeeper.sLastLogID = "";
			Start();
		}

		public void Dispose()
		{
			Server.Close();
		}

		public byte[] Send(byte[] request)
		{
			using (TcpClient client = new TcpClient("127.0.0.1", Port))
			{
				client.ReceiveTimeout = 20000;
				return Send(client, request);
			}
		}

		/// <summary>Sends the request in one write and reads the reply until the server ends it.</summary>
		public static byte[] Send(TcpClient client, byte[] request)
		{
			NetworkStream stream = client.GetStream();
			stream.Write(request, 0, request.Length);
			MemoryStream reply = new MemoryStream();
			stream.CopyTo(reply);
			return reply.ToArray();
		}

		public string Send(string request)
		{
			return Encoding.UTF8.GetString(Send(Encoding.UTF8.GetBytes(request)));
		}

		/// <summary>The body of the reply, after its header.</summary>
		public static byte[] Body(byte[] reply)
		{
			string text = Encoding.GetEncoding(28591).GetString(reply);
			int end = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
			Assert.True(end >= 0, "no header in: " + text);
			byte[] body = new byte[reply.Length - end - 4];
			Array.Copy(reply, end + 4, body, 0, body.Length);
			return body;
		}

		public static byte[] GetRequest(string path)
		{
			return Encoding.ASCII.GetBytes("GET " + path + " HTTP/1.1\r\nHost: 127.0.0.1\r\n\r\n");
		}

		/// <summary>The body of the reply to a GET of the path.</summary>
		public byte[] GetBytes(string path)
		{
			return Body(Send(GetRequest(path)));
		}

		public string Get(string path)
		{
			return Encoding.UTF8.GetString(GetBytes(path));
		}

		/// <summary>A POST of the body with its type and length, as one request.</summary>
		public static byte[] PostRequest(string path, string contentType, byte[] body)
		{
			return Combine(Encoding.ASCII.GetBytes(
				"POST " + path + " HTTP/1.1\r\nHost: 127.0.0.1\r\n" +
				"Content-Type: " + contentType + "\r\n" +
				"Content-Length: " + body.Length + "\r\n\r\n"), body);
		}

		public static byte[] PostRequest(string path, string form)
		{
			return PostRequest(path, "application/x-www-form-urlencoded", Encoding.ASCII.GetBytes(form));
		}

		public string Post(string path, string form)
		{
			return Encoding.UTF8.GetString(Body(Send(PostRequest(path, form))));
		}

		/// <summary>
		/// Posts a multipart form as a browser does, its parts in the order given: a field is
		/// { name, value }, a file is { name, file name, content }.
		/// </summary>
		public string PostMultipart(string path, params object[][] parts)
		{
			return Encoding.UTF8.GetString(Body(Send(Multipart(path, parts))));
		}

		public static byte[] Multipart(string path, params object[][] parts)
		{
			const string boundary = "----ThirdTrialTestBoundary7MA4YWxk";
			MemoryStream body = new MemoryStream();
			foreach (object[] part in parts)
			{
				string head = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + part[0] + "\"";
				if (part.Length == 3)
					head += "; filename=\"" + part[1] + "\"\r\nContent-Type: application/octet-stream";
				head += "\r\n\r\n";
				byte[] value = part.Length == 3 ? (byte[])part[2] : Encoding.UTF8.GetBytes((string)part[1]);
				Write(body, Encoding.UTF8.GetBytes(head));
				Write(body, value);
				Write(body, Encoding.ASCII.GetBytes("\r\n"));
			}
			Write(body, Encoding.ASCII.GetBytes("--" + boundary + "--\r\n"));
			return PostRequest(path, "multipart/form-data; boundary=" + boundary, body.ToArray());
		}

		public static byte[] Combine(byte[] a, byte[] b)
		{
			byte[] all = new byte[a.Length + b.Length];
			a.CopyTo(all, 0);
			b.CopyTo(all, a.Length);
			return all;
		}

		private static void Write(Stream stream, byte[] data)
		{
			stream.Write(data, 0, data.Length);
		}

		/// <summary>Bytes 0 to 255 over and over, so NUL and bytes over 127 are both there.</summary>
		public static byte[] Binary(int length)
		{
			byte[] data = new byte[length];
			for (int i = 0; i < length; i++)
				data[i] = (byte)(i * 7);
			return data;
		}

		public static void WaitUntil(Func<bool> condition)
		{
			for (int i = 0; i < 100 && !condition(); i++)
				Thread.Sleep(50);
			Assert.True(condition());
		}
	}
}
