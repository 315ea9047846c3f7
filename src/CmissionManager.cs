/// <summary>
/// Keeps a static table of 26 integer values indexed by eVariable and checks mission master data
/// against it. Initialize must run before SetValue or IsAchieve because the table is null until
/// then, and repeated calls keep the existing values. IsAchieve sends missions of type 0 to
/// CompCheck, which combines up to three comparisons of table entries against thresholds, and every
/// other type to Check. GetMissionText fills the placeholders of a mission's content string with
/// values chosen by mission type.
/// </summary>
public class CmissionManager
{
	/// <summary>
	/// Entries are indexed by eVariable in SetValue and by the master's mission type fields in
	/// CompCheck, so both must stay within 0 to 25.
	/// </summary>
	static int[] _value;

	public static void Initialize()
	{
		if( _value == null )
		{
			_value = new int[26];
		}
	}

	public static void SetValue( eVariable var, int val )
	{
		_value[(int)var] = val;
	}

	/// <summary>
	/// Returns an empty string when the mission master is missing. Otherwise each case below
	/// formats the content with arguments specific to its type.
	/// </summary>
	public static string GetMissionText( int missionID )
	{
		string text = string.Empty;
		elrinex.entity.MissionMasterData master = Cserver.GetMasterMission( missionID );
		if( master != null )
		{
			eMissionType missionType = (eMissionType)master.type;
			switch( missionType )
			{
				case eMissionType.time:
					// Each of the three threshold values goes through its own Ctime conversion and
					// is padded to at least two digits, so 5 becomes 05.
					text = string.Format( master.content
							 ,string.Format( "{0:D2}", Ctime.ConvertTimeM( master.mission1CompValue ) )
							 ,string.Format( "{0:D2}", Ctime.ConvertTimeS( master.mission2CompValue ) )
							 ,string.Format( "{0:D2}", Ctime.ConvertTimeMS( master.mission3CompValue ) ) );
					break;
				case eMissionType.useCAD:
				case eMissionType.notCAD:
					// mission1CompValue is used as a character ID. Without a matching master the
					// text stays empty instead of keeping the raw content.
					elrinex.entity.StudentMasterData student_master = Cserver.GetMasterChara( master.mission1CompValue );
					if( student_master != null )
					{
						text = string.Format( master.content, student_master.name );
					}
					break;
				case eMissionType.useElement:
				case eMissionType.notElement:
					string element_name = string.Empty;
					// Values 0 to 5 pick a one-character element name, and any other value formats
					// the content with an empty name.
					switch( master.mission1CompValue )
					{
						case 0: element_name = "月"; break;
						case 1: element_name = "火"; break;
						case 2: element_name = "水"; break;
						case 3: element_name = "木"; break;
						case 4: element_name = "金"; break;
						case 5: element_name = "土"; break;
					}
					text = string.Format( master.content, element_name );
					break;
				case eMissionType.rareEqual:
				case eMissionType.rareLequal:
					string rareity_text = string.Empty;
					elrinex.entity.RarityMasterData rarity_master = Cserver.GetMasterRarity( master.mission1CompValue );
					if( rarity_master != null )
					{
						// One star is appended per starNum, so a rarity with starNum 3 gives ★★★.
						// A missing rarity master leaves the placeholder empty.
						for( int i = 0; i < rarity_master.starNum; i++ )
						{
							rareity_text += "★";
						}
					}
					text = string.Format( master.content, rareity_text );
					break;
				case eMissionType.useGUA:
				case eMissionType.notGUA:
					string god_name = string.Empty;
					elrinex.entity.GodMasterData god_master = Cserver.GetMasterGod( master.mission1CompValue );
					if( god_master != null )
					{
						god_name = god_master.name;
					}
					text = string.Format( master.content, god_name );
					break;
				default:
					text = string.Format( master.content, master.mission1CompValue, master.mission2CompValue, master.mission3CompValue );
					break;
			}
		}
		return text;
	}

	public static bool IsAchieve( int missionID )
	{
		bool result = false;
		elrinex.entity.MissionMasterData master = Cserver.GetMasterMission( missionID );
		if( master != null )
		{
			if( master.type == 0 )
			{
				result = CompCheck( master );
			}
			else
			{
				result = Check( master );
			}
		}
		return result;
	}

