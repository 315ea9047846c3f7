/*
 * Student definition: name and kana, level max, element, initial costume, voice and profile ids,
 * oderNo, level and trust group ids, resources, index, key item, live2DScale and live2DOffset, a
 * dayOfWeek array and texture offsets.
 */
using System;

namespace elrinex.entity
{
	[Serializable]
	public class StudentMasterData
	{
		public long id;

		public string name;

		public string kana;

		public int levelMax;

		public int element;

		public long initCostumeId;

		public long voiceId;

		public long profileId;

		public int oderNo;

		public long levelGroupId;

		public long trustGroupId;

		public long[] resourceId;

		public int indexNo;

		public long keyItemId;

		public float live2DScale;

		public int[] dayOfWeek;

		public float live2DOffset;

		public float texOffsX;

		public float texOffsY;
	}
}
