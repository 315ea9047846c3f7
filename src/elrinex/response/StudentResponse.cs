/*
 * Reply to student requests. It carries the student list, one profile, the updated students and
 * gifts that can be returned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using elrinex.response.common;
using elrinex.entity;

namespace elrinex.response
{
	[System.Serializable]
	public class StudentResponse
	{
		public Common common;
		public Error error;

		// 生徒データ
		public List<StudentData> data;
		// 生徒プロフの情報
		public StudentProfileData profileData;
		// 更新した生徒データ
		public List<StudentData> updateStudentData;
		// お返し可能なおくりものデータ
		public List<GiftData> giftData;
	}
}
