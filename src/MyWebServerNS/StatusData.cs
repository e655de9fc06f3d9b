/*
 * Carries one connection's status as display-ready strings plus its socket, each value exposed
 * through a plain get/set pair with no validation or conversion.
 */
using System.Net.Sockets;

namespace MyWebServerNS
{
    public class StatusData {
        private string sIP = "127.0.0.1";
        private string sAddress = "127.0.0.1:80";
        private string sType = "GET";
        private string sTargetFile = "/";
        /// <summary>
        /// Sizes are stored already formatted, such as "0k", so callers format numbers before
        /// setting them and must parse them back for any arithmetic.
        /// </summary>
        private string sRequestSize = "0k";
        private string sResponseSize = "0k";
        private string sUpSize = "0k";
        private string sDownSize = "0k";
        private string sPercentage = "0%";
        /// <summary>
        /// Set once when the object is constructed, using DateTime.Now formatted with the current
        /// culture; it changes only when Time is assigned.
        /// </summary>
        private string sTime = System.DateTime.Now.ToString();
        private string sStatus = "Idle";
        /// <summary>
        /// Public field left null until a caller assigns it; nothing in this class opens or closes
        /// it.
        /// </summary>
        public Socket socket = null;
        public string IP {
            get { return sIP; }
            set { sIP = value; }
        }
        public string Address {
            get { return sAddress; }
            set { sAddress = value; }
        }
        public string Type {
            get { return sType; }
            set { sType = value; }
        }
        public string TargetFile {
            get { return sTargetFile; }
            set { sTargetFile = value; }
        }
        public string RequestSize {
            get { return sRequestSize; }
            set { sRequestSize = value; }
        }
        public string ResponseSize {
            get { return sResponseSize; }
            set { sResponseSize = value; }
        }
        public string UpSize {
            get { return sUpSize; }
            set { sUpSize = value; }
        }
        public string DownSize {
            get { return sDownSize; }
            set { sDownSize = value; }
        }
        public string Percentage {
            get { return sPercentage; }
            set { sPercentage = value; }
        }
        public string Time {
            get { return sTime; }
            set { sTime = value; }
        }
        public string Status {
            get { return sStatus; }
            set { sStatus = value; }
        }
    }
}
