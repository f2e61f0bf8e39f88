/*
 * Provides a test screen that fires native Facebook and Twitter calls through UnityToNativeSocial:
 * login, connection checks, friend requests, invitations and sharing. DrawGUI draws a title bar,
 * then a menu window whose buttons set viewTopic, and a second window where DrawScrollView draws
 * the groups for that topic. Each group button runs one of the static executors, and input groups
 * are handed the matching string array from inputValuesDictionary. initializeInterface must run
 * before the first draw, because it computes the menu button rects and builds the dictionary that
 * the draw methods index by key.
 */
using UnityEngine;
using System.Collections.Generic;
using Gree.Unity;

public class SocialSample : BaseUI
{
	public GUISkin guiSkin;
	
	/// <summary>
	/// Selects which set of groups DrawScrollView draws; the menu buttons change it, and the
	/// Facebook groups show first.
	/// </summary>
	private eSocialTopic viewTopic = eSocialTopic.Facebook;
	private Vector2 scrollPos;
	
	/// <summary>
	/// Maps an action key to rows of label and default value. The draw methods read it with the
	/// indexer, so a key missing here throws KeyNotFoundException on the first draw of that topic.
	/// </summary>
	private Dictionary<string, string[,]> inputValuesDictionary = new Dictionary<string, string[,]>();
	
	private Rect menuButtonRect0 = new Rect();
	private Rect menuButtonRect1 = new Rect();
	private Rect menuButtonRect2 = new Rect();
	
	/// <summary>
	/// The executors are static, so every instance of this screen shares them; they keep no state,
	/// and each call makes its own GenericCallback.
	/// </summary>
	protected static IExecutor launchloginFacebookExec = new LaunchloginFacebookExecutor();
	protected static IExecutor launchloginTwitterExec = new LaunchloginTwitterExecutor();
	protected static IExecutor launchIsFacebookExec = new LaunchIsFacebookConnectedExecutor();
	protected static IExecutor launchIsTwitterExec = new LaunchIsTwitterConnectedExecutor();
	protected static IInputExecutor launchShareFaceExec = new LaunchShareFaceExecutor();
	protected static IInputExecutor launchShareTwitterExec = new LaunchShareTwitterExecutor();
	protected static IInputExecutor launchFBAppFriendRequestExec = new LaunchFBAppFriendRequestExecutor();
	protected static IInputExecutor launchFBAppFriendInvitationExec = new LaunchFBAppFriendInvitationExecutor();
	protected static IInputExecutor launchFindTwitterFriendsExec = new LaunchFindTwitterFriendsExecutor();
	
	private Rect menuRect = new Rect(0, menuTopMargin, modelScreenWidth, menuWindowHeight);
	private Rect subMenuRect = new Rect(0, subMenuTopMargin, modelScreenWidth, subMenuHeight);
	
	public enum eSocialTopic
	{
		Facebook,
		Twitter,
		Share
	};
	
	/// <summary>
	/// Only logs how a native call ended, whichever executor started it.
	/// </summary>
	private class GenericCallback : BasicCallback
	{
		public override void OnSucceed()
		{
			Debug.Log("SocialSample - OnSucceed");
		}
		
		public override void OnError()
		{
			Debug.Log("SocialSample - OnError");
		}
		
		public override void OnCancel()
		{
			Debug.Log("SocialSample - OnCancel");
		}
	}
	
	private class LaunchShareTwitterExecutor : IInputExecutor
	{
		#region IInputExecutor implementation
		/// <summary>
		/// Casts input[0] to input[4] to string, so the array needs at least five entries, each a
		/// string or null; the shareOnTwitter rows supply five.
		/// </summary>
		public void execute (object[] input)
		{
			
			UnityToNativeSocial.DialogShareOnTwitter((string)input[0], (string)input[1], (string)input[2], (string)input[3], (string)input[4], new GenericCallback ());
		}
		#endregion
		
	}
	
	private class LaunchShareFaceExecutor : IInputExecutor
	{
		#region IInputExecutor implementation
		public void execute (object[] input)
		{
			UnityToNativeSocial.DialogShareOnFacebook((string)input[0], (string)input[1], (string)input[2], (string)input[3], (string)input[4], new GenericCallback());
		}
		#endregion
	}
	
	private class LaunchFBAppFriendRequestExecutor : IInputExecutor
	{
		#region IInputExecutor implementation
		/// <summary>
		/// Reads only input[0], the one row of FBAppFriendRequest.
		/// </summary>
		public void execute (object[] input)
		{
			UnityToNativeSocial.DialogFacebookAppFriendRequest((string)input[0], new GenericCallback ());
		}
		#endregion
	}
	
