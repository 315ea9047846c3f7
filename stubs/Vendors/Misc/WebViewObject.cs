// Stand-in for unity-webview's WebViewObject: loads and shows nothing, calls nothing back.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public delegate void Callback(string msg);

	public void Init(Callback cb = null, bool transparent = false, string ua = "", Callback err = null, Callback ld = null, bool enableWKWebView = false)
	{
	}

	public void LoadURL(string url)
	{
	}

	public void SetVisibility(bool v)
	{
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}
}
