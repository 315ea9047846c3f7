using System;

namespace elrinex.entity
{
    /// <summary>
    /// 敵マスタ
    /// </summary>
    [System.Serializable]
    public class EnemyMasterData
    {
        /// <summary>ID</summary>
        public long id;
        /// <summary>名前</summary>
        public string name;
        /// <summary>フリガナ</summary>
        public string kana;
		/// <summary>タイプ</summary>
		public int type;
        /// <summary>弱点(月)</summary>
        public Boolean weakPointMoon;
        /// <summary>弱点(火星)</summary>
        public Boolean weakPointMars;
        /// <summary>弱点(水星)</summary>
        public Boolean weakPointMercury;
        /// <summary>弱点(木星)</summary>
        public Boolean weakPointJupiter;
        /// <summary>弱点(金星)</summary>
        public Boolean weakPointVenus;
        /// <summary>弱点(土星)</summary>
        public Boolean weakPointSaturn;
        /// <summary>弱点</summary>
        public bool[] weakPoint;
        /// <summary>HP(最小)</summary>
        public int hpMin;
        /// <summary>HP(最大)</summary>
        public int hpMax;
        /// <summary>部位のHP(最小)</summary>
        public int[] partsHpMin;
        /// <summary>部位のHP(最大)</summary>
        public int[] partsHpMax;
        /// <summary>DEF(最小)</summary>
        public int defMin;
        /// <summary>DEF(最大)</summary>
        public int defMax;
        /// <summary>当たり判定の半径</summary>
        public int[] radius;
        /// <summary>攻撃力(最小)</summary>
        public int[] shotStrMin;
        /// <summary>攻撃力(最大)</summary>
        public int[] shotStrMax;
        /// <summary>体力吸収(最小)</summary>
        public int bodyStrMin;
        /// <summary>体力吸収(最大)</summary>
        public int bodyStrMax;
        /// <summary>最初のターンで増加する特殊ゲージの増加量</summary>
        public int[] initTurnStr;
        /// <summary>2ターン目以降のターンで増加する特殊ゲージの増加量</summary>
        public int[] repeatTurnStr;
        /// <summary>最初のターンで増加する特殊ゲージの増加量(最小)</summary>
        public int normalCanMin;
        /// <summary>最初のターンで増加する特殊ゲージの増加量(最大)</summary>
        public int normalCanMax;
        /// <summary>2ターン目以降のターンで増加する特殊ゲージの増加量(最小)</summary>
        public int specialCanMin;
        /// <summary>2ターン目以降のターンで増加する特殊ゲージの増加量(最大)</summary>
        public int specialCanMax;
        /// <summary>特殊ゲージの増加値に10を掛けて上乗せされる分(おまけでつくオーブの量)確率</summary>
        public int specialCanRate;
        /// <summary>特殊ゲージの増加値に10を掛けて上乗せされる分(おまけでつくオーブの量)確率・分母</summary>
        public int specialCanRateDeno;
        /// <summary>通常攻撃時に一定の確率で上乗せされるレインボーオーブの量</summary>
        public int rainbowCanRate;
        /// <summary>通常攻撃時に一定の確率で上乗せされるレインボーオーブの量・分母</summary>
        public int rainbowCanRateDeno;
        /// <summary>部位破壊時の特殊がおまけでつくターンで増加するゲージ量</summary>
        public int partsCrashNormalCanMin;
        /// <summary>部位破壊時の特殊がおまけでつくターンで増加するゲージ量(最大)</summary>
        public int partsCrashNormalCanMax;
        /// <summary>部位破壊時の特殊がおまけでつくターンで増加するゲージ量(最小)</summary>
        public int partsCrashSpecialCanMin;
        /// <summary>部位破壊時の特殊がおまけでつくターンで増加するゲージ量</summary>
        public int partsCrashSpecialCanMax;
        /// <summary>特殊ゲージの増加値に10を掛けて上乗せされる分(おまけでつくオーブの量)確率</summary>
        public int partsCrashSpecialCanRate;
        /// <summary>特殊ゲージの増加値に10を掛けて上乗せされる分(おまけでつくオーブの量)確率・分母</summary>
        public int partsCrashSpecialCanRateDeno;
        /// <summary>ゲームリソースID</summary>
        public long gameResourceId;
        /// <summary>メニュー用リソースID</summary>
        public long menuResourceId;
        /// <summary>図鑑表示順</summary>
        public int dictionaryNo;
        /// <summary>神の大きさ(最小)</summary>
        public float lengthMin;
        /// <summary>神の大きさ(最大)</summary>
        public float lengthMax;
        /// <summary>王冠の大きさ</summary>
        public float kingmarkLength;
        /// <summary>有効フラグ</summary>
        public bool enableFlag;
        /// <summary>リソースID</summary>
        public long[] resourceId;
        /// <summary>アビリティID</summary>
        public long[] abilityId;
        /// <summary>攻撃回数</summary>
        public int[] shotNum;
        /// <summary>説明文</summary>
        public string description;
        /// <summary>当たり判定の半径</summary>
        public int[] radiusOffsetX;
        /// <summary>当たり判定の半径</summary>
        public int[] radiusOffsetY;
        /// <summary>X座標補正</summary>
        public float texOffsX;
        /// <summary>Y座標補正</summary>
        public float texOffsY;
        /// <summary>関連敵ID(二体が距離をとっている、複数箇所に別れているなどの挙動をするときに使用する。敵が一定ターンをすぎて逃げあるいは死亡したときに、関連したゲートをよぶ)</summary>
        public long linkEnemyId;
    }
}
