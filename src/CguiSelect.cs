/*
 * Shows one deck choice, picking the name text, description text, icon and description sprite by
 * the same index from parallel arrays. SetInitIdx chooses the entry that Begin displays. Init
 * resets it to 0, so it must be set after Init and before Begin.
 */
using UnityEngine;

public class CguiSelect : CguiSprite {
  public enum eFont {
    name,
    desc,
  }

  public enum eSprite {
    icon,
    desc,
  }

  /// <summary>
  /// Holds four fixed descriptions, so desc indexes run 0 to 3 whatever the inspector arrays hold.
  /// </summary>
  static readonly string[] _desc = new string[] {
    "[火]の属性で構成されたデッキ\nレアリティが低く戦力が弱いが使いやすい",
    "[水]の属性で構成されたデッキ\n貫通ショットなど１点集中型のスタイル",
    "[木]の属性で構成されたデッキ\n広い範囲攻撃が特徴だが体力が少なめ",
    "[火]のショットに[水]のブン投げが可能\nレアリティが高くモック版での最強デッキ",
  };

  int _initIdx;

  [SerializeField]
  string[] _name;
  [SerializeField]
  Sprite[] _icon;
  [SerializeField]
  Sprite[] _descTex;

  public void SetInitIdx(int index) { _initIdx = index; }

  public void SetText(eFont font, int index) {
    var fontObj = _fontCtrl.GetFontObject((int)font);
    if (fontObj != null) {
      switch (font) {
        case eFont.name:
          fontObj.SetText(_name[index]);
          break;
        case eFont.desc:
          fontObj.SetText(_desc[index]);
          break;
      }
    }
  }

  public void SetSprite(int index) {
    _sr[(int)eSprite.icon].sprite = _icon[index];
    _sr[(int)eSprite.desc].sprite = _descTex[index];
  }

  protected override void Init() {
    base.Init();

    _initIdx = 0;
  }

  protected override void Begin() {
    base.Begin();
    
    // name
    {
      // Font indexes 0 and 1 match eFont.name and eFont.desc.
      var fontObj = _fontCtrl.GetFontObject(0);
      if (fontObj != null) {
        fontObj.SetText(_name[_initIdx]);
      }
    }
    
    // desc
    {
      var fontObj = _fontCtrl.GetFontObject(1);
      if (fontObj != null) {
        fontObj.SetAnchor(eFontAnchor.ul);
        fontObj.SetFontSize(24);
        fontObj.SetText(_desc[_initIdx]);
      }
    }
  }
}
