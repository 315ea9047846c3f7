/*
 * Keeps eight slots of candidate reaction ids and draws one id per slot at random. In a slot, a
 * reaction tied to a costume discards the generic ones and blocks later generic additions. The
 * home and away rules then trim slots 7 and 6.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using elrinex.entity;

public class CreactionInfo
{
	public List<int>[] reactionIDListArray;

	private bool[] designatedCos;

	private int[] lotteryArray;

	public CreactionInfo()
	{
		this.reactionIDListArray = new List<int>[8];
		this.designatedCos = new bool[8];
		this.lotteryArray = new int[8];
		for (int i = 0; i < this.reactionIDListArray.Length; i++)
		{
			this.reactionIDListArray[i] = new List<int>();
		}
	}

	public void ClearList()
	{
		if (this.reactionIDListArray != null)
		{
			for (int i = 0; i < this.reactionIDListArray.Length; i++)
			{
				this.reactionIDListArray[i].Clear();
				this.designatedCos[i] = false;
			}
		}
	}

	public void AddList(int index, ReactionMasterData reaction)
	{
		if (this.reactionIDListArray == null || reaction == null)
		{
			return;
		}
		if (index < 0 || index >= this.reactionIDListArray.Length)
		{
			return;
		}
		bool flag = true;
		// A reaction counts as costume-specific only when its first costume id is nonzero.
		if (reaction.costumeId == null || reaction.costumeId.Length == 0 || reaction.costumeId[0] == 0L)
		{
			flag = false;
		}
		if (flag && !this.designatedCos[index])
		{
			this.designatedCos[index] = true;
			this.reactionIDListArray[index].Clear();
		}
		else if (!flag && this.designatedCos[index])
		{
			return;
		}
		this.reactionIDListArray[index].Add((int)reaction.id);
	}

	public bool IsDesignated(int index)
	{
		return this.designatedCos != null && index >= 0 && index < this.designatedCos.Length && this.designatedCos[index];
	}

	/// <summary>
	/// Returns the shared lotteryArray, which the next call overwrites; empty slots yield 0.
	/// </summary>
	public int[] GetLotteryReactionArray(bool home)
	{
		int num = 0;
		int num2 = 0;
		for (int i = 0; i < this.lotteryArray.Length; i++)
		{
			this.lotteryArray[i] = 0;
			num = this.reactionIDListArray[i].Count;
			if (num > 0)
			{
				num2 = UnityEngine.Random.Range(0, num);
				this.lotteryArray[i] = this.reactionIDListArray[i][num2];
			}
		}
		if (home)
		{
			// Range(0, 100) gives 0 to 99, so slot 7 survives for 26 of the 100 values.
			int num3 = UnityEngine.Random.Range(0, 100);
			if (num3 > 25)
			{
				this.lotteryArray[7] = 0;
			}
		}
		// Away from home, a drawn slot 7 clears slot 6.
		if (!home && this.lotteryArray[7] != 0)
		{
			this.lotteryArray[6] = 0;
		}
		return this.lotteryArray;
	}
}
