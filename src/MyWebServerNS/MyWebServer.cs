/*
 * Implements the HTTP side of the server on top of MyServer's hooks. PreProcess keeps reading from
 * the socket until the declared body seems to have arrived, treating each received byte as one
 * char. ProcessRequest splits the request line and collects query-string, URL-encoded and
 * multipart form fields into a Hashtable, saving uploaded files under HomeDir/upload. It then
 * dispatches on the first path segment to the chat, notify, forum or upload programs, runs a PHP
 * executable, or resolves a static file. For a file it returns a "SEND_FILE\n<path>\n"
 * instruction, which PostProcess recognises and streams itself; PostProcess UTF-8 encodes any
 * other reply.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net.Sockets;
using System.Text;
using System.Web;
using System.Threading;

namespace MyWebServerNS
{
	public class MyWebServer : MyServer
	{
		public MyWebServer()
		{
		}

		/// Store the global data.
		public CDataStorage DStorage;			
		
		/// <summary>
		/// Header ends with the blank line that closes the headers. HeaderWoClose leaves that line
		/// off so ProcessRequest can append Content-Length, and FileHeader carries only the status
		/// line because PostProcess adds the length for files.
		/// </summary>
		protected const string Header = "HTTP/1.0 200 Ok\r\n" +
			"Content-Type: text/html; charset=\"utf-8\"\r\n\r\n";
		protected const string HeaderWoClose = "HTTP/1.0 200 Ok\r\n" +
			"Content-Type: text/html; charset=\"utf-8\"\r\n";
		protected const string FileHeader = "HTTP/1.0 200 Ok\r\n";

		public override void Init()
		{
			base.Init();
		}

		/// <summary>
		/// Folder for uploads, relative to ConfigData.HomeDir; uploads larger than MaxFileSize, 4 *
		/// 1024 * 1024 = 4194304 bytes, are rejected.
		/// </summary>
		protected string sTempFileDir = "upload";
		protected int MaxFileSize = (1024*1024)*4;

		/// <summary>
		/// Combining the base with "./" and normalising it gives the base a trailing separator, so
		/// the prefix test cannot match a sibling such as "upload2" when the base is "upload". The
		/// path is normalised too, so "upload/../x" resolves outside the base and fails. Paths that
		/// GetFullPath rejects count as outside.
		/// </summary>
		private static bool IsUnderFolder(string baseDir, string path)
		{
			try
			{
				string fullBase = Path.GetFullPath(Path.Combine(baseDir, "./"));
				string fullPath = Path.GetFullPath(path);
				return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Quotes one argument for a Windows-style command line. Backslashes are doubled only when
		/// they precede a quote or the closing quote, and each quote gets one more escaping
		/// backslash. For example a\"b becomes "a\\\"b" and c:\dir\ becomes "c:\dir\\".
		/// </summary>
		private static string QuoteArgument(string arg)
		{
			StringBuilder sb = new StringBuilder("\"");
			int backslashes = 0;
			foreach(char ch in arg)
			{
				if(ch == '\\')
				{
					backslashes++;
					continue;
				}
				if(ch == '"')
					sb.Append('\\', backslashes*2+1);
				else
					sb.Append('\\', backslashes);
				backslashes = 0;
				sb.Append(ch);
			}
			sb.Append('\\', backslashes*2);
			sb.Append('"');
			return sb.ToString();
		}

		/// <summary>
		/// Returns the complete HTTP response text or a SEND_FILE instruction. It returns bare
		/// error text when the request line is unusable, and null when parsing the request line
		/// throws.
		/// </summary>
		protected override string ProcessRequest( string input, StatusData Status )
		{
			string sOutput = "";
			writeLog("------ start of input --------\n", false, true, false);
			writeLog(input, false, true, false);
			writeLog("\n------- end of input ---------\n", false, true, false);
			
			// 1. sort all the parameters.
			string sType = "", command = "";	// GET / POST
			string[]	sInitPara;

			try {
				// The request line must contain a space after its first character. Splitting on
				// spaces puts the method in [0] and the path with any query string in [1]: "POST
				// /forum?id=3 HTTP/1.0" yields "POST" and "/forum?id=3".
				if(input.Length>0 && input.IndexOf(" ")>0)
				{
					// Get the command type (GET or POST)
					sInitPara = input.Split(' ');
					sType = sInitPara[0];
					if(sType.Length <= 0 || 
						(sType.CompareTo("GET")!=0 && sType.CompareTo("POST")!=0))
					{
						writeErrLog("Error at ProcessRequest function: the http request didn't send "+
							"any header.\n");
						sOutput += "Header is incorrect. plz use a proper browser.";
						return sOutput;
					}
					Status.Type = sType;
					ConnInfo.isChanged = true;

					// Get the command is	
					command = sInitPara[1];
					if(command.Length <= 0)
					{
						writeErrLog("Error at ProcessRequest function: the http request didn't send any header.\n");
						sOutput += "Header is incorrect. plz use a proper browser.";
						return sOutput;
					}
				}
				else
				{
					writeErrLog("Error at ProcessRequest function: the http request didn't send any header.\n");
					sOutput += "Header is incorrect. plz use a proper browser.";
					return sOutput;
				}
			}
			catch(Exception e)
			{
				writeErrLog("Error at ProcessRequest: input data is corrupted.\n");
				writeErrLog("Exception: "+e.ToString());
				input = "";
				return null;
			}

			Hashtable m_htPara;

			m_htPara = new Hashtable();

			// The body is whatever follows the first blank line, cut at the first NUL char; a
			// request without a blank line gets an empty body.
			string strCont = input;
			// get all the contents.
			if(strCont.Length > 0 && strCont[0]!='\0')
			{
				if(strCont.IndexOf('\0')>=0) 
					strCont = strCont.Substring(0, strCont.IndexOf('\0'));
				if(strCont.IndexOf("\r\n\r\n")>0)
					strCont = strCont.Remove(0, strCont.IndexOf("\r\n\r\n")+4);
				else
					strCont = "";
				
				try
				{
					// Query strings are read for every GET and also for a POST whose path has a
					// '?', so a POST can carry both query and body fields.
					if(sType.CompareTo("GET")==0 || command.IndexOf('?') > 0)
					{
						if(command.IndexOf("&")>0)
						{
							string sb = "";
							sb = command.Split('?')[1];

							// Each pass takes the pair before the first '&' and drops the text
							// through that '&'. Keys and values are URL-decoded and the first
							// value for a key wins, so "?a=1&b=2&a=3" stores a=1 and b=2. A pair
							// without '=' is logged and skipped.
							do 
							{
								string sElem = sb.Split('&')[0];
								if(sElem.IndexOf('=')<0) 
								{
									writeErrLog("Error at Interpet Get-Type input: Incorrect format.\n");
									writeErrLog("-- Input line: "+command.Split('?')[1]+"\n");
								}
								else 
								{
									string[] temp = sElem.Split('=');
									if(!m_htPara.ContainsKey(HttpUtility.UrlDecode(temp[0])))
										m_htPara.Add(HttpUtility.UrlDecode(temp[0]), HttpUtility.UrlDecode(temp[1]));
								}

								if(sb.IndexOf("&")>=0) sb = sb.Remove(0, sb.IndexOf("&")+1);
								else sb = "";
							} while(sb.Length>0);
						}
						else
						{
							// A single pair needs an '=' after the first char; a path with '=' but
							// no '?' makes the Split index throw, which the catch below logs.
							if(command.IndexOf("=")>0)
							{
								string[] temp = (command.Split('?')[1]).Split('=');
								if(!m_htPara.ContainsKey(HttpUtility.UrlDecode(temp[0])))
									m_htPara.Add(HttpUtility.UrlDecode(temp[0]), HttpUtility.UrlDecode(temp[1]));
							}
							else
							{
								// no form input using this way.
							}
						}
					}
					
					// deal with POST request.
					if(sType.CompareTo("POST")==0)
					{
						// Multipart detection checks three spellings of the Content-Type header,
						// and the branch below picks the same spelling to find where the boundary
						// value starts.
						if(input.IndexOf("content-type: multipart/form-data")>0 ||
							input.IndexOf("Content-Type: multipart/form-data; boundary=")>0 ||
							input.IndexOf("Content-type: multipart/form-data; boundary=")>0)
						{
							// l1: offset.
							// continuous.
							string startstr="";
							// Content-type: multipart/form-data; boundary=--------------------- (21 chars)
							if(input.IndexOf("content-type: multipart/form-data; boundary=")>=0)
								startstr = "content-type: multipart/form-data; boundary=";
							else
								if(input.IndexOf("Content-Type: multipart/form-data; boundary=")>=0)
								startstr = "Content-Type: multipart/form-data; boundary=";
							else
								startstr = "Content-type: multipart/form-data; boundary=";

							int offset1 = input.IndexOf(startstr)+startstr.Length;
							
							// The boundary is the rest of the header line after "boundary=". The
							// part markers in the body are that value preceded by two dashes, so
							// searching for the bare value still finds them.
							int boundary_length = input.Remove(0, offset1).IndexOf("\r\n");

							string sBoundary = input.Substring(offset1, boundary_length);
							
							if(input.IndexOf("\r\n\r\n")>=0)
							{
								string sOriHeader = input.Substring(0, input.IndexOf("\r\n\r\n"));

								string strIterator = input.Substring(input.IndexOf("\r\n\r\n")+4);
								
								// because strIterator is not 
								// null, we don't use do-while.
								string tmpUnit = "";
								// Each pass skips the boundary and the rest of its line, then cuts
								// the part text up to the next boundary. It trims at the last CRLF
								// before that boundary, which also removes the two dashes that
								// start the boundary line. strIterator keeps the text from that
								// next boundary on, or becomes empty after the last part.
								while(strIterator.IndexOf(sBoundary)>=0)
								{
									tmpUnit = strIterator;

									tmpUnit = tmpUnit.Substring(strIterator.IndexOf(sBoundary)+sBoundary.Length);
									tmpUnit = tmpUnit.Substring(tmpUnit.IndexOf("\r\n")+2);

									if(tmpUnit.IndexOf(sBoundary)>=0)
									{
										strIterator = tmpUnit.Substring(tmpUnit.IndexOf(sBoundary));
										tmpUnit = tmpUnit.Substring(0, tmpUnit.IndexOf(sBoundary));
										tmpUnit = tmpUnit.Substring(0, tmpUnit.LastIndexOf("\r\n"));
									}
									else
									{
										strIterator = "";
									}

									// A part without filename= is an ordinary field: its name is
									// the first quoted text on its first line and its value is
									// everything after the part's blank line.
									if(tmpUnit.IndexOf("Content-Disposition: form-data")>=0)
										if(tmpUnit.IndexOf("filename=")<0)
									{
										try {
											string firststr = tmpUnit.Substring(0, tmpUnit.IndexOf("\r\n"));
											
											string key_name = firststr.Split('"')[1];
											string mod_str = tmpUnit.Substring(tmpUnit.IndexOf("\r\n\r\n")+4);
											if(!m_htPara.ContainsKey(key_name))
												m_htPara.Add(key_name, mod_str);
										}
										catch {
											writeErrLog("Error at ProcessRequest: Form-data is in an incorect format\n");
											sOutput += "Form-Data header is inccorrect.";
											return sOutput;
										}   
									}
									else
									{
										// this is a document with filename attribute.
										// which means it might be a file.

										// line 1:
										string[] sLine = tmpUnit.Split('"');
										// Splitting the part on quotes puts the field name at [1]
										// and the file name at [3], which holds when name=
										// precedes filename= in the Content-Disposition line. Any
										// folder part the client sent, after either kind of slash,
										// is dropped.
										string varname = sLine[1];
										string filename = sLine[3];

										string sSimpleFileName="";

										if(filename.IndexOf("\\")>=0) 
											filename = filename.Substring(filename.LastIndexOf("\\")+1);
										if(filename.IndexOf("/")>=0) 
											filename = filename.Substring(filename.LastIndexOf("/")+1);

										sSimpleFileName = filename;

										// A blank in the file name rejects the whole request
										// before anything is written.
										if(filename.IndexOf(" ")>=0)
										{
											writeErrLog("Error at uploading file on the webserver: the filename has a blank.\n");
											sOutput += "The file name has a blank within it.\n";
											return sOutput;
										}

										// use sub directory under upload.
										if(m_htPara.ContainsKey("subdir")
											&& ((string)m_htPara["subdir"]).CompareTo("")>=0)
										{										
											// Only a subdir field that came earlier in the form is
											// in the table at this point. CompareTo("") is at
											// least zero for every string, so the field's presence
											// is what counts. The combined folder must still
											// resolve inside the upload folder, and it is created
											// when missing.
											if(!IsUnderFolder(Path.Combine(ConfigData.HomeDir, sTempFileDir),
												Path.Combine(ConfigData.HomeDir, sTempFileDir)+"/"+m_htPara["subdir"]))
											{
												writeErrLog("Error at uploading file on the webserver: the sub directory name is incorrect.\n");
												sOutput += "The sub directory name is incorrect.\n";
												return sOutput;
											}
											if(!Directory.Exists(Path.Combine(ConfigData.HomeDir, sTempFileDir)+"/"+
												m_htPara["subdir"]))
											{
												Directory.CreateDirectory(
													Path.Combine(ConfigData.HomeDir, sTempFileDir)+"/"+
													m_htPara["subdir"]);
											}
											filename = (string)m_htPara["subdir"]+"/"+filename;
										}

										string tmp_file_name="";

										bool name_taken = true;
										int file_number = 0;
										// Finds a free name by putting a counter before the last
										// dot, starting at 0: "a.txt" tries "a0.txt", then
										// "a1.txt". A name without a dot gets the counter at its
										// end, e.g. "readme0". With subdir set, the check runs
										// inside that sub folder.
										while(name_taken)
										{
											int dot_pos = 0;
											if((dot_pos = filename.LastIndexOf("."))>=0)
											{
												tmp_file_name = filename.Substring(0, dot_pos);
												tmp_file_name += file_number.ToString();
												tmp_file_name += filename.Substring(dot_pos);
											}
											else
											{
												tmp_file_name = filename;
												tmp_file_name += file_number.ToString();
											}
											
											name_taken = File.Exists(Path.Combine(ConfigData.HomeDir, sTempFileDir)+"/"+tmp_file_name);
											file_number++;
										}
										
										
										// Each char is narrowed back to the one byte it was
										// received as.
										char[] bin_data = tmpUnit.Substring(tmpUnit.IndexOf("\r\n\r\n")+4).ToCharArray();
										
										// Since every char carries one byte, the char count equals
										// the file size in bytes.
										if(bin_data.Length > MaxFileSize)
										{
											writeErrLog("Error at uploading file on the webserver: The file is too big.\n");
											sOutput += "The uploading file is too big.\n";
											return sOutput;
										}
										
										FileStream fs = new FileStream(Path.Combine(ConfigData.HomeDir, sTempFileDir)+
											"/"+tmp_file_name, FileMode.CreateNew);
										BinaryWriter bw = new BinaryWriter(fs);
										
										byte[] outbinary = new byte[bin_data.Length];
										for(int ic = 0;ic<bin_data.Length;ic++)
											outbinary[ic] = (byte)bin_data[ic];
										bw.Write(outbinary, 0, outbinary.Length);
										
										bw.Close();
										fs.Close();
										
										// Only the first file of a request is recorded under these
										// reserved keys. _tmp_file_name_ is the stored name
										// relative to the upload folder, and _real_file_name_ is
										// the client's name without folders.
										if(!m_htPara.ContainsKey("_file_field_name_"))
											m_htPara.Add("_file_field_name_", varname);
										if(!m_htPara.ContainsKey("_tmp_file_name_"))
											m_htPara.Add("_tmp_file_name_", tmp_file_name);
										if(!m_htPara.ContainsKey("_real_file_name_"))
											m_htPara.Add("_real_file_name_", sSimpleFileName);
										writeLog("Uploaded a file to the server: tmp_file: "+
											tmp_file_name+", file_name= "+filename+"\n", false, false, true);
										
									}
                                
								}
							}
						}
						else	// normal post data:
							// in HTTP 1.0, it is simple:
							// Content-lenth: 36
							// foo=bar+baz%3Dtectonic%26ILiketectonic%3Dyes
						{
							// there's one problem that when receiving the data,
							// most time it receives nothing.
							if(strCont.Length>0)
							{
								// Plain form bodies are split on '&'. For every field other than
								// "message", the first CRLF in the value is removed when it is not
								// at the start. Keys and values are then URL-decoded, and a pair
								// without '=' after its first char is skipped.
								string[] b1;
								if(strCont.IndexOf("&")>0)
									b1 = strCont.Split('&');
								else
								{
									b1 = new string[1];
									b1[0] = strCont;
								}
								foreach(string s2 in b1)
								{
									if(s2.IndexOf("=")>0)
									{
										string[] b2 = s2.Split('=');
										if(b2[0].CompareTo("message")!=0 && b2[1].IndexOf("\r\n")>0)
										{
											// removed the addtional enter symbol.
											b2[1] = b2[1].Remove(b2[1].IndexOf("\r\n"), 2);
										}
										if(b2[0] != null && b2[1] != null)
										{
											string strKey = HttpUtility.UrlDecode(b2[0]);
											string strValue = HttpUtility.UrlDecode(b2[1]);
											// As in the query-string path, the first value for a
											// repeated key wins.
											if(!m_htPara.ContainsKey(strKey))
												m_htPara.Add(strKey, strValue);
										}
									}
								}
							}
						}
					}
					else 
					{
						// the HEAD, UPDATE, DELETE methods are not implemented yet.
					}

				}
				catch(Exception ee)
				{
					// Any exception while reading parameters is only logged; dispatch still runs
					// with the fields gathered so far.
					writeErrLog("Error at ProcessRequest: it cannot extract content from input data.\n");
					writeErrLog("Exception: "+ee.ToString());
					strCont = "";
				}

			} // get all the content.
			
			foreach(DictionaryEntry de in m_htPara)
			{
				writeLog("Parameter Table: Key=\""+de.Key+"\", Value=\""+de.Value+"\"\n",
					false, true, false);
			}

			// 2. sort the command. It is an http command, so we need to
			//    analyze it. As this is POST, we don't need to do further analyze.
			//    We just need to separate different programs: GET or POST are the http
			//    method. And there're 4 different types: Chat, Notify, Forum-read, Forum-write.

			string commandPath = command;
			// Routing uses the path without its query: "/chat" splits into "" and "chat", giving
			// sCommand "chat" and iLengthPath 1. A trailing slash, as in "/chat/", leaves the
			// empty last piece uncounted, while "/upload/a.txt" gives 2. A path of "/" yields an
			// empty sCommand.
			if(commandPath.IndexOf("?")>0)
				commandPath = commandPath.Substring(0, commandPath.IndexOf("?"));
			string[] sPath = commandPath.Split('/');
			string sCommand = sPath[1];
			int iLengthPath = sPath.Length-1;
			if(sPath[iLengthPath].CompareTo("")==0)
				iLengthPath=iLengthPath-1;

			Status.TargetFile = command;
			ConnInfo.isChanged=true;

			// Each program gets the client IP and the parameter table, and all but the upload
			// program also get DStorage. Chat and notify leave their page in sOutput, while forum
			// and upload return it from Run.
			if(sCommand.ToLower().CompareTo("chat")==0 && iLengthPath == 1)
			{
				MyChatProgram chatp = new MyChatProgram();
				chatp.DStorage = DStorage;
				chatp.Init();
				chatp.RemoteIP = RemoteIP;
				chatp.ParaTable = m_htPara;
				chatp.Run();
				sOutput = chatp.sOutput;
			}
			else
				if(sCommand.ToLower().CompareTo("notify")==0 && iLengthPath == 1)
			{
				MyNotifyProgram np = new MyNotifyProgram();
				np.DStorage = DStorage;
				np.Init();
				np.RemoteIP = RemoteIP;
				np.ParaTable = m_htPara;
				np.Run();
				sOutput = np.sOutput;
			}
			else
				if(sCommand.ToLower().CompareTo("forum")==0 && iLengthPath == 1)
			{
				MyWebboardProgram wbp = new MyWebboardProgram();
				wbp.DStorage = DStorage;
				wbp.Init();
				wbp.RemoteIP = RemoteIP;
				wbp.ParaTable = m_htPara;
				sOutput = wbp.Run();
			}
			else
				if(sCommand.ToLower().CompareTo("upload")==0 && iLengthPath == 1)
			{
				MyUploadProgram wup = new MyUploadProgram();
				wup.Init();
				wup.RemoteIP = RemoteIP;
				wup.ParaTable = m_htPara;
				sOutput = wup.Run();
			}
			else
				if(sCommand.ToLower().CompareTo("upload")==0 && iLengthPath > 1)
			{
				// download Files.
				if(command.IndexOf("upload/")>=0)
				{
					// The file name is taken from the first "upload/" in the full command, query
					// included. It is resolved in the same HomeDir upload folder the upload code
					// writes to, and it is served only when it stays inside that folder and
					// exists.
					command = command.Substring(command.IndexOf("upload/")+7);
						
					writeLog("Request for a file; IP: "+
						RemoteAddress+" , Type: "+sType+" , File: \""+command+"\"\n", true, true, false);
						
					// Uploads are written under HomeDir, so they are looked up there too.
					string uploadDir = Path.Combine(ConfigData.HomeDir, sTempFileDir);
					command = uploadDir + "/"+command;
					if(!IsUnderFolder(uploadDir, command) || !File.Exists(command))
					{
						sOutput += "Incorret file name.";
						writeLog("Command("+RemoteAddress+"); Missing File name. ("+command+")\n", true, false, true);
					}
					else
					{
						return "SEND_FILE\n"+command+"\n";
					}
				}
				else 
				{
					writeErrLog("User tried to modify upload paths. (Upload path) \n");
				}
			}
			else
				if(command.ToLower().IndexOf(".php")>0)
			{
				// Any path containing ".php" after its first char runs the configured PHP
				// executable; without that executable the reply is bare text with no HTTP header.
				if(!File.Exists(ConfigData.PHPExeFile))
					return "Server-Side doesn't support Php formant.";

				// Php function call back.
				Process p = new Process();
				
				if(command.IndexOf("?")>0)
				{
					string[] file_cmd = command.Split('?');
					string cmd = file_cmd[1];
					// The script path is HomeDir plus "." plus the request path, and the raw query
					// string is handed over as a second quoted argument.
					string file = Path.Combine(ConfigData.HomeDir, "."+file_cmd[0]);
					if(!IsUnderFolder(ConfigData.HomeDir, file))
						return "Incorret file name.";
				
					p.StartInfo.Arguments = QuoteArgument(file)+" "+QuoteArgument(cmd);

					writeLog("Execute PHP: file="+file+", Args="+cmd+"\n", false, false, true);
				}
				else
				{
					string file = Path.Combine(ConfigData.HomeDir, "."+command);
					if(!IsUnderFolder(ConfigData.HomeDir, file))
						return "Incorret file name.";
					p.StartInfo.Arguments = QuoteArgument(file);

					writeLog("Execute PHP: file="+file+"\n", false, false, true);
				}

                p.StartInfo.CreateNoWindow=true;
                p.StartInfo.UseShellExecute=false;
				p.StartInfo.FileName = ConfigData.PHPExeFile;
				p.StartInfo.RedirectStandardInput = true;
				p.StartInfo.RedirectStandardOutput = true;
				p.Start();

				StreamWriter pout = p.StandardInput;
				StreamReader pin = p.StandardOutput;

				// my quick fix: if there's POST instruction.
				if(sType.CompareTo("POST")>=0) {
					if(m_htPara.Count==0)
					{
					}
					else
					{
						// POST, according to RFC, the contents for the CGI should 
						// be sent to the standard input.

						if(m_htPara.Count>0)
						{
							int ic = 1;
							foreach(string de in m_htPara.Keys)
							{
								// Form fields are encoded again and rebuilt as key=value pairs
								// joined by '&', with no trailing '&' after the last pair.
								pout.Write(HttpUtility.UrlEncode(de)+"="+HttpUtility.UrlEncode((string)m_htPara[de]));
								if(ic<m_htPara.Count) pout.Write("&");
								ic++;
							}
						}
					}
				}
				
				// Closing standard input lets the script see end of input; all of standard output
				// is then read before waiting for the process to exit.
				pout.Close();

                sOutput += pin.ReadToEnd();
				p.WaitForExit();
				p.Close();
			}
			else
			{
				// download Files. The query string is no part of the file name.
				command = commandPath;
				if(command.CompareTo("/") == 0)
				{
					command = "/index.html";
				}

				if(command.Length != 0) command = command.Remove(0, 1);

				writeLog("Request for a file; IP: "+
					RemoteAddress+" , Type: "+sType+" , File: \""+command+"\"\n", true, true, false);

				command = ConfigData.WwwFolder + "/" + command;
				
				if(!IsUnderFolder(ConfigData.WwwFolder, command) || !File.Exists(command))
				{
					sOutput += "Incorret file name.";
					writeLog("Command("+RemoteAddress+"); Missing File name. ("+command+")\n", true, false, true);
				}	
				else
				{
					return "SEND_FILE\n"+command+"\n";
				}
			}

			// Content-Length is the byte count of the UTF-8 body that PostProcess sends.
			string returnstr = HeaderWoClose+
				"Content-Length: "+Encoding.UTF8.GetByteCount(sOutput)+"\r\n\r\n"+
				sOutput;

			writeLog("------ start of output --------\n", false, true, false);
			writeLog(returnstr, false, true, false);
			writeLog("\n------- end of output ---------\n", false, true, false);

			return returnstr;
		}

		/// <summary>
		/// Returns the request text, extended with further socket data when the request carries
		/// Content-Length or an HTTP/1.x version. Received bytes are appended one char per byte,
		/// which is the form the upload code narrows back.
		/// </summary>
		public override string PreProcess( Socket sHandler, string input, StatusData Status )
		{
			if(input.IndexOf("Content-Length: ")>=0 || input.IndexOf("Content-length: ")>=0 ||
				input.IndexOf("HTTP/1.1")>0 || input.IndexOf("HTTP/1.0")>0)
			{
				// this type of the command has to process finding
				// remaining content.

				// do not receive unecessary data in this case.
				// because here's the preprocess, we process two cases:
				// 1. need to receive more complicated data.
				// 2. just continuously receive data for HTTP 1.1.
				// HTTP 1.1 has a problem that it doesn't send anything.
				// so we need to do it.

				string strLenInfo="";
				int iLength=0;
				if((input.IndexOf("Content-Length: ")>=0 || input.IndexOf("Content-length: ")>=0) )
				{
					if(input.IndexOf("Content-Length: ")>=0)
						strLenInfo = input.Substring(
							input.IndexOf("Content-Length: "));
					else 
						strLenInfo = input.Substring(
							input.IndexOf("Content-length: "));
					// "Content-Length: " is 16 chars, so the value runs from there to the end of
					// that line with any CR removed; an unparsable value is logged and the length
					// stays 0.
					strLenInfo = strLenInfo.Substring(16, strLenInfo.IndexOf("\n")-16);
					strLenInfo = strLenInfo.Replace("\r", "");
					try {
						iLength = Convert.ToInt32(strLenInfo);
					}
					catch {
						writeErrLog("Eror: Length format is incorrect\n");
					}
				}

				// Waits 100 ms unless the header block is complete and more bytes are already
				// waiting, giving the client time to send the rest.
				if(!((input.IndexOf("\n\n")>=0 || input.IndexOf("\r\n\r\n")>=0) && sHandler.Available>0))
				{
					// wait for 100ms.
					Thread.Sleep(100);
				}

				if(input.IndexOf("\n\n")>0 || input.IndexOf("\r\n\r\n")>0 || sHandler.Available>0)
				{
					// when we are in one of these conditions, it receives more
					// information.

					// calc the current received part of the string.
					int iReceived = 0;
					int iContLen = 0;
					if(input.IndexOf("\r\n\r\n")>0)
					{
						iReceived = input.IndexOf("\r\n\r\n") + 4;
						iContLen = input.Substring(input.IndexOf("\r\n\r\n")+4).Length;
					}
					else
						if(input.IndexOf("\n\n")>0)
					{
						iReceived = input.IndexOf("\n\n") + 2;
						iContLen = input.Substring(input.IndexOf("\n\n")+2).Length;
					}
					else
					{
						iReceived = input.Length;
						iContLen = 0;
					}
					
					// Reading is skipped only when the declared length is at most 1024, either no
					// length was given or some body has already arrived, and nothing is waiting. A
					// GET with no Content-Length and an idle socket is returned unchanged; a POST
					// declaring 5000 bytes goes on to read.
					if(!(iLength<=1024 && ( iLength<=0 || iContLen!=0 ) && sHandler.Available<=0))
					{
						// we just need to receive some data.
						byte[] buffer = new byte[StateObject.BufferSize];
						int bytes = 0;
						// The first Receive waits for data, and Array.Copy widens each received
						// byte to one char of the same value.
						bytes = sHandler.Receive(buffer, StateObject.BufferSize, SocketFlags.None);
						
						char[] charInput = input.ToCharArray();
						char[] newCharInput = new char[input.Length+bytes];
						
						charInput.CopyTo(newCharInput,0);
						System.Array.Copy(buffer, 0, newCharInput, charInput.Length, bytes);
						charInput = newCharInput;
						iLength -= (bytes-2);

						if(sHandler.Available>0)
						{
							// is receiving big data file, don't need this one.
							Status.Status = "Receiving data file. (probably uploading file)";
							ConnInfo.isChanged = true;
							// Keeps receiving while bytes are waiting, counting them off iLength,
							// and stops early once iLength reaches 2.
							while(sHandler.Available>0)
							{
								bytes = sHandler.Receive(buffer, StateObject.BufferSize, SocketFlags.None);

								newCharInput = new char[charInput.Length+bytes];
								charInput.CopyTo(newCharInput,0);
								System.Array.Copy(buffer, 0, newCharInput, charInput.Length, bytes);
								charInput = newCharInput;
								iLength -= bytes;
									
								if(iLength==2) 
									break;
							}
						}
					
						input = new string(charInput);
					}
				}
			}
			
			return input;
		}

		/// <summary>
		/// A reply whose first line is exactly SEND_FILE names a file on its second line; that file
		/// is sent here and null is returned. Any other reply is returned as UTF-8 bytes for the
		/// caller to send.
		/// </summary>
		public override byte[] PostProcess( Socket sHandler, string output, StatusData Status )
		{
			if(output.IndexOf("\n")>0 && output.Split('\n')[0].CompareTo("SEND_FILE")==0)
			{
				string sFile = "";
				try {
					sFile = output.Split('\n')[1];
				}
				catch {
					writeErrLog("Error at PostProcess function: the instruction is incorrect\n");
					return Encoding.UTF8.GetBytes(output);
				}

				FileStream fs=new FileStream(sFile, FileMode.Open, FileAccess.Read);
				FileInfo Fi=new FileInfo(sFile);
				BinaryReader br=new BinaryReader(fs);

				Status.Status = "Sending the file to the client. File: "+sFile;
				ConnInfo.isChanged = true;

				writeLog("Processing: IP="+RemoteAddress+
					", Command=Getting file , File=\""+sFile+"\"\n", false, false, true);
				
				int Leng=(int)Fi.Length;
				int Size=1024;
				
				writeLog("------ File: "+sFile+
					" , Size: "+Leng+" --------\n", false, true, false);

				// first, send the Header.
				string sHeader = FileHeader+"Content-Length: "+Leng+"\r\n\r\n";

				try 
				{
					// The file header has only the status line and Content-Length, with no content
					// type.
					sHandler.Send(Encoding.ASCII.GetBytes(sHeader)
						, sHeader.Length, SocketFlags.None);

					// Sends in 1024-byte blocks, the last one holding the rest: a 2500-byte file
					// goes out as 1024, 1024 and 452 bytes. A send failure is logged, and the file
					// is still closed afterwards.
					while(Leng>0)
					{
						int ReadBytes=Leng>=Size?Size:Leng;
						byte[] buffer=br.ReadBytes(ReadBytes);
						sHandler.Send(buffer, buffer.Length, SocketFlags.None);
						Leng-=Size;
					}
				}
				catch(Exception e)
				{
					writeErrLog("Error at PostProcess function: "+e.ToString()+"\n");
				}

				fs.Close();
				writeLog("-----------End Sending File: "+sFile+" ----------\n"
					, false, true, false);

				return null;
			}
			
			return Encoding.UTF8.GetBytes(output);
		}		
	}

}
