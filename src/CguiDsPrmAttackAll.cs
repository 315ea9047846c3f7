/*
 * Holds nine status entries in three groups of three (attack, virtue and skill) and shows one
 * group at a time. A child's position is group * _infoNum + index, with attack 0, virtue 1 and
 * skill 2 matching the child order. For example, virtue entry 1 is child 1 * 3 + 1 = 4, virtue02.
 * Most setters return without effect when index is outside 0 to _infoNum - 1, then cast the child
 * to the group's entry type and forward the values.
 */
using UnityEngine;

// 船のステータス（攻撃系）AEクラス
public class CguiDsPrmAttackAll : CguiAe
{
    enum eChild
    {
        attack01,
        attack02,
        attack03,

        virtue01,
        virtue02,
        virtue03,
        
        skill01,
        skill02,
        skill03,

        num,
    };

    /// <summary>
    /// Entries per group; _infoNum starts from it and serves as the group width in every index
    /// calculation.
    /// </summary>
    const int c_infoNum = 3;

    protected int _infoNum = c_infoNum;

    /// <summary>
    /// The values double as group numbers in the child index; non matches no group.
    /// </summary>
    public enum eDispType
    {
        non = -1,
        attack,
        virtue,
        skill,
    }

    public void SetDispType(eDispType dispType)
    {
        // Every group starts hidden and only the chosen one is shown; non leaves all three hidden.
        bool attack = true;
        bool virtue = true;
        bool skill = true;

        switch (dispType)
        {
            case eDispType.attack:
                attack = false;
                break;
            case eDispType.skill:
                skill = false;
                break;
            case eDispType.virtue:
                virtue = false;
                break;
        }

        for(int i = 0; i < _infoNum; ++i)
        {
            _childInfo[(int)eDispType.attack * _infoNum+i].gui.Hide(attack);
            _childInfo[(int)eDispType.skill * _infoNum + i].gui.Hide(skill);
            _childInfo[(int)eDispType.virtue * _infoNum + i].gui.Hide(virtue);
        }
    }

    /// <summary>
    /// ステータスの描画
    /// </summary>
    /// <param name="index"></param>
    /// <param name="mElem"></param>
    /// <param name="aElem"></param>
    /// <param name="dElem"></param>
    public void SetStatusInfo(int index, int shotAtk, int shotElem, int rotAtk, int rotElem, int throwAtk, int throwElem, Sprite element)
    {
        if (index < 0 || index >= _infoNum)
        {
            return;
        }

        // Reads the child at index itself, which lies in the attack group for 0 to 2; the as cast
        // makes the call do nothing when that child is not a CguiCoPrmStatusDeck.
        CguiCoPrmStatusDeck _gui = _childInfo[index].gui as CguiCoPrmStatusDeck;
        if (_gui != null)
        {
            _gui.SetAtkInfo(shotAtk, shotElem, rotAtk, rotElem, throwAtk, throwElem, element);
        }
    }

    /// <summary>
    /// 属性画像の設定
    /// </summary>
    /// <param name="index"></param>
    /// <param name="element"></param>
    public void SetElementSpr(int index, Sprite element)
    {
        // The same as cast skips the call when the child is of another type.
        CguiCoPrmStatusDeck _gui = _childInfo[index].gui as CguiCoPrmStatusDeck;
        if (_gui != null)
        {
            _gui.SetElementSpr(element);
        }
    }

    public void SetAttackInfo(int index, int mainAtk, int subAtk, int mainHit, int subHit)
    {
        if (index < 0 || index >= _infoNum)
        {
            return;
        }

        // attack01 is 0, so this is child index itself; index 2 gives attack03, and the cast
        // requires a CguiDsPrmAtkStatus there.
        CguiDsPrmAtkStatus _gui = (CguiDsPrmAtkStatus)(_childInfo[(int)eChild.attack01 * _infoNum + index].gui);
        _gui.SetAttackInfo(mainAtk, subAtk, mainHit, subHit);
    }

    public void SetAtkMainIcon(int index, Sprite icon)
    {
        if (index < 0 || index >= _infoNum)
        {
            return;
        }

        CguiDsPrmAtkStatus _gui = (CguiDsPrmAtkStatus)(_childInfo[(int)eChild.attack01 * _infoNum + index].gui);
        _gui.SetMainIcon(icon);
    }
    public void SetAtkSubIcon(int index, Sprite icon)
    {
        if (index < 0 || index >= _infoNum)
        {
            return;
        }

        CguiDsPrmAtkStatus _gui = (CguiDsPrmAtkStatus)(_childInfo[(int)eChild.attack01 * _infoNum + index].gui);
        _gui.SetSubIcon(icon);
    }

    // 徳ステータスの表示
    public void SetVirtueInfo(int index, float speed, int virtue, bool reflect)
    {
        if (index < 0 || index >= _infoNum)
        {
            return;
        }

        // Example: index 0 gives child 1 * 3 + 0 = 3, virtue01.
        CguiDsPrmVirtueStatus _gui = (CguiDsPrmVirtueStatus)(_childInfo[(int)eDispType.virtue * _infoNum + index].gui);
        _gui.SetVirtueInfo(speed, virtue, reflect);
    }

    /// <summary>
    /// スキルアクトステータスの設定
    /// </summary>
    /// <param name="index"></param>
    /// <param name="name"></param>
    public void SetSkillInfo(int index, string name)
    {
        if (index < 0 || index >= _infoNum)
        {
            return;
        }

        // Example: index 2 gives child 2 * 3 + 2 = 8, skill03.
        CguiDsPrmSkillStatus _gui = (CguiDsPrmSkillStatus)(_childInfo[(int)eDispType.skill * _infoNum + index].gui);
        _gui.SetSkillInfo(name);
    }
}
