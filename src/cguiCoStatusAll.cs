/*
 * Combines a status panel in child 0, a god icon in child 1 and a character sprite on layer 0,
 * forwarding each setter to the right part.
 */
using _TIT02;
using UnityEngine;

public class CguiCoStatusAll : CguiAe
{
	private enum eChild
	{
		status,
		god
	}

	private enum eLayer
	{
		chara
	}

	public void SetStatus(int val, CguiCoStatus.eFont font)
	{
		CguiCoStatus cguiCoStatus = _childInfo[0].gui as CguiCoStatus;
		// Always passes the default raised flag of false, so stats set through this wrapper never
		// show the raised style.
		cguiCoStatus.SetStatus(val, font);
	}

	public void SetRare(int rare)
	{
		CguiCoIcnGod cguiCoIcnGod = _childInfo[1].gui as CguiCoIcnGod;
		cguiCoIcnGod.SetRare(rare);
	}

	public void SetLevel(int lv)
	{
		CguiCoIcnGod cguiCoIcnGod = _childInfo[1].gui as CguiCoIcnGod;
		cguiCoIcnGod.SetLevel(lv);
	}

	public void SetGod(Sprite sp, int godId)
	{
		CguiCoIcnGod cguiCoIcnGod = _childInfo[1].gui as CguiCoIcnGod;
		cguiCoIcnGod.SetGod(sp, godId);
	}

	public void SetChara(Sprite sp)
	{
		_ae.SetLayerSprite(ConvLayerIdx(0), sp);
	}

	public void SetElement(Sprite sp)
	{
		CguiCoIcnGod cguiCoIcnGod = _childInfo[1].gui as CguiCoIcnGod;
		cguiCoIcnGod.SetElement(sp);
	}
}
