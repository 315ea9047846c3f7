/*
 * Reveals reward items one at a time in a vertical scroll grid of two rows and four columns.
 * InitSetObjectNum sizes the per-item state and must run before SetItemInfo. Open runs Begin,
 * which locks the buttons and scroll-bar touch. While idle, Run opens one item every 0.2 s, and
 * AnimSkip finishes the reveal and unlocks input. UpdateMenuIdx repaints the visible slots with
 * either the hidden sprite or the item sprite.
 */
using UnityEngine;

public class CguiRewDspItem : CguiScrollBase {
  /// <summary>
  /// item and duplicateItem bound the scroll slots that Init builds from one item child.
  /// </summary>
  enum eChild {
    scrollBar,

    beginItem,
    item = beginItem,
    duplicateItem = 12,
    endItem,

    itemNum = duplicateItem,
    num = endItem,
  }

  enum eLayer {
    scr_bac,

    num,
  }

  const int cMaxItemNum = 12;

  struct sItemSprite {
    public bool open;

    public Sprite hide;
    public Sprite item;
  }
  sItemSprite[] _itemInfo;
  float _timer;
  bool _itemOpenEnd;

  public void AnimSkip() {
    if (_itemInfo != null) {
      for(int i = 0; i < _itemInfo.Length; ++i) {
        _itemInfo[i].open = true;
      }
    }

    // Only the first call resets the scroll to the top and forces an update at that offset.
    if(!_itemOpenEnd) {
      SetScrollOfs(0);
      UpdateScroll(Offset, true);
    }

    _buttonCtrl.SetBtnEnable(true);
    m_scrBar.SetTouchEnabled(true);

    _itemOpenEnd = true;
  }

  public bool IsEndItemOpen() { return _itemOpenEnd; }
  public override void InitSetObjectNum(int itemNum) {
    base.InitSetObjectNum(itemNum);
    _itemInfo = new sItemSprite[itemNum];
  }

  public void SetItemInfo(int index, Sprite hide, Sprite item) {
    if (_itemInfo == null || index < 0 || index >= _itemInfo.Length) {
      return;
    }
    _itemInfo[index].hide = hide;
    _itemInfo[index].item = item;
  }

  protected override void UpdateScroll(float offset, bool forcin = false) {
    base.UpdateScroll(offset, forcin);

    if (m_scrBar != null) {
      // The scroll back layer shows only while there is scroll range.
      if (m_scrollMax > 0) {
        _ae.SetLayerActive(ConvLayerIdx((int)eLayer.scr_bac), true);
      }
      else {
        _ae.SetLayerActive(ConvLayerIdx((int)eLayer.scr_bac), false);
      }
    }
  }

  protected override void UpdateMenuIdx() {
    int i;

    int idx = this.GetOfsBtnIdx(Offset);
    // Slots map to entries from the first visible index onward and stop at the last entry.
    for (i = 0; i < cMaxItemNum; ++i) {
      int iii = idx + i;
      if (iii >= _itemInfo.Length) {
        break;
      }

      int ch = (int)eChild.item + i;
      CguiRewGetItem g = _childInfo[ch].gui as CguiRewGetItem;
      if (g != null) {
        Sprite s = (!_itemInfo[iii].open) ? _itemInfo[iii].hide : _itemInfo[iii].item;
        g.SetSprite(s);
      }
    }
  }

  public override void Open(float time) {
    Begin();
    base.Open(time);
  }

  protected override void Init() {
    int i;

    var childInfo = new System.Collections.Generic.List<CguiObject.sChild>();
    for (i = 0; i < _childInfo.Length; ++i) {
      childInfo.Add(_childInfo[i]);
    }
    // Appends 11 more references to the item child, so the slots share one template for
    // duplication.
    for (i = 0; i < (int)eChild.duplicateItem - 1; ++i) {
      childInfo.Add(_childInfo[(int)eChild.item]);
    }
    SetChildInfoArray(childInfo.ToArray());

    base.Init();

    m_objScrType = eScrollType.vertical;
    m_dispObjRow = 2;
    m_dispObjColumn = 4;
    m_startScrChildIdx = (int)eChild.item;
    m_endScrChildIdx = (int)eChild.duplicateItem;
    m_duplicateChild = true;
    m_objSize = new Vector2(133, 103);
  }

  protected override void Begin() {
    base.Begin();

    SetScrollBar(_childInfo[(int)eChild.scrollBar].gui);
    _buttonCtrl.SetBtnEnable(false);

    CguiScrollBarBase scr = _childInfo[(int)eChild.scrollBar].gui as CguiScrollBarBase;
    scr.SetScrollType(false);
    scr.SetScrollBarSize(262);
    scr.SetTouchEnabled(false);
  }

  protected override void Run() {
    base.Run();

    float fall = Ctime.GetUpdate() * _animSpeed;
    if (_pause) { fall = 0; }

    if(_guiState == eGuiState.idle && !_itemOpenEnd) {
      const float animTime = 0.2f;

      // The step index is elapsed/0.2 minus one, so the timer crossing 0.2 gives after = 0 and
      // opens entry 0.
      int before = (int)(_timer / animTime);
      int after = (int)((_timer + fall) / animTime);

      int cnt = m_dispObjColumn * m_dispObjRow;
      before -= 1;
      after -= 1;

      if (before != after) {
        int ch = (int)eChild.item + after;

        if (0 <= after && after < _itemInfo.Length) {
          _itemInfo[after].open = true;

          // From the ninth entry on, the grid scrolls and the entry goes to slots item+4 to
          // item+7; after = 9 gives sft = 1, offset 103 and slot item+5.
          if(after >= cnt) {
            int sft = (after - m_dispObjColumn) / m_dispObjColumn;
            SetScrollOfs(sft * m_objSize.y);
            ch = (int)eChild.item + after % m_dispObjColumn + m_dispObjColumn;
          }

          var gui = _childInfo[ch].gui as CguiRewGetItem;
          gui.SetSprite(_itemInfo[after].item);
          gui.Hide(false);
          gui.Open(0);

          CsoundManagerCri.Instance.Play((int)eSound.voiceId.RewSeA03);
        }
        else if(after >= _itemInfo.Length + 1) {
          AnimSkip();
        }
      }
      _timer += fall;
    }
  }
}
