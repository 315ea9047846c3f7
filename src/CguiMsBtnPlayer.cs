/*
 * Specialises the player card so its page cycle shows a gate panel, then parameters, attack and
 * title, while the character and god panels stay visible. It replaces the child indexes after base
 * Init, also forwards common info to the gate panel, and ignores host setup.
 */
using UnityEngine;

public class CguiMsBtnPlayer : CguiMrBtnPlayer
{
	//---------------------
	//--GUIチャイルドインデックス
	private enum eMsChild
	{
		/// <summary>
		/// Values: ikesu 0, param 1, attack 2, title 3, paramNum 4, chat 4, chara 5 and god 6.
		/// </summary>
		beginParam=0,
		ikesu=beginParam,
		param,		//パラメーター
		attack,		//攻撃
		title,		//称号
		endParam = title + 1,
		paramNum = endParam - beginParam,
		chat = endParam,
		chara,		//キャラ
		god,		//ゴッド
		num
	};

	public override void InitSetHost(bool host)
	{
		//処理しない
	}

	//------------------------------
	//--CguiMsGatePlayer
	public void SetIkesuInfo(string ikesuNo, string gateDiff, string gateName)
	{
		CguiMsGatePlayer gate = GetChildGui((int)eMsChild.ikesu) as CguiMsGatePlayer;
		if( gate != null ){
			gate.SetGateInfo(ikesuNo,gateDiff,gateName);
		}
	}

	//-----------
	//--共通情報
	public override void SetCommonInfo(int rank, string name, int virtue, string comment, bool sub)
	{
		base.SetCommonInfo(rank,name,virtue,comment,sub);
		// The rank is converted to text once with GetRankStr and sent to the gate panel together
		// with the raw fields.
		string rankStr = GetRankStr(rank);
		
		//---------------
		//--ゲートの子
		CguiMsGatePlayer gate = GetChildGui((int)eMsChild.ikesu) as CguiMsGatePlayer;
		if( gate != null ){
			gate.SetCommonInfo(rankStr,name,virtue,comment);
		}
	}
	//------------------
	//--表示の描画処理更新
	public override void UpdateDisp()
	{
		//---------------
		//--ページ情報
		int pageIdx = _pageIdx % (int)eMsChild.paramNum;
		int dispIdx = -1;
		
		//---------------
		//--データ格納
		int loop = 0;
		// Example: _pageIdx 6 gives pageIdx 2, so children 0 to 3 are hidden and only the attack
		// panel is shown again. The chat child at 4 is left untouched.
		while(loop < (int)eMsChild.paramNum )
		{
			//初期は見えなくする
			GetChildGui(loop).Hide(true);
			loop ++;
		}

		switch(pageIdx)
		{
		case 0:
			//部屋ID
			dispIdx = 0;
			break;
		case 1://パラメーター
			dispIdx = _paramChildIdx;
			break;
		case 2://攻撃
			dispIdx = _attackChildIdx;
			break;
		case 3://称号
			dispIdx = _titleChildIdx;
			break;
		default:
			break;
		}
		
		//---------------
		//--データ格納
		if(dispIdx != -1 ){	GetChildGui(dispIdx).Hide(false);}

		//---------------
		//--データ格納
		GetChildGui((int)eMsChild.chara).Hide(false);
		GetChildGui((int)eMsChild.god).Hide(false);
	}


	//-------------
	//--初期化処理
	protected override void Init()
	{
		// base.Init runs first, so the index assignments below replace whatever the base class
		// set.
		base.Init();
		//--子ギズモ名からインデックスを取得
		_paramChildIdx =  (int)eMsChild.param;
		_attackChildIdx = (int)eMsChild.attack;
		_titleChildIdx = (int)eMsChild.title;
		_chatChildIdx = (int)eMsChild.chat;
		_godChildIdx =(int)eMsChild.god;
		_charaChildIdx = (int)eMsChild.chara;
	}
}
