/*
 * Sizes reward and catalog sprites onto AE layers, derives reward icons, names, counts and
 * resource IDs, evaluates campaign flags and AP cost, and checks clock times against a daily
 * window. Each texture setter looks up a master record through Cserver, turns the sprite's bounds
 * into tiling, scale and offset, and passes them to SettingAeTexInfo. The reward helpers read a
 * RewardData by testing its ID and quantity fields in fixed priority orders. LoadRewardDataIcon,
 * the icon getters and UnloadRewardDataIcon share the same ID helpers, so loading, reading and
 * unloading touch the same resources.
 */
using System;
using UnityEngine;
using prironor.ae;
using elrinex.response;
using elrinex.entity;

/// <summary>
/// Every member is static and the class declares no fields, so the helpers keep nothing between
/// calls; data comes from static Cserver calls and the Instance members of CdataTable,
/// CresourceManager and CmainMenu.
/// </summary>
public class CmenuUtility
{

	/// <summary>
	/// Motivation icon index returned by GetMotIcon; mot01 through mot06 are 0 through 5, num
	/// equals 6 as the count, and GetMotIcon never produces non (-1).
	/// </summary>
	public enum eMotIcon
	{
		non = -1,

		mot01 = 0,
		mot02,
		mot03,
		mot04,
		mot05,
		mot06,
		num
	}

	/// <summary>
	/// Reward category codes; GetRewardDataType returns these values cast to int, or -1 for null
	/// data, and GetRewardDataStarNum and GetRewardDataElementID switch on them.
	/// </summary>
	public enum eRewardDlgType
	{
		non = -1,

		item = 0,
		god,
		chara,
		enemy,
		charaTrust,
		charaExp,
		gift,
		orb,
		costume,
	}

    /// <summary>
    /// デフォルトは右下基準
    /// </summary>
    public static void SettingTexOffsetGod(CmtAELayer layer, Sprite spr, int godID, float scaleX = 1.0f, float scaleY = 1.0f)
    {
        // Fits a god sprite onto an AE layer. Tiling is mesh size divided by sprite size, scale
        // starts equal to tiling, and the offset comes from the god master. Example: a sprite 384
        // wide on the 96 mesh gives tiling and scale 0.25, then scale is multiplied by scaleX and
        // scaleY. A sprite under 192 wide, twice the mesh, instead gets scale 0.7, tiling 1 and no
        // offset. Without a master record the layer gets tiling 1, offset 0 and scale 0.7 times
        // the arguments.
        if (layer == null) return;

        // A null sprite is still handed to the layer, but scale, offset and tiling are not
        // touched.
        if (spr == null)
        {
            layer.SetSprite(spr);
            return;
        }

        var godSheet = Cserver.GetMasterGod(godID);
        Vector2 tiling = Vector2.one;
        Vector2 scale = new Vector2(scaleX * 0.7f, scaleY * 0.7f);
        Vector2 offset = Vector2.zero;
        if (godSheet != null)
        {
            //Aeのメッシュは96x96にしてあるので割る
            Vector3 sprSize = spr.bounds.size;
            Vector2 aeMeshSize = new Vector2(96, 96);
            tiling = new Vector2(aeMeshSize.x / sprSize.x, aeMeshSize.y / sprSize.y);
			scale = tiling;
			offset = new Vector2(godSheet.texOffsX, godSheet.texOffsY);

            // Only the width is tested. Sprites narrower than twice the mesh width use tiling 1
            // and a fixed 0.7 scale, and the master's offset is dropped.
            if (sprSize.x < (aeMeshSize.x * 2.0f))
            {
                scale = new Vector2(0.7f, 0.7f);
                tiling = Vector2.one;
                offset = Vector2.zero;
            }

            // The caller's multipliers apply in both branches; scaleX 2 turns the fixed 0.7 into
            // 1.4.
            scale.x *= scaleX;
            scale.y *= scaleY;
        }

        SettingAeTexInfo(layer, spr, offset, tiling, scale);
    }

    /// <summary>
    /// デフォルトは右上基準
    /// </summary>
    public static void SettingTexOffsetChara(CmtAELayer layer, Sprite spr, int charaID, float scaleX = 1.0f, float scaleY = 1.0f)
    {
        // Same steps as SettingTexOffsetGod, with the offset read from the student master: 96
        // mesh, fixed 0.7 scale for sprites under 192 wide, and 0.7 times the arguments when no
        // master is found.
        if (layer == null) return;

        if (spr == null)
        {
            layer.SetSprite(spr);
            return;
        }

        StudentMasterData charaSheet = Cserver.GetMasterChara(charaID);
        Vector2 tiling = Vector2.one;
        Vector2 scale = new Vector2(scaleX * 0.7f, scaleY * 0.7f);
        Vector2 offset = Vector2.zero;
        if (charaSheet != null)
        {
            //Aeのメッシュは96x96にしてあるので割る
            Vector3 sprSize = spr.bounds.size;
            Vector2 aeMeshSize = new Vector2(96, 96);
            tiling = new Vector2(aeMeshSize.x / sprSize.x, aeMeshSize.y / sprSize.y);
			scale = tiling;
			offset = new Vector2(charaSheet.texOffsX, charaSheet.texOffsY);

            if (sprSize.x < (aeMeshSize.x * 2.0f))
            {
                scale = new Vector2(0.7f, 0.7f);
                tiling = Vector2.one;
                offset = Vector2.zero;
            }

            scale.x *= scaleX;
            scale.y *= scaleY;
        }

        SettingAeTexInfo(layer, spr, offset, tiling, scale);
    }

