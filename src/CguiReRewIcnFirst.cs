/// <summary>
/// Sets the icon layer to the swap sprite indexed by eType, or clears it for non. Entry i of
/// _changeSprite is used for eType value i.
/// </summary>
public class CguiReRewIcnFirst: CguiAe
{
	//レイヤー用
	private enum eLayer
	{
		icon = 0,
	}

	//スプライト用
	public enum eType
	{
		newItem = 0,
		newGod,
		crystal,
		overGod,
		limitItem,
		limitGod,
		
		non = -1,	//スプライトを取らないもの
	}

	public CguiReRewIcnFirst()
	{
	}
	//スプライトを設定する
	public void SetTexType( eType type)
	{
		if ( type != eType.non )
		{
			UnityEngine.Sprite sprite = _changeSprite[(int)type];
			_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.icon), sprite);
		}
		else
		{
			_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.icon), null);
		}
	}
	
}
