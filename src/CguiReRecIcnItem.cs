/// <summary>
/// Puts one item icon on a single layer and can skip its intro animation when it opens.
/// </summary>
public class CguiReRecIcnItem: CguiAe
{
	//アニメ
	private enum eLayer
	{
		itemIcn = 0,
		num,
	}
	private bool _inAnim;


	public CguiReRecIcnItem()
	{
	}

	//アイテムのアイコンを入れる
   public void SetItemTex( UnityEngine.Sprite sprite, long masterId = 0, CguiCoIcnAll.eIconType type = CguiCoIcnAll.eIconType.item )
   {
		// Gift and gem icons use their own offset helpers, and every other type uses the item
		// helper. masterId is narrowed to int.
		switch( type )
		{
		case CguiCoIcnAll.eIconType.gift:
		  CmenuUtility.SettingTexOffsetGift( _ae.GetLayer( ConvLayerIdx((int)eLayer.itemIcn) ), sprite,(int)masterId,1.0f,1.0f);
		break;
		case CguiCoIcnAll.eIconType.gem:
		  CmenuUtility.SettingTexOffsetGemBig( _ae.GetLayer( ConvLayerIdx((int)eLayer.itemIcn) ), sprite,(int)masterId,1.0f,1.0f);
		break;
		default:
		  CmenuUtility.SettingTexOffsetItem( _ae.GetLayer( ConvLayerIdx((int)eLayer.itemIcn) ), sprite,(int)masterId,1.0f,1.0f);
		break;
		}
   }

	public void SetPlayInAnim( bool inAnim )
	{
		_inAnim = inAnim;
	}

	//開始
	public override void Open( float time = 0.0f )
	{
		base.Open( 0.0f );
		// _inAnim defaults to false, so unless SetPlayInAnim(true) was called, the open animation
		// jumps to its last frame and the icon appears already settled.
		if ( !_inAnim )
		{
			Play( GetOpenIndex(), false, (float)(_ae.GetAnimFrame( GetOpenIndex() ) - 1), false );
		}
	}


}
