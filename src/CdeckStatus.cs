/*
 * Holds every deck in one static list that Initialize creates with default team names numbered
 * from one. Lookups index the list directly, and GetDeckHp adds god, character and hp-type ability
 * values.
 */
using System.Collections.Generic;

public class CdeckStatus
{
	private static List<Cdeck> _decks;
	
	/// <summary>
	/// 初期化
	/// </summary>
	public static void Initialize(int deckMax)
	{
		_decks = new List<Cdeck>(); 
		for (int i=0; i<deckMax; ++i) {
			Cdeck d = new Cdeck();
			d.teamName = "チーム" + (i + 1);
			_decks.Add(d);
		}
	}
	
	/// <summary>
	/// GetDeckCount
	/// </summary>
	public static int GetDeckCount()
	{
		return _decks.Count;
	}
	
	/// <summary>
	/// GetDeck
	/// </summary>
	public static Cdeck GetDeck(int deckNo)
	{
		// Initialize must run first, and deckNo must be from 0 to deckMax minus 1.
		return _decks[deckNo];
	}
	
	/// <summary>
	/// GetDeckHp
	/// </summary>
	public static int GetDeckHp(CgodParam gp, CcharaParam cp, int[] godAbilityID, int[] charaAbilityID)
	{
		return gp.hp + cp.hp + CabilityManager.GetTypeValue(CabilityManager.eType.hp, godAbilityID) + CabilityManager.GetTypeValue(CabilityManager.eType.hp, charaAbilityID);
	}
}
