/// <summary>
/// Shows a label and a formatted cost, both from master text. A cost of 0 blanks both.
/// </summary>
public class CguiTrEvCost : CguiAe
{
	//自身のフォントIDリスト
	private enum eFont
	{
		text = 0, //名前
		cost,	//コスト量
	}
	
	public void SetCost(int cost){
		
		CfontObject font = _fontCtrl.GetFontObject( (int)(eFont.cost) );
		font.SetAnchor(eFontAnchor.mr);
		font.SetFontSize(18.0f);
		
		// Groups digits with separators and appends master text 175; 12345 becomes "12,345"
		// followed by that text.
		string text = string.Format("{0:#,0}",cost) + Cserver.GetMasterTextText(175);
		if(cost == 0){
			text = string.Empty;
		}
		font.SetText( text );
		
		CfontObject fontT = _fontCtrl.GetFontObject( (int)(eFont.text) );
		string textString = Cserver.GetMasterTextText(116);
		// The label is cleared along with the cost, so a zero cost leaves the row empty.
		if(cost == 0){
			textString = string.Empty;
		}
		fontT.SetText( textString );
	}
	
	protected override void Begin () 
	{
		base.Begin ();
	
		CfontObject font = _fontCtrl.GetFontObject( (int)(eFont.text) );
		font.SetAnchor(eFontAnchor.ml);
		font.SetFontSize(18.0f);
		
	}
}
