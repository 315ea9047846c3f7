/// <summary>
/// Owned-over-maximum counter. SetText writes and right-anchors both numbers on each call, and
/// Begin fills the separator from master text once.
/// </summary>
public class CguiTrLiTxt : CguiAe
{
	//自身のフォントIDリスト
	private enum eFont
	{
		num = 0, //所持数
		slash,	//所持数とMAX数の間の/
		max,	//最大所持数
	}
	
	public void SetText(int num,int max){
		CfontObject font = _fontCtrl.GetFontObject( (int)(eFont.num) );
		font.SetText( num.ToString() );
		font.SetFontSize(18.0f);
		font.SetAnchor(eFontAnchor.mr);
		
		font = _fontCtrl.GetFontObject( (int)(eFont.max) );
		font.SetText( max.ToString() );
		font.SetFontSize(18.0f);
		font.SetAnchor(eFontAnchor.mr);
	}
	
	protected override void Begin () 
	{
		base.Begin ();
		CfontObject font = _fontCtrl.GetFontObject( (int)(eFont.slash) );
		// A leading zero does not make a C# literal octal, so this requests text 14.
		font.SetText( Cserver.GetMasterTextText(014) );
		font.SetFontSize(18.0f);
	}
}
