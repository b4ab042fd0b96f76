/*
 * Static front end for Facebook actions, which reach the hosting web page through
 * Application.ExternalCall, plus two confirmation boxes. The boxes are components on the
 * GameObject of the instance registered in Awake. The Show methods store their arguments and
 * callbacks in static fields, set showState and open a box. DrawMsgBox must then be called from
 * GUI code every frame to draw the box that showState names. Button handlers clear showState,
 * close the box and then invoke the caller's callback. A second Show before a close replaces the
 * pending callbacks.
 */
using UnityEngine;

/// <summary>
/// Declares FacebookOpEnd, a callback that takes no arguments and returns nothing.
/// </summary>
public delegate void FacebookOpEnd();

public class FacebookAPI : MonoBehaviour {
	
	private static MsgBoxFacebookPublish msgBox;
	private static MsgBoxFacebookPause msgBoxPause;
	private static string msgBoxText;
	
	private static string title;
	private static string msg;
	private static string link;
	private static string picture;
	private static string promptMsg;
	
	private static OnCloseMsgBox onClosePublish;
	private static OnCloseMsgBox onCloseSkip;
	private static OnCloseMsgBox onClose;
	
	enum ShowingState: int { NONE, PUBLISH_DLG, PAUSE_DLG };
	private static ShowingState showState;
	
	static FacebookAPI instance = null;
	
	void Awake() {
		instance = this;
	}

	public static void DrawMsgBox() {
		
		// Nothing is drawn until Awake has run. The Show methods, by contrast, dereference
		// instance directly.
		if(instance == null)
			return;
		
		if(showState == ShowingState.PUBLISH_DLG) {
			if (msgBox == null) {
				msgBox = instance.GetComponent (typeof(MsgBoxFacebookPublish)) as MsgBoxFacebookPublish; 
			}
			msgBox.Draw ();
		} else if(showState == ShowingState.PAUSE_DLG) {
			if (msgBoxPause == null) {
				msgBoxPause = instance.GetComponent (typeof(MsgBoxFacebookPause)) as MsgBoxFacebookPause; 
			}
			msgBoxPause.Draw ();
		}
		
	}
	
	public static void Publish(string title, string msg, string link, string picture, string promptMsg)
	{
		Application.ExternalCall("fbpublish", title, msg, link, picture, promptMsg);
		
		Debug.Log("fbpublish");
	}
	
	public static void InviteFriends()
	{
		// The page is asked to hide the Unity content before the invite dialog opens.
		Application.ExternalCall("hideUnity");
		Application.ExternalCall("showInvite");
		
		Debug.Log("showInvite");
	}
	
	public static void AddBookmark()
	{
		Application.ExternalCall("fbaddbookmark");

		Debug.Log("fbaddbookmark");
	}
	
	public static void ShowPublishMsgBox(string msgBoxText, 
		string title, 
		string msg, 
		string link, 
		string picture, 
		string promptMsg,
		OnCloseMsgBox onClosePublish, 
		OnCloseMsgBox onCloseSkip) {
		
		FacebookAPI.title = title;
		FacebookAPI.msg = msg;
		FacebookAPI.link = link;
		FacebookAPI.picture = picture;
		FacebookAPI.promptMsg = promptMsg;
		FacebookAPI.onClosePublish = onClosePublish;
		FacebookAPI.onCloseSkip = onCloseSkip;
				
		if (msgBox == null) {
			msgBox = instance.GetComponent (typeof(MsgBoxFacebookPublish)) as MsgBoxFacebookPublish; 
		}
		
		showState = ShowingState.PUBLISH_DLG;
		msgBox.Show (msgBoxText, new OnCloseMsgBox(instance.onPublishButtonClick), new OnCloseMsgBox(instance.onPublishSkipButtonClick));
	}
	
	/// <summary>
	/// State is cleared, the post sent and the box hidden before the caller's callback runs, so the
	/// callback sees no box showing.
	/// </summary>
	void onPublishButtonClick() {
		showState = ShowingState.NONE;
		Publish(title, msg, link, picture, promptMsg);
		msgBox.Hide();

		if(onClosePublish != null)
			onClosePublish();
	}
	
	void onPublishSkipButtonClick() {
		showState = ShowingState.NONE;
		msgBox.Hide();
		
		if(onCloseSkip != null)
			onCloseSkip();
	}	
	
	void onPublishDone() {
		msgBox.Hide ();
	}
	
	public static bool IsShowingMsgBox() {
		// Reports only the publish box; the pause box is not checked.
		if(msgBox == null)
			return false;
		
		return msgBox.IsEnabled();
	}

	public static void ShowMsgPause(OnCloseMsgBox onClose)
	{
		FacebookAPI.onClose = onClose;
		
		if (msgBoxPause == null) {
			msgBoxPause = instance.GetComponent (typeof(MsgBoxFacebookPause)) as MsgBoxFacebookPause; 
		}
		showState = ShowingState.PAUSE_DLG;
		msgBoxPause.Show (new OnCloseMsgBox(instance.onPauseMsgClosed));
	}
	
	void onPauseMsgClosed() {
		showState = ShowingState.NONE;
		if(onClose != null)
			onClose();
	}
	
}