	private class LaunchFBAppFriendInvitationExecutor : IInputExecutor
	{
		#region IInputExecutor implementation
		public void execute (object[] input)
		{
			UnityToNativeSocial.DialogFacebookAppFriendInvitation((string)input[0], new GenericCallback ());
		}
		#endregion
	}
	
	private class LaunchFindTwitterFriendsExecutor : IInputExecutor
	{
		#region IInputExecutor implementation
		public void execute (object[] input)
		{
			UnityToNativeSocial.DialogFindFriendsFromTwitter((string)input[0], new GenericCallback ());
		}
		#endregion
	}
	
	private class LaunchloginFacebookExecutor : IExecutor
	{
		#region IExecutor implementation
		public void execute ()
		{
			UnityToNativeSocial.DialogFacebookAuthentication(new GenericCallback());
		}
		#endregion
	}
	
	private class LaunchloginTwitterExecutor : IExecutor
	{
		#region IExecutor implementation
		public void execute ()
		{
			UnityToNativeSocial.DialogTwitterAuthentication(new GenericCallback());
		}
		#endregion
	}
	
	private class LaunchIsFacebookConnectedExecutor : IExecutor
	{
		#region IExecutor implementation
		/// <summary>
		/// Shows the connection state as a native in-game notification rather than through a
		/// callback.
		/// </summary>
		public void execute ()
		{
			UnityToNativeUtility.NativeInGameNotification("Is Faceboook connected?: " + UnityToNativeSocial.HasFacebookConnected());
		}
		#endregion
	}
	
	private class LaunchIsTwitterConnectedExecutor : IExecutor
	{
		#region IExecutor implementation
		public void execute ()
		{
			UnityToNativeUtility.NativeInGameNotification("Is Twitter connected?: " + UnityToNativeSocial.HasTwitterConnected());
		}
		#endregion
	}
	
	public override eNavScreen getID()
	{
		return eNavScreen.Social;
	}

	public override void initializeInterface()
	{
		menuButtonRect0 = menuButtonRectForButton(0);
		menuButtonRect1 = menuButtonRectForButton(1);
		menuButtonRect2 = menuButtonRectForButton(2);
		
		//Get propeties from delegate
		CallbackFetcherProperties.OnPropertiesLoaded -= InitializeWithConfiguration;
		CallbackFetcherProperties.OnPropertiesLoaded += InitializeWithConfiguration;
		initializeInputValuesDictionary();
	}
	
	void OnDestroy()
	{
		// The event belongs to the class, not the instance, so this unsubscribe stops it calling
		// into a destroyed screen.
		CallbackFetcherProperties.OnPropertiesLoaded -= InitializeWithConfiguration;
	}
	
	private void initializeInputValuesDictionary()
	{
		// A new dictionary on each call keeps Add from throwing ArgumentException for duplicate
		// keys when the screen is initialized again.
		inputValuesDictionary = new Dictionary<string, string[,]>();
		
		// Each row holds a field label in column 0 and its default value in column 1.
		inputValuesDictionary.Add("shareOnFacebook", new string[,] {
			{"Title", "Share!"},
			{"Description", "Share with your friends"},
			{"Message", "Look at this!!"},
			{"ImageUrl", "http://cache.kotaku.com/assets/images/9/2012/01/3a86d08bcc844961a1d1050af76b122b.jpg"},
			{"linkUrl", string.Empty}
		});
		
		inputValuesDictionary.Add("shareOnTwitter", new string[,] {
			{"Title", "Share!"},
			{"Description", "Share with your friends"},
			{"Message", "Look at this!!"},
			{"ImageUrl", "http://cache.kotaku.com/assets/images/9/2012/01/3a86d08bcc844961a1d1050af76b122b.jpg"},
			{"linkUrl", string.Empty}
		});
		
		inputValuesDictionary.Add("FBAppFriendRequest", new string[,] {
			{"Request text", "Check out this awesome game!"}
		});
		
		inputValuesDictionary.Add("FBAppFriendInvitation", new string[,] {
			{"Invitation text", "Check out this awesome game!"}
		});
		
		inputValuesDictionary.Add("findTwitterFriends", new string[,] {
			{"Invitation text", "Check out this awesome game!"}
		});
		
		inputValuesDictionary.Add("dialogWithUrl", new string[,] {
			{"URL", "http://www.google.com.ar"}
		});
	}
	
