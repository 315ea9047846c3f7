/*
 * Holder whose only child is the key display panel, returned by GetClassPtDspKey.
 */
using UnityEngine;

public class CguiReChDspKey : CguiAe
{
	//	Child
	private enum eChild
	{
		key_all = 0,		//	アルバムの後ろ
		num,		//	最大Child数
	}

	public CguiReChDspKey()
	{
		
	}

	public CguiReChPtDspKey GetClassPtDspKey()
	{
		return _childInfo[ (int)eChild.key_all].gui as CguiReChPtDspKey;
	}
}
