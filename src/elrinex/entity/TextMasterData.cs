/*
 * Text lookup row: an id and its text.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class TextMasterData
	{
		public long id;

		public string text;
	}
}
