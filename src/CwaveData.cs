using System.Collections.Generic;
using UnityEngine;
using elrinex.entity;

/// <summary>
/// The waves of one gate, from the wave master (in order number order) and the parts master.
/// Waves with the same order number are alternatives of one step. A wave lists up to five parts
/// groups with rates; LotWave draws one and GetWave builds its parts. The rare wave is the wave
/// after the first boss wave's step, reached only as a rare wave since the battle ends with the
/// boss.
/// </summary>
public class CwaveData
{
	private const int	cPartsMax = 5;

	private WaveMasterData[]	_wave;

	public WaveMasterData[] wave {
		get { return _wave; }
	}

	public CwaveData()
	{
		_wave = new WaveMasterData[0];
	}

	public void Initialize(int waveGroupId)
	{
		_wave = Cserver.GetMasterWaveGroup(waveGroupId).ToArray();
	}

	public int GetWaveCount()
	{
		return _wave.Length;
	}

	public int GetOrderNo(int waveIndex)
	{
		return IsIndex(waveIndex) ? _wave[waveIndex].orderNo : -1;
	}

	public bool IsBoss(int waveIndex)
	{
		return IsIndex(waveIndex) && _wave[waveIndex].bossFlag;
	}

	public int GetEnemyMax(int waveIndex)
	{
		return IsIndex(waveIndex) ? _wave[waveIndex].appearMax : 0;
	}

	public int GetEnemyBorn(int waveIndex)
	{
		return IsIndex(waveIndex) ? _wave[waveIndex].addNum : 0;
	}

	public int GetEscapeTurn(int waveIndex)
	{
		return IsIndex(waveIndex) ? _wave[waveIndex].escapeTurnNum : 0;
	}

	public int GetBitBoxGroupID(int waveIndex)
	{
		return IsIndex(waveIndex) ? (int)_wave[waveIndex].battleItemBoxGroupId : 0;
	}

	public int GetClapEnemyMax(int waveIndex)
	{
		return IsIndex(waveIndex) ? _wave[waveIndex].attackEnemyNum : 0;
	}

	// -1 when the gate has no rare wave
	public int GetRareWaveIndex()
	{
		int i;
		for(i = 0; i < _wave.Length; i++) {
			if(_wave[i].bossFlag) {
				break;
			}
		}
		if(i >= _wave.Length) {
			return -1;
		}
		int bossOrder = _wave[i].orderNo;
		for(; i < _wave.Length; i++) {
			if(_wave[i].orderNo != bossOrder) {
				return i;
			}
		}
		return -1;
	}

	public bool IsRare()
	{
		return GetRareWaveIndex() != -1;
	}

	/// <summary>
	/// Draws a parts group of the wave by the rates; returns its number (0..4), 0 when no group
	/// has a rate.
	/// </summary>
	public int LotWave(int waveIndex)
	{
		if(!IsIndex(waveIndex)) {
			return 0;
		}

		int		i;
		int		total = 0;
		int[]	rate = new int[cPartsMax];
		for(i = 0; i < cPartsMax; i++) {
			rate[i] = (GetPartsGroupId(_wave[waveIndex], i) != 0) ? Mathf.Max(GetPartsRate(_wave[waveIndex], i), 0) : 0;
			total += rate[i];
		}
		if(total <= 0) {
			return 0;
		}

		int rnd = Random.Range(0, total);
		for(i = 0; i < cPartsMax; i++) {
			if(rnd < rate[i]) {
				return i;
			}
			rnd -= rate[i];
		}
		return 0;
	}

	public CpartsData GetWave(int waveIndex, int waveNo)
	{
		CpartsData	data = new CpartsData();
		List<CpartsData.Cparts>	list = new List<CpartsData.Cparts>();

		if(IsIndex(waveIndex) && waveNo >= 0 && waveNo < cPartsMax) {
			long groupId = GetPartsGroupId(_wave[waveIndex], waveNo);
			if(groupId != 0) {
				foreach(PartsMasterData master in Cserver.GetMasterPartsGroup(groupId)) {
					list.Add(ConvParts(master));
				}
			}
		}

		data.parts = list.ToArray();
		return data;
	}

	//----------------
	private bool IsIndex(int waveIndex)
	{
		return waveIndex >= 0 && waveIndex < _wave.Length;
	}

	private static long GetPartsGroupId(WaveMasterData w, int no)
	{
		switch(no) {
		case 0:	return w.parts1GroupId;
		case 1:	return w.parts2GroupId;
		case 2:	return w.parts3GroupId;
		case 3:	return w.parts4GroupId;
		case 4:	return w.parts5GroupId;
		}
		return 0;
	}

	private static int GetPartsRate(WaveMasterData w, int no)
	{
		switch(no) {
		case 0:	return w.parts1Rate;
		case 1:	return w.parts2Rate;
		case 2:	return w.parts3Rate;
		case 3:	return w.parts4Rate;
		case 4:	return w.parts5Rate;
		}
		return 0;
	}

	private static CpartsData.Cparts ConvParts(PartsMasterData master)
	{
		CpartsData.Cparts parts = new CpartsData.Cparts();

		parts.enemyID		= (int)master.enemyId;
		parts.gimmickID		= (int)master.gimmickId;
		parts.level			= master.enemyLevel;
		parts.debuffLevel	= master.stateChangeLevel;
		parts.enemyType		= master.enemyType;
		parts.moveType		= master.type;
		parts.moveTurn		= new int[] { master.turnMin, master.turnMax };
		parts.scale			= new float[] { master.scaleMin, master.scaleMax };
		parts.ban			= master.banAttackNo;
		parts.wall			= master.gimmickAppearPos;

		// One position per x/y pair; at least one so pos[0] always exists.
		int count = 1;
		if(master.posX != null && master.posY != null) {
			count = Mathf.Max(1, Mathf.Min(master.posX.Length, master.posY.Length));
		}
		parts.pos = new Vector3[count];
		for(int i = 0; i < count; i++) {
			float x = (master.posX != null && i < master.posX.Length) ? master.posX[i] : 0.0f;
			float y = (master.posY != null && i < master.posY.Length) ? master.posY[i] : 0.0f;
			parts.pos[i] = new Vector3(x, y, 0.0f);
		}

		return parts;
	}
}