    /// <summary>
    /// デフォルトは右下基準
    /// </summary>
    public static void SettingTexOffsetEnemy(CmtAELayer layer, Sprite spr, int enemyID, float scaleX = 1.0f, float scaleY = 1.0f)
    {
        // Same steps as SettingTexOffsetGod with the enemy master, but the fixed scale is 0.71
        // instead of 0.7, both for small sprites and when no master is found.
        if (layer == null) return;

        if (spr == null)
        {
            layer.SetSprite(spr);
            return;
        }

        EnemyMasterData enemySheet = Cserver.GetMasterEnemy(enemyID);
        Vector2 tiling = Vector2.one;
        Vector2 scale = new Vector2(scaleX * 0.71f, scaleY * 0.71f);
        Vector2 offset = Vector2.zero;
        if (enemySheet != null)
        {
            //Aeのメッシュは96x96にしてあるので割る
            Vector3 sprSize = spr.bounds.size;
            Vector2 aeMeshSize = new Vector2(96, 96);
            tiling = new Vector2(aeMeshSize.x / sprSize.x, aeMeshSize.y / sprSize.y);
			scale = tiling;
			offset = new Vector2(enemySheet.texOffsX, enemySheet.texOffsY);

            if (sprSize.x < (aeMeshSize.x * 2.0f))
            {
                scale = new Vector2(0.71f, 0.71f);
                tiling = Vector2.one;
                offset = Vector2.zero;
            }

            scale.x *= scaleX;
            scale.y *= scaleY;
        }

        SettingAeTexInfo(layer, spr, offset, tiling, scale);
    }

    /// <summary>
    /// デフォルトは右下基準
    /// </summary>
    public static void SettingTexOffsetItem(CmtAELayer layer, Sprite spr, int itemID, float scaleX = 1.0f, float scaleY = 1.0f)
    {
        // Fits an item sprite onto an AE layer. The mesh is 84, or 92 when the item master's type
        // is 19010, so the small-sprite threshold is 168 or 184 wide. Unlike the god, chara and
        // enemy setters, the fallback scale is 1 times the arguments. Example: a 336 wide sprite
        // on the 84 mesh gives tiling and scale 0.25 before scaleX and scaleY are applied.
        if (layer == null) return;

        if (spr == null)
        {
            layer.SetSprite(spr);
            return;
        }

        ItemMasterData itemSheet = Cserver.GetMasterItem(itemID);
        Vector2 tiling = Vector2.one;
        Vector2 scale = new Vector2(scaleX, scaleY);
        Vector2 offset = Vector2.zero;
        if (itemSheet != null)
        {
            Vector3 sprSize = spr.bounds.size;
            Vector2 aeMeshSize = new Vector2(84, 84);
            if (itemSheet.type == 19010)
            {
                aeMeshSize = new Vector2(92, 92);
            }

            tiling = new Vector2(aeMeshSize.x / sprSize.x, aeMeshSize.y / sprSize.y);
            scale = tiling;
            offset = new Vector2(itemSheet.texOffsX, itemSheet.texOffsY);

            // Small sprites get tiling 1 and scale 1, so only the caller's scaleX and scaleY below
            // change their size.
            if (sprSize.x < (aeMeshSize.x * 2.0f))
            {
                tiling = Vector2.one;
                scale = tiling;
                offset = Vector2.zero;
            }

            scale.x *= scaleX;
            scale.y *= scaleY;
        }

        SettingAeTexInfo(layer, spr, offset, tiling, scale);
    }

    /// <summary>
    /// デフォルトは右上基準
    /// </summary>
    public static void SettingTexOffsetGemSmall(CmtAELayer layer, Sprite spr, int gemID, float scaleX = 1.0f, float scaleY = 1.0f)
    {
        // Uses no master data: tiling 1, zero offset and a scale of exactly the arguments. The
        // null-layer check happens inside SettingAeTexInfo, and a null sprite is passed through
        // with these settings.
        SettingAeTexInfo(layer, spr, Vector2.zero, Vector2.one, new Vector2(scaleX, scaleY));
    }

    /// <summary>
    /// デフォルトは右下基準
    /// </summary>
    public static void SettingTexOffsetGemBig(CmtAELayer layer, Sprite spr, int gemID, float scaleX = 1.0f, float scaleY = 1.0f)
    {
        // Same steps as SettingTexOffsetItem's default path, with the offset from the orb master:
        // 84 mesh, 168 wide threshold, and a fallback scale of the arguments alone.
        if (layer == null) return;

        if (spr == null)
        {
            layer.SetSprite(spr);
            return;
        }

        OrbMasterData orbList = Cserver.GetMasterOrb(gemID);
        Vector2 tiling = Vector2.one;
        Vector2 scale = new Vector2(scaleX, scaleY);
        Vector2 offset = Vector2.zero;
        if (orbList != null)
        {
            //Aeのメッシュは84x84にしてあるので割る
            Vector3 sprSize = spr.bounds.size;
            Vector2 aeMeshSize = new Vector2(84, 84);
            tiling = new Vector2(aeMeshSize.x / sprSize.x, aeMeshSize.y / sprSize.y);
            scale = tiling;
            offset = new Vector2(orbList.texOffsX, orbList.texOffsY);

            if (sprSize.x < (aeMeshSize.x * 2.0f))
            {
                tiling = Vector2.one;
                scale = tiling;
                offset = Vector2.zero;
            }

            scale.x *= scaleX;
            scale.y *= scaleY;
        }

        SettingAeTexInfo(layer, spr, offset, tiling, scale);
    }

