using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace MyWebServerNS {
	/// <summary>
	/// Index entry for one topic: title, counters and the author's log are serialized, while the
	/// full topic body lives in its own file under data/ and is loaded only on demand.
	/// </summary>
	public class CShortTopic
	{
		[XmlAttribute("Reply")]
		public int nReply = 0;

		[XmlAttribute("View")]
		public int nView = 0;

		public CUserLog LastLog = null;

		[XmlIgnore]
			public CSession Session;

		[XmlIgnore]
			public CTopic mTopic = null;

		[XmlElement("UserLog")]
			public CUserLog UserLog = null; //contains useful information.

		[XmlAttribute("ID")]
			public string sTopicID;

		[XmlElement("Title")]
			public string sTopic;

		/// <summary>
		/// Lazy access: the first read loads data/&lt;sTopicID&gt;.xml, or creates and saves an
		/// empty topic if that file is missing.
		/// </summary>
		public CTopic Topic {
			get {
				if(mTopic != null) return mTopic;
				LoadTopic();
				return mTopic;
			}
		}

		public CShortTopic() {}

		public CShortTopic(string topic, string detail, CUserLog user_log, CSession session)
		{
			// The ID is taken from the new topic, which got it under the keeper's lock, so the topic
			// and this index entry share the same ID; the file name is built from it.
			lock(this) {
				CTopicKeeper TK = CTopicKeeper.TheInstance;
				
				sTopic = topic;
				UserLog = user_log;
				Session = session;
				
				mTopic = TK.NewTopic(topic,detail,user_log, this);
				sTopicID = mTopic.sID;
				
				SaveTopic();
			}
		}
		~CShortTopic(){}

		/// <summary>
		/// Precondition: sTopicID must be set, since it becomes the file name. Any failure is shown
		/// in a message box rather than thrown, so mTopic can stay null afterwards.
		/// </summary>
		public void LoadTopic() {
			try {
				if(!Directory.Exists(@"data/")) {
					Directory.CreateDirectory(@"data/");
				}
				string filename = @"data/<id>.xml";
					filename = filename.Replace("<id>",sTopicID);

				
				// now, we need to load them.
				if(File.Exists(filename)) {

					XmlSerializer mySerializer = new XmlSerializer(typeof(CTopic));
					using(StreamReader myReader = new StreamReader(filename)) {
						
						mTopic = (CTopic) mySerializer.Deserialize(myReader);
						// The back reference is not serialized and must be restored after every load,
						// because AddReply calls through STopic.
						mTopic.STopic = this;
						// The stored reply count is replaced by the number of replies actually in the
						// file.
						nReply = mTopic.nReply;
					
						MsgLog.WriteLog("Loading topic xml tile: "+filename+"\n",false,false,true);

						myReader.Close();
					}

				} else {
					// if it doesn't exists, we should create it and save it.
					mTopic = new CTopic(sTopic,"",UserLog,this,sTopicID);
					// Session must be set on this path. The old count is removed from the session
					// total before nReply is reset to the new empty topic's count of zero.
					Session.nReply -= nReply;
					nReply = mTopic.nReply;
					SaveTopic();
				}
			} catch(Exception e) {
				MessageBox.Show("Error at CSTopic.LoadTopic() function: "+e.ToString()+"\n");
			}
		}

		public void SaveTopic(){
			// Reading Topic can call LoadTopic, which may call SaveTopic again on the same thread;
			// Monitor locks are re-entrant, so this does not deadlock.
			lock(this.Topic) {
				try {
					if(!Directory.Exists(@"data/")) {
						Directory.CreateDirectory(@"data/");
					}
					string filename = @"data/<id>.xml";
					string actual_filename = filename.Replace("<id>",sTopicID);

					XmlSerializer mySerializer = new XmlSerializer(typeof(CTopic));
					using(StreamWriter myWriter = new StreamWriter(actual_filename)) {
						mySerializer.Serialize(myWriter, mTopic);
						myWriter.Close();
					}
				} catch(Exception e) {
					MessageBox.Show("Error at CSTopic.LoadTopic(): "+e.ToString()+"\n");
				
				}
			}
		}
		
		public void IncView() {
			lock(this) {
				nView ++;
			}
		}
		/// <summary>
		/// The session counter is raised outside this lock, so it is not updated atomically with
		/// nReply.
		/// </summary>
		public void IncReply() {
			lock(this) {
				nReply ++;
			}
			
			Session.IncReply();
		}
	}
	
	/// Topic contain lists of Reply.
	[XmlRoot("Topic", Namespace="http://forum.example", IsNullable=false)]
	public class CTopic
	{
		[XmlElement("UserLog")]
			public CUserLog UserLog = null;
		[XmlElement("Reply", typeof(CReply))]
			public System.Collections.ArrayList lReply = new System.Collections.ArrayList();
		[XmlIgnore]
			public CShortTopic STopic;
		[XmlElement("Title")]
			public string sTopic;
		[XmlElement("Detail")]
			public string sDetail;
		/// <summary>
		/// The attribute name contains a space, which is not a legal XML name; the serializer may
		/// reject it when the type is first serialized.
		/// </summary>
		[XmlAttribute("Topic ID")]
			public string sID;

		public object[] ToArray(){
			return lReply.ToArray();
		}
		public CReply Reply(int index) {
			return (CReply)lReply[index];
		}
		

		public string sEventID {
			get { return UserLog.sEventID;}
		}
		public int nReply {
			get { return lReply.Count;}
		}

		public CTopic(){}

		//constructor
		public CTopic(string topic, string detail, CUserLog user_log, CShortTopic STopic, string id)
		{
			sTopic = topic;
			sDetail = detail;
			UserLog = user_log;
			this.STopic = STopic;
			sID = id;
		}
		/// <summary>
		/// The list lock covers both the add and the counter update, so two concurrent replies each
		/// bump the count once. The file save happens after the lock is released.
		/// </summary>
		public bool AddReply(string sMessage, CUserLog user_log) {
			lock(lReply.SyncRoot) {
				lReply.Add(new CReply(sMessage,user_log,this));
				STopic.IncReply();
			}

			STopic.SaveTopic();
			return true;
		}
	}
	
	/// each Topic contains lists of reply.
	
	public class CReply {

		[XmlElement("UserLog")]
			public CUserLog UserLog = null;
		[XmlElement("Message")]
			public string sMessage;

		[XmlIgnore]
			public CTopic Topic; //Topic will contain all replies.

		public string sEventID {
			get { return UserLog.sEventID;}
		}

		public CReply(){}

		public CReply(string message, CUserLog user_log, CTopic topic) {
			sMessage = message;
			UserLog = user_log;
			Topic = topic;
		}
	}

	public class CUserLog {

		[XmlIgnore]
			public CTopic Topic;

		[XmlIgnore]
			public CReply Reply;

		[XmlAttribute("User")]
			public string sName;
		[XmlAttribute("IP")]
			public string sIP;
		[XmlAttribute("Time")]
			public string sTime;
		[XmlAttribute("ID")]
			public string sEventID;
		/// <summary>
		/// With DefaultValue(true), a true value is left out of the XML and a missing attribute
		/// reads back as true.
		/// </summary>
		[XmlAttribute("IsTopic"), DefaultValue(true)]
			public bool bIsTopic = true;

		public CUserLog() {}
		// constructor
		public CUserLog(string name, string ip, string time, string id) {
			sName = name;
			sIP = ip;
			sTime = time;
			sEventID = id;
		}
	}
	
	//---------------------------------------------------------
	/// Log Keeper is the only one created by Singleton technicque.
	/// it can use to create new log and Id.
	public sealed class CLogKeeper{
		public void SetLogID(string sLogID){
			sLastLogID = sLogID;
		}

		public CUserLog NewLog(string name, string ip, string time) {
			lock(this){
				IncLogID();
				return new CUserLog(name,ip,time,sLastLogID);
			}
		}

		/// <summary>
		/// Advances the ID like a base-26 counter over 'a'..'z', with the last character changing
		/// fastest: "" -&gt; "a", "a" -&gt; "b", "az" -&gt; "ba", "zz" -&gt; "aaa".
		/// </summary>
		public void IncLogID(){
			lock(this){
				int l = sLastLogID.Length;
				string new_id = "";
				bool carry_over = false;
				int i;

				// The loop stops at the first character that does not wrap. Each 'z' it passes
				// becomes 'a' and the carry moves one place left.
				for(i=l-1;i>=0 && !carry_over;i--) {
					char c = sLastLogID[i];
					if(c >= 'a') {
						if(c < 'z') {
							c ++;
							carry_over = true;
						} else {
							c = 'a';
						}
					} else {
						c = 'a';
						c ++;			
						carry_over = true;
					}

					new_id = c + new_id;
				}
				// Characters to the left of the changed position are copied unchanged.
				for(;i>=0;i--) {
					new_id = sLastLogID[i] + new_id;
				}
				// Every character wrapped from 'z' to 'a', so the ID grows by one leading "a".
				if(!carry_over) {
					new_id = "a"+new_id;
					
				}

				sLastLogID = new_id;
			}
		}

		//Thread Safe Singleton without using locks and no lazy instantiation
		public static readonly CLogKeeper TheInstance = new CLogKeeper();
		/// <summary>
		/// Static and publicly settable, so SetLogID or outside code can seed the counter. It
		/// starts empty, which makes the first ID "a".
		/// </summary>
		public static string sLastLogID = "";


		CLogKeeper(){}
	} // End of CLogKeeper class


	//Topic Keeper is actually the Singleton of CTopicKeeper
	public sealed class CTopicKeeper {
		public static readonly CTopicKeeper TheInstance = new CTopicKeeper();

		/// <summary>
		/// Static backing field, so all access shares one counter whatever the instance. No
		/// persistence is visible here, so it restarts empty unless something sets sLastTopicID.
		/// </summary>
		static string mLastTopicID = "";
		public string sLastTopicID {
			get { return mLastTopicID;}
			set { mLastTopicID = value;}
		}
		
		/// <summary>
		/// Incrementing and reading the ID happen under one lock, so concurrent callers get
		/// different IDs.
		/// </summary>
		public CTopic NewTopic(string topic, string detail, CUserLog user_log, CShortTopic stopic) {
			lock(this){
				IncTopicID();
				return new CTopic(topic,detail,user_log,stopic,sLastTopicID);
			}
		}

		/// <summary>
		/// Same base-26 step as in CLogKeeper, except that a character below 'a' is also logged as
		/// an error.
		/// </summary>
		public void IncTopicID(){
			lock(this){
				int l = sLastTopicID.Length;
				string new_id = "";
				bool carry_over = false;
				int i;

				for(i=l-1;i>=0 && !carry_over;i--) {
					char c = sLastTopicID[i];
					if(c >= 'a') {
						if(c < 'z') {
							c ++;
							carry_over = true;
						} else {
							c = 'a';
						}
					} else {
						MsgLog.WriteErrLog("Error at Topic Keeper: The ID code is incorrect format. A charecter is not within 'a' to 'z'.");
						c = 'a';		// if it comes here, it is incorrect.
						c ++;
						carry_over = true;
					}

					new_id = c + new_id;
				}
				for(;i>=0;i--) {
					new_id = sLastTopicID[i] + new_id;
				}
				if(!carry_over) {
					new_id = "a"+new_id;
					
				}

				sLastTopicID = new_id;

			}
		}

		CTopicKeeper(){}

	}
} // namespace
