/*
 * Builds the HTML page for a browsable upload area: it checks and resolves an optional subfolder,
 * can create one new folder, then fills a template file with the listing of that folder. A caller
 * sets RemoteIP and ParaTable and then calls Run, which returns either the page text or a short
 * error message. The template has a directory loop section, expanded once per subfolder, and a
 * file loop section, expanded once per file. Tag values are escaped with htmlEncode. Errors are
 * written through the overridable logging methods.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace MyWebServerNS
{
	/// <summary>
	/// Summary description for MyUploadProgram.
	/// </summary>
	public class MyUploadProgram
	{	
		
		/// <summary>
		/// Client address, used in the log lines that Run writes.
		/// </summary>
		public string RemoteIP = "";

		//parameter table
		public Hashtable ParaTable = null;

		public MyUploadProgram()
		{
		}

		/// <summary>
		/// Does nothing; Run does all the setup it needs.
		/// </summary>
		public void Init()
		{
			
		}

		
		public string Run()
		{
			string strReturnPage = "";
			string upload_folder;

			//intial some folders for upload	
			if (! Directory.Exists(ConfigData.UploadFolder))
			{
				Directory.CreateDirectory(ConfigData.UploadFolder);
			}
			if (! Directory.Exists(ConfigData.ForumUploadFolder))
			{
				Directory.CreateDirectory(ConfigData.ForumUploadFolder);
			}
		
			// A non-empty subdir is resolved under the upload root. It is rejected if it contains
			// "..", and it must already exist, because this page never creates the subfolder
			// itself.
			if (ParaTable.ContainsKey("subdir") &&
				((string)ParaTable["subdir"]).CompareTo("") != 0)
			{
				upload_folder = ConfigData.UploadFolder + "/" + ParaTable["subdir"] + "/";
				if (((string)ParaTable["subdir"]).IndexOf("..") >= 0)
				{					
					writeErrLog("Error at Upload Program: IP=" + RemoteIP + ", the user tried to access other folders by using '..' on subdir parameters\n");
					strReturnPage += "There is '..' charector in the subfolder\n";
					return strReturnPage;
				}
				if (! Directory.Exists(upload_folder))
				{
					writeErrLog("Error at Upload Program: IP=" + RemoteIP + ", the user tried to change the folder manually.\n");
					strReturnPage += "The folder is not exists.\n";
					return strReturnPage;
				}
			}
			else
			{
				upload_folder = ConfigData.UploadFolder + "/";
			}
			// With command=makefolder, the new folder is created inside the resolved folder. On
			// success, control falls through to the listing so the new folder appears in the
			// returned page.
			if (ParaTable.ContainsKey("command") &&
				((string)ParaTable["command"]).CompareTo("makefolder") == 0 &&
				ParaTable.ContainsKey("foldername") &&
				((string)ParaTable["foldername"]).CompareTo("") != 0)
			{
				// Any "." in the name is refused, so names like "a.b" are rejected along with
				// "..".
				if (((string)ParaTable["foldername"]).IndexOf(".") >= 0)
				{
					writeErrLog("Error at Upload Program: There is '.' in the folder name\n");
					strReturnPage += "The folder name is in an incorrect format. There is '.' in the folder name.\n";
					return strReturnPage;
				}
				try
				{
					if (Directory.Exists(upload_folder))
					{
						// An existing folder of the same name is reported as an error rather than
						// silently reused.
						if (! Directory.Exists(upload_folder + (string)ParaTable["foldername"]))
						{
							Directory.CreateDirectory(upload_folder + (string)ParaTable["foldername"]);
						}
						else
						{
							writeErrLog("Error at Upload Program: the folder name already exists\n");
							strReturnPage += "the folder name already exists.\n";
							return strReturnPage;
						}
					}
					else
					{
						writeErrLog("Error at Upload Program: IP=" + RemoteIP + ", the user tried to change the folder manually.\n");
						strReturnPage += "The folder is not exists.\n";
						return strReturnPage;
					}
				}
				catch (Exception e)
				{
					writeErrLog("Error upload program: the program cannot make a new folder\n");
					writeErrLog(e.ToString() + "\n");
					strReturnPage += "The program cannot make a new folder.\n";
					return strReturnPage;
				}
			}

			try
			{
				if (File.Exists(ConfigData.UploadPage_File))
				{
					writeLog("Request Upload Program: IP=" + RemoteIP + ", Command=Show all dirs & files, Dir=" + upload_folder + "\n", true, false, true);
					DirectoryInfo folder_info = new DirectoryInfo(upload_folder);

					FileStream input_stream;
					StreamReader sr;
				
					input_stream = new FileStream(ConfigData.UploadPage_File, FileMode.Open, FileAccess.Read);
					sr = new StreamReader(input_stream);
					string str_template = sr.ReadToEnd();
					sr.Close();
					string str_head, str_tail, str_loop;
					int l_template = str_template.Length;
					int start_pos, end_pos;
					// The template splits into head, loop body and tail around <dir_loop> and
					// <dir_endloop>. If the end marker came before the start marker, the Substring
					// length would be negative and the outer catch would return its generic
					// message.
					if ((start_pos = str_template.IndexOf("<dir_loop>")) < 0)
						return "Error: Incorrect template file";
					if ((end_pos = str_template.IndexOf("<dir_endloop>")) < 0)
						return "Error: Incorrect template file";
					str_head = str_template.Substring(0, start_pos);
					str_tail = str_template.Substring(end_pos + ("<dir_endloop>").Length, l_template - (end_pos + ("<dir_endloop>").Length));
					str_loop = str_template.Substring(start_pos + ("<dir_loop>").Length, end_pos - (start_pos + ("<dir_loop>").Length));
					string str_dirs = str_head;
					if (ParaTable.ContainsKey("subdir") &&
						((string)ParaTable["subdir"]).CompareTo("") != 0)
					{
						// Inside a subfolder, a first entry links to the parent. For example,
						// subdir "a/b" links to "/upload/?subdir=a", and subdir "a" has no slash,
						// so it links to "/upload/".
						string tmpstr = str_loop;
						//replace dir_name
						if (tmpstr.IndexOf("<dir_name>") >= 0)
						{
							tmpstr = tmpstr.Replace("<dir_name>", "[Parent Dir]");
						}
						if (tmpstr.IndexOf("<dir_url>") >=0)
						{
							string str_dname = (string)ParaTable["subdir"];
							if(str_dname.IndexOf("/") > 0)
							{
								str_dname = str_dname.Substring(0, str_dname.LastIndexOf("/"));
								tmpstr = tmpstr.Replace("<dir_url>", "/upload/?subdir=" + htmlEncode(str_dname));
							}
							else
								tmpstr = tmpstr.Replace("<dir_url>", "/upload/");
						}
						str_dirs += tmpstr;
					}
					
					// Replace swaps every occurrence of a tag in the loop body. Tags the template
					// lacks are simply left out.
					foreach (DirectoryInfo dir in folder_info.GetDirectories())
					{
						string tmpstr = str_loop;
						//replace dir_name
						if (tmpstr.IndexOf("<dir_name>") >= 0)
						{
							tmpstr = tmpstr.Replace("<dir_name>", htmlEncode(dir.Name));
						}
						//replace dir_url
						if (tmpstr.IndexOf("<dir_url>") >= 0)
						{
							if (ParaTable.ContainsKey("subdir") &&
								((string)ParaTable["subdir"]).CompareTo("") != 0)
							{
								string str_dname = (string)ParaTable["subdir"];
								// Child links extend the current subdir path, so subdir "a" with
								// folder "c" gives "/upload/?subdir=a/c".
								tmpstr = tmpstr.Replace("<dir_url>", "/upload/?subdir=" + htmlEncode(str_dname + "/" + dir.Name));
							}
							else
								tmpstr = tmpstr.Replace("<dir_url>", "/upload/?subdir=" + htmlEncode(dir.Name));
						}
						str_dirs += tmpstr;
					}
					str_dirs += str_tail;
					
					//////////////////////////////////////////////////////////////////////
					//Show files
					//////////////////////////////////////////////////////////////////////
					if ((start_pos = str_dirs.IndexOf("<file_loop>")) < 0)
						return "Error: Incorrect template file";
					if ((end_pos = str_dirs.IndexOf("<file_endloop>")) < 0)
						return "Error: Incorrect template file";
					str_head = str_dirs.Substring(0, start_pos);
					str_tail = str_dirs.Substring(end_pos + ("<file_endloop>").Length, str_dirs.Length - (end_pos + ("<file_endloop>").Length));
					str_loop = str_dirs.Substring(start_pos + ("<file_loop>").Length, end_pos - (start_pos + ("<file_loop>").Length));
					string str_files = str_head;

					foreach (FileInfo fi in folder_info.GetFiles())
					{
						string tmpstr = str_loop;
						//replace file_name
						if (tmpstr.IndexOf("<file_name>") >= 0)
						{
							tmpstr = tmpstr.Replace("<file_name>", htmlEncode(fi.Name));
						}
						//replace file_url
						if (tmpstr.IndexOf("<file_url>") >= 0)
						{
							
							string upurl = upload_folder.Replace("\\", "/");
							upurl = upurl.Substring(upurl.IndexOf("upload/"));
							
							tmpstr = tmpstr.Replace("<file_url>", htmlEncode("/" + upurl + fi.Name));
						}
						//replace file_size
						if (tmpstr.IndexOf("<file_size>") >=0)
						{
							// The size uses integer division, so 2500 bytes shows as 2 KB and
							// files under 1024 bytes show as 0 KB.
							tmpstr = tmpstr.Replace("<file_size>", (fi.Length / 1024).ToString() + "&nbsp;KB");
						}
						//replace file_ext
						if (tmpstr.IndexOf("<file_ext>") >=0)
						{
							// The extension is the text after the last dot, so "x.tar.gz" gives
							// "gz". A name without a dot gives an empty value.
							if (fi.Name.IndexOf(".") >= 0)
							{
								string fext = fi.Name.Substring(fi.Name.LastIndexOf(".") + 1);
								tmpstr = tmpstr.Replace("<file_ext>", htmlEncode(fext));
							}
							else
								tmpstr = tmpstr.Replace("<file_ext>", "");
						}
						str_files += tmpstr;
					}
					str_files += str_tail;
					
					//replace upload_url
					if (str_files.IndexOf("<upload_url>") >= 0)
					{
						// Upload links are built from ConfigData.HostName and keep the current
						// subdir, so posting returns to the same folder.
						System.Net.IPHostEntry myself = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
						string myip = myself.AddressList[0].ToString();
						if (ParaTable.ContainsKey("subdir") && 
							((string)ParaTable["subdir"]).CompareTo("") != 0)
						{
							string str_dname = (string)ParaTable["subdir"];
							str_files = str_files.Replace("<upload_url>", htmlEncode("http://" + ConfigData.HostName + "/upload/?subdir=" + str_dname));
						}
						else
						{
							str_files = str_files.Replace("<upload_url>", "http://" + ConfigData.HostName + "/upload/");
						}
					}
					//replace upload_dir
					if (str_files.IndexOf("<upload_dir>") >= 0)
					{
						string upurl = upload_folder.Replace("\\", "/");
						str_files = str_files.Replace("<upload_dir>", htmlEncode(upurl));
					}
					//replace upload_subdir
					if (str_files.IndexOf("<upload_subdir>") >= 0)
					{
						// When "subdir" is absent, the Hashtable indexer returns null, and
						// htmlEncode turns that into an empty string.
						str_files = str_files.Replace("<upload_subdir>", htmlEncode((string)ParaTable["subdir"]));
					}

					strReturnPage += str_files;
				}
				else
				{
					writeErrLog("Error at Upload Program: Upload template file does not exist.\n");
					strReturnPage = "Error at the server side. please contact the administrator.\n";
				}
			}
			catch (Exception e)
			{
				writeErrLog("Error at Upload Program: " + e.ToString() + "\n");
				strReturnPage = "There is an error at the Upload program.\n";		
			}
			return strReturnPage;
		}

		/// <summary>
		/// Escapes the five HTML-special characters, with "&amp;" first so the entities added
		/// afterwards are not escaped again. Null becomes an empty string.
		/// </summary>
		private static string htmlEncode(string s)
		{
			if (s == null)
				return "";
			return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&#39;");
		}

		/// <summary>
		/// Virtual so a subclass can redirect logging. The three flags are passed through to MsgLog
		/// unchanged.
		/// </summary>
		protected virtual void writeLog(string msg, bool con, bool sock, bool pro)
		{
			MsgLog.WriteLog(msg, con, sock, pro);
		} 
		
		protected virtual void writeErrLog(string msg)
		{
			MsgLog.WriteErrLog(msg);
		}
	}
}