    /// <summary>
    /// デフォルトは右下基準
    /// </summary>
    public static void SettingTexOffsetGift(CmtAELayer layer, Sprite spr, int giftID, float scaleX = 1.0f, float scaleY = 1.0f)
    {
        // Same as SettingTexOffsetGemBig, with the offset read from the gift master.
        if (layer == null) return;

        if (spr == null)
        {
            layer.SetSprite(spr);
            return;
        }

        GiftMasterData giftList = Cserver.GetMasterGift(giftID);
        Vector2 tiling = Vector2.one;
        Vector2 scale = new Vector2(scaleX, scaleY);
        Vector2 offset = Vector2.zero;
        if (giftList != null)
        {
            //Aeのメッシュは84x84にしてあるので割る
            Vector3 sprSize = spr.bounds.size;
            Vector2 aeMeshSize = new Vector2(84, 84);
            tiling = new Vector2(aeMeshSize.x / sprSize.x, aeMeshSize.y / sprSize.y);
            scale = tiling;
            offset = new Vector2(giftList.texOffsX, giftList.texOffsY);

            if (sprSize.x < (aeMeshSize.x * 2.0f))
            {
                tiling = Vector2.one;
                scale = tiling;
                offset = Vector2.zero;
            }

            scale.x *= scaleX;
            scale.y *= scaleY;
        }

        SettingAeTexInfo(layer, spr, offset, tiling, scale);
    }

    /// <summary>
    /// デフォルトは右下基準
    /// </summary>
    public static Vector3 SettingTexOffsetCostume(CmtAELayer layer, Sprite spr, int costumeID, float scaleX = 1.0f, float scaleY = 1.0f)
    {
        // Fits a costume sprite on a 136 mesh, so the threshold is 272 wide, and returns the final
        // scale. The Vector2 scale converts to a Vector3 with z 0, while the early returns give
        // Vector3.one. Example: a 544 by 544 sprite with scale arguments of 1 returns (0.25, 0.25,
        // 0).
        if (layer == null) return Vector3.one;

        if (spr == null)
        {
            layer.SetSprite(spr);
            return Vector3.one;
        }

        CostumeMasterData costume = Cserver.GetMasterCostume(costumeID);
        Vector2 tiling = Vector2.one;
        Vector2 scale = new Vector2(scaleX, scaleY);
        Vector2 offset = Vector2.zero;
        if (costume != null)
        {
            //Aeのメッシュは136x136にしてあるので割る
            Vector3 sprSize = spr.bounds.size;
            Vector2 aeMeshSize = new Vector2(136, 136);
            tiling = new Vector2(aeMeshSize.x / sprSize.x, aeMeshSize.y / sprSize.y);
            scale = tiling;
            offset = new Vector2(costume.texOffsX, costume.texOffsY);

            if (sprSize.x < (aeMeshSize.x * 2.0f))
            {
                tiling = Vector2.one;
                scale = tiling;
                offset = Vector2.zero;
            }

            scale.x *= scaleX;
            scale.y *= scaleY;
        }

        SettingAeTexInfo(layer, spr, offset, tiling, scale);
        return scale;
    }

    /// <summary>
    /// Every texture setter ends here. It applies the sprite, layer scale, texture offset and
    /// texture tiling in that order, and does nothing for a null layer.
    /// </summary>
    public static void SettingAeTexInfo(CmtAELayer layer, Sprite spr, Vector2 offset, Vector2 tiling, Vector2 scale)
    {
        if (layer == null) return;

        layer.SetSprite(spr);
        layer.SetScale(scale);
        layer.SetTexOffset(offset);
        layer.SetTexScale(tiling);
    }

    /// <summary>
    /// Selects which campaign type IDs GetCampainFlag looks for.
    /// </summary>
    public enum eCampainPlace
    {
        strong = 0,
        evolve,
        limit,
        skill,
        virtue,
        offering,
    }

    /// <summary>
    /// キャンペーンの状態をフラグで取得
    /// </summary>
    /// <param name="homeResponce"></param>
    /// <param name="campainPlace"></param>
    /// <returns></returns>
    public static int GetCampainFlag(HomeResponse homeResponce, eCampainPlace campainPlace)
    {
        // Returns a bit mask of active campaigns for one place. It returns 0 when the response,
        // its main data or the campaign list is missing or empty. Only strong sets two bits: bit 1
        // for type 0 and bit 2 for type 1. Each other place tests one type ID and sets bit 1.
        // Example: campaignType {1, 4} gives 2 for strong, 1 for evolve and 0 for limit.
        if (homeResponce == null || homeResponce.mainData == null || homeResponce.mainData.campaignType == null || homeResponce.mainData.campaignType.Length == 0) return 0;

        int flag = 0;

        switch (campainPlace)
        {
            case eCampainPlace.strong:
                if (IsExistCampain(homeResponce.mainData.campaignType, 0)) flag |= 1;
                if (IsExistCampain(homeResponce.mainData.campaignType, 1)) flag |= 2;
                break;
            case eCampainPlace.evolve:
                if (IsExistCampain(homeResponce.mainData.campaignType, 4)) flag |= 1;
                break;
            case eCampainPlace.limit:
                if (IsExistCampain(homeResponce.mainData.campaignType, 5)) flag |= 1;
                break;
            case eCampainPlace.skill:
                if (IsExistCampain(homeResponce.mainData.campaignType, 8)) flag |= 1;
                break;
            case eCampainPlace.virtue:
                if (IsExistCampain(homeResponce.mainData.campaignType, 6)) flag |= 1;
                break;
            case eCampainPlace.offering:
                if (IsExistCampain(homeResponce.mainData.campaignType, 7)) flag |= 1;
                break;
        }

        return flag;
    }

    /// <summary>
    /// キャンペーンが存在するかどうかチェック
    /// </summary>
    /// <param name="campainArray"></param>
    /// <param name="campainNo"></param>
    /// <returns></returns>
    private static bool IsExistCampain(int[] campainArray, int campainNo)
    {
        // Linear search that stops at the first match; a null array returns false.
        if (campainArray == null) return false;

        bool exist = false;
        for (int i = 0; i < campainArray.Length; i++)
        {
            if (campainArray[i] == campainNo)
            {
                exist = true;
                break;
            }
        }

        return exist;
    }

