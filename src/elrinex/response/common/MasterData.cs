/*
 * Serializable record that holds a master data group version number.
 */
using System;
using UnityEngine;

namespace elrinex.response.common
{	[System.Serializable]
	public class MasterData
    {
		private const long serialVersionUID = 1L;
		// マスタデータのバージョン
        public int groupVersion;
    }
}
