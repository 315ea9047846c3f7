// Flow screens' state machines, each driven through its own Run on a screen built on an inactive object
// (no Awake, no frames), with the fields its scene would set.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Game statics")]
public class FlowRules
{
	const BindingFlags F = BindingFlags.NonPublic | BindingFlags.Instance;

	internal static object Get(object o, string name) { return o.GetType().GetField(name, F).GetValue(o); }

	internal static void Set(object o, string name, object v)
	{
		FieldInfo f = o.GetType().GetField(name, F);
		f.SetValue(o, v is string s && f.FieldType.IsEnum ? Enum.Parse(f.FieldType, s) : v);
	}

	internal static void Run(object flow) { flow.GetType().GetMethod("Run", F).Invoke(flow, null); }

	// The book's sort window closed with the order unchanged hands the pad and the grid back.
	[Fact]
	public void BookBox_SortClosedUnchangedEnablesTheButtons()
	{
		var obj = new GameObject("bookBox");
		obj.SetActive(false);
		var book = obj.AddComponent<CbookBox>();
		var mgr = obj.AddComponent<CstateManager>();
		var gui = obj.AddComponent<CguiBookBox>();
		var pad = obj.AddComponent<CbuttonCtrl>();
		var sort = obj.AddComponent<Csort>();
		Set(mgr, "_gui", new CguiObject[] { gui });
		Set(sort, "_stateMgr", new[] { mgr });
		Set(sort, "_sortParam", new CsortParam { filterEleTable = new bool[0], filterAbiTable = new bool[0] });
		Set(book, "_stateMgr", new[] { mgr });
		Set(book, "_coverBase", new CcoverBase[] { null, null, sort });
		Set(book, "_pad", pad);
		Set(book, "_state", "sort");
		pad.SetBtnEnable(false);

		Run(book);
		Assert.Equal("start", Get(book, "_state").ToString());
		Assert.True(pad.Enabled);
		Assert.True((bool)Get(gui, "_enableBtn"));
		UnityEngine.Object.DestroyImmediate(obj);
	}
}
