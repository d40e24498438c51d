// Stand-in of the web view plug-in: WebViewObject records what it is asked to show; the page's
// messages come through CallFromJS, as the native view sends them.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string url;
	public bool visible;
	public int[] margins = new int[4];
	private Action<string> _callback;

	public void Init(Action<string> cb, bool transparent)
	{
		_callback = cb;
	}

	public void LoadURL(string inUrl)
	{
		url = inUrl;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		margins = new int[] { left, top, right, bottom };
	}

	public void SetVisibility(bool inVisible)
	{
		visible = inVisible;
	}

	public void CallFromJS(string message)
	{
		if (_callback != null)
			_callback(message);
	}
}
