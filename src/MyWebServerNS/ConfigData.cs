/*
 * Holds the server's settings in one shared object, TheInstance, which the static properties read
 * and write. Load replaces TheInstance with an object deserialized from the XML file named by
 * sConfigFile, and Save writes the current object back. Until Load succeeds, the field
 * initializers below are the settings. XmlSerializer writes only public instance fields, so each
 * field's XmlElement name is the tag used in the file.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace MyWebServerNS
{
	[XmlRoot("ConfigData", IsNullable = true)]
	public sealed class ConfigData
	{
		/// <summary>
		/// Not readonly because Load swaps in a new object; a reference a caller kept from before
		/// Load still holds the old values, which is why access goes through the static properties.
		/// </summary>
		public static ConfigData TheInstance = new ConfigData();
        /// <summary>
        /// Relative name, so the file is opened against the process's current working directory.
        /// </summary>
        public static readonly string sConfigFile = "ConfigData.xml";

        [XmlElement("Title")]
        public string sTitle = "Webserver by Solsatec";

        [XmlElement("BgImage_File")]
        public string sBgImage = "logo.png";

        [XmlElement("Host_Text")]
        public string sHostName = "http://www.YourServer.com";

        /// <summary>
        /// Kept as text although the tag says integer, so callers get a string from Port and must
        /// convert it themselves.
        /// </summary>
        [XmlElement("Port_Integer")]
        public string sPort = "80";

        [XmlElement("Www_Dir")]
        public string sWwwFolder = "www";

        /// <summary>
        /// Empty unless the loaded file or the HomeDir setter supplies a value.
        /// </summary>
        [XmlElement("System_Dir")]
        public string sHomeDir = "";

        [XmlElement("Php_File")]
        public string sPHPExeFile = "d:\\php\\php-cgi.exe";

        [XmlElement("ChatTemplate_File")]
        public string sChatTemplateFile = "chat_template.htm";

        [XmlElement("ChatXML_File")]
        public string sChatXmlFile = "ChatData.xml";

        /// <summary>
        /// XmlSerializer parses integer fields, so a non-numeric value in the file makes
        /// Deserialize throw and Load keeps the previous settings.
        /// </summary>
        [XmlElement("ChatMaxLine_Integer")]
        public int iChatMaxLine = 50;

        [XmlElement("UploadTemplate_File")]
        public string sUploadPage_File = "uploadpage_template.htm";

        [XmlElement("Upload_Dir")]
        public string sUploadFolder = "upload";

        [XmlElement("ForumMainTemplate_File")]
        public string sForumMainPage_File = "forum_mainpage_template.htm";

        [XmlElement("ForumSessionTemplate_File")]
        public string sForumSessionPage_File = "forum_sessionpage_template.htm";

        [XmlElement("ForumNewTopicTemplate_File")]
        public string sForumNewTopicPage_File = "forum_newtopic_template.htm";

        [XmlElement("ForumViewTopicTemplate_File")]
        public string sForumViewTopicPage_File = "forum_viewtopic_template.htm";

        [XmlElement("ForumUploadTemplate_File")]
        public string sForumUploadPage_File = "upload_popup_template.htm";

        [XmlElement("ForumNumTopic_Integer")]
        public int iForumNumTopic = 20;

        [XmlElement("ForumNumReply_Interger")]
        public int iForumNumReply = 20;

        /// <summary>
        /// Private so other code cannot create a second settings object; instances come from the
        /// initializer of TheInstance and from Deserialize in Load.
        /// </summary>
        private ConfigData() { }

        /// <summary>
        /// Each wrapper dereferences TheInstance on every call, so it sees values loaded after the
        /// caller started. XmlSerializer skips static members, so these properties do not appear in
        /// the file.
        /// </summary>
        public static string Title {
            get { return TheInstance.sTitle; }
            set { TheInstance.sTitle = value; }
		}

        public static string BgImage {
            get { return TheInstance.sBgImage; }
            set { TheInstance.sBgImage = value; }
		}
        
        public static string HostName {
			get { return TheInstance.sHostName; }
			set { TheInstance.sHostName = value; }
		}

		public static string Port {
			get { return TheInstance.sPort; }
			set { TheInstance.sPort = value; }
		}

		public static string WwwFolder {
			get { return TheInstance.sWwwFolder; }
			set { TheInstance.sWwwFolder = value; }
		}

		public static string HomeDir {
			get { return TheInstance.sHomeDir; }
			set { TheInstance.sHomeDir = value; }
		}
        
        public static string PHPExeFile {
            get { return TheInstance.sPHPExeFile; }
            set { TheInstance.sPHPExeFile = value; }
		}

		public static string ChatTemplateFile {
            get { return TheInstance.sChatTemplateFile; }
            set { TheInstance.sChatTemplateFile = value; }
		}

		public static string ChatXmlFile {
            get { return TheInstance.sChatXmlFile; }
            set { TheInstance.sChatXmlFile = value; }
		}

		public static int ChatMaxLine {
            get { return TheInstance.iChatMaxLine; }
            set { TheInstance.iChatMaxLine = value; }
		}

		public static string UploadPage_File {
            get { return TheInstance.sUploadPage_File; }
            set { TheInstance.sUploadPage_File = value; }
		}

		public static string UploadFolder {
            get { return TheInstance.sUploadFolder; }
            set { TheInstance.sUploadFolder = value; }
		}

        [XmlIgnore]
		public static string ForumUploadFolder {
            // Derived, not stored. For example, "upload" gives "upload/forum/" with a trailing
            // separator, so callers append file names directly.
            get { return TheInstance.sUploadFolder + "/forum/"; }
		}

		public static string ForumMainPage_File {
            get { return TheInstance.sForumMainPage_File; }
            set { TheInstance.sForumMainPage_File = value; }
		}

		public static string ForumSessionPage_File {
            get { return TheInstance.sForumSessionPage_File; }
            set { TheInstance.sForumSessionPage_File = value; }
		}

		public static string ForumNewTopicPage_File {
            get { return TheInstance.sForumNewTopicPage_File; }
            set { TheInstance.sForumNewTopicPage_File = value; }
		}

		public static string ForumViewTopicPage_File {
            get { return TheInstance.sForumViewTopicPage_File; }
            set { TheInstance.sForumViewTopicPage_File = value; }
		}

		public static string ForumUploadPage_File {
            get { return TheInstance.sForumUploadPage_File; }
            set { TheInstance.sForumUploadPage_File = value; }
		}

		public static int ForumNumTopic {
            get { return TheInstance.iForumNumTopic; }
            set { TheInstance.iForumNumTopic = value; }
		}

		public static int ForumNumReply {
            get { return TheInstance.iForumNumReply; }
            set { TheInstance.iForumNumReply = value; }
        }

		/// <summary>
		/// Deserialize builds a fresh object, running the field initializers, then overwrites only
		/// the elements present in the file, so missing tags keep their defaults. A missing file or
		/// bad XML is logged and leaves TheInstance as it was, because the assignment happens only
		/// after Deserialize returns.
		/// </summary>
		public static void Load() {
			try {
				XmlSerializer serializer = new XmlSerializer(typeof(ConfigData));
				using(StreamReader reader = new StreamReader(sConfigFile)) {
					TheInstance = (ConfigData) serializer.Deserialize(reader);
					reader.Close();
				}
			} catch (Exception e) {
                MsgLog.WriteErrLog("Error at Load Configuration function: " + e.ToString() + "\n");
			}
		}

		/// <summary>
		/// Writes every public field of the current TheInstance, replacing any existing file
		/// contents. Failures are logged and not rethrown, so callers get no signal that the write
		/// failed.
		/// </summary>
		public static void Save() {
			try {
				XmlSerializer serializer = new XmlSerializer(typeof(ConfigData));
				StreamWriter writer = new StreamWriter(sConfigFile);
				serializer.Serialize(writer, TheInstance);
				writer.Close();
			} catch (Exception e) {
                MsgLog.WriteErrLog("Error at Save Configuration functions: " + e.ToString() + "\n");
			}
		}
	}
}
