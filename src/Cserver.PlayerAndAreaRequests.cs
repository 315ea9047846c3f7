using System;
using UnityEngine;
using System.Collections.Generic;
using elrinex.entity;
using elrinex.entity.common;
using elrinex.response;
using elrinex.response.common;
using elrinex.response.data;
using elrinex.response.main;
using elrinex.response.other;
using elrinex.response.status;

/// <summary>
/// ゲームサーバーとの通信処理
/// </summary>
public partial class Cserver : MonoBehaviour
{
//--------------------------------------------//
//--------------------------------------------//
//-- 通信時処理                             --//
//--------------------------------------------//
//--------------------------------------------//
		/// <summary>
		/// 初期化
		/// </summary>
		public static void Initialize()
		{
			// Runs before anything else, so the first Send/Receive call gets past its _isEnd gate,
			// and IsReqSuccess has a fresh flag array to read.
			_isEnd				= true;
			_isSuccess			= true;
			_initializeSuccess	= true;
			_errorMsg			= string.Empty;

			// Holds one success flag for each request kind, indexed by the integer value of
			// eRequestType. SetResult writes the slot named by _prevReq and IsReqSuccess reads it,
			// so every eRequestType value used here must stay below the array length.
			_reqSuccess		= new bool[110];
			// Instantiates the server prefab from Resources, names it, and keeps its
			// LorvariaWebManager. Every network request in this class goes through _mWebManager,
			// so Initialize must run before any of them.
			GameObject obj	= Instantiate(Resources.Load("system/server")) as GameObject;
			obj.name = "server";
			_mWebManager = obj.GetComponent<LorvariaWebManager>();
		    
			// Requests issued after this use the MAIN connection type.
			LorvariaHttp.SetConnectType(eHttpConnectType.MAIN);

			// マスターデータの削除
			_areaResponse		= null;
			// Drops the cached responses listed here so that data from an earlier session is not
			// read. _urlResponse, _costumeResponse and _masterDataResponse are not reset here.
			_authResponse		= null;
			_deckResponse		= null;
			_enemyResponse		= null;
			_godResponse		= null;
			_itemResponse		= null;
			_playerResponse		= null;
			_presentResponse	= null;
			_studentResponse	= null;

		    // A cached master file is loaded only when it already exists in the cache. On a first
		    // run none exist, and these tables stay unloaded until ReceiveMasterData downloads
		    // them.
		    if (CsaveData.ExistData(ePath.cache, _masterNameList[(int)eMasterDataType.errorCode] + cMASTER_EXT))
		    {
		        Cserver.LoadMasterData(eMasterDataType.errorCode);        // エラーコードは常に最初に展開する
		    }
		    if (CsaveData.ExistData(ePath.cache, _masterNameList[(int)eMasterDataType.url] + cMASTER_EXT))
		    {
		        Cserver.LoadMasterData(eMasterDataType.url);              // WebViewの為、起動時にローカルのURLデータ呼び出しを行う
		    }
		    if (CsaveData.ExistData(ePath.cache, _masterNameList[(int)eMasterDataType.text] + cMASTER_EXT))
		    {
		        Cserver.LoadMasterData(eMasterDataType.text);             // WebViewの為、起動時にローカルのURLデータ呼び出しを行う
		    }
		}
		
		/// <summary>
		/// フラグのクリア
		/// </summary>
		public static void	ClearFlag()
		{
			// Only the success flag is reset. _isEnd, _errorMsg, _errorCode and the per-request
			// flags keep their current values.
			_isSuccess			= true;
		}

		/// <summary>
		/// Req通信セット済みかチェック
		/// </summary>
		public static bool IsReqSuccess(eRequestType reqType)
		{
			// If this is called before Initialize has created the array, it answers false for
			// every request type instead of throwing.
			if(_reqSuccess != null)
			{
				return _reqSuccess[(int)reqType];
			}

			return false;
		}

