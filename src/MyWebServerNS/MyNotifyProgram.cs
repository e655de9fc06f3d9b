/*
 * Builds the HTML for a self-refreshing notifier page that tells a chat page when new chat events
 * exist. A caller fills RemoteIP, ParaTable and DStorage, calls Run, then reads sOutput. Run loads
 * notify_pattern.htm and fills its <clock_script>, <clock> and <clock_result> placeholders. A
 * first request without an id is forwarded to the same URL, now carrying the chat's current last
 * event ID. Each later request compares that id with the current one and, when they differ, moves
 * the parent frame to the chat display. The embedded script counts down iRefreshTime seconds and
 * then reloads the page, so the polling repeats.
 */
using System;
using System.IO;
using System.Collections;

namespace MyWebServerNS
{
public class MyNotifyProgram
{
	public string RemoteIP = "";
	public Hashtable ParaTable = null;
	public string sOutput = "";
	/// <summary>
	/// Read by the sClockScript field initializer, so a change affects only instances built
	/// afterwards.
	/// </summary>
	public static int iRefreshTime = 30; //Time second. (Time in seconds before reloading the page.)
	/// <summary>
	/// Chooses which StopButton_Enable flag Run puts in front of the script; it is static, so it
	/// holds for every instance.
	/// </summary>
	public static bool bStopButton = false;
	public CDataStorage DStorage = null;
	
	protected string sLastEventID = "";

	// for direct linking.
	protected string sNotifierURL = "/notify/?";
	protected string sChatURL= "/chat/?command=display&type=html";

	// for notify pattern
	
	private string sNotifierFile = @"notify_pattern.htm";

	// <clock_script> variable
	private string sClockScript = @"<script LANGUAGE=""javascript"">countdown_clock(0,"+iRefreshTime+");</script>";
	private string sStopButtonEnable = @"<script language=javascript> StopButton_Enable=true; </script>";
	private string sStopButtonDisable = @"<script language=javascript> StopButton_Enable=false; </script>";

	/// <summary>
	/// countdown() lowers the time left by tick each second; the Stop button sets tick to 0, which
	/// freezes the count until Resume. At zero the page reloads. Example: countdown_clock(0,30)
	/// starts countdown(0,30) and reloads about 30 seconds later if never stopped.
	/// </summary>
	private string sScript =
@"<SCRIPT LANGUAGE=JAVASCRIPT>
tick = 1;

function trigger()
{
	if (tick == 1) {
		tick = 0;
		document.all.trigger.value = 'Resume';	
	} else {
		tick = 1;
		document.all.trigger.value = 'Stop';
	}
}

function change_url(new_url)
{
	window.location.href = new_url;
}

function change_parent_url(new_url)
{
	parent.window.location.href = new_url;
}
function countdown_clock(minutes,seconds)
{

	html_code = '<div id=countdown></div>';

	document.write(html_code);
	
	// incluse we put 120 seconds, for example, instead of 2 minutes.
	Time_Left = minutes*60 + seconds;
	
	minutes = Math.floor(Time_Left / 60);
	seconds = Time_Left % 60;
  
	countdown(minutes,seconds);                
}

function countdown( minutes, seconds )
{
	
	Time_Left = minutes*60 + seconds;
	
	if(Time_Left == 0) {
		window.location.reload();
	} else if (Time_Left < 0 ) {
		document.all.countdown.innerHTML = 'Reloading the page.';
		return;
	}
	
	if (StopButton_Enable) {
		document.all.countdown.innerHTML = '<input type=button name=trigger value=Loading onClick=\'trigger();\'>'; 	    
		if (tick == 1) {
			document.all.trigger.value = 'Stop';	
		} else {
			document.all.trigger.value = 'Resume';
		}
	} else {
		document.all.countdown.innerHTML = '';
	}
	
	document.all.countdown.innerHTML += 'Refreshing the page within ';
 	
	mps = 's'; sps = 's';	//ps is short for plural suffix.
	
	
	if(minutes == 1) mps ='';
	if(seconds == 1) sps ='';
	
	if (minutes > 0 )
	{        
	
		document.all.countdown.innerHTML += minutes + ' minute' + mps + ' and ';
		document.all.countdown.innerHTML += seconds + ' second' + sps;
	} else  {
		document.all.countdown.innerHTML += seconds + ' seconds';
	}
	
	//Recursive call, keeps the clock ticking.
	newMinute = Math.floor((Time_Left - tick) / 60);
	newSecond = (Time_Left - tick) % 60;
	
	setTimeout('countdown('  + newMinute + ',' + newSecond + ');', 1000);
}
</script>";

