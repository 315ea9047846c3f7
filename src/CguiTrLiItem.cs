/// <summary>
/// One selectable entry made of a button, a material row and a cost child. Begin gives the button
/// its sprite type, and the getters give the parent list access to the material and cost children.
/// </summary>
public class CguiTrLiItem : CguiCoMnButton
{
	//	自身の子供IDリスト
	private enum eChild
	{
		btn = 0,						//ボタン
		mat,							//素材
		cost,							//コスト
	}
	
	protected override void Begin () 
	{
		base.Begin ();
		CguiTrToBtnList btn = (CguiTrToBtnList)_childInfo[(int)(eChild.btn)].gui;
		btn.SetSpriteType(CguiTrToBtnList.eSprite.limit);
	}
	
	public CguiTrEvMat GetMat(){
		return (CguiTrEvMat)_childInfo[(int)(eChild.mat)].gui;
	}
	
	public void SetCost(int cost){
		
		CguiTrEvCost costCtrl = (CguiTrEvCost)_childInfo[(int)(eChild.cost)].gui;
		
		costCtrl.SetCost(cost);
		
	}
}