    /// <summary>
    /// 時間指定をされたTimeが指定の時間範囲外かどうかチェック
    /// </summary>
    /// <param name="setTime"></param>
    /// <param name="startTime"></param>
    /// <param name="endTime"></param>
    /// <returns>指定範囲外True</returns>
    public static bool IsOutOfRangeTime(DateTime setTime, DateTime startTime, DateTime endTime)
    {
        // Treats start and end as a daily window and compares only hour, minute and second,
        // ignoring the date parts. Returns true when setTime is outside the window. The hour check
        // decides most cases, and a boundary hour is settled by comparing minutes with that
        // boundary. Example: for a window of 10:30 to 12:15, 09:00 gives true, 11:00 false, 10:20
        // true and 12:20 true. Windows that cross midnight, such as 22:00 to 02:00, count 23:00
        // and 01:00 as inside.
        bool outOfCheck = true;

        int ret = IsOutOfRangeLoopVal(setTime.Hour, startTime.Hour, endTime.Hour, 24);
        if (ret == 2)
        {
            //めちゃ範囲内!!
            outOfCheck = false;
        }
        else if (ret == 1)
        {
            //微妙な範囲の値だったら更に小分けにする
            //はじまりと終わりの時間をチェック
            //以下、はじまり → startTime → endTime → はじまり の方向を前提としたチェック
            if (startTime.Hour != endTime.Hour)
            {
                // The hours differ here, and ret 1 means setTime's hour equals the start or end
                // hour, so one of these two branches always returns. The minute check below
                // therefore runs only when start and end share an hour.
                if (startTime.Hour == setTime.Hour)
                {
                    //指定時間
                    if (setTime.Minute < startTime.Minute)
                    {
                        outOfCheck = true;
                        return outOfCheck;
                    }
                    else
                    {
                        outOfCheck = false;
                        return outOfCheck;
                    }
                }
                else if (endTime.Hour == setTime.Hour)
                {
                    //終わり時間
                    if (endTime.Minute < setTime.Minute)
                    {
                        outOfCheck = true;
                        return outOfCheck;
                    }
                    else
                    {
                        outOfCheck = false;
                        return outOfCheck;
                    }
                }
            }

            // Reached only when start and end share an hour. Example: for a window of 10:10 to
            // 10:50, 10:30 gives 2 and is inside, while 10:05 gives 0 and stays outside.
            ret = IsOutOfRangeLoopVal(setTime.Minute, startTime.Minute, endTime.Minute, 60);
            if (ret == 2)
            {
                //めちゃ範囲内!!
                outOfCheck = false;
            }
            else if (ret == 1)
            {
                // The same reasoning applies one level down. With differing minutes, one of the
                // next two branches returns, so the second check runs only when start and end also
                // share a minute.
                if (startTime.Minute != endTime.Minute)
                {
                    if (startTime.Minute == setTime.Minute)
                    {
                        //指定時間
                        if (setTime.Second < startTime.Second)
                        {
                            outOfCheck = true;
                            return outOfCheck;
                        }
                        else
                        {
                            outOfCheck = false;
                            return outOfCheck;

                        }
                    }
                    else if (endTime.Minute == setTime.Minute)
                    {
                        //終わり時間
                        if (endTime.Second < setTime.Second)
                        {
                            outOfCheck = true;
                            return outOfCheck;
                        }
                        else
                        {
                            outOfCheck = false;
                            return outOfCheck;

                        }
                    }
                }

                // Any nonzero result counts as inside, including a second equal to the start or
                // end second.
                ret = IsOutOfRangeLoopVal(setTime.Second, startTime.Second, endTime.Second, 60);
                if (ret != 0)
                {
                    //めちゃ範囲内!!
                    outOfCheck = false;
                }
            }
        }

        return outOfCheck;
    }

    /// <summary>
    /// ループしてる数週チェック
    /// </summary>
    /// <param name="setVal">指定の値</param>
    /// <param name="startVal">はじまりの値</param>
    /// <param name="endVal">止まりの値</param>
    /// <returns>0:外 1:ギリギリタイム 2:範囲内</returns>
    public static int IsOutOfRangeLoopVal(int setVal, int startVal, int endVal, int loopVal)
    {
        // Classifies setVal against a start and end on a cycle of length loopVal. It returns 1
        // when setVal equals either bound, 2 when it lies strictly between them, else 0. When
        // start is greater than end the window wraps. Example with loopVal 24, start 22 and end 2:
        // 23 gives 2 by the second test, 1 gives 2 by the first, and 12 gives 0. Equal start and
        // end can give only 1 or 0.
        int ret = 0;
        if (setVal == startVal || setVal == endVal)
        {
            //指定時間とはじまり時間と終わり時間が同じだったら
            ret = 1;
        }
        else if (startVal > endVal)
        {
            //以下、はじまり → setVal → endVal → はじまり の方向をチェック
            if ((setVal > (startVal - loopVal) && setVal < endVal) || (setVal > startVal && setVal < (endVal + loopVal)))
            {
                ret = 2;
            }
        }
        else
        {
            //以下、はじまり → endVal → setVal → はじまり の方向をチェック
            if (setVal > startVal && setVal < endVal)
            {
                ret = 2;
            }
        }

        return ret;
    }

    /// <summary>
    /// Maps difficultyType 0 through 5 to master text IDs 121 through 126. A null gate or any other
    /// type returns an empty string.
    /// </summary>
    public static string GetGateDifficultText(GateMasterData gateList)
    {
        string difficultText = string.Empty;
        if (gateList == null) return difficultText;

        switch (gateList.difficultyType)
        {
            case 0:
                difficultText = Cserver.GetMasterTextText(121);
                break;
            case 1:
                difficultText = Cserver.GetMasterTextText(122);
                break;
            case 2:
                difficultText = Cserver.GetMasterTextText(123);
                break;
            case 3:
                difficultText = Cserver.GetMasterTextText(124);
                break;
            case 4:
                difficultText = Cserver.GetMasterTextText(125);
                break;
            case 5:
                difficultText = Cserver.GetMasterTextText(126);
                break;
        }

        return difficultText;
    }

