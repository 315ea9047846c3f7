/// <summary>
/// Base of the reward operations; holds the reward kinds by their CmenuUtility.GetRewardDataType
/// numbers (CmenuUtility.eRewardDlgType), plus gems, which that never returns.
/// </summary>
public class CresOpeBase
{
	public enum eRewardType
	{
		Item			= (int)CmenuUtility.eRewardDlgType.item,
		God				= (int)CmenuUtility.eRewardDlgType.god,
		Student			= (int)CmenuUtility.eRewardDlgType.chara,
		StudentTrust	= (int)CmenuUtility.eRewardDlgType.charaTrust,
		StudentExp		= (int)CmenuUtility.eRewardDlgType.charaExp,
		Gift			= (int)CmenuUtility.eRewardDlgType.gift,
		Orb				= (int)CmenuUtility.eRewardDlgType.orb,
		Costume			= (int)CmenuUtility.eRewardDlgType.costume,
		Dia,
	}
}
