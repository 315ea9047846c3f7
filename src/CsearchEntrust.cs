//==========================================================
// 所有コンストラクタで任命ゴッド解析を制御するクラス
//==========================================================
public class CsearchEntrust
{
	//==============================================================
	// 編成中のゴッドのリストから攻撃力TOP3を取得する
	//==============================================================
	public static CgodParam[] GetEntrustGod( CsortState.eSortMenu sortMenu, int[] chargeChara = null )
	{
		// Returns null when there is no god box; otherwise the array may still hold null slots if
		// fewer than three gods are found.
		if( CgodBox.Instance == null )
		{
			return null;
		}

		// The three slots are kept in descending order of the sort value, with slot 0 the best.
		CgodParam[] gp = new CgodParam[3];

		int godCount = CgodBox.Instance.GetParamCount();
		// The box is sorted first, so gods are offered in the box's sorted order for this
		// sortMenu.
		CgodBox.Instance.GodUpdateSortAutoDeck( sortMenu );

		CgodParam tmpGp = null;
		for( int i=0; i<godCount; i++ )
		{
			tmpGp = CgodBox.Instance.GetParam( i );
			if( tmpGp == null ) continue;
			
			// SettingGod returns true when a candidate fails to beat the filled last slot, which
			// ends the scan early.
			if( SettingGod( sortMenu, gp, tmpGp, chargeChara ) )
			{
				break;
			}
		}

		return gp;
	}
	
	//==============================================================
	// 選定されたゴッドのリストを編成する
	//==============================================================
	private static bool SettingGod( CsortState.eSortMenu type, CgodParam[] originGp, CgodParam insertGp, int[] chargeChara )
	{
		// Inserts insertGp into originGp in descending order, shifting lower entries down and
		// dropping the last. It returns true only when the last slot is filled and the candidate's
		// value differs from it without beating it. Example with atc values [90, 70, empty] and
		// candidate 80: slot 2 is skipped, 80 beats 70, and 90 does not lose, giving [90, 80, 70].
		int tmpValA = 0;
		int emptyNum = 0;
		int tmpValB = 0;
		bool useFlg = false;
		bool failFlg = false;
		bool isDiffCharge = false;

		// Walks from the last slot toward slot 0. useFlg true means the candidate outranks slot i,
		// so the walk continues upward.
		for( int i=originGp.Length - 1; i>=0; i-- )
		{
			useFlg = false;
			// Empty slots are skipped; if even slot 0 is empty, the candidate takes it directly.
			if( originGp[i] == null )
			{
				emptyNum++;

				if( i == 0 )
				{
					originGp[i] = insertGp;
				}
				continue;
			}

			GetCompareVal( type, originGp[i], ref tmpValA );
			GetCompareVal( type, insertGp, ref tmpValB );

			// On equal values, a candidate whose character is in chargeChara ranks before one
			// whose character is not; otherwise IsChangeSamePattern decides.
			if( tmpValA == tmpValB )
			{
				if( IsExistChargeChara( insertGp.chargeCharaID, chargeChara ) )
				{
					// Both characters are listed. For the same character the rarity rule decides;
					// for a different character the earlier slots are searched for the candidate's
					// character.
					if( IsExistChargeChara( originGp[i].chargeCharaID, chargeChara ) )
					{
						if( originGp[i].chargeCharaID == insertGp.chargeCharaID )
						{
							if( IsChangeSamePattern( type, originGp[i], insertGp ) )
							{
								useFlg = true;
							}
						}
						else
						{
							// If an earlier slot holds the candidate's character with the same
							// value and is outranked, entries are moved and the candidate is
							// written straight into a slot. Setting i to the array length then
							// makes the break below skip the normal shift.
							isDiffCharge = false;
							int tmpInsertIdx = -1;
							for( int j=i - 1; j>=0; j-- )
							{
								int tmpValC = 0;
								if( originGp[j].chargeCharaID == insertGp.chargeCharaID )
								{
									isDiffCharge = true;

									GetCompareVal( type, originGp[j], ref tmpValC );
									if( tmpValC == tmpValB && IsChangeSamePattern( type, originGp[j], insertGp ) )
									{
										if( tmpInsertIdx == -1 )
										{
											for( int k=originGp.Length - 1; k>j; k-- )
											{
												if(    originGp[k] == null
													|| originGp[k].chargeCharaID == insertGp.chargeCharaID )
												{
													if( tmpInsertIdx != -1 )
													{
														originGp[tmpInsertIdx] = originGp[j];
													}

													tmpInsertIdx = k;
												}
											}
										}
										if( tmpInsertIdx != -1 )
										{
											originGp[tmpInsertIdx] = originGp[j];
										}

										tmpInsertIdx = j;
									}
								}
							}
							// With no such slot, the candidate continues upward only if no earlier
							// slot shares its character and it outranks this one; otherwise it is
							// not inserted.
							if( tmpInsertIdx == -1 )
							{
								if( !isDiffCharge && IsChangeSamePattern( type, originGp[i], insertGp ) )
								{
									useFlg = true;
								}
								else
								{
									useFlg = false;
									i = originGp.Length;
								}
							}
							else
							{
								originGp[tmpInsertIdx] = insertGp;
								useFlg = false;
								i = originGp.Length;
							}
						}
					}
					else
					{
						// A listed candidate outranks an unlisted slot holder with the same value.
						useFlg = true;
					}
				}
				else
				{
					// An unlisted candidate can outrank only an unlisted slot holder, and only by
					// the rarity rule.
					if( !IsExistChargeChara( originGp[i].chargeCharaID, chargeChara ) &&
						IsChangeSamePattern( type, originGp[i], insertGp ) )
					{
						useFlg = true;
					}
				}
			}
			else
			{
				// Only atc and sum compare a larger value as better; for any other type, unequal
				// values never move the candidate past a slot.
				switch( type )
				{
				case CsortState.eSortMenu.atc:
				case CsortState.eSortMenu.sum:
					if( tmpValA < tmpValB )
					{
						useFlg = true;
					}
					break;
				default:
					break;
				}
			}

			// The candidate stops below slot i. It goes into slot i+1 if that exists; at the last
			// slot it is dropped, and a differing value there marks the end of the scan.
			if
			(
				useFlg == false
			){
				if( i < originGp.Length - 1 )
				{
					ShiftGod( i + 1, insertGp, originGp );
				}
				else
				{
					if( tmpValA != tmpValB )
					{
						failFlg = true;
					}
				}
				break;
			}

			// Having outranked every filled slot, the candidate becomes slot 0.
			if( i == 0 )
			{
				ShiftGod( i, insertGp, originGp );
			}
		}
		
		return failFlg;
	}