    #region catalr

    /// <summary>
    /// Gift effect size; GetEffType returns only small, middle or big, never non.
    /// </summary>
    public enum eEffSize
    {
        non = -1,

        small = 0,
        middle,
        big
    }

    /// <summary>
    /// ギフト演出のサイズ取得
    /// </summary>
    public static eEffSize GetEffType(GiftEffectMasterData giftEffData)
    {
        // iconSize 1, 2 and 3 map to small, middle and big; null data or any other value defaults
        // to small.
        eEffSize effSize = eEffSize.small;
        if (giftEffData != null)
        {
            switch (giftEffData.iconSize)
            {
                case 1:
                    effSize = eEffSize.small;
                    break;
                case 2:
                    effSize = eEffSize.middle;
                    break;
                case 3:
                    effSize = eEffSize.big;
                    break;
            }
        }

        return effSize;
    }

    #endregion

    /// <summary>
    /// やる気ラベル取得
    /// </summary>
    public static eMotIcon GetMotIcon(int motivation)
    {
        // Finds the first threshold in the constant table's motivation array that motivation is
        // below and returns 5 minus its index, clamped at 0. Example: a value below motivation[0]
        // gives mot06, and one first below motivation[2] gives mot04. If no threshold is above the
        // value, or the table is missing, the result is mot01.
        int iconId = 0;
        ZDS_TConstant constTable = CdataTable.Instance.GetConstant();
        if (constTable != null)
        {
            for (int i = 0; i < constTable.motivation.Length; ++i)
            {
                if (motivation < constTable.motivation[i])
                {
                    iconId = (5 - i);
                    if (iconId < 0)
                    {
                        iconId = 0;
                    }
                    break;
                }
            }
        }

        return (eMotIcon)iconId;
    }

    /// <summary>
    /// 報酬データのmasterIdを取得
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static long GetRewardDataMasterId(RewardData data)
    {
        // Returns the first nonzero ID in the order item, god, student, orb, gift, costume, or 0
        // when none is set, so currency and title rewards give 0.
        long masterId = 0;

        if (data.itemId != 0)
        {
            masterId = data.itemId;
        }
        else if (data.godId != 0)
        {
            masterId = data.godId;
        }
        else if (data.studentId != 0)
        {
            masterId = data.studentId;
        }
        else if (data.orbId != 0)
        {
            masterId = data.orbId;
        }
        else if (data.giftId != 0)
        {
            masterId = data.giftId;
        }
        else if (data.costumeId != 0)
        {
            masterId = data.costumeId;
        }

        return masterId;
    }

    /// <summary>
    /// アイコン用リソースをロード
    /// </summary>
    /// <param name="data"></param>
    /// <param name="async"></param>
    public static void LoadRewardDataIcon(RewardData data, bool async = true)
    {
        // Requests every resource the reward's icons need: the icon, the element icon and each
        // kind icon from GetRewardDataRuiID. An ID of 0 means nothing to load and is skipped. The
        // getters and UnloadRewardDataIcon derive IDs through the same helpers, so passing the
        // same data to UnloadRewardDataIcon targets the same resources.
        int iconID;

        iconID = (int)GetRewardDataIconID(data, true);
        if (iconID != 0) CresourceManager.Instance.Load(iconID, async);

        iconID = (int)GetRewardDataIconID(data, false);
        if (iconID != 0) CresourceManager.Instance.Load(iconID, async);

        iconID = (int)GetRewardDataElementID(data);
        if (iconID != 0) CresourceManager.Instance.Load(iconID, async);

        // Null for non-god rewards; zero entries mark kinds without a usable icon.
        int[] ruiArray = GetRewardDataRuiID(data);
        if (ruiArray != null)
        {
            for (int i = 0; i < ruiArray.Length; ++i)
            {
                if (ruiArray[i] != 0) CresourceManager.Instance.Load(ruiArray[i], async);
            }
        }
    }

    /// <summary>
    /// アイコン用のリソースアンロード
    /// </summary>
    /// <param name="data"></param>
    public static void UnloadRewardDataIcon(RewardData data)
    {
        // Derives the IDs exactly as LoadRewardDataIcon does and unloads each nonzero one, so
        // passing the same reward pairs the two calls.
        int iconID;

        iconID = (int)GetRewardDataIconID(data, true);
        if (iconID != 0) CresourceManager.Instance.Unload(iconID, true);

        iconID = (int)GetRewardDataIconID(data, false);
        if (iconID != 0) CresourceManager.Instance.Unload(iconID, true);

        iconID = (int)GetRewardDataElementID(data);
        if (iconID != 0) CresourceManager.Instance.Unload(iconID, true);

        int[] ruiArray = GetRewardDataRuiID(data);
        if (ruiArray != null)
        {
            for (int i = 0; i < ruiArray.Length; ++i)
            {
                if (ruiArray[i] != 0) CresourceManager.Instance.Unload(ruiArray[i], true);
            }
        }
    }

