/*
 * Takes the highest damage-element value among the target's weak elements and adds the bonus only
 * when that highest value is positive.
 */
using UnityEngine;
using elrinex.entity;

public class CelementCtrl {
    public CelementCtrl() {
    }
    //-----------------------------------
    // 弱点属性の最大値(バフ込み)を取得.
    // element : ダメージ属性.
    // weakElementID : 自身が弱い属性ID.
    // buff : 与ダメUP.
    //-----------------------------------
    public static int GetWeakElementValue(int[] element, int[] weakElementID, int buff) {
        int i;
        int max = 0;
        if (element != null && weakElementID != null) {
            for (i = 0; i < weakElementID.Length; i++)
            {
                // Entries of -1 are skipped, and every other weak ID must be a valid index into
                // element.
                if (weakElementID[i] != -1 && max < element[weakElementID[i]]) {
                    max = element[weakElementID[i]];
                }
            }
            if (max > 0) {
                max += buff;
            }
        }
        return max;
    }
}