	static bool CompCheck( elrinex.entity.MissionMasterData missionList )
	{
		// and is never changed, so ret &= and keeps ret as it is and only the else branches below
		// can change the result.
		bool and = true;
		bool ret = false;

		// The first comparison alone sets the result. An unrecognized comparison type here leaves
		// it false, so the mission cannot be achieved whatever conditions two and three say. For
		// example, with the entry at mission1Type holding 10 and a gequal threshold of 5, ret
		// becomes true.
		switch( (eComp)missionList.mission1CompType )
		{
			case eComp.less:
				if( _value[missionList.mission1Type] < missionList.mission1CompValue )
				{
					ret = true;
				}
				break;
			case eComp.lequal:
				if( _value[missionList.mission1Type] <= missionList.mission1CompValue )
				{
					ret = true;
				}
				break;
			case eComp.equal:
				if( _value[missionList.mission1Type] == missionList.mission1CompValue )
				{
					ret = true;
				}
				break;
			case eComp.gequal:
				if( _value[missionList.mission1Type] >= missionList.mission1CompValue )
				{
					ret = true;
				}
				break;
			case eComp.greater:
				if( _value[missionList.mission1Type] > missionList.mission1CompValue )
				{
					ret = true;
				}
				break;
			default:
				break;
		}

		// Conditions two and three must also hold, and a failed comparison clears the result. The
		// mission2Type and mission3Type indexes are still read, so they must be valid.
		switch( (eComp)missionList.mission2CompType )
		{
			case eComp.less:
				if( _value[missionList.mission2Type] < missionList.mission2CompValue )
				{
					ret &= and;
				}
				else { ret = false; }
				break;
			case eComp.lequal:
				if( _value[missionList.mission2Type] <= missionList.mission2CompValue )
				{
					ret &= and;
				}
				else { ret = false; }
				break;
			case eComp.equal:
				if( _value[missionList.mission2Type] == missionList.mission2CompValue )
				{
					ret &= and;
				}
				else { ret = false; }
				break;
			case eComp.gequal:
				if( _value[missionList.mission2Type] >= missionList.mission2CompValue )
				{
					ret &= and;
				}
				else { ret = false; }
				break;
			case eComp.greater:
				if( _value[missionList.mission2Type] > missionList.mission2CompValue )
				{
					ret &= and;
				}
				else { ret = false; }
				break;
			// An unrecognized second comparison type is skipped and leaves the result unchanged.
			default:
				break;
		}

		switch( (eComp)missionList.mission3CompType )
		{
			case eComp.less:
				if( _value[missionList.mission3Type] < missionList.mission3CompValue )
				{
					ret &= and;
				}
				else { ret = false; }
				break;
			case eComp.lequal:
				if( _value[missionList.mission3Type] <= missionList.mission3CompValue )
				{
					ret &= and;
				}
				else { ret = false; }
				break;
			case eComp.equal:
				if( _value[missionList.mission3Type] == missionList.mission3CompValue )
				{
					ret &= and;
				}
				else { ret = false; }
				break;
			case eComp.gequal:
				if( _value[missionList.mission3Type] >= missionList.mission3CompValue )
				{
					ret &= and;
				}
				else { ret = false; }
				break;
			case eComp.greater:
				if( _value[missionList.mission3Type] > missionList.mission3CompValue )
				{
					ret &= and;
				}
				else { ret = false; }
				break;
			default:
				break;
		}
		return ret;
	}

	static bool Check( elrinex.entity.MissionMasterData missionList )
	{
		bool result = false;
		// Only clear and time are handled here, and every other type gives false. Time passes when
		// the time value is strictly below mission1CompValue.
		switch( (eMissionType)missionList.type )
		{
			case eMissionType.clear:
				result = true;
				break;
			case eMissionType.time:
				// For example, a time value of 90 against mission1CompValue 120 passes, while 120
				// against 120 does not.
				if( _value[(int)eVariable.time] < missionList.mission1CompValue ){ result = true; }
				break;
		}
		return result;
	}
}
