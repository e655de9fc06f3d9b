using System;
using System.IO;
using System.Collections;

namespace MyWebServerNS
{
	public class MyChatProgram
	{
		/// <summary>
		/// Appears only in log lines.
		/// </summary>
		public string RemoteIP = "";
		public Hashtable ParaTable = null;

		public string sOutput = "";
		/// <summary>
		/// Event id appended to the notifier URL; it is a field, so it keeps its value between Run
		/// calls on the same instance.
		/// </summary>
		protected string sLastEventID = "";
		protected string sNotifierURL = "/notify/?event=chat&type=html&id=";
		/// <summary>
		/// Applies to the trimmed message before escaping, so the stored text can be longer: 255
		/// '&lt;' characters pass and become 1020 characters of "&amp;lt;".
		/// </summary>
		protected int MaxChar = 255;
		public CDataStorage DStorage = null;

		public MyChatProgram()
		{
		}

		public void Init()
		{
		}

		public void Run()
		{
			sOutput = "";

			// Defaults are written into the caller's table, so later checks and the caller both
			// see them.
			if(!ParaTable.ContainsKey("command"))
			{
				ParaTable.Add("command","display");
			}
			if(!ParaTable.ContainsKey("type"))
			{
				ParaTable.Add("type","html");
			}

			if(((string)ParaTable["command"]).CompareTo("insert") == 0)
			{
				string sName = "";
				string sMessage = "";
				// The new message's id is this value plus one, read before any checks run.
				int iLastEvent = DStorage.DChat.iLastEventID;

				// Without a name parameter sName stays empty and the insert still goes ahead; only
				// a name that is present but blank is refused.
				if(ParaTable.ContainsKey("name"))
				{
					sName = (string)ParaTable["name"];
					sName = sName.Trim();

					if(sName.Length == 0)
					{
						sOutput += "Name cannot be null.\n";
						writeErrLog("Error at Interpret params: the name is blank.\n");
						return;
					}
					// Angle brackets and double quotes are turned into entities, so the name shows
					// as text when placed into the template.
					if(sName.IndexOf("<") >= 0)
					{
						sName = sName.Replace("<","&lt;");
					}
					if(sName.IndexOf(">") >= 0)
					{
						sName = sName.Replace(">","&gt;");
					}
					if(sName.IndexOf("\"") >= 0)
					{
						sName = sName.Replace("\"","&quot;");
					}
					if(sName.IndexOf("=") >= 0)
					{
						sName = sName.Replace(">","&equiv;");
					}
					// Runs after escaping, so the <br> tags it adds reach the page as markup. A
					// lone "\n" is left unchanged.
					if(sName.IndexOf("\r\n") >= 0)
					{
						sName = sName.Replace("\r\n","<br>");
					}
				}
				if(ParaTable.ContainsKey("message"))
				{
					sMessage = (string)ParaTable["message"];
					sMessage = sMessage.Trim();
					if(sMessage.Length > MaxChar)
					{
						sOutput += "Message length is too long\n";
						writeErrLog("Error at Interpret params: the message is larger than maximum size.\n");
						return;
					}
					if(sMessage.Length == 0)
					{
						sOutput += "Message cannot be null.\n";
						writeErrLog("Error at Interpret params: the message is blank.\n");
						return;
					}
					if(sMessage.IndexOf("<") >= 0)
					{
						sMessage = sMessage.Replace("<","&lt;");
					}
					if(sMessage.IndexOf(">") >= 0)
					{
						sMessage = sMessage.Replace(">","&gt;");
					}
					if(sMessage.IndexOf("\"") >= 0)
					{
						sMessage = sMessage.Replace("\"","&quot;");
					}
					if(sMessage.IndexOf("=") >= 0)
					{
						sMessage = sMessage.Replace(">","&equiv;");
					}
					if(sMessage.IndexOf("\r\n") >= 0)
					{
						sMessage = sMessage.Replace("\r\n","<br>");
					}
				}
				else
				{
					// A missing message is refused as a blank one.
					sOutput += "Message cannot be null.\n";
					writeErrLog("Error at Interpret params: the message is blank.\n");
					return;
				}

				writeLog("Request Chat Program: IP=" + RemoteIP + ", Command: SET NEW MSG\n",true,false,true);
				writeLog("-- Name:" + sName + ", Message:" + sMessage + "\n",false,false,true);
				CChatMsg msg = new CChatMsg(sName, sMessage, iLastEvent + 1);
				DStorage.DChat.Add(msg);
			}

			if(((string)ParaTable["command"]).CompareTo("display")==0 || 
				(((string)ParaTable["command"]).CompareTo("insert")==0 && ((string)ParaTable["type"]).CompareTo("html")==0))
			{
				writeLog("Request Chat Program: IP=" + RemoteIP + ", Command=GET ALL MSG.\n",true,false,true);
				// With an empty log the template is sent with only <clock_url> filled, using id 0.
				// If the template file is missing, sOutput stays empty.
				if(DStorage.DChat.iCount == 0)
				{
					if(File.Exists(ConfigData.ChatTemplateFile))
					{
						// Closing the reader also closes this FileStream.
						FileStream source = new FileStream(ConfigData.ChatTemplateFile,FileMode.Open, FileAccess.Read);
						
						StreamReader reader = new StreamReader(source);
						string disTemplate =  reader.ReadToEnd();
						reader.Close();

						sOutput += disTemplate;
						sOutput = sOutput.Replace("<clock_url>",sNotifierURL + "0");
						return;
					}
				}
				else if(((string)ParaTable["type"]).CompareTo("html") == 0)
				{
					try
					{
						if(File.Exists(ConfigData.ChatTemplateFile))
						{
							FileStream source = new FileStream(ConfigData.ChatTemplateFile,FileMode.Open, FileAccess.Read);
							
							StreamReader reader = new StreamReader(source);
							string disTemplate =  reader.ReadToEnd();
							reader.Close();

							if(ParaTable.ContainsKey("name"))
							{
								if(disTemplate.IndexOf("<user_name>") > 0)
									disTemplate = disTemplate.Replace("<user_name>", System.Net.WebUtility.HtmlEncode((string)ParaTable["name"]));
							}
							else
							{
								if(disTemplate.IndexOf("<user_name>") > 0)
									disTemplate = disTemplate.Replace("<user_name>", System.Net.WebUtility.HtmlEncode((string)ParaTable["name"]));
							}
							
							// Splits the template at the loop tags. Example:
							// "H<chat_loop>B<chat_endloop>T" gives startTag 1 and endTag 13, so
							// Phead is "H", PBody is "B" and Ptail is "T". A missing tag gives -1
							// and Substring throws, which the catch below turns into the error
							// text.
							int startTag = disTemplate.IndexOf("<chat_loop>");
							int starttaglen = "<chat_loop>".Length;
							int endTag = disTemplate.IndexOf("<chat_endloop>");
							int endtaglen = "<chat_endloop>".Length;
							int totallength = disTemplate.Length;

							string Phead = disTemplate.Substring(0,startTag);
							string Ptail = disTemplate.Substring(endTag + endtaglen,totallength-(endTag + endtaglen));
							string PBody = disTemplate.Substring(startTag + starttaglen,endTag - (startTag + starttaglen));
						
							string Output = Phead;

							// Works on a copied array, so messages added by other requests during
							// rendering do not change this loop.
							object[] Messages = DStorage.DChat.ToArray();

							int iStart, increment;
							// option2=inverse lists the newest message first. The loop test
							// re-checks the same option to stop at index 0 instead of at Length.
							if(ParaTable.ContainsKey("option2") && ((string)ParaTable["option2"]).CompareTo("inverse")==0)
							{
								iStart = Messages.Length - 1;
								increment = -1;
							}
							else
							{
								iStart = 0;
								increment = 1;
							}

							for(	;
								ParaTable.ContainsKey("option2") && ((string)ParaTable["option2"]).CompareTo("inverse")==0 ? (iStart >= 0) : (iStart < Messages.Length);
								iStart += increment)
							{
								CChatMsg chatMsg = (CChatMsg)Messages[iStart];

								string tempP = PBody;
								string id = "" + chatMsg.iEventID;
								string name = chatMsg.sName;
								string msg = chatMsg.sMessage;
								string sdate = chatMsg.sTime;

								// Codes are replaced in sequence, so a longer code must come
								// before any shorter code inside it: "--'" before "--", and "-,-z"
								// before "-,-". Stored messages carry "&gt;" instead of ">", which
								// is why ":&gt;" and "&gt;_&lt;" are listed.
								if(!ParaTable.ContainsKey("option") || ((string)ParaTable["option"]).CompareTo("noemoticon")!=0)
								{
									msg = msg.Replace("--'","<img src=\"/image/sweat.jpg\">");
									msg = msg.Replace(":)","<img src=\"/image/bigsmile.jpg\">");
									msg = msg.Replace(":D","<img src=\"/image/playful.jpg\">");
									msg = msg.Replace("^-^","<img src=\"/image/innocent.jpg\">");
									msg = msg.Replace("^_^","<img src=\"/image/innocent.jpg\">");
									msg = msg.Replace("=_~","<img src=\"/image/doubt.jpg\">");
									msg = msg.Replace(";)","<img src=\"/image/wink.jpg\">");
									msg = msg.Replace(":>","<img src=\"/image/v_smile.jpg\">");
									msg = msg.Replace(":&gt;","<img src=\"/image/v_smile.jpg\">");
									msg = msg.Replace(":|","<img src=\"/image/half_smile.jpg\">");
									msg = msg.Replace("0_0","<img src=\"/image/surprised.jpg\">");						
									msg = msg.Replace("8(","<img src=\"/image/shocked.jpg\">");
									msg = msg.Replace(":Q","<img src=\"/image/pervert_smile.jpg\">");	
									msg = msg.Replace("--","<img src=\"/image/glare.jpg\">");
									msg = msg.Replace(">,<","<img src=\"/image/tired.jpg\">");
									msg = msg.Replace(">_<","<img src=\"/image/tired.jpg\">");
									msg = msg.Replace("&gt;_&lt;","<img src=\"/image/tired.jpg\">");
									msg = msg.Replace("-,-+","<img src=\"/image/piss.jpg\">");
									msg = msg.Replace("-_-+","<img src=\"/image/piss.jpg\">");
									msg = msg.Replace("=,=+","<img src=\"/image/mad.jpg\">");
									msg = msg.Replace("=_=+","<img src=\"/image/mad.jpg\">");
									msg = msg.Replace(":z","<img src=\"/image/confused.jpg\">");
									msg = msg.Replace("-,-'","<img src=\"/image/sweat.jpg\">");
									msg = msg.Replace(";_;","<img src=\"/image/evil.jpg\">");
									msg = msg.Replace(":[","<img src=\"/image/evil.jpg\">");
									msg = msg.Replace("(6)","<img src=\"/image/cool_evil.jpg\">");
									msg = msg.Replace("(n)","<img src=\"/image/nazi.jpg\">");
									msg = msg.Replace("(s)","<img src=\"/image/smoke.jpg\">");
									msg = msg.Replace("(d)","<img src=\"/image/upsidedown.jpg\">");
									msg = msg.Replace("*^^*","<img src=\"/image/shy.jpg\">");
									msg = msg.Replace("-,-z","<img src=\"/image/sleep.jpg\">");
									msg = msg.Replace("(z)","<img src=\"/image/sleep.jpg\">");
									msg = msg.Replace("T_T","<img src=\"/image/cry.jpg\">");
									msg = msg.Replace("-,-","<img src=\"/image/glare.jpg\">");
								}

								if(msg.IndexOf("http://") >= 0)
								{
									string TempMsg1 = "";
									string TempMsg2 = msg;
									string EndPart = "";

									while(TempMsg2.IndexOf("http://") >= 0)
									{
										string Beginning = TempMsg2.Substring(0,TempMsg2.IndexOf("http://"));

										string URL = TempMsg2.Substring(TempMsg2.IndexOf("http://"));
										int EndURLQ = URL.IndexOf("\"");
										int EndURLB = URL.IndexOf("<");
										int EndURLS = URL.IndexOf(" ");
										int EndURLBC = URL.IndexOf("[");
										int EndURLEC = URL.IndexOf("]");
										if(	!(EndURLQ < 0 ||  (EndURLB >= 0 && EndURLQ >= EndURLB) || (EndURLBC >= 0 && EndURLQ >= EndURLBC) || (EndURLEC >= 0 && EndURLQ >= EndURLEC) || (EndURLS >= 0 &&EndURLQ >= EndURLS))
											)	 
										{
											EndPart = URL.Substring(URL.IndexOf("\""));
											URL = URL.Substring(0,URL.IndexOf("\""));
										}
										if(	!(EndURLB < 0 ||  (EndURLQ >= 0 && EndURLB >= EndURLQ) || (EndURLBC >= 0 && EndURLB >= EndURLBC) || (EndURLEC >= 0 && EndURLB >= EndURLEC) || (EndURLS >= 0 &&EndURLB >= EndURLS))
											)	 
										{
											EndPart = URL.Substring(URL.IndexOf("<"));
											URL = URL.Substring(0,URL.IndexOf("<"));
										}
										if(	!(EndURLS < 0 ||  (EndURLB >= 0 && EndURLS >= EndURLB) || (EndURLBC >= 0 && EndURLS >= EndURLBC) || (EndURLEC >= 0 && EndURLS >= EndURLEC) || (EndURLQ >= 0 &&EndURLS >= EndURLQ))
											)	 
										{
											EndPart = URL.Substring(URL.IndexOf(" "));
											URL = URL.Substring(0,URL.IndexOf(" "));
										}
										if(	!(EndURLBC < 0 ||  (EndURLB >= 0 && EndURLBC >= EndURLB) || (EndURLS >= 0 && EndURLBC >= EndURLS) || (EndURLEC >= 0 && EndURLBC >= EndURLEC) || (EndURLQ >= 0 &&EndURLBC >= EndURLQ))
											)	 
										{
											EndPart = URL.Substring(URL.IndexOf("["));
											URL = URL.Substring(0,URL.IndexOf("["));
										}
										if(	!(EndURLEC < 0 ||  (EndURLB >= 0 && EndURLEC >= EndURLB) || (EndURLS >= 0 && EndURLEC >= EndURLS) || (EndURLBC >= 0 && EndURLEC >= EndURLBC) || (EndURLQ >= 0 &&EndURLEC >= EndURLQ))
											)	 
										{
											EndPart = URL.Substring(URL.IndexOf("]"));
											URL = URL.Substring(0,URL.IndexOf("]"));
										}
										// With no terminator the address runs to the end of the
										// text, nothing remains and the loop ends.
										if(EndURLS < 0 && EndURLB < 0 && EndURLBC < 0 && EndURLEC < 0 && EndURLQ < 0)
										{
											EndPart = "";
										}

										TempMsg2 = Beginning;
										TempMsg1 += TempMsg2 + "<a href=\"" + URL + "\">" + URL + "</a>";
										TempMsg2 = EndPart;
									}
									TempMsg1 += EndPart;

									msg = TempMsg1;
								}

								// Each placeholder is replaced in a copy of the body, so PBody
								// stays intact for the next message.
								if(PBody.IndexOf("<chat_id>") >= 0)
									tempP = tempP.Replace("<chat_id>",id);
								if(PBody.IndexOf("<chat_time>") >= 0)
									tempP = tempP.Replace("<chat_time>",sdate);
								if(PBody.IndexOf("<chat_name>") >= 0)
									tempP = tempP.Replace("<chat_name>",name);
								if(PBody.IndexOf("<chat_message>") >= 0)
								{
									tempP = tempP.Replace("<chat_message>",msg);
								}
						
								Output += tempP;
						
								// The notifier compares against the newest id, which the inverse
								// order shows first.
								if(increment > 0 || sLastEventID.Length == 0)
									sLastEventID = id;
							}
							Output += Ptail;
							// The clock URL can sit in the head, body or tail, because it is
							// replaced after the whole page is joined.
							sOutput = Output.Replace("<clock_url>",sNotifierURL + sLastEventID);
						}
						else
						{
							writeErrLog("Error at Chat Program: chat template file does not exist.\n");
							sOutput = "Error at the server side. please contact the administrator.\n";
						}
					}
					catch(Exception e)
					{
						writeErrLog("Error at Chat Program: " + e.ToString() + "\n");
						sOutput = "There is an error at the chat program.\n";
					}
				}
				else
				{
					// Non-html types for display get only this notice.
					sOutput = "XML Data is not implement yet.";
				}
			}
			else
			{
				sOutput = "Incorrect Command.\n";
			}
		}

