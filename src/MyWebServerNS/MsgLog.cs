/*
 * Routes log text from anywhere in the server to one rich text box through a shared singleton.
 * SetTextBox attaches the box, and WriteLog checks each message against three category switches
 * before appending it. WriteErrLog stamps the current time and appends with no category check.
 * ConnInfo is a second singleton holding the list of connection status objects and a changed flag
 * that the request code raises whenever it updates a status field.
 */
using System;
using System.Collections;
using System.Net.Sockets;

namespace MyWebServerNS
{
	public sealed class MsgLog
	{
		public static readonly MsgLog TheInstance = new MsgLog();

		public static void SetTextBox(System.Windows.Forms.RichTextBox TextBox)
		{
			lock(TheInstance.oLock)
			{
				TheInstance.mTextBox = TextBox;
			}
		}

		private object oLock = new Object();
		private System.Windows.Forms.RichTextBox mTextBox = null;
		public bool bConnectDB = true;
		public bool bSocketDB = false;
		public bool bProcessDB = true;

		/// <summary>
		/// A message passes when any category it is tagged with has its switch on; with the
		/// defaults, WriteLog(m, false, true, false) is dropped because bSocketDB is false. If no
		/// text box has been set, Append throws and the catch shows the message in a message box
		/// instead.
		/// </summary>
		public static void WriteLog(string msg, bool con, bool sock, bool pro) 
		{
			lock(TheInstance.oLock)
			{
				try 
				{
					if(
						(con == true && TheInstance.bConnectDB == true)
						|| (sock == true && TheInstance.bSocketDB == true)
						|| (pro == true && TheInstance.bProcessDB == true)
					)
					{
						TheInstance.Append(msg);
					}
				}
				catch
				{
					System.Windows.Forms.MessageBox.Show(msg);
				}
			}
		}

		public static void WriteErrLog(string msg) 
		{
			try 
			{
				DateTime dt = System.DateTime.Now;
				TheInstance.Append(dt.ToString()+": "+msg);
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show(msg);
			}
		}

		/// <summary>
		/// The text box belongs to the window's thread; other threads hand the text over to it
		/// without waiting, so no thread waits on the window while it holds the lock.
		/// </summary>
		private void Append(string text)
		{
			if (mTextBox.InvokeRequired)
				mTextBox.BeginInvoke(new Action<string>(mTextBox.AppendText), text);
			else
				mTextBox.AppendText(text);
		}

		private MsgLog() { }		
	}

	public sealed class ConnInfo 
	{
		public static readonly ConnInfo TheInstance = new ConnInfo();
		
		public ArrayList aData = new ArrayList();
		public ArrayList aBlankData = new ArrayList();

		public static StatusData NewConnection()
		{
			StatusData newdata = new StatusData();
			AddConnection(newdata);
			return newdata;
		}

		public static void AddConnection(StatusData data)
		{
			TheInstance.aData.Add(data);
		}

		public static void RemoveConnection(StatusData data)
		{
			TheInstance.aData.Remove(data);
		}

		private bool bChanged = false;

		public static bool isChanged{get{
										 return TheInstance.bChanged;
									 }
									 set
									 {
										 TheInstance.bChanged = value;
									 }}
									 
		private ConnInfo() {}
	}
};