    /// <summary>
    /// 報酬データからアイコンスプライトを取得
    /// </summary>
    /// <param name="data"></param>
    /// <param name="main"></param>
    /// <returns></returns>
    public static Sprite GetRewardDataIcon(RewardData data, bool main = true)
    {
        // Uses the resource icon when the reward has one. Otherwise it falls back to a shared menu
        // icon for exp, yen, gold, friend points or title, in that order, and returns null when
        // none applies. Example: a record with no ID, exp 100 and gold 50 gives the exp icon.
        int iconID = (int)GetRewardDataIconID(data, main);
        Sprite spr = null;
        if (iconID != 0)
        {
            // Reads the asset by the same ID that LoadRewardDataIcon requested; the as-cast yields
            // null when the result is not a Sprite.
            spr = CresourceManager.Instance.GetAsset(iconID) as Sprite;
        }
        else if (data.exp > 0)
        {
            spr = CmainMenu.Instance.GetCmnIcon(CmainMenu.eCmnIcon.exp);
        }
        else if (data.yen > 0)
        {
            spr = CmainMenu.Instance.GetCmnIcon(CmainMenu.eCmnIcon.yen);
        }
        else if (data.gold > 0)
        {
            spr = CmainMenu.Instance.GetCmnIcon(CmainMenu.eCmnIcon.gold);
        }
        else if (data.friendPoint > 0)
        {
            spr = CmainMenu.Instance.GetCmnIcon(CmainMenu.eCmnIcon.friendPoint);
        }
        else if (data.titleId != 0)
        {
            spr = CmainMenu.Instance.GetCmnIcon(CmainMenu.eCmnIcon.title);
        }
        return spr;
    }

    /// <summary>
    /// Element icon for character, god and costume rewards. Other types get 0 from
    /// GetRewardDataElementID and return null.
    /// </summary>
    public static Sprite GetRewardDataElement(RewardData data)
    {
        if (data == null) return null;

        int iconID = (int)GetRewardDataElementID(data);
        Sprite spr = null;
        if (iconID != 0)
        {
            spr = CresourceManager.Instance.GetAsset(iconID) as Sprite;
        }

        return spr;
    }

    /// <summary>
    /// Builds one slot per entry in the god's kind list, using the same second icon ID as
    /// GetRewardDataRuiID. Slots whose kind master is missing or has fewer than two icon IDs stay
    /// null. Non-god rewards return null.
    /// </summary>
    public static Sprite[] GetRewardDataRuiIcon(RewardData data)
    {
        if (data == null) return null;

        Sprite[] retSprArray = null;
        if (data.godId != 0)
        {
            var godParam = Cserver.CreateGodParam(data.godId);
            if (godParam != null)
            {
                long[] ruiMasterid = godParam.ruiList;
                retSprArray = new Sprite[ruiMasterid.Length];
                for (int i = 0; i < ruiMasterid.Length; ++i)
                {
                    var ruiMaster = Cserver.GetMasterKind(ruiMasterid[i]);
                    if (ruiMaster != null && ruiMaster.iconFileId.Length >= 2)
                    {
                        retSprArray[i] = CresourceManager.Instance.GetAsset((int)ruiMaster.iconFileId[1]) as Sprite;
                    }
                }
            }
        }

        return retSprArray;
    }

    /// <summary>
    /// Picks the count in a different priority from GetRewardDataType. Currency fields come first,
    /// then item quantity, then title and god (always 1), then costume, orb and gift quantities,
    /// and last the student's exp, trust value or 1. Example: studentId with studentExp 500 returns
    /// 500, but if exp were also above 0 the exp value would win. Returns 0 when nothing matches.
    /// </summary>
    public static int GetRewardDataNum(RewardData data)
    {
        int num = 0;
        if (data.exp > 0)
        {
            num = data.exp;
        }
        else if (data.yen > 0)
        {
            num = data.yen;
        }
        else if (data.gold > 0)
        {
            num = data.gold;
        }
        else if (data.friendPoint > 0)
        {
            num = data.friendPoint;
        }
        else if (data.itemId != 0)
        {
            num = data.itemQuantity;
        }
        else if (data.titleId != 0)
        {
            num = 1;
        }
        else if (data.godId != 0)
        {
            num = 1;
        }
        else if (data.costumeId != 0)
        {
            num = data.costumeQuantity;
        }
        else if (data.orbId != 0)
        {
            num = data.orbQuantity;
        }
        else if (data.giftId != 0)
        {
            num = data.giftQuantity;
        }
        else if (data.studentId != 0)
        {
            if (data.studentExp > 0)
            {
                num = data.studentExp;
            }
            else if (data.studentTrustValue > 0)
            {
                num = data.studentTrustValue;
            }
            else
            {
                num = 1;
            }
        }

        return num;
    }

    /// <summary>
    /// Level read directly from the reward; null data gives 0.
    /// </summary>
    public static int GetRewardDataLv(RewardData data)
    {
        if (data == null) return 0;
        return data.level;
    }

    /// <summary>
    /// 星の数を取得
    /// </summary>
    public static int GetRewardDataStarNum(RewardData data)
    {
        // Only god rewards have stars, read from the rarity master for the god's rarity ID; every
        // other type returns 0.
        if (data == null) return 0;

        int num = 0;
        int type = GetRewardDataType(data);
        switch (type)
        {
            case (int)eRewardDlgType.god:
                {
                    CgodParam equipGodParam = Cserver.CreateGodParam(data.godId);
                    // A missing god param leaves the star count at 0.
                    if (equipGodParam == null) break;
                    RarityMasterData rarityData = Cserver.GetMasterRarity(equipGodParam.godRarityID);
                    if (rarityData != null)
                    {
                        num = rarityData.starNum;
                    }
                }
                break;
            default:
                break;
        }

        return num;
    }