		/// <summary>
		/// Completion step for a response that carries its error inside a WWWResponse wrapper. It
		/// ends the in-flight request and records success in the _prevReq slot. On failure it
		/// builds _errorMsg in this order of preference: the master error message, then the server
		/// message plus the code, then the localized connect error plus the code.
		/// </summary>
		private static void		SetResult<T>(WWWResponse<T> response, LorvariaWebResultCodeType resultCode)
		{
			// This runs on every outcome, so a failed request also releases the
			// one-request-at-a-time gate that each Send/Receive method checks.
			_isEnd = true;

			_sameFrame = false;

			Debug.Log("ResultCode => " + resultCode);

			if(resultCode != LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
			{
				// The request method sets _prevReq before it starts the web call, so this slot
				// belongs to the request that has just completed.
				_reqSuccess[(int)_prevReq] = false;
				
				_isSuccess = false;

				// Cleared so that text from an earlier failure cannot carry over into this one.
				_errorMsg = string.Empty;

				if(response != null && response.error != null)
				{
					// A master entry for the code wins, and no code is appended to its message.
					// Example: for code "E1" with no master entry and server message "Busy", the
					// result is "Busy\nE1".
					ErrorCodeMasterData errMasterdata = GetMasterErrorCode(response.error.code);
					if (errMasterdata != null)
					{
						_errorMsg = errMasterdata.message;
					}
					else
					{
						_errorMsg = response.error.message;
						// The code is appended on a new line only when it is non-empty. For an
						// empty code, _errorMsg is just the server message.
						if(response != null && response.error != null && string.IsNullOrEmpty(response.error.code) == false)
						{
							_errorMsg += ("\n" + response.error.code);
						}
					}
					// _errorCode is assigned only when an error object is present. When there is
					// none, it keeps the value left by an earlier failure.
					_errorCode = response.error.code;
				}

				// This fallback also covers a master entry or server message that is empty. The
				// localized connect error is used, and with code "E1" the result is that text
				// followed by "\nE1".
				if(string.IsNullOrEmpty(_errorMsg))
				{
					_errorMsg = CdataTable.Instance.GetLocalText(eLocalTextList.error_connect);
					if(response != null && response.error != null && string.IsNullOrEmpty(response.error.code) == false)
					{
						_errorMsg += ("\n" + response.error.code);
					}
				}
			}
			else
			{
				// A success marks this request kind as done, so later IsReqSuccess checks for it
				// return true until a failure of the same kind overwrites the slot.
				_reqSuccess[(int)_prevReq] = true;
				_isSuccess = true;
			}
		}
		/// <summary>
		/// Overload for failures that carry no error payload. Unlike the other two overloads it
		/// does not clear _errorMsg, so a message already set stays. The localized connect error is
		/// used only when _errorMsg is empty, and _errorCode is left as it was.
		/// </summary>
		private static void		SetResult(LorvariaWebResultCodeType resultCode)
		{
			_isEnd = true;

			_sameFrame = false;

			Debug.Log("ResultCode => " + resultCode);
			
			if(resultCode != LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
			{
				_isSuccess = false;
				_reqSuccess[(int)_prevReq] = false;
				if(string.IsNullOrEmpty(_errorMsg))
				{
					_errorMsg = CdataTable.Instance.GetLocalText(eLocalTextList.error_connect);
				}
			}
			else
			{
				_isSuccess = true;
				_reqSuccess[(int)_prevReq] = true;
			}
		}
		/// <summary>
		/// Uses the same message building as the generic overload but takes the Error object
		/// directly. Every callback in this file uses this overload and passes response.error.
		/// </summary>
		private static void		SetResult(LorvariaWebResultCodeType resultCode, Error error)
		{
			_isEnd = true;

			_sameFrame = false;

			Debug.Log("ResultCode => " + resultCode);

			if(resultCode != LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
			{
				_reqSuccess[(int)_prevReq] = false;
				
				_isSuccess = false;

				_errorMsg = string.Empty;

				if(error != null)
				{
					ErrorCodeMasterData errMasterdata = GetMasterErrorCode(error.code);
					if (errMasterdata != null)
					{
						_errorMsg = errMasterdata.message;
					}
					else
					{
						_errorMsg = error.message;
						if(error != null && string.IsNullOrEmpty(error.code) == false)
						{
							_errorMsg += ("\n" + error.code);
						}
					}
					_errorCode = error.code;
				}

				if(string.IsNullOrEmpty(_errorMsg))
				{
					_errorMsg = CdataTable.Instance.GetLocalText(eLocalTextList.error_connect);
					if(error != null && string.IsNullOrEmpty(error.code) == false)
					{
						_errorMsg += ("\n" + error.code);
					}
				}
			}
			else
			{
				_reqSuccess[(int)_prevReq] = true;
				_isSuccess = true;
			}
		}

		/// <summary>
		/// マーターデータインデックスの受信(通信あり)
		/// </summary>
		public static void ReceiveMasterDataIndex(bool saveVer = true)
		{
			Debug.Log("RequestMasterDataIndex");
			if (_isEnd)
			{
				// The callback reads response.error before it checks the result code, so the web
				// manager must hand over a response object even when the request fails.
				LorvariaWebManager.RequestGetMasterDataDelegate callback = (MasterDataResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// Keeps the server's index of master types and versions. SaveMasterVer and
						// ReceiveMasterData both look entries up in it.
						_masterIdxList	= response.masterData;
						_prevVerDic		= new Dictionary<eMasterDataType, int>();
						// When no saved index file exists, _prevVerDic stays an empty dictionary.
						// When the file holds some other type, the "as" cast yields null, and
						// ReceiveMasterData then treats every type as uncached.
						if(CsaveData.ExistData(ePath.cache, cINDEX_FILE_NAME))
						{
							_prevVerDic = CsaveData.LoadData(ePath.cache, cINDEX_FILE_NAME) as Dictionary<eMasterDataType, int>;
						}
					}
				};
			    // The busy flag and the request record are set before the call because SetResult
			    // in the callback reads _prevReq. saveVer is only stored in _prevReqParam, and
			    // nothing in this method reads it.
			    _isEnd                      = false;
				_prevReq                    = eRequestType.masterDataIndex;
				_prevReqParam               = new object[]{ saveVer };
				_mWebManager.RequestGetMasterDataIndex(callback);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// マーターデータインデックスのバージョンを保存
		/// </summary>
		public static void SaveMasterVer()
		{
			// The map is built fresh from the current index rather than merged with _prevVerDic,
			// so types missing from the index drop out of the saved file. _masterIdxList must
			// already have been received. Example: an index with errorCode at version 3 and url at
			// version 5 saves {errorCode:3, url:5}.
			Dictionary<eMasterDataType, int> dataDic	= new Dictionary<eMasterDataType, int>();
				
			for(int i = 0; i < (int)eMasterDataType.num; i++)
			{
				eMasterDataType type = (eMasterDataType)i;
				
				// GetMasterIdx returns -1 when the index has no entry for the type; such types are
				// skipped.
				int idx = GetMasterIdx(_masterIdxList, type);
				if(idx != -1)
				{
					dataDic.Add(type, _masterIdxList[idx].version);
				}
			}
			// Overwrites the whole index file in the cache. ReceiveMasterDataIndex loads it into
			// _prevVerDic on the next index fetch.
			CsaveData.SaveData(ePath.cache, cINDEX_FILE_NAME, dataDic);
		}
		
		/// <summary>
		/// マーターデータの受信(通信あり)
		/// </summary>
		/// <param name="type"></param>
		public static void ReceiveMasterData(eMasterDataType type)
		{
			// The cached copy is used only when four things hold: the type is in the index, its
			// cached file exists, a saved version is recorded, and that version is at least the
			// server's. Example: saved 4 and server 4 loads the local file; saved 4 and server 5
			// downloads.
			int iMasterIdx	= GetMasterIdx(_masterIdxList, type);
			
			// バージョンを確認して、必要ないデータならば、ローカルのデータを読み込む
			if(	_prevVerDic != null && iMasterIdx != -1 &&
				CsaveData.ExistData(ePath.cache, _masterNameList[(int)type] + cMASTER_EXT) &&
				_prevVerDic.ContainsKey(type) && _prevVerDic[type] >= _masterIdxList[iMasterIdx].version)
			{
				// The cache path completes synchronously and does not check _isEnd. It leaves
				// _prevReq and the _reqSuccess slot unchanged, so IsReqSuccess(masterData) keeps
				// whatever the last download left.
				LoadMasterData(type);
				
				// 終了
				_isEnd = true;
				_isSuccess = true;
				return;
			}
		    
			Debug.Log("RequestMasterData");
			if (_isEnd)
			{
				LorvariaWebManager.RequestGetMasterDataDelegate callback = (MasterDataResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// SetMasterData applies the download, and SaveMasterData writes the cache
						// file that the check above looks for. This callback does not update
						// _prevVerDic or the index file, because SaveMasterVer writes the
						// versions.
						SetMasterData(type, response);
						SaveMasterData(type);
					}
				};
			    // When the type is missing from the index, no request is made and _isEnd stays
			    // true. A caller polling _isEnd therefore sees completion, with _isSuccess left as
			    // it was before the call.
			    if (iMasterIdx != -1)
			    {
			        _isEnd = false;
			        _prevReq = eRequestType.masterData;
			        _prevReqParam = new object[] { type };
			        _mWebManager.RequestGetMasterData(callback, _masterIdxList[iMasterIdx]);
			    }
			    else
			    {
			        Debug.LogWarning("マスターデータのインデックスのリストにeMasterDataType:" + type + "のデータがありません");
			    }
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

//--------------------------------------------//
//-- 通信時処理                             --//
//--------------------------------------------//
		/// <summary>
		/// プレイヤー名を送信
		/// </summary>
		/// <param name="name">プレイヤー名</param>
		public static void		SendSetPlayerInfo(string name, DateTime birth)
		{
			Debug.Log("RequestSetPlayerInfo");
			if (_isEnd)
			{
				LorvariaWebManager.RequestPlayerDelegate callback = (PlayerResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// The local user data takes the captured arguments rather than fields from
						// the response, and only after the server has accepted them.
						CuserData userData = CuserStatus.GetUserData();
						userData.name	= name;
						userData.birth	= birth;
					}
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						_playerResponse = response;
					}
				};
				_isEnd                      = false;
				_prevReq                    = eRequestType.setPlayerInfo;
				_prevReqParam               = new object[]{ name, birth };
				// The birth date is sent in the sortable "s" format (yyyy-MM-ddTHH:mm:ss) with a
				// fixed "+0900" offset appended, whatever the DateTime.Kind is.
				_mWebManager.RequestSetPlayerInfo(callback, name, birth.ToString("s") + "+0900");
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}


		/// <summary>
		/// プレイヤー情報を取得(通信あり)
		/// </summary>
		public static void		ReceiveGetPlayerInfo()
		{
			Debug.Log("RequestGetPlayerInfo");
			if (_isEnd)
			{
				LorvariaWebManager.RequestPlayerDelegate callback = (PlayerResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// The response is cached first and then passed to SetPlayerToResponse.
						// Both steps happen only on success.
						_playerResponse = response;
					}
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						SetPlayerToResponse(response);
					}
				};
				_isEnd                      = false;
				_prevReq                    = eRequestType.getPlayerInfo;
				_prevReqParam               = null;
				_mWebManager.RequestGetPlayerInfo(callback);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}


		/// <summary>
		/// しもべ一覧を受信(通信)
		/// </summary>
		public static void		ReceiveGodList()
		{
			Debug.Log("RequestGodList");
			if (_isEnd)
			{
				LorvariaWebManager.RequestGodDelegate callback = (GodResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						_godResponse = response;
					}
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// The box is cleared and rebuilt, so entries the server no longer returns
						// vanish locally. Each entry is created from its master id and level,
						// keyed by the server's unique id, and then completed by
						// UpdateGodBoxParam.
						CgodBox.Instance.Clear();
						for(int i = 0; i < response.data.Count; i++)
						{
							CgodParam param = CreateGodParam(response.data[i].godId, response.data[i].level);
							param.uniqueID = response.data[i].id;
							CgodBox.Instance.AddParam(param, param.uniqueID);
							UpdateGodBoxParam(response.data[i]);
						}
						// Sorting runs once after all entries are added, by sort key 0 in
						// ascending order.
						CgodBox.Instance.Sort(0, eSortOrder.ascending);
					}
				};
			    _isEnd                      = false;
				_prevReq                    = eRequestType.godList;
				_prevReqParam               = null;
				_mWebManager.RequestGodList(callback);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// キャラ一覧を受信(通信)
		/// </summary>
		public static void		ReceiveCharaList()
		{
			Debug.Log("RequestStudentList");
			if (_isEnd)
			{
				LorvariaWebManager.RequestStudentDelegate callback = (StudentResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						_studentResponse = response;
					}
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// Same clear-and-rebuild as the god list. UpdateCharaData gets true here,
						// while the present-receive and area-result paths pass false.
						CcharaBox.Instance.Clear();
						UpdateCharaData(response.data, true);
						CcharaBox.Instance.Sort(0, eSortOrder.ascending);
					}
				};
			    _isEnd                      = false;
				_prevReq                    = eRequestType.charaList;
				_prevReqParam               = null;
				_mWebManager.RequestStudentList(callback);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// キャラのプロフィールを受信(通信)
		/// </summary>
		public static void		ReceiveCharaProfile(long charaId)
		{
			Debug.Log("RequestStudentProfile");
			if (_isEnd)
			{
				LorvariaWebManager.RequestStudentDelegate callback = (StudentResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// Only the profile response is cached. CcharaBox is not touched.
						_studentResponse = response;
					}
				};
				_isEnd                      = false;
				_prevReq                    = eRequestType.charaProfile;
				_prevReqParam               = new object[] { charaId };
				_mWebManager.RequestStudentProfile(callback, charaId);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// デッキ一覧を受信(通信)
		/// </summary>
		public static void		ReceiveDeckList()
		{
			Debug.Log("RequestDeckList");
			if (_isEnd)
			{
				LorvariaWebManager.RequestDeckDelegate callback = (DeckResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						_deckResponse = response;
					}
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// Only decks listed in the response are overwritten, and others keep their
						// local values. Each server number must resolve through
						// CdeckStatus.GetDeck, and unit indexes 0 to 2 take the server's slots 1
						// to 3.
						Cdeck deck = null;
						for(int i = 0; i < response.data.Count; i++)
						{
							deck = CdeckStatus.GetDeck(response.data[i].number);
							deck.uniqueID			= response.data[i].id;
							deck.teamName			= response.data[i].name;
							deck.units[0].charaNo	= response.data[i].userStudentId1;
							deck.units[0].godNo		= response.data[i].userGodId1;
							deck.units[1].charaNo	= response.data[i].userStudentId2;
							deck.units[1].godNo		= response.data[i].userGodId2;
							deck.units[2].charaNo	= response.data[i].userStudentId3;
							deck.units[2].godNo		= response.data[i].userGodId3;
						}
					}
				};
			    _isEnd                      = false;
				_prevReq                    = eRequestType.deckList;
				_prevReqParam               = null;
				_mWebManager.RequestDeckList(callback);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// デッキを編成を送信(通信)
		/// 数Id = -1 ：解除
		/// デッキ全員
		/// </summary>
		public static void		SendSetDeck(int deckNo, long userStudentId1, long userStudentId2, long userStudentId3, long userGodId1, long userGodId2, long userGodId3)
		{
			Debug.Log("RequestSetDeck");
			if (_isEnd)
			{
				LorvariaWebManager.RequestDeckDelegate callback = (DeckResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// The local deck is changed only after success, using the ids that were
						// sent rather than values read from the response.
						Cdeck deck = CdeckStatus.GetDeck(deckNo);
						deck.units[0].charaNo	= userStudentId1;
						deck.units[1].charaNo	= userStudentId2;
						deck.units[2].charaNo	= userStudentId3;
						deck.units[0].godNo		= userGodId1;
						deck.units[1].godNo		= userGodId2;
						deck.units[2].godNo		= userGodId3;
						_deckResponse = response;
					}
				};
			    _isEnd      = false;
				_prevReq    = eRequestType.setDeck;
				// Every argument is recorded in the order it is passed to RequestSetDeck.
				_prevReqParam = new object[]
					{
						deckNo, userStudentId1, userStudentId2, userStudentId3,
						userGodId1, userGodId2, userGodId3
					};
				_mWebManager.RequestSetDeck(callback, deckNo, userStudentId1, userStudentId2, userStudentId3, userGodId1, userGodId2, userGodId3);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// デッキ名を送信(通信)
		/// </summary>
		public static void		SendSetDeckName(int deckNo, string deckName)
		{
			Debug.Log("RequestSetDeckName");
			if (_isEnd)
			{
				LorvariaWebManager.RequestDeckDelegate callback = (DeckResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// The local name changes only when the server accepts it.
						Cdeck deck = CdeckStatus.GetDeck(deckNo);
						deck.teamName = deckName;
						_deckResponse = response;
					}
				};
			    _isEnd                      = false;
				_prevReq                    = eRequestType.setDeckName;
				_prevReqParam               = new object[]{ deckNo, deckName };
				_mWebManager.RequestSetDeckName(callback, deckNo, deckName);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// 敵キャラ一覧の受信
		/// </summary>
		public static void		ReceiveEnemyList()
		{
			Debug.Log("RequestEnemyList");
			if (_isEnd)
			{
				LorvariaWebManager.RequestEnemyDelegate callback = (EnemyResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						_enemyResponse = response;
					}
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// The enemy box is rebuilt from the master dictionary. Each master enemy
						// is added at level 1 when CheckEnemy returns 0 for its id, and then each
						// entry in the response is applied through UpdateEnemyParam. Master
						// enemies absent from the response keep those level-1 defaults.
						CenemyBox.Instance.Clear();
						CenemyParam param;
						foreach(EnemyMasterData master in _enemyDic.Values)
						{
							if(CenemyBox.Instance.CheckEnemy((int)master.id) == 0)
							{
								param = CreateEnemyParam(master.id, 1);
								CenemyBox.Instance.AddParam(param, master.id);
							}
						}
						foreach(EnemyData enemy in response.data)
						{
							UpdateEnemyParam(enemy);
						}
					}
				};
			    _isEnd                      = false;
				_prevReq                    = eRequestType.enemyList;
				_prevReqParam               = null;
				_mWebManager.RequestEnemyList(callback);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// エリアクリア情報の受信
		/// </summary>
		/// <param name="offset">エリア番号</param>
		/// <param name="count">取得数量</param>
		/// <param name="type">エリアのタイプ</param>
		public static void		ReceiveAreaList(int offset, int count, int type)
		{
			Debug.Log("RequestAreaList");
			if (_isEnd)
			{
				LorvariaWebManager.RequestAreaDelegate callback = (AreaResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// Gates are merged into the CbaseParam<GateData> registry: known gate ids
						// are updated, new ids are added, and none are removed. Gates from earlier
						// calls with other offsets or types therefore persist.
						foreach(AreaData area in response.data)
						{
							foreach(GateData gate in area.gateData)
							{
								if(CbaseParam<GateData>.IsParam(gate.gateId))
								{
									UpdateGateData(gate);
								}
								else
								{
									CbaseParam<GateData>.AddParam(gate.gateId, gate);
								}
							}
						}
						// userItemData is applied without clearing CitemBox first, unlike in
						// ReceiveItemList.
						UpdateItemData(response.userItemData, true);
					}
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// The response is cached only after the gate and item updates above have
						// run.
						_areaResponse = response;
					}
				};
			    _isEnd                      = false;
				_prevReq                    = eRequestType.areaList;
				_prevReqParam               = new object[]{ offset, count, type };
				_mWebManager.RequestAreaList(callback, offset, count, type);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// 欠片一覧を受信
		/// </summary>
		public static void		ReceiveItemList()
		{
			Debug.Log("RequestItemList");
			if (_isEnd)
			{
				LorvariaWebManager.RequestItemDelegate callback = (ItemResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// The item box is cleared first so that it matches the response exactly.
						CitemBox.Instance.Clear();
						UpdateItemData(response.data, true);
					}
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						_itemResponse = response;
					}
				};
				_isEnd                      = false;
				_prevReq                    = eRequestType.itemList;
				_prevReqParam               = null;
				// _prevReqParam is null here, so the fixed argument passed to RequestItemList is
				// not recorded.
				_mWebManager.RequestItemList(callback, 0);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// 欠片使用通信
		/// </summary>
		/// <param name="itemId">対象の欠片ID</param>
		/// <param name="quantity">使用する数(負は増やす)</param>
		public static void		SendUseItem(long itemId, int quantity = 1)
		{
			Debug.Log("RequestUseItem");
			if (_isEnd)
			{
				LorvariaWebManager.RequestItemDelegate callback = (ItemResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// After an item is used, the whole item box is rebuilt from the returned
						// list rather than adjusted by quantity.
						CitemBox.Instance.Clear();
						UpdateItemData(response.data, true);
					}
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						_itemResponse = response;
					}
				};
				_isEnd                      = false;
				_prevReq                    = eRequestType.useItem;
				// A negative quantity is forwarded unchanged to the web manager.
				_prevReqParam               = new object[]{ itemId, quantity };
				_mWebManager.RequestUseItem(callback, itemId, quantity);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// 欠片数の取得
		/// </summary>
		/// <param name="itemId">対象の欠片ID</param>
		public static void		ReceiveGetItemQuantity(long itemId)
		{
			Debug.Log("RequestGetItemQuantity");
			if (_isEnd)
			{
				LorvariaWebManager.RequestItemDelegate callback = (ItemResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// Only the response is cached. CitemBox is not updated by this request.
						_itemResponse = response;
					}
				};
				_isEnd                      = false;
				_prevReq                    = eRequestType.getItemQuantity;
				_prevReqParam               = new object[]{ itemId };
				_mWebManager.RequestGetItemQuantity(callback, itemId);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}
		
		/// <summary>
		/// URL一覧を受信(通信なし)
		/// </summary>
		public static void		ReceiveGetUrl()
		{
            // オフライン動作にしましたので、本アプリのDataフォルダ内部に固定で用意したファイルのパスを返って来たとみなします
		    List<string> responceUrl = new List<string>();
            // 特定商取引法
            responceUrl.Add("/web_view/agreements/commerce_law.txt");
            // 割賦販売法
            responceUrl.Add("/web_view/agreements/settlement_law.txt");
            // 利用規約
            responceUrl.Add("/web_view/agreements/terms_of_service.txt");
		    
		    
		    // Completes immediately without checking _isEnd and without the web manager, and no
		    // _reqSuccess slot is written. The list order stays commerce law, settlement law, then
		    // terms of service.
		    _isEnd      = true;	
			_isSuccess  = true;
			
			_urlResponse			= responceUrl;
            _prevReq                = eRequestType.getUrl;
            _prevReqParam           = null;
		}

		/// <summary>
		/// ホストのURL一覧を受信
		/// </summary>
		public static void RequestGetHostUrl()
		{
			Debug.Log("RequestGetHostUrl");
			if (_isEnd)
			{
				LorvariaWebManager.RequestGetMasterDataDelegate callback = (MasterDataResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// The host URL response arrives as a MasterDataResponse and is kept in
						// _masterDataResponse, apart from _masterIdxList.
						_masterDataResponse = response;
					}
				};
			    _isEnd                      = false;
				_prevReq                    = eRequestType.getHostUrl;
				_prevReqParam               = null;
				_mWebManager.RequestGetHostUrl(callback);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// 衣装一覧を受信(通信)
		/// </summary>
		public static void ReceiveCostumeList()
		{
			Debug.Log("RequestCostumeList");
			if (_isEnd)
			{
				LorvariaWebManager.RequestCostumeDelegate callback = (CostumeResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// The costume box is cleared and rebuilt. Each costume is keyed by its
						// server id and then completed by UpdateCostumeParam.
						CcostumeBox.Instance.Clear();
						CcostumeParam param;
						foreach(CostumeData costume in response.costumeData)
						{
							param = CreateCostumeParam(costume.costumeId);
							param.uniqueID = costume.id;
							CcostumeBox.Instance.AddParam(param, param.uniqueID);
							UpdateCostumeParam(costume);
						}
					}
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						_costumeResponse = response;
					}
				};
			    _isEnd                      = false;
				_prevReq                    = eRequestType.costumeList;
				_prevReqParam               = null;
				_mWebManager.RequestCostumeList(callback);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// デッキのメインデッキを送信
		/// </summary>
		public static void SendSetDeckMain(int deckNo)
		{
			Debug.Log("RequestSetDeckMain");
			if (_isEnd)
			{
				LorvariaWebManager.RequestDeckDelegate callback = (DeckResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// Only user status from the response is applied, and CdeckStatus is not
						// changed by this request.
						UpdateUserData(response.updateUserStatusData);
						_deckResponse = response;
					}
				};
			    _isEnd                      = false;
				_prevReq                    = eRequestType.setDeckMain;
				_prevReqParam               = new object[]{ deckNo };
				_mWebManager.RequestSetDeckMain(callback, deckNo);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// エリアスタートを送信(通信)
		/// </summary>
		public static void		SendAreaStart(
			long areaId, 
			long gateId, 
			long userDeckId, 
			long helpUserId, 
			long helpNpcId, 
			long[] itemId, 
			int[] itemQuantity,
			
			int bossEnemyLevel
		)
		{
			Debug.Log("RequestAreaStart");
			if (_isEnd)
			{
				LorvariaWebManager.RequestAreaDelegate callback = (AreaResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// The response is handed to CgameStatus for the play session, and item
						// changes are applied with false, unlike the list and present paths.
						CgameStatus.response = response;
						UpdateItemData(response.updateItemData, false);
					}
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						_areaResponse = response;
					}
				};
			    _isEnd                      = false;
				_prevReq                    = eRequestType.areaStart;
				// The arrays are stored by reference, so later changes to itemId or itemQuantity
				// by the caller show up in _prevReqParam.
				_prevReqParam               = new object[]
					{
						areaId, gateId, userDeckId, helpUserId, helpNpcId, itemId, itemQuantity, 
						bossEnemyLevel
					};
				_mWebManager.RequestAreaStart(
					callback,
					areaId, 
					gateId, 
					userDeckId, 
					helpUserId, 
					helpNpcId, 
					itemId, 
					itemQuantity,
					
					bossEnemyLevel
					);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// エリアID指定のヘルプ一覧を受信
		/// </summary>
		public static void ReceiveAreaHelpList(int userDeckId)
		{
			Debug.Log("ReceiveAreaHelpList");
			if (_isEnd)
			{
				LorvariaWebManager.RequestAreaDelegate callback = (AreaResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						_areaResponse = response;
					}
				};
			    _isEnd                      = false;
				_prevReq                    = eRequestType.areaHelpList;
				// The argument is recorded under the same name it is sent with.
				_prevReqParam           	= new object[] {userDeckId};
				_mWebManager.RequestAreaHelpList(callback, userDeckId);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// プレゼントBOXリストを受信
		/// </summary>
		/// <param name="offset">オフセット</param>
		/// <param name="count">取得数量</param>
		public static void ReceivePresentList(int offset, int count, bool openFlag)
		{
			Debug.Log("RequestPresentList");
			if (_isEnd)
			{
				LorvariaWebManager.RequestPresentDelegate callback = (PresentResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						_presentResponse = response;
					}
				};
				_isEnd                      = false;
				_prevReq                    = eRequestType.presentList;
				// The open flag is recorded with the paging values.
				_prevReqParam               = new object[]{ offset, count, openFlag};
				_mWebManager.RequestPresentList(callback, offset, count, openFlag);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// プレゼントBOXからプレゼントを受け取る
		/// </summary>
		/// <param name="offset">オフセット</param>
		/// <param name="count">取得数量</param>
		public static void ReceivePresentReceive(long[] userPresentId, int offset, int count, bool openFlag)
		{
			Debug.Log("RequestPresentReceive");
			if (_isEnd)
			{
				LorvariaWebManager.RequestPresentDelegate callback = (PresentResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					// Reward sections are applied only when updateData is present. They go in this
					// order: user status, gods, characters, items, gifts, orbs, costumes, then
					// titles.
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS && response.updateData != null)
					{
						UpdateUserData(response.updateData.updateUserStatusData);
						UpdateGodData(response.updateData.addGodData, true);
						UpdateCharaData(response.updateData.updateStudentData, false);
						UpdateItemData(response.updateData.addItemData, true);
						UpdateGiftData(response.updateData.addGiftData, true);
						UpdateOrbData(response.updateData.addOrbData, true);
						UpdateCostumeData(response.updateData.addCostumeData, true);
						UpdateTitleData(response.updateData.addTitleData, true);
					}
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// The response is cached on success even when updateData is null.
						_presentResponse = response;
					}
				};
				_isEnd                      = false;
				_prevReq                    = eRequestType.presentReceive;
				_prevReqParam               = new object[] { userPresentId, offset, count, openFlag};
				// The recorded parameters leave out the literal false that is passed to
				// RequestPresentReceive.
				_mWebManager.RequestPresentReceive(callback, userPresentId, false, offset, count, openFlag);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}

		/// <summary>
		/// エリアプレイを終了する
		/// </summary>
		/// <param name="userPlayId">進行中エリアID</param>
		/// <param name="finishType">プレイ終了種別</param>
		/// <param name="missionId">達成したミッションID</param>
		/// <param name="silverCan">カンカン回数</param>
		/// <param name="goldCan">コンコン回数</param>
		/// <param name="rainbowCan">レインボーカン回数</param>
		/// <param name="partsCrashCan">パーツブレイク回数</param>
		/// <param name="playTime">プレイ時間（秒単位）</param>
		public static void ReceiveAreaResult(long userPlayId, int finishType, long[] missionId,
			int silverCan, int goldCan, int rainbowCan, int partsCrashCan, 
			int bossGoldCan, int bossRainbowCan, int bossPartsCrashCan,
			int rareGoldCan, int rareRainbowCan, int rarePartsCrashCan,
			int playTime, 
			bool bossFoundFlag,
			List<AchievementData> achievementData,
			long bossEnemyId=0, int bossEnemyLevel=1)
		{
			Debug.Log("RequestAreaResult");
			if (_isEnd)
			{
				LorvariaWebManager.RequestAreaDelegate callback = (AreaResponse response, LorvariaWebResultCodeType resultCode) =>
				{
					SetResult(resultCode, response.error);
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						// The rewards are applied in the same order as in ReceivePresentReceive.
						// UpdateEnemyParam runs even when updateData is null.
						if(response.updateData != null)
						{
							UpdateUserData(response.updateData.updateUserStatusData);
							UpdateGodData(response.updateData.addGodData, true);
							UpdateCharaData(response.updateData.updateStudentData, false);
							UpdateItemData(response.updateData.addItemData, true);
							UpdateGiftData(response.updateData.addGiftData, true);
							UpdateOrbData(response.updateData.addOrbData, true);
							UpdateCostumeData(response.updateData.addCostumeData, true);
							UpdateTitleData(response.updateData.addTitleData, true);
						}
						UpdateEnemyParam(response.updateEnemyData);
					}
					if(resultCode == LorvariaWebResultCodeType.kCKYWEB_SUCCESS)
					{
						_areaResponse = response;
					}
				};
				// All the arguments are packed into a single LorvariaWebAreaResult, which is sent
				// as is.
				LorvariaWebAreaResult areaResult = new LorvariaWebAreaResult
				{
					userPlayId = userPlayId,
					finishType = finishType,
					missionId = missionId,
					silverCan = silverCan,
					goldCan = goldCan,
					rainbowCan = rainbowCan,
					partsCrashCan = partsCrashCan,
					bossGoldCan = bossGoldCan,
					bossRainbowCan = bossRainbowCan,
					bossPartsCrashCan = bossPartsCrashCan,
					rareGoldCan = rareGoldCan,
					rareRainbowCan = rareRainbowCan,
					rarePartsCrashCan = rarePartsCrashCan,
					playTime = playTime,
					bossFoundFlag = bossFoundFlag,
					achievementData = achievementData,
					bossEnemyId = bossEnemyId,
					bossEnemyLevel = bossEnemyLevel
				};
				_isEnd = false;
				_prevReq = eRequestType.areaResult;
				// _prevReqParam holds only the packed object, not the individual arguments.
				_prevReqParam = new object[] { areaResult };
				_mWebManager.RequestAreaResult(callback, areaResult);
			}
			else
			{
				Debug.LogError("通信中のためリクエストをキャンセルしました");
			}
		}
}
