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
	/// Lays out a fresh working folder (no data files), makes it the current folder and
	/// puts the process-wide state back to what a new process has.
	/// </summary>
	public static class WorkingFolder
	{
		public static string Create()
		{
			string dir = Path.Combine(Path.GetTempPath(), "thirdtrial-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.CurrentDirectory = dir;

			ConfigData.TheInstance = (ConfigData)Activator.CreateInstance(typeof(ConfigData), true);
			CTopicKeeper.TheInstance.sLastTopicID = "";
			CLogKeeper.sLastLogID = "";
			ConnInfo.TheInstance.aData.Clear();
			// Without a text box every log line would open a modal MessageBox.
			MsgLog.SetTextBox(new RichTextBox());
			return dir;
		}
	}
}
