/*
 * Builds candidate character reactions from reaction master data. GetReactionID filters entries by
 * character, date window, costume and trust or motivation range, and adds each remaining entry to
 * a CreactionInfo under the Cmotion state that ConvTypeToState gives. GetReactionAtType draws one
 * random ID of a given type. Both use GetEnableTime to reject entries dated outside the current
 * time, and GetReactionID also skips any type that maps to -1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using elrinex.entity;

public class CreactionGet
{
	public enum eTimeType
	{
		morning,
		evening,
		night,

		non = -1,
	};

	public enum eReactionType
	{
		greetFirst = 1,
		greetSecond = 2,
		motivation = 3,
		motivationRoom = 101,
		greetRoom = 102,
		face = 201,
		head = 202,
		body = 203,
		hand = 204,
		pre_favorite = 301,
		pre_normal = 302,
		pre_hate = 303,
		pre_costume = 401,
		move = 998,
		defaultt = 999,
	};

	/// <summary>	反応パターンを取得.	</summary>
	public static void	GetReactionID( ref CreactionInfo reactionInfo, List<ReactionMasterData> reaction, int charaID, int lastGreetID, int trust, int motivation, bool alreadyMotiv, DateTime now, bool room, bool tutorial, int costumeID )
	{
		// With a null info or list, the method returns without clearing the existing list.
		if ( reactionInfo == null || reaction == null )	return;

		int	loop = 0;
		ReactionMasterData lastGreet = null;

		// The last greeting decides below whether greetFirst, greetSecond or no greeting may be
		// offered.
		if ( lastGreetID != 0 )
		{
			lastGreet = Cserver.GetMasterReaction( lastGreetID );
		}

		// Clears the list so repeated calls do not accumulate entries.
		reactionInfo.ClearList();

		for ( loop=0; loop<reaction.Count; loop++ )
		{
			if ( reaction[loop] == null )				continue;
			if ( reaction[loop].studentId != charaID )	continue;
			if ( ConvTypeToState( reaction[loop].type ) == -1 )	continue;
			if ( GetEnableTime( reaction[loop], now ) == false ) continue; 

			// A null or empty costume list skips this filter. A single 0 means unspecified, and
			// the entry is kept only while its state is not yet designated. Otherwise the entry is
			// kept only when some listed ID equals costumeID. For example, {5,7} with costume 7 is
			// kept, and with costume 3 it is skipped.
			if ( reaction[loop].costumeId != null && reaction[loop].costumeId.Length > 0 )
			{
				bool	check = true;
				for (int i = 0; i < reaction[loop].costumeId.Length; ++i)
				{
					if (reaction[loop].costumeId.Length == 1 && reaction[loop].costumeId[0] == 0)	// 指定なし
					{
						if (!reactionInfo.IsDesignated(ConvTypeToState(reaction[loop].type)))
						{
							check = false;
						}
						break;
					}
					else if (reaction[loop].costumeId[i] == costumeID)								// 完全一致
					{
						check = false;
						break;
					}
				}
				if (check)
				{
					continue;
				}
			}

			switch ( reaction[loop].type )
			{
				case (int)eReactionType.greetFirst:
				case (int)eReactionType.greetSecond:
					// Trust must lie within value1..value2 inclusive, outside the room and any
					// tutorial. If the last greeting shares this entry's startDate, a last
					// greetSecond blocks both types and a last greetFirst leaves only greetSecond.
					// With no last greeting, only greetFirst qualifies.
					if ( !room && !tutorial && reaction[loop].value1 <= trust && trust <= reaction[loop].value2 )
					{
						if ( lastGreet != null )
						{
							if ( string.Equals( lastGreet.startDate, reaction[loop].startDate ) )
							{
								if ( lastGreet.type == (int)eReactionType.greetSecond )							break;
								if ( lastGreet.type == (int)eReactionType.greetFirst && 
									 reaction[loop].type == (int)eReactionType.greetFirst )						break;
							}
						}
						else
						{
							if ( reaction[loop].type == (int)eReactionType.greetSecond )	break;
						}
						reactionInfo.AddList( ConvTypeToState(reaction[loop].type), reaction[loop] );
					}
					break;
				case (int)eReactionType.greetRoom:
					if ( room && reaction[loop].value1 <= trust && trust <= reaction[loop].value2 )
						reactionInfo.AddList( ConvTypeToState(reaction[loop].type), reaction[loop] );
					break;

				case (int)eReactionType.face:
					if ( reaction[loop].value1 <= trust && trust <= reaction[loop].value2 )
						reactionInfo.AddList( ConvTypeToState(reaction[loop].type), reaction[loop] );
					break;
				case (int)eReactionType.head:
					if ( reaction[loop].value1 <= trust && trust <= reaction[loop].value2 )
						reactionInfo.AddList( ConvTypeToState(reaction[loop].type), reaction[loop] );
					break;
				case (int)eReactionType.body:
					if ( reaction[loop].value1 <= trust && trust <= reaction[loop].value2 )
						reactionInfo.AddList( ConvTypeToState(reaction[loop].type), reaction[loop] );
					break;
				case (int)eReactionType.hand:
					if ( reaction[loop].value1 <= trust && trust <= reaction[loop].value2 )
						reactionInfo.AddList( ConvTypeToState(reaction[loop].type), reaction[loop] );
					break;

				case (int)eReactionType.motivation:
				case (int)eReactionType.motivationRoom:
					// The plain motivation type is added both in and out of the room.
					// motivationRoom is added only in the room. Both require a motivation value
					// within range and no motivation given yet.
					if ( !tutorial && !alreadyMotiv )
					{
						if ( reaction[loop].type == (int)eReactionType.motivationRoom && room )
						{
							if ( reaction[loop].value1 <= motivation && motivation <= reaction[loop].value2 )
								reactionInfo.AddList( ConvTypeToState(reaction[loop].type), reaction[loop] );
						}
						else if ( reaction[loop].type == (int)eReactionType.motivation &&
							      reaction[loop].value1 <= motivation && motivation <= reaction[loop].value2 )
							reactionInfo.AddList( ConvTypeToState(reaction[loop].type), reaction[loop] );
					}
					break;

				// Move and default entries bypass the range checks and are always added once they
				// pass the filters above.
				case (int)eReactionType.move:
					reactionInfo.AddList( ConvTypeToState(reaction[loop].type), reaction[loop] );
					break;
				case (int)eReactionType.defaultt:
					reactionInfo.AddList( ConvTypeToState(reaction[loop].type), reaction[loop] );
					break;
			}
		}
		return;
	}

	/// <summary>
	/// Returns the ID of a random matching entry, or 0 when the list is null or nothing matches.
	/// Random.Range with integer bounds excludes its upper limit, so every index from 0 to count −
	/// 1 can be drawn.
	/// </summary>
	public static int GetReactionAtType( List<ReactionMasterData> reaction, int reactionType, int charaID, DateTime now )
	{
		int	result = 0;
		if ( reaction == null )	return result;

		int			loop = 0;
		List<int>	select = new List<int>();
		for ( loop=0; loop<reaction.Count; loop++ )
		{
			if ( reaction[loop] == null )				continue;
			if ( reaction[loop].type != reactionType )	continue;
			if ( reaction[loop].studentId != charaID )	continue;
			if ( GetEnableTime( reaction[loop], now ) == false ) continue; 
			select.Add( (int)reaction[loop].id );
		}

		if ( select.Count > 0 )
		{
			int	rand = UnityEngine.Random.Range(0,select.Count);
			result = select[rand];
		}
		return result;
	}

	/// <summary>
	/// An entry counts as enabled unless both dates are present, both parse and IsOutOfRangeTime is
	/// true. Missing or unparseable dates leave it enabled.
	/// </summary>
	private static bool GetEnableTime( ReactionMasterData reaction, DateTime now )
	{
		bool ret = true;
		if( reaction != null && reaction.startDate != null && reaction.endDate != null )
		{
			DateTime start;
			DateTime end;
			if ( DateTime.TryParse( reaction.startDate, out start ) && DateTime.TryParse( reaction.endDate, out end ) )
			{
				if ( CmenuUtility.IsOutOfRangeTime( now, start, end ) )
				{
					ret = false;
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// Maps a reaction type to a Cmotion state, or -1 when the type has no state. The four pre_
	/// types return -1 silently, and unknown types log a warning first.
	/// </summary>
	private static int ConvTypeToState( int type )
	{
		int result = -1;
		switch( type )
		{
			case (int)eReactionType.greetFirst:
			case (int)eReactionType.greetSecond:
			case (int)eReactionType.greetRoom:
				result = (int)Cmotion.eState.stop;
				break;

			case (int)eReactionType.face:
				result = (int)Cmotion.eState.touch_face;
				break;
			case (int)eReactionType.head:
				result = (int)Cmotion.eState.touch_head;
				break;
			case (int)eReactionType.body:
				result = (int)Cmotion.eState.touch_body;
				break;
			case (int)eReactionType.hand:
				result = (int)Cmotion.eState.touch_hand;
				break;

			case (int)eReactionType.motivation:
			case (int)eReactionType.motivationRoom:
				result = (int)Cmotion.eState.stop_long;
				break;

			case (int)eReactionType.defaultt:
				result = (int)Cmotion.eState.idle;
				break;

			case (int)eReactionType.move:
				result = (int)Cmotion.eState.move;
				break;

			case (int)eReactionType.pre_favorite:
			case (int)eReactionType.pre_normal:
			case (int)eReactionType.pre_hate:
			case (int)eReactionType.pre_costume:
				break;

			default:
				Debug.LogWarning("変換に対応されていない");
				break;
		}
		return result;
	}
}
