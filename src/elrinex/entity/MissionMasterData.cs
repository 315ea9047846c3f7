/*
 * Mission definition with content text and three mission slots, each a type, completion type and
 * completion value; the slots are numbered fields, not an array.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class MissionMasterData
	{
		public long id;

		public string content;

		public int type;

		public int mission1Type;

		public int mission1CompType;

		public int mission1CompValue;

		public int mission2Type;

		public int mission2CompType;

		public int mission2CompValue;

		public int mission3Type;

		public int mission3CompType;

		public int mission3CompValue;
	}
}
