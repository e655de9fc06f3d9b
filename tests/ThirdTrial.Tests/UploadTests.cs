/*
 * Drives the upload page over HTTP: listing folders and files under upload, making folders,
 * posting files as multipart forms and downloading them again. Upload posts the subdir field
 * before the file. Refused sends the raw request and decodes the whole reply, because a refusal
 * has no header. Files and folders made straight on disk show that the listing reads the real
 * folder.
 */
using System;
using System.IO;
using MyWebServerNS;
using System.Text;
using Xunit;

namespace ThirdTrial.Tests
{
	/// <summary>The upload page, posted files and downloads.</summary>
	public class UploadTests : WebServerRun
	{
		/// <summary>
		/// subdir comes first because a subdir sent after the file is not used, as
		/// ASubdirFieldAfterTheFileIsNotUsed shows.
		/// </summary>
		private string Upload(string subdir, string name, byte[] content)
		{
			return PostMultipart("/upload/", new object[] { "subdir", subdir }, new object[] { "file", name, content });
		}

		/// <summary>A refused upload is answered with the bare message, without a header.</summary>
		private string Refused(string name, byte[] content)
		{
			// The subdir is empty, so any file that got through would land in upload itself, which
			// the caller checks stays empty.
			return Encoding.UTF8.GetString(Send(Multipart("/upload/", new object[] { "subdir", "" },
				new object[] { "file", name, content })));
		}

		[Fact]
		public void FoldersAndFilesAreListedWithSizeAndExtension()
		{
			Get("/upload/");
			Directory.CreateDirectory("upload/docs/old");
			File.WriteAllBytes("upload/report.tar.gz", new byte[2100]);
			File.WriteAllBytes("upload/docs/a.txt", new byte[5]);

			string root = Get("/upload/");
			Assert.Contains("<a href=\"/upload/?subdir=docs\">docs</a>", root);
			// 2100 bytes is listed as 2 KB and a 5-byte file as 0 KB, so the size is in whole
			// kilobytes, rounded down. The extension is only the part after the last dot, gz.
			Assert.Contains("<td><a href=\"/upload/report.tar.gz\">report.tar.gz</a></td><td>2&nbsp;KB</td><td>gz</td>", root);
			// The root of upload has no parent link.
			Assert.DoesNotContain("[Parent Dir]", root);

			string docs = Get("/upload/?subdir=docs");
			// A folder's parent link goes up one level: docs goes to the root, and docs/old goes
			// to docs.
			Assert.Contains("<a href=\"/upload/\">[Parent Dir]</a>", docs);
			Assert.Contains("<a href=\"/upload/?subdir=docs/old\">old</a>", docs);
			Assert.Contains("<a href=\"/upload/docs/a.txt\">a.txt</a></td><td>0&nbsp;KB</td><td>txt</td>", docs);
			// A folder's upload form carries that folder as subdir, so files posted from it land
			// there.
			Assert.Contains("name=\"subdir\" value=\"docs\"", docs);
			Assert.Contains("<a href=\"/upload/?subdir=docs\">[Parent Dir]</a>", Get("/upload/?subdir=docs/old"));

			// Any '..' in subdir is refused before the folder is looked up.
			Assert.Equal("There is '..' charector in the subfolder\n", Get("/upload/?subdir=docs/.."));
			Assert.Equal("The folder is not exists.\n", Get("/upload/?subdir=none"));
		}

		[Fact]
		public void MakeFolderRefusesADotAndAnExistingName()
		{
			// An empty subdir makes the folder in upload itself. The reply is the listing of the
			// folder it was made in.
			Assert.Contains("<a href=\"/upload/?subdir=new\">new</a>", Post("/upload/", "command=makefolder&foldername=new&subdir="));
			Assert.True(Directory.Exists("upload/new"));
			Assert.Contains("<a href=\"/upload/?subdir=new/inner\">inner</a>",
				Post("/upload/", "command=makefolder&foldername=inner&subdir=new"));
			Assert.Equal("the folder name already exists.\n", Post("/upload/", "command=makefolder&foldername=new&subdir="));
			Assert.Equal("The folder name is in an incorrect format. There is '.' in the folder name.\n",
				Post("/upload/", "command=makefolder&foldername=a.b&subdir="));
		}

		[Fact]
		public void PostedFilesDownloadUnchangedUnderAFreeNumberedName()
		{
			byte[] data = Binary(3000);
			// The first copy of data.bin is stored as data0.bin and the second as data1.bin.
			Assert.Contains("<a href=\"/upload/data0.bin\">data0.bin</a>", Upload("", "data.bin", data));
			Assert.Contains("<a href=\"/upload/data1.bin\">data1.bin</a>", Upload("", "data.bin", data));
			// Downloads return the stored bytes unchanged, NUL and high bytes included.
			Assert.Equal(data, GetBytes("/upload/data1.bin"));

			Directory.CreateDirectory("upload/sub");
			Assert.Contains("<a href=\"/upload/sub/note0.txt\">note0.txt</a>", Upload("sub", "note.txt", new byte[] { 65 }));
			Assert.Equal(new byte[] { 65 }, GetBytes("/upload/sub/note0.txt"));

			Assert.Equal("Incorret file name.", Get("/upload/missing.bin"));
			File.WriteAllText("secret.txt", "secret");
			// secret.txt sits one level above upload, so '../' must not reach it.
			Assert.Equal("Incorret file name.", Get("/upload/../secret.txt"));

			// A client that sends the whole path of its file has only the name kept.
			Assert.Contains("<a href=\"/upload/plan0.txt\">plan0.txt</a>", Upload("", "/home/ann/plan.txt", new byte[] { 66 }));

			// Files are found under the home folder, whatever folder the program runs in.
			ConfigData.HomeDir = Environment.CurrentDirectory;
			// HomeDir holds the working folder while the current folder is moved elsewhere. The
			// current folder is set back afterwards so later file checks resolve as before.
			Environment.CurrentDirectory = Path.GetTempPath();
			Assert.Equal(new byte[] { 66 }, GetBytes("/upload/plan0.txt"));
			Environment.CurrentDirectory = ConfigData.HomeDir;
		}

		[Fact]
		public void ABlankInTheNameAndAFileOver4MBAreRefused()
		{
			Assert.Equal("The file name has a blank within it.\n", Refused("my file.txt", new byte[] { 65 }));
			// One byte over 4 MB, 4 × 1024 × 1024 + 1 = 4194305 bytes, is refused.
			Assert.Equal("The uploading file is too big.\n", Refused("big.bin", new byte[4 * 1024 * 1024 + 1]));
			// Neither refused file was written.
			Assert.Empty(Directory.GetFiles("upload"));
		}

		[Fact]
		public void ASubdirFieldAfterTheFileIsNotUsed()
		{
			Directory.CreateDirectory("upload/sub");
			// The file part comes first, so the file is stored before subdir is read and lands in
			// upload itself.
			PostMultipart("/upload/", new object[] { "file", "late.txt", new byte[] { 65 } }, new object[] { "subdir", "sub" });
			Assert.True(File.Exists("upload/late0.txt"));
			Assert.Empty(Directory.GetFiles("upload/sub"));
		}
	}
}
