/*
 * Asynchronous TCP server that subclasses extend to answer one request per connection. Listen
 * binds an IPv4 socket and keeps one accept pending. acceptCallback records the client's
 * addresses, registers a StatusData with ConnInfo, starts a single receive and re-arms the accept.
 * ReceiveCallback decodes what arrived, drops empty and Negotiate requests, and passes the rest
 * through the overridable PreProcess, ProcessRequest and PostProcess hooks in that order;
 * SendCallback then shuts down and closes the socket. The address fields, bConnected and bResult
 * belong to the server, not to a connection, so every callback overwrites them.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.IO;

// this is MyServer Class, handling any connections.

namespace MyWebServerNS
{
	public class MyServer
	{	
		public string RemoteAddress = "";
		public string RemotePort = "";
		public string RemoteIP = "";
		public string LocalAddress = "";
		public string LocalPort = "";
		public string LocalIP = "";

		public Socket sListenSocket;
		public IPEndPoint ipEndPoint;

		public bool bConnected = false;
		public bool bListening = false;

		/// <summary>
		/// Travels as the async state from BeginReceive to ReceiveCallback, carrying the client
		/// socket, the bytes received and the connection's status entry.
		/// </summary>
		public class StateObject {
			public const int BufferSize = 1024;
			public Socket workSocket = null;
			public byte[] buffer = new Byte[BufferSize];
			public StatusData status;
		}

		// Management stuff.
		protected int max_connection = 100;
		/// <summary>
		/// Set by every callback, so it reports the outcome of whichever one finished last.
		/// </summary>
		protected bool bResult = true; // used to check whethere it is successful in processing request.

		public MyServer(){}

		public virtual void Init() {
			IPHostEntry sIPHostEntry = Dns.GetHostEntry(Dns.GetHostName());
		}
		/// <summary>
		/// Runs on the finalizer thread, where nothing could catch an exception, so errors are only
		/// logged.
		/// </summary>
		~MyServer(){
			try {
				if(sListenSocket != null) {
					sListenSocket.Close();
				}
			} catch(Exception e) {
				writeErrLog("Error at Dispose function: "+e.ToString()+"\n");
			}
		}

		// In other classes, use the following functions
		protected virtual void writeLog(string msg, bool con, bool sock, bool pro) {
			MsgLog.WriteLog(msg,con,sock,pro);
		}
		protected virtual void writeErrLog(string msg) {
			MsgLog.WriteErrLog(msg);
		}



		/// <summary>
		/// bListening is cleared before the socket closes because closing completes the pending
		/// accept; acceptCallback then sees the flag and returns without EndAccept or a new
		/// BeginAccept.
		/// </summary>
		public void Close() {

			writeLog("Close function is called.\n",false,false,true);
			try {
				bListening = false;
				if(sListenSocket != null) {
					if(sListenSocket.Connected)
						sListenSocket.Shutdown(SocketShutdown.Both);
					sListenSocket.Close();
				} 
				bConnected = false;
				writeLog("- Close connections ..... Successfull\n",false,false,true);
			} catch(Exception e) {
				writeErrLog("Error at Close function: "+e.ToString()+"\n");
			}
			writeLog("-------------------------------------\n",false,false,true);
		}

		/// <summary>
		/// Returns false as soon as binding, listening or starting the accept fails. A port string
		/// that isn't a number, or a host with no IPv4 address (Array.Find then yields null and
		/// IPEndPoint throws), ends in the first catch.
		/// </summary>
		public virtual bool Listen(string sHostName, string strPort) {
			writeLog("Listen functions is called.\n",false,false,true);
			try {
				sListenSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

				IPHostEntry sIPHostEntry = Dns.GetHostEntry(sHostName);
				// The socket is IPv4, so the host's first IPv4 address is used.
				IPAddress ipAddress = Array.Find(sIPHostEntry.AddressList, delegate(IPAddress a) { return a.AddressFamily == AddressFamily.InterNetwork; });
				writeLog(" - Server Listening at "+ ipAddress +":"+strPort+"\n",true,false,true);
				
				ipEndPoint = new IPEndPoint(ipAddress, Convert.ToInt32(strPort));
				
				sListenSocket.Bind( ipEndPoint );
			} catch(Exception e) {
				writeErrLog("Error at Bind function: "+e.ToString()+"\n");
				if(sListenSocket != null)
					sListenSocket.Close();
				return false;
			}
			
			try {

				// The backlog of 100 limits connections waiting to be accepted, not how many are
				// open.
				sListenSocket.Listen(max_connection);
				writeLog(" - Listen connections ....... successfull\n",false,false,true);
				bListening = true;
			} catch(Exception e) {
				writeErrLog("Error at Listen fucntion: "+e.ToString()+"\n");
				sListenSocket.Close();
				return false;
			}

			try {
				// Only one accept is pending at a time; each acceptCallback starts the next.
				sListenSocket.BeginAccept(new AsyncCallback(acceptCallback), sListenSocket);
			} catch(Exception e) {
				writeErrLog("Error at Receive function: "+e.ToString()+"\n");
				return false;
			}
			writeLog("-------------------------------------\n",false,false,true);
			return true;
		}
		
		protected virtual void acceptCallback(IAsyncResult ar) {
			Socket listener = (Socket) ar.AsyncState;
			Socket handler = null;
			StatusData status = null;
			
			try {
				if(bListening) {
					handler = listener.EndAccept(ar);
				} else { 
					return;
				}
				
				if(handler == null){
					writeErrLog("Error at acceptCallback function: the socket is null.\n");
				} else {
					bConnected = true;
					
					
					// For Checking and writing the log
					try {
						RemoteIP = ((IPEndPoint) handler.RemoteEndPoint).Address.ToString();
						RemotePort = ((IPEndPoint) handler.RemoteEndPoint).Port.ToString();
						RemoteAddress= RemoteIP+":"+RemotePort;
						
						LocalIP = ((IPEndPoint) handler.LocalEndPoint).Address.ToString();
						LocalPort = ((IPEndPoint) handler.LocalEndPoint).Port.ToString();
						LocalAddress = LocalIP+":"+LocalPort;
						
					} catch(Exception e) {
						writeErrLog("Error at Check Address function: "+e.ToString()+"\n");
						bResult = false;
						// The socket is closed, and the outer catch goes on to the re-arm below.
						handler.Close();
						// Rethrowing skips the status and receive setup, so this connection is
						// never registered with ConnInfo.
						throw;
					}

					// if it is sucessfull.. write the log.
					writeLog("Accepted new connection: Local: "+LocalAddress+" , Remote: "+RemoteAddress+"\n",true,false,false);

					// generate new information for server admin.
					status = ConnInfo.NewConnection();
					// The entry also keeps the socket; isChanged is raised after each status
					// change so readers of ConnInfo know to refresh.
					status.IP = RemoteIP;
					status.Address = RemoteAddress;
					status.socket = handler;
					status.Status = "Accepted.";
					ConnInfo.isChanged = true;

				} // end of if(handle == null)  

				try {

					// A new StateObject per connection keeps each buffer separate, since several
					// receives can be pending at once.
					StateObject state = new StateObject();
					state.workSocket = handler;
					state.status = status;
					// One receive of at most 1024 bytes is started per connection; ReceiveCallback
					// does not start another.
					handler.BeginReceive(state.buffer,0, StateObject.BufferSize, SocketFlags.None,
						new AsyncCallback(ReceiveCallback), state);

					status.Status ="Waiting for receiving data.";
					ConnInfo.isChanged = true;
				} catch(Exception e) {
					writeErrLog("Error at Receive the data function: "+e.ToString()+"\n");
					if(handler != null )
						if(handler.Connected) {
							handler.Close();
						}
				}
			} catch(Exception e) {
				writeErrLog("Error at EndAccept function: "+e.ToString()+"\n");
			}

			// Re-arms the accept so the next client can connect. It runs on every path except the
			// early return when the server is closed.
			try {

				sListenSocket.BeginAccept(new AsyncCallback(acceptCallback), sListenSocket);
				writeLog("Begin accept at acceptCallback function: Local Adress:"+LocalAddress+"\n",false,true,false);
			} catch(Exception e) {
				writeErrLog("Error at Receive function: "+e.ToString()+"\n");
				bResult = false;
				
				// Status is null when no connection was accepted; a failed second try is only logged,
				// since nothing above this pool thread would catch it.
				if(status != null)
					status.Status = "Waiting for receiving data.";
				ConnInfo.isChanged = true;

				try {
					// A single retry; if it fails too, no accept is pending and no new client is
					// taken on this socket.
					sListenSocket.BeginAccept(new AsyncCallback(acceptCallback), sListenSocket);
					writeLog("Begin 2nd accept at acceptCallback function: Local Address:"+LocalAddress+"\n",false,true,false);
				} catch(Exception e2) {
					writeErrLog("Error at 2nd accept function: "+e2.ToString()+"\n");
				}
				return;
			}

			bResult = true; // sucess.
		}

		/// <summary>
		/// Handles the one block of request data. On empty or Negotiate input, or on any exception,
		/// the status is removed from ConnInfo and the socket is closed; otherwise the hooks build
		/// a reply that is sent asynchronously.
		/// </summary>
		protected virtual void ReceiveCallback(IAsyncResult ar){
			StateObject state = (StateObject)(ar.AsyncState);
			Socket handler = state.workSocket;
			StatusData status = state.status;
			int iRead = 0;

			try { 

				status.Status = "Receiving data from the client.";
				ConnInfo.isChanged = true;

				// When the client closes without sending, iRead is 0 and input becomes "", which
				// the blank-data branch below drops.
				iRead = handler.EndReceive( ar );
				// Latin-1 keeps one char per byte, so binary bodies survive until the upload writer.
				string input = System.Text.Encoding.GetEncoding(28591).GetString(state.buffer, 0, iRead);
				
				// check a value and close if possible.
				

				if(handler == null){
					writeErrLog("Error at EndReceive function: the socket is null.\n");
					status.Status = "Closing the connection.";
					ConnInfo.RemoveConnection(status);
					ConnInfo.isChanged = true;

					handler.Close();
					bResult = false;
					return;
				}

				writeLog("Receive Data Server: IP="+RemoteAddress+" , Data Size="+Convert.ToString(iRead)+"\n",false,true,false);

				if(input == null) {
					writeErrLog("Warning at ReceiveCallback: ip="+RemoteAddress+" received blank data.\n");
					
					status.Status = "Closing the connection.";
					ConnInfo.isChanged = true;
					
					ConnInfo.RemoveConnection(status);
					ConnInfo.isChanged = true;

					bResult = false;
					return;
				}
				if(input.CompareTo("")==0) {
					writeErrLog("Warning at ReceiveCallback: ip="+RemoteAddress+" received blank data. (They cancel the connection before sending data to the server. Probably, they tried to scan http port.)\n");
					
					status.Status = "Closing the connection.";
					ConnInfo.RemoveConnection(status);
					ConnInfo.isChanged = true;
					
					handler.Close();
					bResult = false;
					return;
				}

				// Requests with a Negotiate Authorization header are closed without being
				// processed.
				if(input.IndexOf("Authorization: Negotiate") > 0){
					writeErrLog("Warning at ReceiveCallback: ip="+RemoteAddress+", They attacked the http port through Negotiated Authorization. \n");
					
					status.Status = "Closing the connection.";
					ConnInfo.RemoveConnection(status);
					ConnInfo.isChanged = true;
					
					handler.Close();
					bResult = false;
					return;
				}
				// Each stage updates the status text before running, so ConnInfo shows which step
				// a slow request is in.
				status.Status = "Preparing inputs.";
				ConnInfo.isChanged = true;
				// PreProcess gets the socket as well, so an override can read more of a request
				// larger than the first buffer.
				input = PreProcess(handler,input,status);
				
				status.Status = "Processing request.";
				ConnInfo.isChanged = true;
				string output = ProcessRequest(input,status);
				
				status.Status = "Preparing outputs.";
				ConnInfo.isChanged = true;
				byte[] byteData = PostProcess(handler,output,status);


				// A null result means there is nothing to send: the socket is shut down and closed
				// here, and the run counts as success.
				if(byteData == null) {
					if(handler.Connected)	{
						try {
							handler.Shutdown(SocketShutdown.Both); 
							bConnected = false; 
							writeLog("Disconnect connection: "+RemoteAddress+"\n",true,false,false);
							writeLog("------------------------------------------------\n",true,true,false);
						} catch(Exception e) {
							writeErrLog("Error at Shutdown fucntion: "+e.ToString()+"\n");
						}
					}
					handler.Close();
					
					status.Status = "Closing the connection.";
					ConnInfo.RemoveConnection(status);
					ConnInfo.isChanged = true;

					bResult = true; // it is successful processes. no need to process anymore.


					return;
				}

				try {
					
					status.Status = "Sending data to the client";
					// The socket is the async state, so SendCallback can close it once the bytes
					// are out.
					handler.BeginSend( byteData, 0, byteData.Length, SocketFlags.None,
						new AsyncCallback(SendCallback), handler );

				} catch(Exception e) {
					writeErrLog("Error at Send function: "+e.ToString()+"\n");
					
					status.Status = "Closing the connection.";
					ConnInfo.RemoveConnection(status);
					ConnInfo.isChanged = true;

					handler.Close();
					bResult = false;
					return;
				}
			} catch(Exception e){
				writeErrLog("Error at ReceiveCallback function: "+e.ToString()+"\n");
				
				status.Status = "Closing the connection.";
				ConnInfo.RemoveConnection(status);
				ConnInfo.isChanged = true;
				handler.Close();

				bResult = false;
				return;
			}
			// Reached right after BeginSend starts, so the status is removed while the send may
			// still be running; SendCallback does the closing.
			status.Status = "Closing the connection.";
			ConnInfo.RemoveConnection(status);
			ConnInfo.isChanged = true;

			bResult = true;
		}

		/// <summary>
		/// An EndSend failure is logged and iSent stays 0, yet the socket is still shut down and
		/// closed below.
		/// </summary>
		protected void SendCallback(IAsyncResult ar) {
			Socket handler = (Socket) ar.AsyncState; 
			int iSent = 0;
			try {
				iSent = handler.EndSend(ar);
			} catch(Exception e) {
				writeErrLog("Error at SendCallback function: "+e.ToString()+"\n");
				bResult = false;
			}

			if(handler == null) {
				writeErrLog("Error at sendCallback function: the socket is null.\n");
				bResult = false;
			} else {
				writeLog("Sending data ended at the Server: IP="+RemoteAddress+
					" , Size="+Convert.ToString(iSent)+"\n",false,true,false);
			}

			// The socket is shut down, then closed.
			if(handler != null)
				if(handler.Connected)	{
					try {
						handler.Shutdown(SocketShutdown.Both); 
						bConnected = false; 
						writeLog("Disconnect connection: "+RemoteAddress+"\n",true,false,false);
						writeLog("------------------------------------------------\n",true,true,false);
					} catch(Exception e) {
						writeErrLog("Error at Shutdown fucntion: "+e.ToString()+"\n");
					}
				}
			if(handler != null)
				handler.Close();
			return;
		}

		// need to override. 
		protected virtual string ProcessRequest(string input, StatusData status) {
			// Subclasses override this to produce the reply; the base returns a fixed error text.
			return "Unknown Error: ProcessRequest From ServerClass\n";
		}


		/// <summary>
		/// Default passes the decoded input through unchanged.
		/// </summary>
		public virtual string PreProcess(Socket socket, string input,StatusData status) {
			return input;
		}
		

		/// <summary>
		/// Replies are sent as UTF-8, while requests are decoded one char per byte in ReceiveCallback.
		/// </summary>
		public virtual byte[] PostProcess(Socket socket, string output,StatusData status) {
			// Byte counts can exceed character counts: "é" is one char but two UTF-8 bytes.
			return Encoding.UTF8.GetBytes(output);
		}

	}
}
