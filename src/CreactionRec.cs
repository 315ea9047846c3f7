/*
 * Per-character record of the last greeting id and whether a motivation reaction played.
 * GetReactionRec finds a record or appends one, and SettingReactionInfo reads slots 6 and 7 of a
 * lottery array.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreactionRec
{
	public int charaID;

	public int lastGreetID;

	public bool motivation;

	public CreactionRec()
	{
		this.charaID = 0;
		this.lastGreetID = 0;
		this.motivation = false;
	}

	public static CreactionRec GetReactionRec(int charaID, List<CreactionRec> recList)
	{
		// A charaID of 0 is reserved for an unset record, so it returns null.
		if (recList == null || charaID == 0)
		{
			return null;
		}
		for (int i = 0; i < recList.Count; i++)
		{
			if (recList[i].charaID == charaID)
			{
				return recList[i];
			}
		}
		CreactionRec creactionRec = new CreactionRec
		{
			charaID = charaID
		};
		recList.Add(creactionRec);
		return creactionRec;
	}

	public void SettingReactionInfo(int charaID, int[] playReactionArray, bool home)
	{
		if (playReactionArray == null || playReactionArray.Length < 8)
		{
			return;
		}
		if (this.charaID == 0)
		{
			this.charaID = charaID;
		}
		else if (this.charaID != charaID)
		{
			// A record bound to another character still gets updated after the warning.
			Debug.LogWarning("設定をするクラスが間違えています");
		}
		if (playReactionArray[6] != 0 && home)
		{
			this.lastGreetID = playReactionArray[6];
		}
		if (playReactionArray[7] != 0)
		{
			this.motivation = true;
		}
	}
}
