/*
 * Reply to costume requests. It carries the costume list, the updated student, the costume now
 * equipped and the gift data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class CostumeResponse
	{
		public Common common;
		public Error error;

		// 衣装データ
		public List<CostumeData> costumeData;
		// 生徒データ
		public StudentData updateStudentData;
		// 装備中の衣装データ
		public CostumeData updateCostumeData;
		// プレゼント内容
		public GiftData updateGiftData;
	}
}
