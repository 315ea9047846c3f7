// Rules of GUI parts, each driven through the part's own methods on elements built as the scenes would
// hold them (children set on _childInfo).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Game statics")]
public class GuiRules : IDisposable
{
	const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
	readonly List<GameObject> made = new List<GameObject>();

	// An element of type T with the given children.
	T Gui<T>(params CguiObject[] children) where T : CguiObject
	{
		GameObject go = new GameObject(typeof(T).Name);
		made.Add(go);
		T gui = go.AddComponent<T>();
		typeof(CguiObject).GetField("_childInfo", Private).SetValue(gui, children.Select(c => new CguiObject.sChild { gui = c }).ToArray());
		return gui;
	}

	public void Dispose()
	{
		foreach (GameObject go in made) UnityEngine.Object.DestroyImmediate(go);
	}

	// With the main and costume gacha shown, each of the first two buttons gets its own type's update mark.
	[Fact]
	public void GacTypeSelect_UpdateMarkFollowsEachShownType()
	{
		CguiObject[] marks = { Gui<CguiObject>(), Gui<CguiObject>(), Gui<CguiObject>() };
		CguiGacTypeSelect select = Gui<CguiGacTypeSelect>(marks.Select(m => Gui<CguiObject>(Gui<CguiGacTypeSelectBtn>(m))).ToArray());
		typeof(CguiGacTypeSelect).GetField("_main", Private).SetValue(select, true);
		typeof(CguiGacTypeSelect).GetField("_cos", Private).SetValue(select, true);

		select.SetUpdate(false, true, true);
		Assert.False(marks[0].gameObject.activeInHierarchy);
		Assert.True(marks[1].gameObject.activeInHierarchy);
	}

	// -1 (no turn, as Cgame passes when there is no order object) takes the turn from every character.
	[Fact]
	public void GaFrameUnder_TurnMinusOneClearsTheTurn()
	{
		CguiGaSubTurn_[] charas = { Gui<CguiGaSubTurn_>(), Gui<CguiGaSubTurn_>(), Gui<CguiGaSubTurn_>(), Gui<CguiGaSubTurn_>() };
		CguiGaFrameUnder_ under = Gui<CguiGaFrameUnder_>(charas);

		under.SetTurn(2);
		under.SetTurn(-1);
		Assert.All(charas, c => Assert.False((bool)typeof(CguiGaSubTurn_).GetField("mTurn", Private).GetValue(c)));
	}
}
