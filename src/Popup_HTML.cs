/*
 * Shows a web page inside a popup. Show requires type to be set and has setupPopupForType build a
 * localized URL and title for it. It then creates a WebViewObject, loads the URL and fits the view
 * over the popup's BoxCollider by projecting its corners to screen margins. For the two share
 * types, marked messages from the page close the popup. Close runs the one-shot closeCallback, and
 * Exit_Popup, also run from OnDestroy, destroys the web view and resets type to None.
 */
using UnityEngine;
using System;

public class Popup_HTML : Popup 
{
	private string _url = string.Empty;
	public Action closeCallback;
	public delegate void closeMeCallback();
	public closeMeCallback CloseMeCallback;
	public GameObject fullScreenCloseButton;
	public HTML_Popup_Type type;
	public Texture2D texScreenshot;
	private WebViewObject _webViewObject;
	/// <summary>
	/// Rises with each screenshot share, so the file URL gets a new query string every time.
	/// </summary>
	private int screenshotCacheNum = 0;
	
	public override void Show()
	{
		// A popup reused after Exit_Popup needs its type set again before each Show.
		if(type == HTML_Popup_Type.None)
		{
			Debug.LogError("*** You must set the popup type variable before calling show!");
			return;
		}
		
		base.Show();
		
		BoxCollider boxCollider = (BoxCollider)GetComponent<Collider>();
		Vector3[] points = new Vector3[8];
		Vector3 center = boxCollider.center;
		
		Vector3 extents = boxCollider.size/2;
		
		// Each bit of i picks the sign of one axis, so the loop visits all eight box corners; e.g.
		// i = 3 gives (-x, -y, +z) and i = 4 gives (+x, +y, -z), the lowest and highest x and y
		// used for the margins below.
		for (int i=0; i<8; i++) {
		    Vector3 extentVar = extents;
		    extentVar.Scale(new Vector3((i&1)==0?1:-1,(i&2)==0?1:-1,(i&4)==0?1:-1));
		    Vector3 cornerPt = center+extentVar;
		    points[i] = transform.TransformPoint(cornerPt);  
		    
		    points[i] = HUDCamera.instance.camera.WorldToScreenPoint(points[i]);
		}
		
		setupPopupForType(type);

		_webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
		_webViewObject.Init(CallBackEvent, false);

		_webViewObject.LoadURL(_url);

		// Screen y grows upward, so Screen.height minus corner 4's y is the gap above the box and
		// corner 3's y is the gap below; they go in SetMargins' second and fourth slots.
		int left = (int)points[3].x;
		int right = Screen.width - (int)points[4].x;
		int bottom = Screen.height - (int)points[4].y;
		int top = (int)points[3].y;
		
		_webViewObject.SetMargins(left, bottom, right, top);

        _webViewObject.SetVisibility(true);

		UpdateUI();
	}
	
	private void CallBackEvent(string message)
	{
		Debug.Log(string.Format("CallFromJS[{0}]", message));
		
		switch(type)
		{
			case HTML_Popup_Type.FBShareScreenshot:
			case HTML_Popup_Type.FBShareBirthAnnouncement:
				// Only a message carrying one of these markers closes the popup; anything else is
				// just logged.
				if(message.Contains("form?msg=") || message.Contains("AndroidMessage:"))
				{
					if(message.Contains("form?msg=")){
						message = message.Replace("form?msg=", string.Empty);
						message = WWW.UnEscapeURL(message);
					}
					
					if(message.Contains("AndroidMessage:")){
						message = message.Replace("AndroidMessage:", string.Empty);
					}
					
					InstantHide();
				}
				break;
		}
	}
	
	public override void ButtonRelease(string inAction)
	{
		switch(inAction)
		{
			case "Close":
				// closeCallback is cleared after one call, while CloseMeCallback stays set and
				// runs on every Close.
				if(closeCallback != null){
					closeCallback();
					closeCallback = null;
				}
				if(CloseMeCallback != null){
					CloseMeCallback();
				}
			break;
		}
		
		base.ButtonRelease(inAction);
	}

	public override void UpdateUI()
	{
	}
	
	public override void Exit_Popup()
	{
		type = HTML_Popup_Type.None;
		
		if(_webViewObject != null)
		{
			Destroy(_webViewObject.gameObject);
		}
		
		closeCallback = null;
		base.Exit_Popup();
	}
	
	void OnDestroy()
	{
		Exit_Popup();
	}
	
	public string GetUrl()
	{
		return _url;
	}
	
	public void setupPopupForType(HTML_Popup_Type type)
	{
		SystemLanguage currentLanguage = LocalizationData.instance.currentLanguage;
		string currentLanguageFieldName = LocalizationData.GetFieldNameFromSystemLanguage (currentLanguage);
		switch(type)
		{
			case HTML_Popup_Type.Newspaper:
				_url = ConfControl.NewsURL;
				// The language field name goes in front of "/ingame", so ".../ingame" becomes
				// ".../<field name>/ingame".
				_url = _url.Replace("/ingame", "/" + currentLanguageFieldName + "/ingame");
				titleLabel.text = LocalizationData.GetString("4287");
				break;
			
			case HTML_Popup_Type.Feedback:
				
				_url = ConfControl.FeedbackURL.Replace("/ingame", "/" + currentLanguageFieldName + "/ingame");
				
				titleLabel.text = LocalizationData.GetString("4309");
				break;
				
			case HTML_Popup_Type.FBShareScreenshot:
				screenshotCacheNum++;
				_url = "file://" + ScreenshotManager.GetFBShareScreenshotWebviewPath() + "?screenshotCacheNum=" + screenshotCacheNum;
				titleLabel.text = LocalizationData.GetString("4310");
				break;
				
			case HTML_Popup_Type.FBShareBirthAnnouncement:
				screenshotCacheNum++;
				_url = "file://" + ScreenshotManager.GetFBShareScreenshotWebviewPath() + "?screenshotCacheNum=" + screenshotCacheNum;
				titleLabel.text = LocalizationData.GetString("4257");
				break;
				
			default:
				_url = "http://game.example";
				titleLabel.text = "Tunnel Town";
				break;
		}
		
		Debug.Log("HTML URL:" + _url);
	}
}