    /// <summary>
    /// 報酬データのタイプを取得
    /// </summary>
    public static int GetRewardDataType(RewardData data)
    {
        // Classifies by the first nonzero ID in the order item, god, student, orb, gift, costume.
        // A student reward splits into charaExp, charaTrust or chara depending on which value is
        // positive. Records with none of these IDs, such as currency or title rewards, return 0,
        // the same value as item. Null data returns -1.
        if (data == null) return -1;

        int type = 0;
        if (data.itemId != 0)
        {
            ItemMasterData itemList = Cserver.GetMasterItem(data.itemId);
            if (itemList != null)
            {
                type = (int)eRewardDlgType.item;
            }
        }
        else if (data.godId != 0)
        {
            type = (int)eRewardDlgType.god;
        }
        else if (data.studentId != 0)
        {
            if (data.studentExp > 0)
            {
                type = (int)eRewardDlgType.charaExp;
            }
            else if (data.studentTrustValue > 0)
            {
                type = (int)eRewardDlgType.charaTrust;
            }
            else
            {
                type = (int)eRewardDlgType.chara;
            }
        }
        else if (data.orbId != 0)
        {
            type = (int)eRewardDlgType.orb;
        }
        else if (data.giftId != 0)
        {
            type = (int)eRewardDlgType.gift;
        }
        else if (data.costumeId != 0)
        {
            type = (int)eRewardDlgType.costume;
        }

        return type;
    }

    /// <summary>
    /// Returns the resource ID of the reward's main icon, found through the first nonzero ID in the
    /// same order as GetRewardDataType. Orb and gift use their first icon file ID, while god and
    /// student use the built param's res_icon. A missing master or param returns 0.
    /// </summary>
    public static long GetRewardDataIconID(RewardData data, bool main)
    {
        long retID = 0;
        if (data == null) return retID;

        if (data.itemId != 0)
        {
            ItemMasterData itemList = Cserver.GetMasterItem(data.itemId);
            if (itemList != null && main)
            {
                retID = itemList.iconFileId;
            }
        }
        else if (data.godId != 0)
        {
            if (main)
            {
                CgodParam godParam = Cserver.CreateGodParam(data.godId);
                if (godParam != null)
                {
                    retID = godParam.res_icon;
                }
            }
        }
        else if (data.studentId != 0)
        {
            if (main)
            {
                CcharaParam godParam = Cserver.CreateCharaParam(data.studentId);
                if (godParam != null)
                {
                    retID = godParam.res_icon;
                }
            }
        }
        else if (data.orbId != 0)
        {
            if (main)
            {
                OrbMasterData orbMaster = Cserver.GetMasterOrb(data.orbId);
                if (orbMaster != null)
                {
                    retID = orbMaster.iconFileId[0];
                }
            }
        }
        else if (data.giftId != 0)
        {
            if (main)
            {
                GiftMasterData giftMaster = Cserver.GetMasterGift(data.giftId);
                if (giftMaster != null)
                {
                    retID = giftMaster.iconFileId[0];
                }
            }
        }
        else if (data.costumeId != 0)
        {
            if (main)
            {
                CostumeMasterData costumeMaster = Cserver.GetMasterCostume(data.costumeId);
                if (costumeMaster != null)
                {
                    // A costume uses resourceId[3] when the array has more than three entries,
                    // else resourceId[0]; an empty array leaves 0. Example: four entries give
                    // index 3, and three give index 0.
                    if (costumeMaster.resourceId.Length > 0)
                    {
                        retID = costumeMaster.resourceId[0];
                        if (costumeMaster.resourceId.Length > 3)
                        {
                            retID = costumeMaster.resourceId[3];
                        }
                    }
                }
            }
        }

        return retID;
    }

    /// <summary>
    /// Builds one int resource ID per god kind entry from its second icon file ID. Entries that
    /// fail the master or length check stay 0, and LoadRewardDataIcon and UnloadRewardDataIcon skip
    /// them. Non-god rewards return null.
    /// </summary>
    private static int[] GetRewardDataRuiID(RewardData data)
    {
        if (data == null) return null;

        int[] retID = null;
        if (data.godId != 0)
        {
            var godParam = Cserver.CreateGodParam(data.godId);
            if (godParam != null)
            {
                long[] ruiMasterid = godParam.ruiList;
                retID = new int[ruiMasterid.Length];
                for (int i = 0; i < ruiMasterid.Length; ++i)
                {
                    var ruiMaster = Cserver.GetMasterKind(ruiMasterid[i]);
                    if (ruiMaster != null && ruiMaster.iconFileId.Length >= 2)
                    {
                        retID[i] = (int)ruiMaster.iconFileId[1];
                    }
                }
            }
        }

        return retID;
    }

    /// <summary>
    /// Takes the element icon ID from the element master's first resourceId. For a costume, the
    /// character is found through the costume master's studentId.
    /// </summary>
    private static long GetRewardDataElementID(RewardData data)
    {
        long retID = 0;
        if (data == null) return retID;

        ElementMasterData elementMaster = null;
        int type = GetRewardDataType(data);
        switch (type)
        {
            // All three character reward types share the character's element icon. A missing
            // param, costume or element master in any branch leaves the ID at 0.
            case (int)eRewardDlgType.chara:
            case (int)eRewardDlgType.charaTrust:
            case (int)eRewardDlgType.charaExp:
                {
                    CcharaParam charaParam = Cserver.CreateCharaParam(data.studentId);
                    if (charaParam == null) break;
                    elementMaster = Cserver.GetMasterElement((long)charaParam.elementID);
                    if (elementMaster == null) break;
                    retID = elementMaster.resourceId[0];
                }
                break;
            case (int)eRewardDlgType.god:
                {
                    CgodParam godParam = Cserver.CreateGodParam(data.godId);
                    if (godParam == null) break;
                    elementMaster = Cserver.GetMasterElement((long)godParam.elementID);
                    if (elementMaster == null) break;
                    retID = elementMaster.resourceId[0];
                }
                break;
            case (int)eRewardDlgType.costume:
                {
                    CostumeMasterData costumeMaster = Cserver.GetMasterCostume(data.costumeId);
                    if (costumeMaster == null) break;
                    CcharaParam charaParam = Cserver.CreateCharaParam(costumeMaster.studentId);
                    if (charaParam == null) break;
                    elementMaster = Cserver.GetMasterElement((long)charaParam.elementID);
                    if (elementMaster == null) break;
                    retID = elementMaster.resourceId[0];
                }
                break;
            default:
                break;
        }
        return retID;
    }