	// <java_script> variable
	protected string sChangeURL = @"<script LANGUAGE=""javascript"">change_url('<new_url>');</script>";
	/// <summary>
	/// Targets the parent window, so the notifier page can redirect the page that contains it.
	/// </summary>
	protected string sChangeParentURL = @"<script LANGUAGE=""javascript"">change_parent_url('<new_url>');</script>";
	// Constructor
	public MyNotifyProgram() {}

	
	//	 Methods
	public void Init() {
	}

	/// <summary>
	/// Without an "event" key the run stops with an error text. Only a missing type or type=html
	/// produces a page; any other type leaves sOutput empty.
	/// </summary>
	public void Run() {

		sOutput = "";
		
		// check paramter
		if(!ParaTable.ContainsKey("event")) {
			writeErrLog("Error at Notify Program: parameter doesn't contain event_key\n");
			sOutput = "There is an error at the notify program.\n";
			return;
		}


		// case 2: For normal HTML
		if(!ParaTable.ContainsKey("type") || ((string)ParaTable["type"]).CompareTo("html")==0) {


			try {

				// The pattern path is relative, so it resolves against the process's current
				// directory.
				if(File.Exists(sNotifierFile)) {
					FileStream fs = new FileStream(sNotifierFile,FileMode.Open,FileAccess.Read);
					StreamReader sr = new StreamReader(fs);
					
					string content = sr.ReadToEnd();
					sr.Close();
		
					// we'll replace some variable here. sData, actual executable script
					// The StopButton_Enable flag has to come before sScript, because countdown()
					// reads it on every tick.
					if(bStopButton) {
						content = content.Replace("<clock_script>",sStopButtonEnable+sScript);
					} else {
						content = content.Replace("<clock_script>",sStopButtonDisable+sScript);
					}

					content = content.Replace("<clock>",sClockScript);
					string clock_result = "";
					string sLast_ID = "";
					// Any failure in here, such as DStorage being null, still yields the page,
					// with a failure note in place of <clock_result>.
					try {
					
						// check if there is any updated data.
						sLast_ID = DStorage.DChat.iLastEventID.ToString();
						if(!ParaTable.ContainsKey("id")) {
							writeLog("Request Notify Program: IP="+RemoteIP+", Command=GET EVENT ID\n",true,false,true);

							string new_url;
							new_url = sNotifierURL;
							new_url += "event=chat&type=html&";
							// Example: with last event ID 5 the page forwards to
							// /notify/?event=chat&type=html&id=5.
							new_url += "id="+sLast_ID;
							
							clock_result = "Forwarding to new URL."+sChangeURL.Replace("<new_url>",new_url);

						} else {

							writeLog("Request Notify Program: IP="+RemoteIP+", Command=CHECK NEW EVENT, Last_ID="
										+sLast_ID+", Current_ID="+((string)ParaTable["id"])+"\n",true,false,true);

							// The ids are compared as strings: a page built with id=5 while the
							// chat's last ID is now 6 sends the parent to sChatURL.
							if(((string)ParaTable["id"]).CompareTo(sLast_ID) == 0) {
								clock_result = "No new message.";
							} else {
								clock_result = "Got new message. Refresh the page."+sChangeParentURL.Replace("<new_url>",sChatURL);
							}
						}

						content = content.Replace("<clock_result>",clock_result);

					} catch(Exception e) {
						writeErrLog("Error at Notify Program: "+e.ToString()+"\n");
						content = content.Replace("<clock_result>","Fail to generate output.");
					}
					
					sOutput = content;
				} else {
					writeErrLog("Error at Notify Program: chat pattern file does not exist.\n");
					sOutput = "Error at the server side. please contact the administrator.\n";
				}
				
				
			} catch(Exception e) {
				writeErrLog("Error at Notify Program: "+e.ToString()+"\n");
				sOutput = "There is an error at the chat program.\n";
			}
		}
	}


	// In other classes, use the following functions
	protected virtual void writeLog(string msg, bool con, bool sock, bool pro) {
		MsgLog.WriteLog(msg,con,sock,pro);
	}
	protected virtual void writeErrLog(string msg) {
		MsgLog.WriteErrLog(msg);
	}






}
}
