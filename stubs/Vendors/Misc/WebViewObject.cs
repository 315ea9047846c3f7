// Stand-in for unity-webview's WebViewObject: keeps the url, margins and visibility; shows nothing, calls nothing.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public delegate void Callback(string msg);

	Callback _callback;
	string _url;
	bool _visibility;
	int _left, _top, _right, _bottom;

	public void Init(Callback cb = null, bool transparent = false, string ua = "", Callback err = null, Callback ld = null, bool enableWKWebView = false)
	{
		_callback = cb;
	}

	public void LoadURL(string url)
	{
		_url = url;
	}

	public void SetVisibility(bool v)
	{
		_visibility = v;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		_left = left;
		_top = top;
		_right = right;
		_bottom = bottom;
	}
}
