/// <summary>
/// Gui・ガチャ結果表示
/// </summary>
public class CguiGaFortune : CguiChangeSprite
{
	//================================================================
	// 定数定義
	//================================================================
	/// <summary>
	/// レイヤー
	/// </summary>
	private enum eLayer
	{
		// パラメータを変更するベース
		rank = 0,
		/// <summary>
		/// The enum order fixes the integer layer indices passed to SetSprite and SetLayerActive:
		/// rank 0, kichi 1, rank_add 2, kichi_add 3, onemore 4, onemore_add 5, txt 6, txt_add 7.
		/// </summary>
		kichi,
		// パラメータを変更する加算層
		rank_add,
		kichi_add,
		// もう一回を変更するベース
		onemore,
		// もう一回を変更する加算層
		onemore_add,
		// 文言
		txt,
		txt_add,
	}

	/// <summary>
	/// These are the sprite indices handed to SetSprite. Values 0 to 3 equal the matching eType
	/// values, so each rank type and its rank sprite share a number.
	/// </summary>
	private enum eSprite
	{
		// パラメータ変更
		sue = 0,
		sho = 1,
		chu = 2,
		dai = 3,
		// もう１回
		kichi_s = 4,
		kichi_g = 5,
		// 文言
		txt_sue = 6,
		txt_sho = 7,
		txt_chu = 8,
		txt_dai = 9,
	}

	/// <summary>
	/// fortuneの種類
	/// </summary>
	public enum eType : int
	{
		// 末
		sue = 0,
		// 小
		sho = 1,
		// 中
		chu = 2,
		// 大
		dai = 3,

		num
	}
	
	//================================================================
	// 関数
	//================================================================

	public void SetType(int type)
	{
		// Only 0 to 3 are accepted. Any other value returns before anything is drawn, so every
		// layer, including both onemore layers, keeps its previous state.
		if (type < 0 || type >= (int)eType.num)
			return;


		// Stays false for sue, sho and chu; only the dai case sets it, which turns the onemore
		// layers on.
		bool kichi = false;

		switch (type)
		{
			case (int)eType.sue:
				SetSprite((int)eLayer.rank, (int)eSprite.sue);
				SetSprite((int)eLayer.kichi, (int)eSprite.kichi_s);
				SetSprite((int)eLayer.rank_add, (int)eSprite.sue);
				SetSprite((int)eLayer.kichi_add, (int)eSprite.kichi_s);
				SetSprite((int)eLayer.txt, (int)eSprite.txt_sue);
				SetSprite((int)eLayer.txt_add, (int)eSprite.txt_sue);
				break;
			case (int)eType.sho:
				SetSprite((int)eLayer.rank, (int)eSprite.sho);
				SetSprite((int)eLayer.kichi, (int)eSprite.kichi_s);
				SetSprite((int)eLayer.rank_add, (int)eSprite.sho);
				SetSprite((int)eLayer.kichi_add, (int)eSprite.kichi_s);
				SetSprite((int)eLayer.txt, (int)eSprite.txt_sho);
				SetSprite((int)eLayer.txt_add, (int)eSprite.txt_sho);
				break;
			case (int)eType.chu:
				SetSprite((int)eLayer.rank, (int)eSprite.chu);
				SetSprite((int)eLayer.kichi, (int)eSprite.kichi_s);
				SetSprite((int)eLayer.rank_add, (int)eSprite.chu);
				SetSprite((int)eLayer.kichi_add, (int)eSprite.kichi_s);
				SetSprite((int)eLayer.txt, (int)eSprite.txt_chu);
				SetSprite((int)eLayer.txt_add, (int)eSprite.txt_chu);
				break;
			case (int)eType.dai:
				SetSprite((int)eLayer.rank, (int)eSprite.dai);
				// dai is the only type that puts kichi_g on the kichi layers; the other three
				// types use kichi_s.
				SetSprite((int)eLayer.kichi, (int)eSprite.kichi_g);
				SetSprite((int)eLayer.rank_add, (int)eSprite.dai);
				SetSprite((int)eLayer.kichi_add, (int)eSprite.kichi_g);
				SetSprite((int)eLayer.txt, (int)eSprite.txt_dai);
				SetSprite((int)eLayer.txt_add, (int)eSprite.txt_dai);
				kichi = true;
				break;
		}

		// Each valid call sets both onemore layers, so a dai call followed by another type hides
		// them again. For example, SetType(3) then SetType(1) leaves them inactive.
		SetLayerActive((int)eLayer.onemore, kichi);
		SetLayerActive((int)eLayer.onemore_add, kichi);

	}
}
