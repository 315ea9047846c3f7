/*
 * Scenario detail records, held in the inherited _dic, plus a static set of character IDs recorded
 * by SetLoadHist and a check for playable unread scenarios.
 */
using System.Collections.Generic;

public class CscenarioParam : CbaseParam<elrinex.entity.ScenarioDetailData>
{
	public enum eState
	{
		UnRead = 0,
		read,
		skipRead,
	}

	public enum eType
	{
		all = 0,
		main,
		chara,
		tutorial,
		eventt
	}

	/// <summary>
	/// Created on first SetLoadHist; it holds each ID once, since duplicates are skipped.
	/// </summary>
	private static List<long> _loadcharaTable;

	public static void SetLoadHist( long charaID )
	{
		if( _loadcharaTable == null ) _loadcharaTable = new List<long>();

		if( !_loadcharaTable.Contains( charaID ) )
		{
			_loadcharaTable.Add( charaID );
		}
	}

	public static bool IsFirstLoad( long charaID )
	{
		// True only for an ID already recorded by SetLoadHist; false before any has been recorded.
		if( _loadcharaTable == null ) return false;

		return _loadcharaTable.Contains( charaID );
	}

	public static bool GetUnRead()
	{
		// Stops at the first entry that is playable and still UnRead; returns false when _dic is
		// null or empty.
		bool bUnRead = false;
		if( _dic != null )
		{
			foreach( elrinex.entity.ScenarioDetailData pScenarioDetailData in _dic.Values )
			{
				if( pScenarioDetailData.playPossibleFlag && pScenarioDetailData.state == (int)eState.UnRead )
				{
					bUnRead = true;
					break;
				}
			}
		}
		return bUnRead;
	}
}