	/// <summary>
	/// For atc and sum, more stars wins; with equal stars the higher dictionaryNo wins. Every other
	/// type returns false.
	/// </summary>
	private static bool IsChangeSamePattern( CsortState.eSortMenu type, CgodParam originGp, CgodParam insertGp )
	{
		elrinex.entity.GodMasterData originGm = Cserver.GetMasterGod( originGp.godID );
		elrinex.entity.GodMasterData insertGm = Cserver.GetMasterGod( insertGp.godID );
		elrinex.entity.RarityMasterData originRa = Cserver.GetMasterRarity( originGm.rarityId );
		elrinex.entity.RarityMasterData insertRa = Cserver.GetMasterRarity( insertGm.rarityId );
		bool useFlg = false;
		
		switch( type )
		{
		case CsortState.eSortMenu.atc:
		case CsortState.eSortMenu.sum:
			if( originRa.starNum == insertRa.starNum )
			{
				if( originGm.dictionaryNo < insertGm.dictionaryNo )
				{
					useFlg = true;
				}
			}
			else
			{
				if( originRa.starNum < insertRa.starNum )
				{
					useFlg = true;
				}
			}
			break;
		}
		
		return useFlg;
	}
	
	//==============================================================
	// 比較する値を決定する
	//==============================================================
	private static void GetCompareVal( CsortState.eSortMenu type, CgodParam gp, ref int val )
	{
		// Writes into val only for atc, sum and No (when the master exists); otherwise val keeps
		// the caller's value.
		elrinex.entity.GodMasterData masterData = Cserver.GetMasterGod( gp.godID );
		elrinex.entity.RarityMasterData pRarity = Cserver.GetMasterRarity( gp.godRarityID );
		switch( type )
		{
		case CsortState.eSortMenu.atc:
			val = gp.godStr * gp.strHitNum;
			break;
		case CsortState.eSortMenu.sum:
			float fVal = 0f;

			// 20150224 融合と初期値の影響で数値が変わるので、出力時の最終ステータスが最も低いマスターの値になるにようになるように補正を行う.

			fVal += ( ( (float)( gp.godStr * gp.strHitNum ) / 7500.0f ) * 1.15f );
			fVal += ( ( (float)( gp.godCoopStr * gp.coopStrHitNum ) / 37500.0f ) * 1.15f );
			fVal += ( (float)gp.godHp			/	18750f	);	
			fVal += ( (float)gp.godDef			/	187f	);
			fVal += ( (float)gp.godSpeed		/	5760f	);

			// Example for sum: godHp 18750 with the other stats 0 gives 1.0, times 100 is 100; a
			// 4-star rarity adds 40, so val is 140.
			fVal *= 100;

			fVal += (float)(pRarity.starNum*10);

			val = (int)fVal;
			break;
		// For No, val is the master's orderNo, which is compared with the same larger-first rules
		// as in SettingGod.
		case CsortState.eSortMenu.No:
			if( masterData != null )
			{
				val = masterData.orderNo;
			}
			break;
		default:
			break;
		}
	}
	
	//==============================================================
	// 指定キャラが表示対象キャラ内に存在するか
	//==============================================================
	private static bool IsExistChargeChara( int charaID, int[] chargeChara )
	{
		int i;
		bool retFlg = false;
		
		// A null list means no character is listed, so the result is false.
		if( chargeChara != null )
		{
			for( i=0; i<chargeChara.Length; i++ )
			{
				if( chargeChara[i] == charaID )
				{
					retFlg = true;
					break;
				}
			}
		}
		
		return retFlg;
	}
	
	//==============================================================
	// 配列データ入れ替え
	//==============================================================
	private static void ShiftGod( int insertIdx, CgodParam insertGod, CgodParam[] godArray )
	{
		int i;
		// Moves each entry from insertIdx onward down one slot, dropping the last, then writes
		// insertGod. Example: [90, 80, 70] with index 0 and 95 gives [95, 90, 80].
		for( i=godArray.Length-1; i>insertIdx; i-- )
		{
			godArray[i] = godArray[i-1];
		}
		godArray[insertIdx] = insertGod;
	}
}
