/*
 * Serializes an array of cue entries, each a TextAsset and a sound ID, which the manager registers
 * under array index plus offset.
 */
using UnityEngine;
using System;

//! @~Japanese
//! @brief サウンドリソース定義用クラス
public class CsoundResourcesCri : CsoundResources
{
	[SerializeField]
	private Cres[]					_res;

	public Cres[] res
	{
		get {return _res;}
		set {_res = value;}
	}

	/// リソースキャッシュ定義クラス
    [Serializable]
	public class Cres
	{
		[SerializeField]
		private TextAsset			_criData;		// ＡＳＣＩＩ解析済み音楽情報データ

		/// <summary>
		/// Above zero makes the manager load the cue sheet from the download path instead of the
		/// ROM path.
		/// </summary>
		[SerializeField]
		private int					_soundID;		// サウンドタイプ

		public TextAsset			criData
		{
			get {return _criData;}
			set {_criData = value;}
		}

		public int					soundID
		{
			get {return _soundID;}
			set {_soundID = value;}
		}
	}
}
