using System;
using System.IO;
using System.Windows.Forms;
using MyWebServerNS;
using Xunit;

// ConfigData, ConnInfo, CTopicKeeper and CLogKeeper are process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ThirdTrial.Tests
{
	/// <summary>
	/// Lays out a fresh working folder (the pages, no data files), makes it the current folder and
	/// puts the process-wide state back to what a new process has.
	/// </summary>
	public static class WorkingFolder
	{
		private static string last;

		public static string Create()
		{
			if (last != null && Directory.Exists(last))
				Directory.Delete(last, true);
			string dir = Path.Combine(Path.GetTempPath(), "thirdtrial-tests", Guid.NewGuid().ToString("N"));
			last = dir;
			CopyPages(AppDomain.CurrentDomain.BaseDirectory, dir);
			Environment.CurrentDirectory = dir;

			ConfigData.TheInstance = (ConfigData)Activator.CreateInstance(typeof(ConfigData), true);
			CTopicKeeper.TheInstance.sLastTopicID = "";
			CLogKeeper.sLastLogID = "";
			ConnInfo.TheInstance.aData.Clear();
			// Without a text box every log line would open a modal MessageBox.
			MsgLog.SetTextBox(new RichTextBox());
			return dir;
		}

		private static void CopyPages(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from, "*.htm"))
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			File.Copy(Path.Combine(from, "logo.png"), Path.Combine(to, "logo.png"));
			foreach (string file in Directory.GetFiles(Path.Combine(from, "www"), "*", SearchOption.AllDirectories))
			{
				string target = Path.Combine(to, file.Substring(from.Length).TrimStart('/'));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target);
			}
		}
	}
}