		protected virtual void writeLog(string msg, bool con, bool sock, bool pro)
		{
			MsgLog.WriteLog(msg,con,sock,pro);
		}
		protected virtual void writeErrLog(string msg)
		{
			MsgLog.WriteErrLog(msg);
		}

		/// <summary>
		/// Turns two uppercase hex digits into one character: the first gives 16 times its value
		/// and the second its value. Example: "4F" gives 64 + 15 = 79, which is 'O'. Lowercase or
		/// non-hex digits count as 0, and any length other than 2 returns a space.
		/// </summary>
		protected char HexStringToChar(string sChar)
		{
			if(sChar.Length == 2)
			{
				byte b1;
				switch(sChar[0])
				{
					case '0':
						b1 = 0;
						break;
					case '1':
						b1 = 16;
						break;
					case '2':
						b1 = 32;
						break;
					case '3':
						b1 = 48;
						break;
					case '4':
						b1 = 64;
						break;
					case '5':
						b1 = 80;
						break;
					case '6':
						b1 = 96;
						break;
					case '7':
						b1 = 112;
						break;
					case '8':
						b1 = 128;
						break;
					case '9':
						b1 = 144;
						break;
					case 'A':
						b1 = 160;
						break;
					case 'B':
						b1 = 176;
						break;
					case 'C':
						b1 = 192;
						break;
					case 'D':
						b1 = 208;
						break;
					case 'E':
						b1 = 224;
						break;
					case 'F':
						b1 = 240;
						break;
					default:
						b1 = 0;
						break;
				}
		
				byte b2;
				switch(sChar[1])
				{
					case '0':
						b2 = 0;
						break;
					case '1':
						b2 = 1;
						break;
					case '2':
						b2 = 2;
						break;
					case '3':
						b2 = 3;
						break;
					case '4':
						b2 = 4;
						break;
					case '5':
						b2 = 5;
						break;
					case '6':
						b2 = 6;
						break;
					case '7':
						b2 = 7;
						break;
					case '8':
						b2 = 8;
						break;
					case '9':
						b2 = 9;
						break;
					case 'A':
						b2 = 10;
						break;
					case 'B':
						b2 = 11;
						break;
					case 'C':
						b2 = 12;
						break;
					case 'D':
						b2 = 13;
						break;
					case 'E':
						b2 = 14;
						break;
					case 'F':
						b2 = 15;
						break;
					default:
						b2 = 0;
						break;
				}
				return (char)(b1 + b2);
			}
			else
			{
				return ' ';
			}
		}
	}
}
