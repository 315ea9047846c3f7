/// <summary>
/// Sets layer 0's sprite to the _changeSprite entry at a given index.
/// </summary>
public class CguiEvBtnCommon : CguiAe
{
	public void SetType(int type)
	{
		_ae.SetLayerSprite(ConvLayerIdx(0), _changeSprite[type]);
	}
}