	private void InitializeWithConfiguration(bool initSuccess)
	{
		Debug.Log("Properties Loaded");
	}

    public override bool DrawGUI()
    {
        // When DrawTitleBar returns true, DrawGUI returns true at once and neither window is drawn
        // this time.
        if (DrawTitleBar("Unity Test Bridge", "Social", true))
        {
            return true;
        }
		
		// The two windows need distinct IDs (0 and 1). GUI.Window returns the rect after any
		// dragging, and storing it keeps the window where it was moved.
		menuRect = GUI.Window(0, menuRect, DrawMenu, "Menu");
		// viewTopicTitle is set inside DrawScrollView, which runs after this call, so just after a
		// topic change the title still shows the old topic for one draw.
		subMenuRect = GUI.Window(1, subMenuRect, DrawScrollView, viewTopicTitle);
		
		return false;
    }
	
	private void DrawMenu(int windowID )
	{	
		if (GUI.Button(	menuButtonRect0, "Facebook")){
			// Resetting the scroll position makes the new topic start at the top instead of
			// keeping the old offset.
			scrollPos = Vector2.zero;
			viewTopic = eSocialTopic.Facebook;
		}
		if (GUI.Button(	menuButtonRect1, "Twitter")){
			scrollPos = Vector2.zero;
			viewTopic = eSocialTopic.Twitter;
		}
		if (GUI.Button(	menuButtonRect2, "Share")){
			scrollPos = Vector2.zero;
			viewTopic = eSocialTopic.Share;
		}
	}
	
	private void DrawScrollView(int windowID ){
		switch (viewTopic){
		case eSocialTopic.Facebook:
			viewTopicTitle = "Facebook";
			// scrollView gets the height measured by the previous draw, so the first draw after a
			// topic switch uses the old topic's height. The draw method then stores the new one.
			scrollPos = scrollView(scrollPos, 3, scrollViewSize);
			scrollViewSize = DrawFacebookGUI();
			break;
		case eSocialTopic.Twitter:
			viewTopicTitle = "Twitter";
			scrollPos = scrollView(scrollPos, 5, scrollViewSize);
			scrollViewSize = DrawTwitterGUI();
			break;
		case eSocialTopic.Share:
			viewTopicTitle = "Share";
			scrollPos = scrollView(scrollPos, 2, scrollViewSize);
			scrollViewSize = DrawShareGUI();
			break;
		}
		
		// Closes the scroll view that scrollView opened in whichever case ran.
		GUI.EndScrollView();
	}
	
	private float DrawFacebookGUI(){
		// The running total starts at one separator and is passed to each group as its top
		// position; each group returns its height, which is added. For example, with a separator
		// of 10 and groups of 50, the second group starts at 60 and 210 is returned.
		float totalHeight = 0 + groupHeightSeparator;
		totalHeight += drawGroup("Login To Facebook", "Login", totalHeight, launchloginFacebookExec);
		totalHeight += drawGroup("Is Facebook connected?", "Check", totalHeight, launchIsFacebookExec);
		totalHeight += drawGroupWithInput("Send Facebook app request", "Request", totalHeight, launchFBAppFriendRequestExec, inputValuesDictionary["FBAppFriendRequest"]);
		totalHeight += drawGroupWithInput("Send Facebook app invitation", "Invitation", totalHeight, launchFBAppFriendInvitationExec, inputValuesDictionary["FBAppFriendInvitation"]);
		return totalHeight;
	}
	
	private float DrawTwitterGUI(){
		// Three groups, measured the same way as the Facebook view.
		float totalHeight = 0 + groupHeightSeparator;
		totalHeight += drawGroup("Login To Twitter", "Login", totalHeight, launchloginTwitterExec);
		totalHeight += drawGroup("Is Twitter connected?", "Check", totalHeight, launchIsTwitterExec);
		totalHeight += drawGroupWithInput("Find Twitter friends", "Find", totalHeight, launchFindTwitterFriendsExec, inputValuesDictionary["findTwitterFriends"]);
		return totalHeight;
	}
	
	private float DrawShareGUI(){
		// Both share groups read five-row arrays, which their executors cast entry by entry.
		float totalHeight = 0 + groupHeightSeparator;
		totalHeight += drawGroupWithInput("Share with Facebook", "Share on Facebook", totalHeight, launchShareFaceExec, inputValuesDictionary["shareOnFacebook"]);
		totalHeight += drawGroupWithInput("Share with Twitter", "Share on Twitter", totalHeight, launchShareTwitterExec, inputValuesDictionary["shareOnTwitter"]);
		return totalHeight;
	}
}
