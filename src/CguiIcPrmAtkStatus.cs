/*
 * Reuses the attack status display with 4 entries; Init sets _infoNum after base.Init, so it
 * replaces any value the base set.
 */
using UnityEngine;


//クエスト選択時の自分のステータス表示
public class CguiIcPrmAtkStatus : CguiDsPrmAttackAll
{
	private	enum eIcChild
	{
		attack01 = 0,
		attack02,
		attack03,
		attack04,

		virtue01,
		virtue02,
		virtue03,
		virtue04,

		skill01,
		skill02,
		skill03,
		skill04,

		num
	};

	private const int	c_icInfoNum = 4;

	//コンストラクタ
	public	CguiIcPrmAtkStatus(){}

	//初期化クラス
	protected override void Init()
	{
		base.Init();

		_infoNum = c_icInfoNum;
	}
}
