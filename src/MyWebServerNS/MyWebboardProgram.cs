/*
 * Handles one forum request and returns the page as a string. Run reads the command and type from
 * ParaTable, which default to "display" and "html". For newtopic or newreply it first stores the
 * post in DStorage.DForum and then renders the page. Each Generate_ method reads a template file
 * named in ConfigData and replaces tags such as <session_title> with forum data, repeating the
 * block between a pair of loop tags once for each category, session, topic or reply. RemoteIP,
 * ParaTable and DStorage must be set before Run, which reads them without null checks.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace MyWebServerNS
{
	public class MyWebboardProgram
	{
		/// <summary>
		/// Put in each log line, recorded as the poster's address by NewTopic and NewReply, and
		/// substituted for the &lt;user_ip&gt; tag.
		/// </summary>
		public string RemoteIP		= "";		// This IP should be filled by MyWeb_Service

		/// <summary>
		/// Request parameters keyed by name, with each value cast to string where it is read. Run
		/// adds default "command" and "type" entries to this same table, so the caller's table is
		/// changed.
		/// </summary>
		public Hashtable ParaTable	= null;		// This param should be filled by MyWeb_Service
		
		/// <summary>
		/// NewTopic and NewReply append validation messages here. Run never returns this field, and
		/// the Generate_ methods declare a local sOutput that hides it.
		/// </summary>
		public string sOutput		= "";		// Output

		protected string sLastEventID = "";		// SSE Identifier for the latest message sent
		
		/// <summary>
		/// Run checks only DStorage.DChat.iCount to choose the empty page; every rendering and
		/// posting path reads and writes DStorage.DForum.
		/// </summary>
		public CDataStorage DStorage = null;

		public MyWebboardProgram()
		{
		}

		public void Init()
		{
		}

		/// <summary>
		/// Returns the full response text, either a rendered page or an error line. Posting
		/// commands fall through to the display block below, so one request both stores and shows.
		/// The upload command returns early when its template exists; otherwise it reaches the
		/// final else and yields "Incorrect Command.".
		/// </summary>
		public string Run()
		{
			string sReturn = "";

			// Checking that the temporary file of the uploaded file is already exist. if not create one
			if(!Directory.Exists(ConfigData.ForumUploadFolder))
			{
				// Runs on every request, before any command is looked at, so the folder exists
				// before any upload page is served.
				Directory.CreateDirectory(ConfigData.ForumUploadFolder);
				writeLog("The forum tempary folder created\n", false, false, true);
			}

			// In case that ParaTable does not have command, it will fill the default value.
			if(!ParaTable.ContainsKey("command"))
			{
				// Added to the table itself rather than held in a local, because every later test
				// casts ParaTable["command"] and would fail on a missing key.
				ParaTable.Add("command", "display");
			}

			// In case that ParaTable does not have type, it will fill the default value.
			if(!ParaTable.ContainsKey("type"))
			{
				ParaTable.Add("type", "html");
			}

			// New Topic
			if( ( ((string)ParaTable["command"]).CompareTo("newtopic") == 0 ) )
			{
				// NewTopic returns false on a missing or blank field, an unparsable ID or an
				// out-of-range category or session. The detail goes into the sOutput field, not
				// into this response.
				if( NewTopic() == true )
				{
					writeLog("Request Webboard Program: IP=" + RemoteIP + ", Command: INSERT NEW TOPIC\n", true, false, true);
				}
				else
				{
					writeErrLog("Error at Webboard Program: Fail to create a new topic\n");
					sReturn += "Fail to create a new topic. plz contact admisistrator\n";
					return sReturn;
				}
				
				// After insert a new Topic, it will automatically call to the CATEGORY PAGE or SESSION PAGE
				// depend on what the params category or session were sent.
				// The default value of type is html so the XML generation is not implemented yet.
			}
			// New Reply
			else if( ( ((string)ParaTable["command"]).CompareTo("newreply") == 0 ) )
			{
				// Same contract as the newtopic branch. A false result ends the request with the
				// failure text, so nothing is rendered.
				if( NewReply() == true )
				{
					writeLog("Request Webboard Program: IP=" + RemoteIP + ", Command: INSERT NEW TOPIC\n", true, false, true);
				}
				else
				{
					writeErrLog("Error at Webboard Program: Fail to create a new topic\n");
					sReturn += "Fail to create a new topic. plz contact admisistrator\n";
					return sReturn;
				}
			}
			// If command=upload and the temporary upload file, _tmp_file_name_, is exist,
			// It is called as an action from a upload html form.
			// Because of the security issue, we cannot directly save uploaded file to any
			// location. Therefore, this request should be sent from upload form.
			else if( ( ((string)ParaTable["command"]).CompareTo("upload") == 0 ) )
			{
				// Without this template file the branch returns nothing, and control falls to the
				// final else of the display test below.
				if(File.Exists(ConfigData.ForumUploadPage_File))
				{
					FileStream tmpFileStream1 	= new FileStream(ConfigData.ForumUploadPage_File, FileMode.Open, FileAccess.Read);
					StreamReader tmpStreamReader1 = new StreamReader(tmpFileStream1);

					string sTmplUploadMsgHtml	= tmpStreamReader1.ReadToEnd();

					tmpStreamReader1.Close();

					// When no temporary name is present, the else branch below only blanks
					// <upload_msg>.
					if(ParaTable.ContainsKey("_tmp_file_name_"))
					{
						// Both names come from the client's file name, so they are encoded for the page.
						ParaTable["_tmp_file_name_"] = WebUtility.HtmlEncode((string)ParaTable["_tmp_file_name_"]);
						ParaTable["_real_file_name_"] = WebUtility.HtmlEncode((string)ParaTable["_real_file_name_"]);

						string tmp_file_name = (string)ParaTable["_tmp_file_name_"];

						// Check that randomly saved file is a type of image or not.
						if(tmp_file_name.IndexOf('.') > 0)
						{
							// Keeps the text from the last dot. For example, "sub\pic.png" becomes
							// ".png". CompareTo is case-sensitive, so ".PNG" fails the image test
							// and takes the link branch.
							tmp_file_name	= tmp_file_name.Substring( tmp_file_name.LastIndexOf('.') );
							if(tmp_file_name.CompareTo(".bmp") == 0 || tmp_file_name.CompareTo(".gif") == 0 || 
								tmp_file_name.CompareTo(".jpg") == 0 || tmp_file_name.CompareTo(".jpeg") == 0 ||
								tmp_file_name.CompareTo(".png") == 0)
							{
								// The test is > 0, so a tag at the very first character of the
								// template is left in place.
								if(sTmplUploadMsgHtml.IndexOf("<upload_msg>") > 0)
								{
									string tmp_msg = "";
									// Backslashes from the saved path become slashes so the value
									// works as a URL path. For example, "sub\a.png" gives
									// "[img=/upload/sub/a.png]", a forum tag that ConvertHTTP's
									// second loop turns into an img element when the text is later
									// shown.
									tmp_msg = "[img=/upload/" + ((string)ParaTable["_tmp_file_name_"]).Replace("\\","/") + "]";
									
									sTmplUploadMsgHtml = sTmplUploadMsgHtml.Replace("<upload_msg>", tmp_msg);
								}

								if(sTmplUploadMsgHtml.IndexOf("<upload_fileurl>") > 0)
								{
									string tmpFileUrl = "/upload/" + ((string)ParaTable["_tmp_file_name_"]).Replace("\\","/");

									string tmpMsg = "";
									// Preview shown on the upload page itself, separate from the
									// tag text the user copies into a post.
									tmpMsg += "Image:<br> <img src=\"" + tmpFileUrl + "\">";

									sTmplUploadMsgHtml = sTmplUploadMsgHtml.Replace("<upload_fileurl>", tmpMsg);
								}

							}
							else
							{
								if(sTmplUploadMsgHtml.IndexOf("<upload_msg>") > 0)
								{
									string tmp_msg = "";
									// Non-image files get a link tag whose text is the client's
									// file name, for example
									// "[url=/upload/x.zip]report.zip[/url]".
									tmp_msg = "[url=/upload/" + ((string)ParaTable["_tmp_file_name_"]).Replace("\\","/") + "]";
									tmp_msg += (string)ParaTable["_real_file_name_"];
									tmp_msg += "[/url]";

									sTmplUploadMsgHtml = sTmplUploadMsgHtml.Replace("<upload_msg>", tmp_msg);
								}

								if(sTmplUploadMsgHtml.IndexOf("<upload_fileurl>") > 0)
								{
									string tmpFileUrl = "/upload/" + ((string)ParaTable["_tmp_file_name_"]).Replace("\\","/");

									string tmpMsg = "";
									tmpMsg = "Url: <a href=\"" + tmpFileUrl + "\" target=\"_new\">" + tmpFileUrl + "</a>";

									sTmplUploadMsgHtml = sTmplUploadMsgHtml.Replace("<upload_fileurl>", tmpMsg);
								}
							}
						}
						else
						{
							if(sTmplUploadMsgHtml.IndexOf("<upload_msg>") > 0)
							{
								string tmp_msg = "";
								tmp_msg = "[url=/upload/" + ((string)ParaTable["_tmp_file_name_"]).Replace("\\","/") + "]";
								tmp_msg += (string)ParaTable["_real_file_name_"];
								tmp_msg += "[/url]";

								sTmplUploadMsgHtml = sTmplUploadMsgHtml.Replace("<upload_msg>", tmp_msg);
							}

							if(sTmplUploadMsgHtml.IndexOf("<upload_fileurl>") > 0)
							{
								string tmpFileUrl = "/upload/" + ((string)ParaTable["_tmp_file_name_"]).Replace("\\","/");

								string tmpMsg = "";
								tmpMsg = "Url: <a href=\"" + tmpFileUrl + "\" target=\"_new\">" + tmpFileUrl + "</a>";

								sTmplUploadMsgHtml = sTmplUploadMsgHtml.Replace("<upload_fileurl>", tmpMsg);
							}						
						}
					}
					else
					{
						// Only the message tag is blanked here; a <upload_fileurl> tag in the
						// template stays as written.
						if(sTmplUploadMsgHtml.IndexOf("<upload_msg>") > 0)
							sTmplUploadMsgHtml = sTmplUploadMsgHtml.Replace("<upload_msg>", "");
					}
				
					sReturn += sTmplUploadMsgHtml;

					return sReturn;
				}
				// Response will be about confirmtion of uploaded file.
				// It will be contained enough information for new form request.
	
			}
			// If the command is display, it will return all information that the system has;
			if( ( ((string)ParaTable["command"]).CompareTo("display") == 0 ) ||
				( ((string)ParaTable["command"]).CompareTo("newtopic") == 0 ) ||
				( ((string)ParaTable["command"]).CompareTo("newreply") == 0 ) )
			{
				// Reached for display and also after a newtopic or newreply has been stored.
				writeLog("Request Webboard Program: IP=" + RemoteIP + ", Command=GET ALL MSG.\n", true, false, true);
			
				// If there is no category, why should I proccess the display at all?
				if(DStorage.DChat.iCount == 0)
				{
					sReturn += Generate_Main_NoMsg();
				}
				else
				{
					// if there is any category, proceed it.					
					if(((string)ParaTable["type"]).CompareTo("html") == 0)
					{
						// if "session AND category" have, it will return information of the specified chat
						if(ParaTable.ContainsKey("category") && ParaTable.ContainsKey("session"))
						{
							// Any exception in the try block below, including a bad topic or page
							// value and anything a Generate_ call throws, is reported as a
							// Category/Session format error.
							int iCategory = 0;
							int iSession = 0;

							try
							{
								iCategory = System.Convert.ToInt32(ParaTable["category"]);
								iSession = System.Convert.ToInt32(ParaTable["session"]);

								// In case that the params is for new session
								if( ParaTable.ContainsKey("view") && 
									((string)ParaTable["view"]).CompareTo("newpost") == 0 )
								{
									// view=newpost shows the new-topic form for this session.
									sReturn += Generate_Session_NewTopic(iCategory, iSession);
								}
								// In case that the params is for new Topic
								else if( ParaTable.ContainsKey("command") && 
									((string)ParaTable["command"]).CompareTo("newpost") == 0 )
								{
									if(ParaTable.ContainsKey("page") && 
										((string)ParaTable["page"]).CompareTo("") != 0 )
									{
										int page = 0;
										
										try
										{
											// A page value that is not a number falls back to 0;
											// numeric values outside the page range are reset to 0
											// inside the Generate_ method.
											page = System.Convert.ToInt32((string)ParaTable["page"]);  
										}
										catch
										{
											page = 0;
										}

										sReturn += Generate_Session_Html(iCategory, iSession, page);
									}
									else
									{
										sReturn += Generate_Session_Html(iCategory, iSession, 0);
									}
								}
								// In case that the param is for view topic action
								else if( ParaTable.ContainsKey("view") && 
									((string)ParaTable["view"]).CompareTo("topic") == 0 &&
									ParaTable.ContainsKey("topic") )
								{
									// The topic value is converted without its own try, so a bad
									// value lands in the outer catch.
									int iTopic = System.Convert.ToInt32(ParaTable["topic"]);

									if(ParaTable.ContainsKey("page") && 
										((string)ParaTable["page"]).CompareTo("") != 0 )
									{
										int page = 0;
										
										try
										{
											page = System.Convert.ToInt32((string)ParaTable["page"]);  
										}
										catch
										{
											page = 0;
										}

										sReturn += Generate_Session_ViewTopic(iCategory, iSession, iTopic, page);
									}
									else
									{
										sReturn += Generate_Session_ViewTopic(iCategory, iSession, iTopic, 0);
									}
								}
								else if( ((string)ParaTable["command"]).CompareTo("newreply") == 0 )
								{
									// After a reply is stored, the topic that was replied to is
									// shown. Convert.ToInt32 of a missing key (null) returns 0, so
									// topic 0 is shown.
									int iTopic = System.Convert.ToInt32(ParaTable["topic"]);

									if(ParaTable.ContainsKey("page") && 
										((string)ParaTable["page"]).CompareTo("") != 0 )
									{
										int page = 0;
										
										try
										{
											page = System.Convert.ToInt32((string)ParaTable["page"]);  
										}
										catch
										{
											page = 0;
										}

										sReturn += Generate_Session_ViewTopic(iCategory, iSession, iTopic, page);
									}
									else
									{
										sReturn += Generate_Session_ViewTopic(iCategory, iSession, iTopic, 0);
									}
								}
								else
								{
									// The default path when both IDs are present, including right
									// after a newtopic: the session's topic list.
									if(ParaTable.ContainsKey("page") && 
										((string)ParaTable["page"]).CompareTo("") != 0 )
									{
										int page = 0;
										
										try
										{
											page = System.Convert.ToInt32((string)ParaTable["page"]);  
										}
										catch
										{
											page = 0;
										}

										sReturn += Generate_Session_Html(iCategory, iSession, page);
									}
									else
									{
										sReturn += Generate_Session_Html(iCategory, iSession, 0);
									}
								}
							}
							catch(Exception e)
							{
								// Only the response text and log are written; no partial page is
								// returned.
								sReturn += "Category/Session ID is in incorrect format\n";
								writeErrLog("Error: at Board Progame: Category/Session IDs cannot be converted to interger\n");
								writeErrLog(e.ToString() + "\n");
							}
						}
						// Just summary of all category.
						else if(ParaTable.ContainsKey("category") && !ParaTable.ContainsKey("session") )
						{
							// With only a category, that single category is rendered through the
							// main template.
							int iCategory = 0;
							try
							{
								iCategory = System.Convert.ToInt32(ParaTable["category"]);
							}
							catch
							{
								sReturn += "Category ID is in incorrect format\n";
								writeErrLog("Error: at Board Progame: Category IDs cannot be converted to interger\n");
								return sReturn;
							}

							// Reached only when the category parses; range checking happens inside
							// Generate_Main_Html(int).
							sReturn += Generate_Main_Html(iCategory);
						}
						else
						{
							// Neither ID given: every category is listed.
							sReturn += Generate_Main_Html();
						}
					}
					else
					{
						// The default type html. so XML generation is not implemenent yet.
						sReturn = "XML Data is not implement yet.";
					}
				}
			}
			else
			{
				// Assignment, not append, so the response is only this line.
				sReturn = "Incorrect Command.\n";
			}
			return sReturn;
		}


		///////////////////////////////////////////////////////////////////////////////
		// Overrided function
		// MsgLog has been implement as a static function. Therefore, It cannot be
		// inharitanced to this class. the next two function with virtal keyword
		// are intented to be 
		protected virtual void writeLog(string msg, bool con, bool sock, bool pro)
		{
			// Virtual so a subclass can send logs elsewhere. The three flags are passed through
			// unchanged.
			MsgLog.WriteLog( msg, con, sock, pro );
		}

		protected virtual void writeErrLog(string msg)
		{
			// Same pass-through for error logs; every failure path in this class logs through
			// here.
			MsgLog.WriteErrLog( msg );
		}

		/// <summary>
		/// Returns the raw main template with no tag replaced. It is used when there is nothing to
		/// list.
		/// </summary>
		protected string Generate_Main_NoMsg()
		{
			if(File.Exists(ConfigData.ForumMainPage_File))
			{
				FileStream tmpFileStream 	= new FileStream(ConfigData.ForumMainPage_File, FileMode.Open, FileAccess.Read);
				StreamReader tmpStreamReader = new StreamReader(tmpFileStream);

				string tmpStr				= tmpStreamReader.ReadToEnd();

				tmpStreamReader.Close();

				return tmpStr;
			}
			else
				return "Forum file is missing";
		}

		////////////////////////////////////////////////////////////////////////////
		// Generate_Main_Html()
		//   return a string of forum in main page
		//
		protected string Generate_Main_Html()
		{
			// A local that hides the sOutput field. If the template lacks <session_loop> or
			// <session_endloop>, it is never set and the method returns an empty string.
			string sOutput = "";

			try
			{
				if(File.Exists(ConfigData.ForumMainPage_File))
				{
					FileStream tmpFileStream 	= new FileStream(ConfigData.ForumMainPage_File, FileMode.Open, FileAccess.Read);
					StreamReader tmpStreamReader = new StreamReader(tmpFileStream);

					string tmpStr				= tmpStreamReader.ReadToEnd();

					tmpStreamReader.Close();

					// Forum-wide totals are filled only on this all-category page; the
					// single-category overload skips them.
					if(tmpStr.IndexOf("<forum_view>") > 0)
						tmpStr = tmpStr.Replace("<forum_view>", ( DStorage.DForum.nView.ToString() ));

					if(tmpStr.IndexOf("<forum_topic>") > 0)
						tmpStr = tmpStr.Replace("<forum_topic>", ( DStorage.DForum.nTopic.ToString() ));

					if(tmpStr.IndexOf("<forum_reply>") > 0)
						tmpStr = tmpStr.Replace("<forum_reply>", ( DStorage.DForum.nReply.ToString() ));

					if(tmpStr.IndexOf("<session_loop>") >= 0 && tmpStr.IndexOf("<session_endloop>") >= 0)
					{
						// The template is split into head, body and tail. For example,
						// "H<category_loop>B<category_endloop>T" gives str_start "H", str_loop "B"
						// and str_end "T". If the end tag comes first, the negative Substring
						// length throws and the catch below answers.
						int start			= tmpStr.IndexOf("<category_loop>");
						if(start < 0)		return "Error: Incorrect template file";
						int start_length	= "<category_loop>".Length;

						int end				= tmpStr.IndexOf("<category_endloop>");
						if(end < 0)			return "Error: Incorrect template file";
						int end_length		= "<category_endloop>".Length;

						int length			= tmpStr.Length;
						
						string str_start	= (tmpStr.Substring(0, start));
						string str_end		= (tmpStr.Substring(end+end_length, length-(end+end_length)));
						string str_loop		= (tmpStr.Substring(start+start_length, end-(start+start_length)));

						string str_output	= str_start;
						
						// loop start
						for(int i = 0; i < DStorage.DForum.nCategory; i++)
						{
							// Generate Category detail
							CCategory tmpCategory = DStorage.DForum.Category(i);
							string str_sub_out	= str_loop;

							if(str_sub_out.IndexOf("<category_title>") > 0)
								str_sub_out = str_sub_out.Replace("<category_title>", tmpCategory.sName);

							// Session loop start
							if(str_sub_out.IndexOf("<session_loop>") >= 0 && 
								str_sub_out.IndexOf("<session_endloop>") >= 0)
							{
								// The nested session block is sliced from the category body the
								// same way the outer block is, so it must sit inside
								// <category_loop>…<category_endloop>.
								int s_start			= str_sub_out.IndexOf("<session_loop>");
								int s_start_length	= "<session_loop>".Length;
								if(s_start < 0)	return "Error: Incorrect template file";

								int s_end			= str_sub_out.IndexOf("<session_endloop>");
								int s_end_length	= "<session_endloop>".Length;
								if(s_end < 0)	return "Error: Incorrect template file";
							
								int s_length		= str_sub_out.Length;
						
								string s_str_start	= (str_sub_out.Substring(0, s_start));
								string s_str_end	= (str_sub_out.Substring(s_end+s_end_length, s_length-(s_end+s_end_length)));
								string s_str_loop	= (str_sub_out.Substring(s_start+s_start_length, s_end-(s_start+s_start_length)));
								
								string s_str_output	= s_str_start;
						
								for(int j = 0; j < tmpCategory.nSession; j++)
								{
									CSession tmpSession = tmpCategory.Session(j);
									string s_str_loop_out = s_str_loop;

									if(s_str_loop_out.IndexOf("<session_title>") >= 0)
									{
										// Plain sessions link back to this program by index. For
										// example, category 2, session 0 gives
										// "/forum/?category=2&session=0". Link sessions point
										// straight at their own sURL.
										if(!tmpSession.bIsLink)
										{
											s_str_loop_out = s_str_loop_out.Replace("<session_title>", 
												"<a href=\"/forum/?category=" + i +
												"&session=" + j + "\">" + tmpSession.sName + "</a>" );
										}
										else
										{
											s_str_loop_out = s_str_loop_out.Replace("<session_title>", 
												"<a href=\"" + tmpSession.sURL + "\">" + tmpSession.sName + "</a>" );
										}
									}

									if(s_str_loop_out.IndexOf("<session_detail>") >= 0)
										s_str_loop_out = s_str_loop_out.Replace("<session_detail>", tmpSession.sDetail);

									if(s_str_loop_out.IndexOf("<session_topic>") >= 0)
										s_str_loop_out = s_str_loop_out.Replace("<session_topic>", ("" + tmpSession.nTopic));

									if(s_str_loop_out.IndexOf("<session_reply>") >= 0)
										s_str_loop_out = s_str_loop_out.Replace("<session_reply>", ("" + tmpSession.nReply));

									if(s_str_loop_out.IndexOf("<session_view>") >= 0)
										s_str_loop_out = s_str_loop_out.Replace("<session_view>", ("" + tmpSession.nView));


									s_str_output		+= s_str_loop_out;
								
								}// loop session end

								s_str_output += s_str_end;

								str_sub_out = s_str_output;
							}
							else
							{
								// A body without the session pair still renders, with this error
								// text appended.
								str_sub_out += "Error: session loop is missing\n";
							}
							// Session loop end

							str_output += str_sub_out;
						}
						// loop category end
						str_output += str_end;

						// The only place a page is produced; the early returns above replace the
						// whole page with an error line.
						sOutput = str_output;
					}
				}
				else
				{
					writeErrLog("Error at Webboard Program: webboard template file does not exist.\n");
					sOutput = "Error at the server side. please contact the administrator.\n";
				}
			}
			catch(Exception e)
			{
				// Any exception while reading or slicing ends here, and the caller gets the
				// generic message.
				writeErrLog("Error at Webboard Program: " + e.ToString() + "\n");
				sOutput = "There is an error at the Webboard program.\n";
			}
			return sOutput;
		}
		////////////////////////////////////////////////////////////////////////////
		// Generate_Main_Html()
		//   return a string of forum in main page of a speicifed category
		//
		protected string Generate_Main_Html(int category_id)
		{
			// Same template and slicing as the all-category overload, but the body is emitted
			// once, for category_id only.
			string sOutput = "";

			// The range check uses nCategory, so valid IDs run from 0 to nCategory-1; anything
			// else gets the range message and no template is read.
			if( (category_id >= 0) && (category_id < DStorage.DForum.nCategory) )
			{
				try
				{
					// The main page template is used for a single category
					if(File.Exists(ConfigData.ForumMainPage_File))
					{
						FileStream tmpFileStream 	= new FileStream(ConfigData.ForumMainPage_File, FileMode.Open, FileAccess.Read);
						StreamReader tmpStreamReader = new StreamReader(tmpFileStream);

						string tmpStr				= tmpStreamReader.ReadToEnd();

						tmpStreamReader.Close();

						// It does not include "forum" detail because it is not a main page.
						if(tmpStr.IndexOf("<session_loop>") >= 0 && tmpStr.IndexOf("<session_endloop>") >= 0)
						{
							int start			= tmpStr.IndexOf("<category_loop>");
							if(start < 0)		return "Error: Incorrect template file";
							int start_length	= "<category_loop>".Length;

							int end				= tmpStr.IndexOf("<category_endloop>");
							if(end < 0)			return "Error: Incorrect template file";
							int end_length		= "<category_endloop>".Length;

							int length			= tmpStr.Length;
						
							string str_start	= (tmpStr.Substring(0, start));
							string str_end		= (tmpStr.Substring(end+end_length, length-(end+end_length)));
							string str_loop		= (tmpStr.Substring(start+start_length, end-(start+start_length)));

							string str_output	= str_start;
						
							// loop start
							// Generate Category detail
							CCategory tmpCategory = DStorage.DForum.Category(category_id);
							string str_sub_out	= str_loop;

							if(str_sub_out.IndexOf("<category_title>") > 0)
								str_sub_out = str_sub_out.Replace("<category_title>", tmpCategory.sName);

							// Session loop start
							if(str_sub_out.IndexOf("<session_loop>") >= 0 && 
								str_sub_out.IndexOf("<session_endloop>") >= 0)
							{
								int s_start			= str_sub_out.IndexOf("<session_loop>");
								int s_start_length	= "<session_loop>".Length;
								if(s_start < 0)	return "Error: Incorrect template file";

								int s_end			= str_sub_out.IndexOf("<session_endloop>");
								int s_end_length	= "<session_endloop>".Length;
								if(s_end < 0)	return "Error: Incorrect template file";
							
								int s_length		= str_sub_out.Length;
						
								string s_str_start	= (str_sub_out.Substring(0, s_start));
								string s_str_end	= (str_sub_out.Substring(s_end+s_end_length, s_length-(s_end+s_end_length)));
								string s_str_loop	= (str_sub_out.Substring(s_start+s_start_length, s_end-(s_start+s_start_length)));
								
								string s_str_output	= s_str_start;
						
								for(int j = 0; j < tmpCategory.nSession; j++)
								{
									CSession tmpSession = tmpCategory.Session(j);
									string s_str_loop_out = s_str_loop;

									if(s_str_loop_out.IndexOf("<session_title>") >= 0)
									{
										if(!tmpSession.bIsLink)
										{
											// Same link rule as in the all-category page, with the
											// fixed category_id in place of the loop index.
											s_str_loop_out = s_str_loop_out.Replace("<session_title>", 
												"<a href=\"/forum/?category=" + category_id +
												"&session=" + j + "\">" + tmpSession.sName + "</a>" );
										}
										else
										{
											s_str_loop_out = s_str_loop_out.Replace("<session_title>", 
												"<a href=\"" + tmpSession.sURL + "\">" + tmpSession.sName + "</a>" );
										}
									}

									if(s_str_loop_out.IndexOf("<session_detail>") >= 0)
										s_str_loop_out = s_str_loop_out.Replace("<session_detail>", tmpSession.sDetail);

									if(s_str_loop_out.IndexOf("<session_topic>") >= 0)
										s_str_loop_out = s_str_loop_out.Replace("<session_topic>", ("" + tmpSession.nTopic));

									if(s_str_loop_out.IndexOf("<session_reply>") >= 0)
										s_str_loop_out = s_str_loop_out.Replace("<session_reply>", ("" + tmpSession.nReply));

									if(s_str_loop_out.IndexOf("<session_view>") >= 0)
										s_str_loop_out = s_str_loop_out.Replace("<session_view>", ("" + tmpSession.nView));


									s_str_output		+= s_str_loop_out;
								
								}// loop session end

								s_str_output += s_str_end;

								str_sub_out = s_str_output;
							}
							else
							{
								// Mirrors the all-category page: a missing session pair is
								// reported inside the output instead of failing.
								str_sub_out += "Error: session loop is missing\n";
							}
							// Session loop end

							str_output += str_sub_out;

							// loop category end
							str_output += str_end;

							// Set only when the template has the session tags; otherwise the
							// method returns an empty string.
							sOutput = str_output;

							// The category's forum view count rises only here; the all-category
							// overload does not count views.
							tmpCategory.Forum.IncView();
						}
					}
					else
					{
						writeErrLog("Error at Webboard Program: webboard template file does not exist.\n");
						sOutput = "Error at the server side. please contact the administrator.\n";
					}
				}
				catch(Exception e)
				{
					writeErrLog("Error at Webboard Program: " + e.ToString() + "\n");
					sOutput = "There is an error at the Webboard program.\n";
				}
			}
			else
			{
				sOutput += "Category ID is outside the range\n";
			}
			
			return sOutput;
		}

		////////////////////////////////////////////////////////////////////////////
		// Generate_Session_Html()
		//   return a string of forum in a session page of a specified category.
		//
		protected string Generate_Session_Html(int category_id, int session_id, int page)
		{
			// Both IDs are range-checked before any file access. The session page lists one page
			// of topics, with page links.
			string sOutput = "";

			if( (category_id >= 0) && (category_id < DStorage.DForum.nCategory) )
			{
				CCategory tmpCategory = DStorage.DForum.Category(category_id);

				if( (session_id >= 0) && (session_id < tmpCategory.nSession) )
				{
					CSession tmpSession = tmpCategory.Session(session_id);

					// If session is a link, system will fail into redirectory mode
					if(tmpSession.bIsLink)
					{
						// Link sessions return a redirect snippet instead of a topic list.
						sOutput = sOutput + "Forward to new page. <a href='" + tmpSession.sURL + "'>here</a>\n";
						sOutput = sOutput + "<script language=javascript> window.location.href = '" + tmpSession.sURL + "' </script>";
						return sOutput;
					}

					// calculate the number of topics
					int num_of_topic = (int)(Math.Ceiling((double)tmpSession.nTopic / ConfigData.ForumNumTopic));
					if(num_of_topic == 0)		num_of_topic = 1;

					// get a correct page number
					if(page >= num_of_topic || page < 0)
					page = 0;

					// TMP_SESSION.HTML is a template for a session
					string tmpStr				= "";

					try
					{
						// The reading failures below both return text at once, so no view is
						// counted for a page that was not shown.
						if(File.Exists(ConfigData.ForumSessionPage_File))
						{
							FileStream tmpFileStream 	= new FileStream(ConfigData.ForumSessionPage_File, FileMode.Open, FileAccess.Read);
							StreamReader tmpStreamReader = new StreamReader(tmpFileStream);

							tmpStr					= tmpStreamReader.ReadToEnd();

							tmpStreamReader.Close();
						}
						else
						{
							sOutput += "Forum template file is missins\n";
							writeErrLog("Error Board Program: The session template file is incorrect.\n");
							return sOutput;
						}
					}
					catch(Exception e)
					{
						sOutput += "Forum template file is missing\n";
						writeErrLog("Error Board Program: It has problem with reading data from a template file\n");
						writeErrLog("Exception: " + e.ToString() + "\n");
						return sOutput;
					}


					try
					{
						string str_output = tmpStr;

						// Replace the sig string in Template with the real content
						// each tags stand for the content of the category and session
						str_output = str_output.Replace("<category_title>", tmpCategory.sName);

						str_output = str_output.Replace("<category_url>", 
							"/forum/?category=" + category_id);
	
						str_output = str_output.Replace("<session_newpost_url>", 
							"/forum/?view=newpost&category=" + category_id + "&session=" + session_id);

						str_output = str_output.Replace("<session_title>", tmpSession.sName);

						str_output = str_output.Replace("<session_detail>", tmpSession.sDetail);

						str_output = str_output.Replace("<session_topic>", ("" + tmpSession.nTopic));

						str_output = str_output.Replace("<session_reply>", ("" + tmpSession.nReply));

						str_output = str_output.Replace("<session_view>", ("" + tmpSession.nView));

						str_output = str_output.Replace("<session_url>", "/forum/?category=" + 
							category_id + "&session=" + session_id );




						// One entry per page: the current page as a bare number and the others as
						// links carrying page=i.
						string str_for = "";
					
						// generate link
						for(int i = 0; i < num_of_topic; i++)
						{
							if(i == page)
							{
								str_for = str_for + " " + page;
							}
							else
							{
								str_for = str_for + " <a href=\"/forum/?category=" + category_id + "&session=" +
									session_id + "&page=" + i + "\">" + i + "</a>" ;
							}

						}

						// replace all tags by descripted str_for
						str_output	= str_output.Replace("<session_pagelink>", str_for);



						// A template without both topic loop tags gets only this error string;
						// text built so far is dropped.
						int start			= str_output.IndexOf("<topic_loop>");
						if(start < 0)		return "Error: Incorrect template file";
						int start_length	= "<topic_loop>".Length;

						int end				= str_output.IndexOf("<topic_endloop>");
						if(end < 0)			return "Error: Incorrect template file";
						int end_length		= "<topic_endloop>".Length;

						int length			= str_output.Length;
						
						string str_start	= (str_output.Substring(0, start));
						string str_end		= (str_output.Substring(end+end_length, length-(end+end_length)));
						string str_loop		= (str_output.Substring(start+start_length, end-(start+start_length)));

						string str_out		= str_start;
						
						// loop start
						int page_topic_counter = page * ConfigData.ForumNumTopic;
						for(int i = page_topic_counter; i < ((page+1)*ConfigData.ForumNumTopic) &&
								i < tmpSession.nTopic; i++)
						{
							// Generate Category detail
							CShortTopic tmpShortTopic	= tmpSession.STopic(i);
							string str_sub_out			= str_loop;

							// Session loop start
							if(str_sub_out.IndexOf("<topic_title>") > 0)
							{
								// The link carries the topic's index within the session, which
								// Generate_Session_ViewTopic uses with STopic.
								str_sub_out = str_sub_out.Replace("<topic_title>", "<a href=\"/forum/?view=topic&category=" + 
									category_id + "&session=" + session_id + 
									"&topic=" + i + "\">" + tmpShortTopic.sTopic + "</a>");
							}

							if(str_sub_out.IndexOf("<topic_reply>") > 0)
								str_sub_out = str_sub_out.Replace("<topic_reply>", ("" + tmpShortTopic.nReply));

							if(str_sub_out.IndexOf("<topic_view>") > 0)
								str_sub_out = str_sub_out.Replace("<topic_view>", ("" + tmpShortTopic.nView));

							// A topic with no UserLog keeps the <topic_time> tag as written.
							if(str_sub_out.IndexOf("<topic_time>") > 0 && 
								tmpShortTopic.UserLog != null)
							{
								str_sub_out = str_sub_out.Replace("<topic_time>", tmpShortTopic.UserLog.sTime);
							}
							// Session loop end

							str_out += str_sub_out;
						}
						// loop category end
						str_out += str_end;

						sOutput += str_out;

						// The view is counted only after the page is fully built; the catch below
						// skips it.
						tmpSession.IncView();
					}
					catch(Exception e)
					{
						sOutput += "Error at forum board. plz contact administrator\n";
						writeErrLog("Error at Board Program: " + e.ToString() + "\n");
						return sOutput;
					}
				}
				else
				{
					sOutput += "Session ID is outside the range\n";
				}
			}
			else
			{
				sOutput += "Category ID is outside the range\n";
			}
			
			return sOutput;
		}

		////////////////////////////////////////////////////////////////////////////
		// Generate_Session_NewTopic()
		//   return a string of the NewTopic form
		protected string Generate_Session_NewTopic(int category_id, int session_id)
		{
			// Returns the new-topic form for one session. Validation is the same as on the session
			// page, but no view is counted.
			string sOutput = "";

			if( (category_id >= 0) && (category_id < DStorage.DForum.nCategory) )
			{
				CCategory tmpCategory = DStorage.DForum.Category(category_id);

				if( (session_id >= 0) && (session_id < tmpCategory.nSession) )
				{
					CSession tmpSession = tmpCategory.Session(session_id);

					// If session is a link, system will fail into redirectory mode
					if(tmpSession.bIsLink)
					{
						// Link sessions redirect here too, so no form is offered for them.
						sOutput = sOutput + "Forward to new page. <a href='" + tmpSession.sURL + "'>here</a>\n";
						sOutput = sOutput + "<script language=javascript> window.location.href = '" + tmpSession.sURL + "' </script>";
						return sOutput;
					}

					// The new topic template is a form for a session
					string tmpStr				= "";

					try
					{
						// A missing file and a read error give different texts; both return before
						// any tag is replaced.
						if(File.Exists(ConfigData.ForumNewTopicPage_File))
						{
							FileStream tmpFileStream 	= new FileStream(ConfigData.ForumNewTopicPage_File, FileMode.Open, FileAccess.Read);
							StreamReader tmpStreamReader = new StreamReader(tmpFileStream);

							tmpStr					= tmpStreamReader.ReadToEnd();

							tmpStreamReader.Close();
						}
						else
						{
							sOutput += "Forum template file is missins\n";
							writeErrLog("Error Board Program: The session template file is incorrect.\n");
							return sOutput;
						}
					}
					catch(Exception e)
					{
						sOutput += "Forum template file is missing\n";
						writeErrLog("Error Board Program: It has problem with reading data from a template file\n");
						writeErrLog("Exception: " + e.ToString() + "\n");
						return sOutput;
					}


					// Replace the sig string in Template with the real content
					// each tags stand for the content of the category and session
					try
					{
						string str_output			= tmpStr;

						str_output					= str_output.Replace("<category_title>", tmpCategory.sName);

						str_output					= str_output.Replace("<category_url>", 
							"/forum/?category=" + category_id);

						str_output					= str_output.Replace("<session_url>", "/forum/?category=" + category_id + 
							"&session=" + session_id );

						str_output					= str_output.Replace("<session_title>", tmpSession.sName);

						str_output					= str_output.Replace("<session_detail>", tmpSession.sDetail);

						str_output					= str_output.Replace("<session_topic>", ("" + tmpSession.nTopic));

						str_output					= str_output.Replace("<session_reply>", ("" + tmpSession.nReply));

						str_output					= str_output.Replace("<session_view>", ("" + tmpSession.nView));

						// Read once so that every <server_*> tag and <user_time> come from the
						// same moment.
						DateTime tmp_time			= DateTime.Now;

						str_output					= str_output.Replace("<user_time>", tmp_time.ToString());

						str_output					= str_output.Replace("<server_year>", tmp_time.Year.ToString());
						str_output					= str_output.Replace("<server_month>", tmp_time.Month.ToString());
						str_output					= str_output.Replace("<server_day>", tmp_time.Day.ToString());
						str_output					= str_output.Replace("<server_hour>", tmp_time.Hour.ToString());
						str_output					= str_output.Replace("<server_minute>", tmp_time.Minute.ToString());
						str_output					= str_output.Replace("<server_second>", tmp_time.Second.ToString());

						// Shows the requester's address in the form; NewTopic takes the stored
						// address from RemoteIP again, not from the form.
						str_output					= str_output.Replace("<user_ip>", RemoteIP);

						// Fills the form with the same IDs that NewTopic later reads from the
						// category and session parameters.
						str_output					= str_output.Replace("<category_id>", category_id.ToString());
						str_output					= str_output.Replace("<session_id>", session_id.ToString());

						sOutput += str_output;
					}
					catch(Exception e)
					{
						sOutput += "Error at forum board. plz contact administrator\n";
						writeErrLog("Error at Board Program: " + e.ToString() + "\n");
						return sOutput;
					}
				}
				else
				{
					sOutput += "Session ID is outside the range\n";
				}
			}
			else
			{
				sOutput += "Category ID is outside the range\n";
			}
			
			return sOutput;
		}

		/// <summary>
		/// Returns true only when name, title and message are present and non-blank after Trim and
		/// both IDs are in range. The topic is then added through CSession.NewTopic. A missing key
		/// returns false without any message; a blank value also writes a message to the sOutput
		/// field.
		/// </summary>
		protected bool NewTopic()
		{
			string sName = "";
			string sTitle = "";
			string sMessage = "";
			// Taken once at the start, so the stored time is when the request began processing.
			string sTime = System.DateTime.Now.ToString();
			string sIP = RemoteIP;
			
			// Get a new name, a new title, and a new message
			if(ParaTable.ContainsKey("name"))
			{
				sName = (string)ParaTable["name"];
				// Trim comes before the blank test, so a name of only spaces counts as blank.
				sName = sName.Trim();

				if(sName.Length == 0)
				{
					sOutput += "Name cannot be null.\n";
					writeErrLog("Error at Interpret params: the name is blank.\n");
					return false;
				}

				if(sName.IndexOf("<") >= 0)
				{
					// Angle brackets become entities before storage. The display code later
					// matches these stored forms, for example ":&gt;" in ConvertSymbol.
					sName = sName.Replace("<", "&lt;");
				}

				if(sName.IndexOf(">") >= 0)
				{
					sName = sName.Replace(">", "&gt;");
				}

				if(sName.IndexOf("=") >= 0)
				{
					sName = sName.Replace(">", "&equiv;");
				}

				if(sName.IndexOf("\r\n") >= 0)
				{
					// Done after the bracket escaping, so the inserted <br> stays a real line
					// break when shown.
					sName = sName.Replace("\r\n", "<br>");
				}
			}
			else
			{
				// No name so quit!
				return false;
			}
					
			if(ParaTable.ContainsKey("title"))
			{
				// The title goes through the same trim, blank test and replacements as the name.
				sTitle = (string)ParaTable["title"];
				sTitle = sTitle.Trim();

				if(sTitle.Length == 0)
				{
					sOutput += "title cannot be null.\n";
					writeErrLog("Error at Interpret params: the title is blank.\n");
					return false;
				}

				if(sTitle.IndexOf("<") >= 0)
				{
					sTitle = sTitle.Replace("<", "&lt;");
				}

				if(sTitle.IndexOf(">") >= 0)
				{
					sTitle = sTitle.Replace(">", "&gt;");
				}

				if(sTitle.IndexOf("=") >= 0)
				{
					sTitle = sTitle.Replace(">", "&equiv;");
				}

				if(sTitle.IndexOf("\r\n") >= 0)
				{
					sTitle = sTitle.Replace("\r\n", "<br>");
				}
			}
			else
			{
				// No title so quit!
				return false;
			}

			if(ParaTable.ContainsKey("message"))
			{
				// The message gets the same treatment. The message alone is later passed through
				// ConvertSymbol and ConvertHTTP when shown.
				sMessage = (string)ParaTable["message"];
				sMessage = sMessage.Trim();

				if(sMessage.Length == 0)
				{
					sOutput += "Message cannot be null.\n";
					writeErrLog("Error at Interpret params: the message is blank.\n");
					return false;
				}

				if(sMessage.IndexOf("<") >= 0)
				{
					sMessage = sMessage.Replace("<", "&lt;");
				}

				if(sMessage.IndexOf(">") >= 0)
				{
					sMessage = sMessage.Replace(">", "&gt;");
				}

				if(sMessage.IndexOf("=") >= 0)
				{
					sMessage = sMessage.Replace(">", "&equiv;");
				}

				if(sMessage.IndexOf("\r\n") >= 0)
				{
					sMessage = sMessage.Replace("\r\n", "<br>");
				}
			}
			else
			{
				// No message so quit!
				return false;
			}

			// Get the system ready for a post request, category and session.
			if(ParaTable.ContainsKey("category") && ParaTable.ContainsKey("session"))
			{
				int iCategory = 0;
				int iSession = 0;

				try
				{
					// A non-numeric ID returns false with a message; Convert.ToInt32 on a missing
					// key cannot happen here, because ContainsKey is checked first.
					iCategory = System.Convert.ToInt32(ParaTable["category"]);
					iSession = System.Convert.ToInt32(ParaTable["session"]);
				}
				catch
				{
					sOutput += "Category/Session ID is in incorrect format\n";
					writeErrLog("Error: at Board Progame: Category/Session IDs cannot be converted to interger\n");
					return false;
				}
					
				// Out-of-range IDs return false without any message in sOutput.
				if( (iCategory >= 0) && (iCategory < DStorage.DForum.nCategory) )
				{
					CCategory tmpCategory = DStorage.DForum.Category(iCategory);

					if( (iSession >= 0) && (iSession < tmpCategory.nSession) )
					{
						CSession tmpSession = tmpCategory.Session(iSession);

						// The author record (name, address, time) comes from
						// CLogKeeper.TheInstance and is attached to the new topic.
						CUserLog nUserLog = CLogKeeper.TheInstance.NewLog(sName, sIP, sTime);

						tmpSession.NewTopic(sTitle, sMessage, nUserLog);
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}

				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Renders one topic with one page of its replies. Category, session and topic IDs are
		/// checked in turn, each failure giving its own range message.
		/// </summary>
		protected string Generate_Session_ViewTopic(int category_id, int session_id, int topic_id, int page)
		{
			string sOutput = "";

			if( (category_id >= 0) && (category_id < DStorage.DForum.nCategory) )
			{
				CCategory tmpCategory = DStorage.DForum.Category(category_id);

				if( (session_id >= 0) && (session_id < tmpCategory.nSession) )
				{
					CSession tmpSession = tmpCategory.Session(session_id);

					// If session is a link, system will fail into redirectory mode
					if(tmpSession.bIsLink)
					{
						// As on the session page, a link session redirects instead of showing
						// topics.
						sOutput = sOutput + "Forward to new page. <a href='" + tmpSession.sURL + "'>here</a>\n";
						sOutput = sOutput + "<script language=javascript> window.location.href = '" + tmpSession.sURL + "' </script>";
						return sOutput;
					}

					// Valid topic IDs run from 0 to nTopic-1, the same indexes the session page
					// uses in its topic links.
					if( (topic_id >= 0) && (topic_id < tmpSession.nTopic) )
					{
						CShortTopic tmpShortTopic = tmpSession.STopic(topic_id);

						// calculate the number of reply
						int num_of_reply = (int)(Math.Ceiling((double)tmpShortTopic.nReply / ConfigData.ForumNumReply));
						if(num_of_reply == 0)		num_of_reply = 1;

						// get a correct page number
						if(page >= num_of_reply || page < 0)
							page = 0;

						// The view topic template is a template for a topic
						string tmpStr				= "";

						try
						{
							// Reading failures return at once, before the topic's view count
							// changes.
							if(File.Exists(ConfigData.ForumViewTopicPage_File))
							{
								FileStream tmpFileStream 	= new FileStream(ConfigData.ForumViewTopicPage_File, FileMode.Open, FileAccess.Read);
								StreamReader tmpStreamReader = new StreamReader(tmpFileStream);

								tmpStr					= tmpStreamReader.ReadToEnd();

								tmpStreamReader.Close();
							}
							else
							{
								sOutput += "Forum template file is missins\n";
								writeErrLog("Error Board Program: The session template file is incorrect.\n");
								return sOutput;
							}
						}
						catch(Exception e)
						{
							sOutput += "Forum template file is missing\n";
							writeErrLog("Error Board Program: It has problem with reading data from a template file\n");
							writeErrLog("Exception: " + e.ToString() + "\n");
							return sOutput;
						}


						try
						{
							string str_output = tmpStr;

							// Replace the sig string in Template with the real content
							// each tags stand for the content of the category and session
							str_output = str_output.Replace("<category_title>", tmpCategory.sName);

							// Unlike the topic list on the session page, the tags here are
							// replaced everywhere without IndexOf guards.
							str_output = str_output.Replace("<category_url>", 
								"/forum/?category=" + category_id);

							str_output = str_output.Replace("<category_id>", 
								category_id.ToString());

							str_output = str_output.Replace("<session_id>", 
								session_id.ToString());

							str_output = str_output.Replace("<session_url>", "/forum/?category=" + category_id + 
								"&session=" + session_id );

							str_output = str_output.Replace("<session_title>", tmpSession.sName);

							str_output = str_output.Replace("<session_detail>", tmpSession.sDetail);

							str_output = str_output.Replace("<session_topic>", ("" + tmpSession.nTopic));

							str_output = str_output.Replace("<session_reply>", ("" + tmpSession.nReply));

							str_output = str_output.Replace("<session_view>", ("" + tmpSession.nView) );



							// Topic input
							str_output = str_output.Replace("<topic_reply>", tmpShortTopic.nReply.ToString() );

							str_output = str_output.Replace("<topic_view>", tmpShortTopic.nView.ToString() );
							
							str_output = str_output.Replace("<topic_id>", topic_id.ToString() );

							// UserLog is used without a null test here. A null would throw and be
							// reported by the catch below.
							str_output = str_output.Replace("<topic_name>", tmpShortTopic.UserLog.sName );

							str_output = str_output.Replace("<topic_ip>", tmpShortTopic.UserLog.sIP );

							str_output = str_output.Replace("<topic_time>", tmpShortTopic.UserLog.sTime );

							str_output = str_output.Replace("<topic_title>", tmpShortTopic.Topic.sTopic );

							// Emoticons are swapped before links are built, so a symbol match
							// inside a URL is replaced first.
							str_output = str_output.Replace("<topic_detail>", ConvertHTTP(ConvertSymbol(tmpShortTopic.Topic.sDetail) ));




							// Same page-link scheme as the session page, but each link also
							// carries view=topic and the topic ID.
							string str_for = "";
					
							// generate link
							for(int i = 0; i < num_of_reply; i++)
							{
								if(i == page)
								{
									str_for = str_for + " " + page;
								}
								else
								{
									str_for = str_for + " <a href=\"/forum/?view=topic&category=" + category_id + 
										"&session=" + session_id + "&page=" + i + "&topic=" + topic_id + "\">" + i + "</a>" ;
								}
							}

							// replace all tags by descripted str_for
							str_output	= str_output.Replace("<topic_pagelink>", str_for);

						

							// One timestamp for all server time tags, as in the new-topic form.
							DateTime tmp_time			= DateTime.Now;

							str_output					= str_output.Replace("<user_time>", tmp_time.ToString());

							str_output					= str_output.Replace("<server_year>", tmp_time.Year.ToString());
							str_output					= str_output.Replace("<server_month>", tmp_time.Month.ToString());
							str_output					= str_output.Replace("<server_day>", tmp_time.Day.ToString());
							str_output					= str_output.Replace("<server_hour>", tmp_time.Hour.ToString());
							str_output					= str_output.Replace("<server_minute>", tmp_time.Minute.ToString());
							str_output					= str_output.Replace("<server_second>", tmp_time.Second.ToString());

							str_output					= str_output.Replace("<user_ip>", RemoteIP);

							str_output					= str_output.Replace("<category_id>", category_id.ToString());
							str_output					= str_output.Replace("<session_id>", session_id.ToString());





							// Requires <reply_loop> and <reply_endloop>, sliced the same way as
							// the other loop templates; a missing tag replaces the page with an
							// error line.
							int start			= str_output.IndexOf("<reply_loop>");
							if(start < 0)		return "Error: Incorrect template file";
							int start_length	= "<reply_loop>".Length;

							int end				= str_output.IndexOf("<reply_endloop>");
							if(end < 0)			return "Error: Incorrect template file";
							int end_length		= "<reply_endloop>".Length;

							int length			= str_output.Length;
						
							string str_start	= (str_output.Substring(0, start));
							string str_end		= (str_output.Substring(end+end_length, length-(end+end_length)));
							string str_loop		= (str_output.Substring(start+start_length, end-(start+start_length)));

							string str_out		= str_start;
						
							// loop start
							CTopic tmpTopic		= tmpShortTopic.Topic;
							// The reply indexes work like the topic indexes on the session page.
							// The loop is bounded by the full topic's nReply, while the page count
							// above uses the short topic's nReply.
							int page_reply_counter = page * ConfigData.ForumNumReply;
							for(int i = page_reply_counter; i < ((page+1)*ConfigData.ForumNumReply) &&
									i < tmpTopic.nReply; i++)
							{
								// Generate Category detail
								CReply tmpReply	= tmpTopic.Reply(i);
								string str_sub_out			= str_loop;

								// Session loop start
								if(str_sub_out.IndexOf("<reply_name>") > 0)
									str_sub_out = str_sub_out.Replace("<reply_name>", tmpReply.UserLog.sName);

								if(str_sub_out.IndexOf("<reply_ip>") > 0)
									str_sub_out = str_sub_out.Replace("<reply_ip>", tmpReply.UserLog.sIP);

								if(str_sub_out.IndexOf("<reply_time>") > 0)
									str_sub_out = str_sub_out.Replace("<reply_time>", tmpReply.UserLog.sTime);

								// Converted the string of <reaply_message> to HTTP HTML code
								if(str_sub_out.IndexOf("<reply_message>") > 0)
									str_sub_out = str_sub_out.Replace("<reply_message>", ConvertHTTP(ConvertSymbol(tmpReply.sMessage)));
								
								// Session loop end

								str_out += str_sub_out;
							}
							// loop category end
							str_out += str_end;

							sOutput += str_out;
							// The short topic's view count rises only after the whole page is
							// built.
							tmpShortTopic.IncView();
						}
						catch(Exception e)
						{
							sOutput += "Error at forum board. plz contact administrator\n";
							writeErrLog("Error at Board Program: " + e.ToString() + "\n");
							return sOutput;
						}
					}
					else
					{
						sOutput += "Topic ID is outside the range\n";
					}


				}
				else
				{
					sOutput += "Session ID is outside the range\n";
				}
			}
			else
			{
				sOutput += "Category ID is outside the range\n";
			}
			
			return sOutput;
		}

		/// <summary>
		/// Like NewTopic but without a title, and with a topic index. The reply is added to the
		/// full topic behind STopic(iTopic). It returns true only when every ID is in range.
		/// </summary>
		protected bool NewReply()
		{
			string sName = "";
			string sMessage = "";
			// Captured before validation, so the reply time is when processing started.
			string sTime = System.DateTime.Now.ToString();
			string sIP = RemoteIP;
			
			// Get a new name and a new message
			if(ParaTable.ContainsKey("name"))
			{
				sName = (string)ParaTable["name"];
				// Trim and blank check as in NewTopic; a blank name writes a message to the
				// sOutput field.
				sName = sName.Trim();

				if(sName.Length == 0)
				{
					sOutput += "Name cannot be null.\n";
					writeErrLog("Error at Interpret params: the name is blank.\n");
					return false;
				}

				if(sName.IndexOf("<") >= 0)
				{
					sName = sName.Replace("<", "&lt;");
				}

				if(sName.IndexOf(">") >= 0)
				{
					sName = sName.Replace(">", "&gt;");
				}

				if(sName.IndexOf("=") >= 0)
				{
					sName = sName.Replace(">", "&equiv;");
				}

				if(sName.IndexOf("\r\n") >= 0)
				{
					sName = sName.Replace("\r\n", "<br>");
				}
			}
			else
			{
				// No name so quit!
				return false;
			}
			
			if(ParaTable.ContainsKey("message"))
			{
				sMessage = (string)ParaTable["message"];
				// The message gets the same trim, blank test and bracket replacements as in
				// NewTopic.
				sMessage = sMessage.Trim();

				if(sMessage.Length == 0)
				{
					sOutput += "Message cannot be null.\n";
					writeErrLog("Error at Interpret params: the message is blank.\n");
					return false;
				}

				if(sMessage.IndexOf("<") >= 0)
				{
					sMessage = sMessage.Replace("<", "&lt;");
				}

				if(sMessage.IndexOf(">") >= 0)
				{
					sMessage = sMessage.Replace(">", "&gt;");
				}

				if(sMessage.IndexOf("=") >= 0)
				{
					sMessage = sMessage.Replace(">", "&equiv;");
				}

				if(sMessage.IndexOf("\r\n") >= 0)
				{
					sMessage = sMessage.Replace("\r\n", "<br>");
				}
			}
			else
			{
				// No message so quit!
				return false;
			}

			// Get the system ready for a post request, category and session.
			if(ParaTable.ContainsKey("category") && ParaTable.ContainsKey("session"))
			{
				int iCategory = 0;
				int iSession = 0;
				int iTopic = 0;

				try
				{
					iCategory = System.Convert.ToInt32(ParaTable["category"]);
					iSession = System.Convert.ToInt32(ParaTable["session"]);
					// Not guarded by ContainsKey. Convert.ToInt32 of a missing key (null) gives 0,
					// so the reply goes to topic 0. A non-numeric value is reported with the
					// Category/Session message.
					iTopic = System.Convert.ToInt32(ParaTable["topic"]);
				}
				catch
				{
					sOutput += "Category/Session ID is in incorrect format\n";
					writeErrLog("Error: at Board Progame: Category/Session IDs cannot be converted to interger\n");
					return false;
				}
					
				if( (iCategory >= 0) && (iCategory < DStorage.DForum.nCategory) )
				{
					CCategory tmpCategory = DStorage.DForum.Category(iCategory);

					if( (iSession >= 0) && (iSession < tmpCategory.nSession) )
					{
						CSession tmpSession = tmpCategory.Session(iSession);

						// Topic range is checked against the session's nTopic, the same bound the
						// view page uses.
						if( (iTopic >= 0) && (iTopic < tmpSession.nTopic) )
						{
							CTopic tmpTopic =	tmpSession.STopic(iTopic).Topic;

							// Author record created the same way as for a topic, then passed along
							// with the message.
							CUserLog nUserLog = CLogKeeper.TheInstance.NewLog(sName, sIP, sTime);

							tmpTopic.AddReply(sMessage, nUserLog);
						}
						else
						{
							return false;
						}
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}

				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Replaces emoticon text with img elements, one pattern at a time in the order listed. The
		/// order matters: "--'" and "-,-'" come before "--" and "-,-", so a longer pattern is
		/// matched before a shorter one inside it. Patterns written with "&amp;gt;" and "&amp;lt;"
		/// match text that NewTopic and NewReply escaped before storage.
		/// </summary>
		public string ConvertSymbol(string msg)
		{
			msg = msg.Replace("--'", 	"<img src=\"/image/sweat.jpg\">");
			msg = msg.Replace(":)", 	"<img src=\"/image/bigsmile.jpg\">");
			msg = msg.Replace(":D", 	"<img src=\"/image/playful.jpg\">");
			msg = msg.Replace("^-^", 	"<img src=\"/image/innocent.jpg\">");
			msg = msg.Replace("^_^", 	"<img src=\"/image/innocent.jpg\">");
			msg = msg.Replace("=_~", 	"<img src=\"/image/doubt.jpg\">");
			msg = msg.Replace(";)", 	"<img src=\"/image/wink.jpg\">");
			msg = msg.Replace(":>", 	"<img src=\"/image/v_smile.jpg\">");
			msg = msg.Replace(":&gt;", 	"<img src=\"/image/v_smile.jpg\">");
			msg = msg.Replace(":|", 	"<img src=\"/image/half_smile.jpg\">");
			msg = msg.Replace("0_0", 	"<img src=\"/image/surprised.jpg\">");
			msg = msg.Replace("8(", 	"<img src=\"/image/shocked.jpg\">");
			msg = msg.Replace(":Q", 	"<img src=\"/image/pervert_smile.jpg\">");
			msg = msg.Replace("--", 	"<img src=\"/image/glare.jpg\">");
			msg = msg.Replace(">,<", 	"<img src=\"/image/tired.jpg\">");
			msg = msg.Replace(">_<", 	"<img src=\"/image/tired.jpg\">");
			msg = msg.Replace("&gt;_&lt;", 	"<img src=\"/image/tired.jpg\">");
			msg = msg.Replace("-,-+", 	"<img src=\"/image/piss.jpg\">");
			msg = msg.Replace("-_-+", 	"<img src=\"/image/piss.jpg\">");
			msg = msg.Replace("=,=+", 	"<img src=\"/image/mad.jpg\">");
			msg = msg.Replace("=_=+", 	"<img src=\"/image/mad.jpg\">");
			msg = msg.Replace(":z", 	"<img src=\"/image/confused.jpg\">");
			msg = msg.Replace("-,-'", 	"<img src=\"/image/sweat.jpg\">");
			msg = msg.Replace(";_;", 	"<img src=\"/image/evil.jpg\">");
			msg = msg.Replace(":[", 	"<img src=\"/image/evil.jpg\">");
			msg = msg.Replace("(6)", 	"<img src=\"/image/cool_evil.jpg\">");
			msg = msg.Replace("(n)", 	"<img src=\"/image/nazi.jpg\">");
			msg = msg.Replace("(s)", 	"<img src=\"/image/smoke.jpg\">");
			msg = msg.Replace("(d)", 	"<img src=\"/image/upsidedown.jpg\">");
			msg = msg.Replace("*^^*", 	"<img src=\"/image/shy.jpg\">");
			msg = msg.Replace("-,-z", 	"<img src=\"/image/sleep.jpg\">");
			msg = msg.Replace("(z)", 	"<img src=\"/image/sleep.jpg\">");
			msg = msg.Replace("T_T", 	"<img src=\"/image/cry.jpg\">");
			msg = msg.Replace("T-T", 	"<img src=\"/image/cry.jpg\">");
			// Last of the "-,-" group, so "-,-+", "-,-z" and "-,-'" have already been consumed.
			msg = msg.Replace("-,-", 	"<img src=\"/image/glare.jpg\">");


			return msg;
		}

		public string ConvertHTTP(string msg)
		{
			try
			{
			string sOutput = "";

			// Find out the presence of url in the message.
			// http:// should be both start and end by a string
			// In this routine, it start with { http:// and end with < or a double quote or a space or a bracket }
			// Therefore, URL does not include both left and right characters.
			if(msg.IndexOf("http://") >= 0)
			{
				string tmp_msg		= msg;
				string tmp_end_msg	= "";
				string tmp_output	= "";
				

				while(tmp_msg.IndexOf("http://") >= 0)
				{
					// cut the head of URL forward the next str_output.
					tmp_output				= tmp_msg.Substring(0, tmp_msg.IndexOf("http://"));

					// locate url in the between http://....
					string url				= tmp_msg.Substring(tmp_msg.IndexOf("http://"));

					// positions of the characters that may end the url
					int quote_pos			= url.IndexOf("\"");
					int tag_pos				= url.IndexOf("<");
					int space_pos			= url.IndexOf(" ");
					int open_pos			= url.IndexOf("[");
					int close_pos			= url.IndexOf("]");

					// The five blocks below each need their delimiter to come strictly first, and
					// the five characters differ, so at most one of them fires.
					if( quote_pos >= 0 &&
						(tag_pos < 0 || quote_pos < tag_pos) &&
						(open_pos < 0 || quote_pos < open_pos) &&
						(close_pos < 0 || quote_pos < close_pos) &&
						(space_pos < 0 || quote_pos < space_pos) )
					{
						tmp_end_msg				= url.Substring(url.IndexOf("\""));
						url						= url.Substring(0, url.IndexOf("\""));
					}

					if( tag_pos >= 0 &&
						(quote_pos < 0 || tag_pos < quote_pos) &&
						(open_pos < 0 || tag_pos < open_pos) &&
						(close_pos < 0 || tag_pos < close_pos) &&
						(space_pos < 0 || tag_pos < space_pos) )
					{
						tmp_end_msg				= url.Substring(url.IndexOf("<"));
						url						= url.Substring(0,url.IndexOf("<"));
					}

					if( space_pos >= 0 &&
						(tag_pos < 0 || space_pos < tag_pos) &&
						(open_pos < 0 || space_pos < open_pos) &&
						(close_pos < 0 || space_pos < close_pos) &&
						(quote_pos < 0 || space_pos < quote_pos) )
					{
						tmp_end_msg				= url.Substring(url.IndexOf(" "));
						url						= url.Substring(0,url.IndexOf(" "));
					}

					if( open_pos >= 0 &&
						(tag_pos < 0 || open_pos < tag_pos) &&
						(close_pos < 0 || open_pos < close_pos) &&
						(space_pos < 0 || open_pos < space_pos) &&
						(quote_pos < 0 || open_pos < quote_pos) )
					{
						tmp_end_msg				= url.Substring(url.IndexOf("["));
						url						= url.Substring(0, url.IndexOf("["));
					}

					if( close_pos >= 0 &&
						(tag_pos < 0 || close_pos < tag_pos) &&
						(open_pos < 0 || close_pos < open_pos) &&
						(space_pos < 0 || close_pos < space_pos) &&
						(quote_pos < 0 || close_pos < quote_pos) )
					{
						tmp_end_msg				= url.Substring(url.IndexOf("]"));
						url						= url.Substring(0, url.IndexOf("]"));
					}


					// If the url is the whole rest of the message
					if(
						tag_pos < 0 &&
						space_pos < 0 &&
						open_pos < 0 && 
						close_pos < 0 &&
						quote_pos < 0
						)
					{
						// No delimiter means the URL runs to the end of the message, so nothing is
						// left to process.
						tmp_end_msg = "";
					}

					// temporary output is going to be process to be more variable
					tmp_msg				= tmp_output;

					// text link with image
					if( !(tmp_output.IndexOf("[img=") < 0) && !(tmp_end_msg.IndexOf("]") != 0) )
					{
						tmp_output		= tmp_output.Substring(0, tmp_output.LastIndexOf("[img="));
						tmp_msg			= tmp_output + "<img src=\"" + url + "\">";
						tmp_end_msg		= tmp_end_msg.Remove(0, 1);

					}
					else if( !(tmp_output.IndexOf("[IMG=") < 0) && !(tmp_end_msg.IndexOf("]") != 0) )
					{
						tmp_output		= tmp_output.Substring(0, tmp_output.LastIndexOf("[IMG="));
						tmp_msg			= tmp_output + "<img src=\"" + url + "\">";
						tmp_end_msg		= tmp_end_msg.Remove(0, 1);

					}
					else if( !(tmp_output.IndexOf("[img]") < 0) && !(tmp_end_msg.IndexOf("[/img]") != 0) )
					{
						// [img]URL[/img] form: the remaining text must start with "[/img]", and
						// those six characters are removed.
						tmp_output		= tmp_output.Substring(0, tmp_output.LastIndexOf("[img]"));
						tmp_msg			= tmp_output + "<img src=\"" + url + "\">";
						tmp_end_msg		= tmp_end_msg.Remove(tmp_end_msg.IndexOf("[/img]"), 6);
					}
					else if( !(tmp_output.IndexOf("[IMG]") < 0) && !(tmp_end_msg.IndexOf("[/IMG]") != 0) )
					{
						tmp_output		= tmp_output.Substring(0, tmp_output.LastIndexOf("[IMG]"));
						tmp_msg			= tmp_output + "<img src=\"" + url + "\">";
						tmp_end_msg		= tmp_end_msg.Remove(tmp_end_msg.IndexOf("[/IMG]"), 6);
					}
					// End of text link with image

					// Beginning of text link
					else if( !(tmp_output.IndexOf("[URL=") < 0) && !(tmp_end_msg.IndexOf("]") != 0) )
					{
						// [URL=URL]text[/URL] form: opens the anchor and turns the first "[/URL]"
						// in the remaining text into "</a>". If there is no closing tag, Substring
						// receives -1 and throws, and the outer catch answers.
						tmp_output		= tmp_output.Substring(0, tmp_output.LastIndexOf("[URL="));
						tmp_msg			= tmp_output + "<a href=\"" + url + "\">";
						tmp_end_msg		= tmp_end_msg.Remove(tmp_end_msg.IndexOf("]"), 1);
						tmp_end_msg		= tmp_end_msg.Substring(0, tmp_end_msg.IndexOf("[/URL]")) + "</a>" + 
											tmp_end_msg.Substring(tmp_end_msg.IndexOf("[/URL]")+6);

					}
					else if( !(tmp_output.IndexOf("[url=") < 0) && !(tmp_end_msg.IndexOf("]") != 0) )
					{
						tmp_output		= tmp_output.Substring(0, tmp_output.LastIndexOf("[url="));
						tmp_msg			= tmp_output + "<a href=\"" + url + "\">";
						tmp_end_msg		= tmp_end_msg.Remove(tmp_end_msg.IndexOf("]"), 1);
						tmp_end_msg		= tmp_end_msg.Substring(0, tmp_end_msg.IndexOf("[/url]")) + "</a>" + 
											tmp_end_msg.Substring(tmp_end_msg.IndexOf("[/url]")+6);

					}
					// End of text link
					else
					{
						// if it is an image, it should output with <img src...>
						if( url.IndexOf(".jpg") >= 0 || url.IndexOf(".gif") >= 0 ||
							url.IndexOf(".bmp") >= 0 || url.IndexOf(".jpeg") >= 0 )
						{
							// For a bare URL, the extension is found with IndexOf anywhere in it.
							// ".png" is not listed, so a plain png URL becomes a text link.
							tmp_msg			= tmp_output + "<a href=\"" + url + "\"><img alt=\""
								+ url + "\" src=\"" + url + "\"></a>";

						}
						// it is a normal url text. it do not need to plus something to a message body
						else
						{
							tmp_msg			= tmp_output + "<a href=\"" + url + "\">" + url + "</a>";
						}
					}
					// The processed piece is appended; tmp_msg then becomes the unprocessed tail
					// for the next pass.
					sOutput					+= tmp_msg;


					// continue
					tmp_msg					= tmp_end_msg;
				}

				// Add the remaining text back
				sOutput += tmp_end_msg;
			}
			else
			{
				// non-url body. it can be return all.
				sOutput = msg;
			}


			// Double checking the remaining message body
			// [img=...], [url=...] still not be able to process.
			while(
				!(sOutput.IndexOf("[img=") < 0 && sOutput.IndexOf("[IMG=") < 0 &&
				sOutput.IndexOf("[img]") < 0 && sOutput.IndexOf("[IMG]") < 0 &&
				sOutput.IndexOf("[url=") < 0)	||
				!(sOutput.IndexOf("[URL=") < 0)
				)
			{

				// The "]" test looks at the whole text, not only after the opener. If the only "]"
				// comes earlier, IndexOf returns -1 and the Substring throws into the catch.
				if( !(sOutput.IndexOf("[img=") < 0) && !(sOutput.IndexOf("]") < 0) )
				{
					string start = sOutput.Substring(0, sOutput.IndexOf("[img="));
					string tmp = sOutput.Substring(sOutput.IndexOf("[img=") + 5);
					string url = tmp.Substring(0, tmp.IndexOf("]"));
					// Every URL taken from a tag in this pass goes through LinkAttribute before it
					// is put into an attribute.
					url = LinkAttribute(url);
					tmp = tmp.Substring(tmp.IndexOf("]")+1);
					sOutput = start + "<img alt=\"" + url + "\" src=\"" + url + "\">" + tmp;
				}
				else if( !(sOutput.IndexOf("[IMG=") < 0) && !(sOutput.IndexOf("]") < 0) )
				{
					string start = sOutput.Substring(0, sOutput.IndexOf("[IMG="));
					string tmp = sOutput.Substring(sOutput.IndexOf("[IMG=")  + 5);
					string url = tmp.Substring(0, tmp.IndexOf("]"));
					url = LinkAttribute(url);
					tmp = tmp.Substring(tmp.IndexOf("]")+1);
					sOutput = start + "<img alt=\"" + url + "\" src=\"" + url + "\">" + tmp;
				}
				else if( !(sOutput.IndexOf("[img]") < 0) && !(sOutput.IndexOf("[/img]") < 0) )
				{
					string start = sOutput.Substring(0, sOutput.IndexOf("[img]"));
					string tmp = sOutput.Substring(sOutput.IndexOf("[img]")  + 5);
					// [img]…[/img] needs its closing tag; without one, the branch is skipped and a
					// later branch or the final break applies.
					string url = tmp.Substring(0, tmp.IndexOf("[/img]"));
					url = LinkAttribute(url);
					tmp = tmp.Substring(tmp.IndexOf("[/img]")+6);
					sOutput = start + "<img alt=\"" + url + "\" src=\"" + url + "\">" + tmp;
				}
				else if( !(sOutput.IndexOf("[IMG]") < 0) && !(sOutput.IndexOf("[/IMG]") < 0) )
				{
					string start = sOutput.Substring(0, sOutput.IndexOf("[IMG]"));
					string tmp = sOutput.Substring(sOutput.IndexOf("[IMG]")  + 5);
					string url = tmp.Substring(0, tmp.IndexOf("[/IMG]"));
					url = LinkAttribute(url);
					tmp = tmp.Substring(tmp.IndexOf("[/IMG]")+6);
					sOutput = start + "<img alt=\"" + url + "\" src=\"" + url + "\">" + tmp;
				}

				// http new line

				else if( !(sOutput.IndexOf("[URL=") < 0) && !(sOutput.IndexOf("]") < 0) )
				{
					string start = sOutput.Substring(0, sOutput.IndexOf("[URL="));
					string tmp = sOutput.Substring(sOutput.IndexOf("[URL=")  + 5);
					string url = tmp.Substring(0, tmp.IndexOf("]"));
					url = LinkAttribute(url);
					tmp = tmp.Substring(tmp.IndexOf("]")+1);
					// Only the first "[/URL]" after the opener is closed, so nested URL tags pair
					// with the nearest closing tag.
					tmp = tmp.Substring(0, tmp.IndexOf("[/URL]")) + "</a>" + 
						tmp.Substring(tmp.IndexOf("[/URL]")+6);
					sOutput = start + "<a href=\"" + url + "\">" + tmp;
				}
				
				else if( !(sOutput.IndexOf("[url=") < 0) && !(sOutput.IndexOf("]") < 0) )
				{
					string start = sOutput.Substring(0, sOutput.IndexOf("[url="));
					string tmp = sOutput.Substring(sOutput.IndexOf("[url=") + 5);
					string url = tmp.Substring(0, tmp.IndexOf("]"));
					url = LinkAttribute(url);
					tmp = tmp.Substring(tmp.IndexOf("]")+1);
					tmp = tmp.Substring(0, tmp.IndexOf("[/url]")) + "</a>" + 
						tmp.Substring(tmp.IndexOf("[/url]")+6);
					sOutput = start + "<a href=\"" + url + "\">" + tmp;
				}
				else
				{
					// the remaining tags have no closing part and cannot be converted
					break;
				}
			}

			return sOutput;
			}
			catch(Exception e)
			{
				// Both log lines are written, and the caller shows the fixed text in place of the
				// message.
				writeErrLog("Error at ConvertHTML: Html tags are not correct\n");
				writeErrLog("Error : " + e.ToString() + "\n");
				return "The format of the text is incorrect\n";
			}
		}

		// Prepares a url from a tag for use inside a double quoted html attribute.
		// Relative urls and http/https urls are kept, other schemes become "#".
		private static string LinkAttribute(string url)
		{
			string sValue = WebUtility.HtmlDecode(url).Trim();
			int colon = sValue.IndexOf(':');
			int delim = sValue.IndexOfAny(new char[] { '/', '?', '#' });
			if(colon >= 0 && (delim < 0 || colon < delim))
			{
				string scheme = "";
				foreach(char c in sValue.Substring(0, colon))
				{
					// Whitespace and control characters are dropped before the scheme is compared,
					// so "ht tp:" is read as "http".
					if(!char.IsWhiteSpace(c) && !char.IsControl(c))
						scheme += c;
				}
				scheme = scheme.ToLowerInvariant();
				if(scheme != "http" && scheme != "https")
					sValue = "#";
			}
			// Encoding means a double quote in the URL becomes &quot; and cannot end the
			// surrounding attribute.
			return WebUtility.HtmlEncode(sValue);
		}

	}
}