    /// <summary>
    /// 報酬の名前取得
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static string GetRewardDataName(RewardData data)
    {
        // Chooses the display name by checking quantities rather than IDs, in this order: item,
        // costume, gift and orb quantity, title ID, currency amounts with fixed master texts,
        // student exp, student trust, and finally the god. Example: studentExp 300 with a
        // studentId gives the student's name followed by text 333, and without a studentId it
        // gives text 181. A plain student reward with neither exp nor trust returns null, as does
        // a failed master lookup.
        string name = null;
        if (data == null) return name;

        if (data.itemQuantity > 0)
        {
            ItemMasterData itemList = Cserver.GetMasterItem(data.itemId);
            if (itemList != null)
            {
                name = itemList.name;
            }
        }
        else if (data.costumeQuantity > 0)
        {
            CostumeMasterData master = Cserver.GetMasterCostume(data.costumeId);
            if (master != null)
            {
                name = master.name;
            }
        }
        else if (data.giftQuantity > 0)
        {
            GiftMasterData master = Cserver.GetMasterGift(data.giftId);
            if (master != null)
            {
                name = master.name;
            }
        }
        else if (data.orbQuantity > 0)
        {
            OrbMasterData master = Cserver.GetMasterOrb(data.orbId);
            if (master != null)
            {
                name = master.name;
            }
        }
        else if (data.titleId != 0)
        {
            TitleMasterData titleList = Cserver.GetMasterTitle(data.titleId);
            if (titleList != null)
            {
                name = titleList.name;
            }
        }
        else if (data.exp > 0)
        {
            name = Cserver.GetMasterTextText(180);
        }
        else if (data.yen > 0)
        {
            name = Cserver.GetMasterTextText(175);
        }
        else if (data.gold > 0)
        {
            name = Cserver.GetMasterTextText(323);
        }
        else if (data.friendPoint > 0)
        {
            name = Cserver.GetMasterTextText(176);
        }
        else if (data.studentExp > 0)
        {
            if (data.studentId != 0)
            {
                var charaMaster = Cserver.GetMasterChara(data.studentId);
                if (charaMaster != null)
                {
                    name = charaMaster.name + Cserver.GetMasterTextText(333);
                }
            }
            else
            {
                name = Cserver.GetMasterTextText(181);
            }
        }
        else if (data.studentTrustValue > 0)
        {
            if (data.studentId != 0)
            {
                var charaMaster = Cserver.GetMasterChara(data.studentId);
                if (charaMaster != null)
                {
                    name = charaMaster.name + Cserver.GetMasterTextText(334);
                }
            }
            else
            {
                name = Cserver.GetMasterTextText(182);
            }
        }
        else if (data.godId != 0)
        {
            CgodParam godParam = Cserver.CreateGodParam(data.godId);
            if (godParam != null)
            {
                name = godParam.name;
            }
        }
        return name;
    }

    /// <summary>
    /// 必要APの計算関数
    /// </summary>
    /// <param name="campaignMasterId"></param>
    /// <param name="areaMasterId"></param>
    /// <param name="gateMasterId"></param>
    public static int CalcAP(long[] campaignMasterId, long areaMasterId, long gateMasterId)
    {
        // Returns the gate's AP cost, scaled by the first type-0 campaign in the list. The rate is
        // in tenths of a percent, starting at 1000, and value1 is added to it. Scaling happens
        // only when the area lists campaign type 0. Example: apCost 30 with value1 -500 gives a
        // rate of 500 and 30 * 500 / 1000 = 15. Integer division truncates, so apCost 25 gives 12.
        // A missing gate gives 0.
        int baseAp = 0;
        //パーセンテージ減算なのでデフォルト1000(100.0%)から減算していく
        int per = 1000;
        bool existAp = false;
        GateMasterData gateData = Cserver.GetMasterGate(gateMasterId);
        if (gateData != null)
        {
            baseAp = gateData.apCost;
        }

        //AP減算率を取得
        for (int i = 0; i < campaignMasterId.Length; ++i)
        {
            AreaCampaignMasterData campaignData = Cserver.GetMasterAreaCampaign(campaignMasterId[i]);

            if (campaignData == null) continue;

            if (campaignData.type == 0)
            {
                per += (int)campaignData.value1;
                existAp = true;
                // Only the first type-0 campaign counts; any later ones are ignored.
                break;
            }
        }

        if (existAp)
        {
            AreaMasterData areaData = Cserver.GetMasterArea(areaMasterId);
            if (areaData != null && areaData.campaignTypeId != null)
            {
                for (int i = 0; i < areaData.campaignTypeId.Length; ++i)
                {
                    if (areaData.campaignTypeId[i] == 0)
                    {
                        //AP減算キャンペーン有効
                        baseAp = (int)(baseAp * per / 1000);
                    }
                }
            }
        }

        return baseAp;
    }
    /// <summary>
    /// 前作を持っているかどうか
    /// </summary>
    /// <param name="godID"></param>
    /// <returns></returns>
	public static bool IsGodBefore(int godID)
	{
		// マスターデータ取得
        GodMasterData data = Cserver.GetMasterGod(godID);
		// True only when the god master exists and its evolBeforeId is nonzero; a missing master
		// returns false.
		if (null != data)
		{
			// 前作があるか
			if (data.evolBeforeId != 0)
			{
				return true;
			}			
			else
			{
				return false;
			}
		}
		return false;
	}

}
