/*
 * Keeps the chat log and the forum tree in memory and writes each to its own XML file with
 * XmlSerializer. Init builds both: when a file is missing it seeds sample content and saves it,
 * otherwise it reads the file, and for the forum it then calls RebuildForum to restore the parent
 * links and totals the XML does not carry. The forum tree runs from CForum to CCategory to
 * CSession to CShortTopic. Adding a session, topic or reply raises counters up the chain through
 * those parent links, so the links must be set before any increment. A failed forum read sets a
 * flag that turns every later SaveForum into a logged no-op, leaving the file on disk as it was.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace MyWebServerNS
{
	public class CDataStorage
	{
		public CChatData DChat = null;
		public CForum DForum = null;
		public string ForumFile = "ForumData.xml";
		/// <summary>
		/// Set only by a failed LoadForum and never cleared here; while it is true, SaveForum logs
		/// and returns without writing.
		/// </summary>
		protected bool bForumUnread = false;
		
		public CDataStorage()
		{
		}

		~CDataStorage()
		{
		}

		/// <summary>
		/// Chat is prepared before the forum. The seeded chat message has event id 0, so the first
		/// message inserted later through the chat program gets id 1.
		/// </summary>
		public virtual void Init()
		{
			//###### Initalize Chat file structure, and create sample files...
			DChat = new CChatData();
			if(!File.Exists(ConfigData.ChatXmlFile))
			{
				CChatMsg Chat = new CChatMsg("Admin", "Welcome to the chat board.",0);
				DChat.Add(Chat);
				SaveChat(ConfigData.ChatXmlFile);
			}
			else
			{
				LoadChat(ConfigData.ChatXmlFile);
			}

			DForum = new CForum();
			// ForumFile is a relative name, so File.Exists and the later save resolve it against
			// the process's current directory.
			if(!File.Exists(ForumFile))
			{
				DForum.AddCategory("Announce");
				// Indexes 0, 1 and 2 are valid only because the three categories are appended in
				// that order just above each use.
				DForum.Category(0).AddSession("Rules","Read me first before posting anywhere!");
				DForum.Category(0).AddSession("Meeting/Event","Have dinner/meeting/special event soon? Go here");
				DForum.AddCategory("General");
				DForum.Category(1).AddSession("Discussion","Anything you want to have discuss post em here");
				DForum.Category(1).AddSession("Off Topic","For something that totally doesn't belong to this board but you want to tell other ppl.");
				DForum.Category(1).AddSession("Spam/Test","You can post test or spam topic all u want here");
				DForum.AddCategory("Links");
				DForum.Category(2).AddSession("Website","Some website that you found interesting add them here.");
				// The URL overload marks the session as a link (bIsLink true) and stores the path
				// it points to.
				DForum.Category(2).AddURLSession("Files", "Shared files all upload and download here", "/upload/");
				DForum.Category(2).AddURLSession("Torrent", "Blog Torrent", "/upload/?subdir=Torrents");
				DForum.sLastTopicID = "";
				SaveForum(ForumFile);
			}
			else
			{
				// The parent fields are XmlIgnore and come back null after deserializing, so
				// RebuildForum must run before any Inc method or NewTopic walks upward.
				LoadForum(ForumFile);
				RebuildForum();
			}
		}

		/// <summary>
		/// If reading fails, DChat keeps the empty CChatData that Init just created and the error
		/// is only logged, so the server starts with an empty chat.
		/// </summary>
		public void LoadChat(string filename)
		{
			try
			{
				XmlSerializer xmlser = new XmlSerializer(typeof(CChatData));
				using(StreamReader reader = new StreamReader(filename))
				{
					DChat = (CChatData)xmlser.Deserialize(reader);
					reader.Close();
				}
			}
			catch(Exception e) 
			{
				writeErrLog("Error at LoadChat functions: " + e.ToString() + "\n");
			}
		}
		
		/// <summary>
		/// StreamWriter replaces the whole file. Errors are logged rather than thrown, so callers
		/// get no sign of a failed save.
		/// </summary>
		public void SaveChat(string filename)
		{
			try
			{
				XmlSerializer xmlser = new XmlSerializer(typeof(CChatData));
				using(StreamWriter writer = new StreamWriter(filename))
				{
					xmlser.Serialize(writer,DChat);
					writer.Close(); 
				}
			}
			catch(Exception e) 
			{
				writeErrLog("Error at SaveChat functions: " + e.ToString() + "\n");
			}
		}

		/// <summary>
		/// Recomputes totals bottom-up. Each session's reply count is the sum of its topics'
		/// replies, category totals sum their sessions, and forum totals sum the categories.
		/// Example: one category with sessions whose topics have replies (1,4) and (0,0,2) ends
		/// with session replies 5 and 2, and category nTopic 5 and nReply 7. View counts and the
		/// forum's nSession stay as read.
		/// </summary>
		public void RebuildForum()
		{
			if(DForum != null)
			{
				DForum.nTopic = 0;
				DForum.nReply = 0;
				for(int i=0; i < DForum.nCategory; i++)
				{
					CCategory Cat = DForum.Category(i);
					// Each level is locked while its children are relinked and summed. The forum
					// totals are updated outside any lock.
					lock(Cat)
					{
						Cat.nTopic = 0;
						Cat.nReply = 0;
						Cat.Forum = DForum;
						for(int s=0; s < Cat.nSession; s++)
						{
							CSession Ses = Cat.Session(s);
							lock(Ses)
							{
								Ses.nReply = 0;
								Ses.Category = Cat;
								for(int t=0; t < Ses.nTopic; t++)
								{
									CShortTopic Top = Ses.STopic(t);
									lock(Top) 
									{
										Top.Session = Ses;
									}
									Ses.nReply += Top.nReply;
								}
							}
							Cat.nTopic += Ses.nTopic;
							Cat.nReply += Ses.nReply;
						}
					}
					DForum.nTopic += Cat.nTopic;
					DForum.nReply += Cat.nReply;
				}
			}
		}

		public void LoadForum(string filename)
		{
			try
			{
				XmlSerializer xmlser = new XmlSerializer(typeof(CForum));
				using(StreamReader reader = new StreamReader(filename))
				{
					DForum = (CForum)xmlser.Deserialize(reader);
					reader.Close();
				}
				// Hands the saved last topic id to the topic keeper, so ids continue from the
				// stored value. SaveForum copies it back before writing.
				CTopicKeeper.TheInstance.sLastTopicID = DForum.sLastTopicID;
			}
			catch(Exception e) 
			{
				writeErrLog("Error at LoadForum functions: " + e.ToString() + "\n");
				// The forum in memory stays empty; saving it would overwrite the unread file.
				bForumUnread = true;
			}
		}
		
		public void SaveForum(string filename)
		{
			if(bForumUnread)
			{
				writeErrLog("Error at SaveForum functions: " + filename + " could not be read at start, so it is kept as it is.\n");
				return;
			}
			try
			{
				// Copied before serializing so the file holds the keeper's current last id, not
				// the one read at start.
				DForum.sLastTopicID = CTopicKeeper.TheInstance.sLastTopicID;

				XmlSerializer xmlser = new XmlSerializer(typeof(CForum));
				using(StreamWriter writer = new StreamWriter(filename))
				{
					xmlser.Serialize(writer,DForum);
					writer.Close(); 
				}
			}
			catch(Exception e) 
			{
				writeErrLog("Error at SaveForum functions: " + e.ToString() + "\n");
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
	}

	/// <summary>
	/// Root of the chat XML file. iCount is derived from Data.Count and has no storage of its own.
	/// </summary>
	[XmlRoot("Chat",Namespace="http://chatboard.example",IsNullable=true)]
	public class CChatData 
	{
		[XmlElement("Size")]
		public int iCount
		{
			get{return Data.Count;}
		}
		[XmlElement("Last_EventID")]
		public int iLastEventID = 0;
		[XmlElement("Data",Type=typeof(CChatMsg))]
		public System.Collections.ArrayList Data = new System.Collections.ArrayList();
		
		public object[] ToArray()
		{
			return this.Data.ToArray();
		}
		/// <summary>
		/// Under a lock on this object, the new message's id becomes iLastEventID and the oldest
		/// entries are dropped past ChatMaxLine. Example: with a limit of 50 and 51 entries,
		/// RemoveRange(0,1) removes only the first. ToArray and Msg take no lock.
		/// </summary>
		public void Add(CChatMsg Msg)
		{
			lock(this)
			{
				Data.Add(Msg);
				this.iLastEventID = ((CChatMsg)Data[Data.Count-1]).iEventID;
				
				if(iCount > ConfigData.ChatMaxLine)
				{
					Data.RemoveRange(0,iCount - ConfigData.ChatMaxLine);
				}
			}
		}
		public CChatMsg Msg(int index)
		{
			return (CChatMsg)Data[index];
		}
	}
	public class CChatMsg
	{
		[XmlElement("Name")]
		public string sName;
		[XmlElement("Message")]
		public string sMessage;
		[XmlAttribute("EventID")]
		public int iEventID;
		[XmlAttribute("Time")]
		public string sTime;

		public CChatMsg(){}
		/// <summary>
		/// The parameterless constructor above is the one XmlSerializer uses. This one stamps the
		/// current local time as text in the current culture's default format.
		/// </summary>
		public CChatMsg(string name, string msg, int ID)
		{
			sName = name;
			sMessage = msg;
			iEventID = ID;
			System.DateTime dt = DateTime.Now;
			sTime = dt.ToString();
		}
	}

	/// <summary>
	/// Root of the forum XML file. The counters are totals over the whole tree, raised by the
	/// category and session Inc methods.
	/// </summary>
	[XmlRoot("Forum",Namespace="http://chatboard.example",IsNullable=true)]
	public class CForum
	{
		[XmlElement("Category",Type=typeof(CCategory))]
		public System.Collections.ArrayList lCategory = new System.Collections.ArrayList();
		[XmlElement("Topic")]
		public int nTopic = 0;
 		[XmlElement("View")]
		public int nView = 0;
		[XmlElement("Reply")]
		public int nReply = 0;
		[XmlElement("Session")]
		public int nSession = 0;
		[XmlElement("Last_TopicID")]
		public string sLastTopicID = "";
		
		public object[] ToArray()
		{
			return this.lCategory.ToArray();
		}
		/// <summary>
		/// Locks the same SyncRoot as AddCategory, so a read does not overlap an append.
		/// </summary>
		public CCategory Category(int index)
		{
			lock(lCategory.SyncRoot)
			{
				return (CCategory)lCategory[index];
			}
		}

		public int nCategory
		{
			get{return lCategory.Count;}
		}
		public void IncTopic()
		{
			lock(this)
			{
				nTopic++;
			}
		}
		public void IncView()
		{
			lock(this)
			{
				nView++;
			}
		}
		public void IncReply()
		{
			lock(this)
			{
				nReply++;
			}
		}
		public void IncSession()
		{
			lock(this)
			{
				nSession++;
			}
		}

		/// <summary>
		/// The new category gets this forum as its parent; its iID stays 0.
		/// </summary>
		public void AddCategory(string name)
		{
			lock(lCategory.SyncRoot)
			{
				lCategory.Add(new CCategory(name,this));
			}
		}
	}
	public class CCategory
	{
		[XmlIgnore]
		public CForum Forum;
		[XmlElement("Title")]
		public string sName;
		[XmlAttribute("Session")]
		public int nSession
		{
			get{return lSession.Count;}
		}
		[XmlAttribute("Topic")]
		public int nTopic = 0;
		[XmlAttribute("Reply")]
		public int nReply = 0;
		[XmlAttribute("View")]
		public int nView = 0;
		[XmlAttribute("ID")]
		public int iID = 0;
		[XmlElement("Session",Type=typeof(CSession))]
		public System.Collections.ArrayList lSession = new System.Collections.ArrayList();
		
		public CCategory(){}
		public CCategory(string name, CForum forum)
		{
			sName = name;
			Forum = forum;
		}

		public object[] ToArray()
		{
			return this.lSession.ToArray();
		}
		public CSession Session(int index)
		{
			return (CSession)lSession[index];
		}

		/// <summary>
		/// The forum's session count is raised after the list lock is released; Forum must already
		/// be set, or this throws.
		/// </summary>
		public void AddSession(string name, string detail)
		{
			lock(lSession.SyncRoot)
			{
				lSession.Add(new CSession(name,detail,this));
			}
			Forum.IncSession();
		}
		public void AddURLSession(string name, string detail, string url)
		{
			lock(lSession.SyncRoot)
			{
				lSession.Add(new CSession(name,detail,url,this));
			}
			Forum.IncSession();
		}
		/// <summary>
		/// Topic and reply increments also raise the forum totals. View increments stay in the
		/// category.
		/// </summary>
		public void IncTopic()
		{
			lock(this)
			{
				nTopic++;
			}
			Forum.IncTopic();
		}
		public void IncView()
		{
			lock(this)
			{
				nView++;
			}
		}
		public void IncReply()
		{
			lock(this)
			{
				nReply++;
			}
			Forum.IncReply();
		}
	}
	public class CSession
	{
		[XmlIgnore]
		public CCategory Category;
		[XmlElement("Title")]
		public string sName;
		[XmlElement("Detail")]
		public string sDetail;
		
		[XmlAttribute("URL")]
		public string sURL;
		/// <summary>
		/// With DefaultValue(false), XmlSerializer omits the attribute for plain sessions, and a
		/// missing attribute reads back as false.
		/// </summary>
		[XmlAttribute("IsLink")]
		[System.ComponentModel.DefaultValue(false)]
		public bool bIsLink = false;

		[XmlAttribute("Topic")]
		public int nTopic
		{
			get{return lTopic.Count;}
		}
		[XmlElement("Topic",Type=typeof(CShortTopic))]
		public System.Collections.ArrayList lTopic = new System.Collections.ArrayList();
		
		[XmlAttribute("Reply")]
		public int nReply = 0;
		[XmlAttribute("View")]
		public int nView = 0;

		public CSession(){}
		public CSession(string name, string detail, CCategory category)
		{
			bIsLink = false;
			sName = name; sDetail = detail;
			Category = category;
		}
		public CSession(string name, string detail,string url, CCategory category)
		{
			bIsLink = true;
			sURL = url;
			sName = name; sDetail = detail;
			Category = category;
		}
		public object[] ToArray()
		{
			return this.lTopic.ToArray();
		}
		public CShortTopic STopic(int index)
		{
			return (CShortTopic)lTopic[index];
		}

		/// <summary>
		/// The session's topic count is the list length, so only the category and forum counters
		/// need raising. The new topic gets this session as its parent.
		/// </summary>
		public void NewTopic(string topic, string detail, CUserLog user_log)
		{
			lock(lTopic.SyncRoot)
			{
				lTopic.Add(new CShortTopic(topic, detail, user_log, this));
			}
			Category.IncTopic();
		}

		public void IncView()
		{
			lock(this)
			{
				nView++;
			}
		}
		/// <summary>
		/// One reply raises the session, its category and the forum by one each, in that order.
		/// </summary>
		public void IncReply()
		{
			lock(this)
			{
				nReply++;
			}
			Category.IncReply();
		}
	}
}
