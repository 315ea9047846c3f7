/*
 * Holds a table of button controllers, each paired with the value to report for it, and polls
 * them. Size the table with InitSetBtnNum, unless the serialized array already has entries, then
 * fill it with SetBtnInfo. The polling methods scan the slots in index order and return the value
 * of the first button that reports the asked-for change or a long press. They return -1 when none
 * does. Out-of-range indices are ignored by the setters.
 */
using UnityEngine;

public class CmenuCtrl : MonoBehaviour
{
    [SerializeField] sBtnInfo[] _btnInfo;

    /// <summary>
    /// value is what the polling methods return for this button. InitSetBtnNum starts it at -1, the
    /// same as the "nothing pressed" result.
    /// </summary>
    [System.Serializable]
    struct sBtnInfo
    {
        public CbuttonCtrl ctrl;
        public int value;
    }

    public void InitSetBtnNum(int num)
    {
        // The array is built only when it is missing or empty, so an inspector-filled array keeps
        // its size and num is ignored.
        if(_btnInfo == null || _btnInfo.Length == 0) {
            _btnInfo = new sBtnInfo[num];
            for(int idx = 0; idx < _btnInfo.Length; idx++) {
                _btnInfo[idx] = new sBtnInfo();
                _btnInfo[idx].value = -1;
            }
        }
    }

    public void SetBtnInfo(int index, CbuttonCtrl ctrl, int value)
    {
        if(index < 0 || _btnInfo == null || index >= _btnInfo.Length) {
            return;
        }
        _btnInfo[index].ctrl = ctrl;
        _btnInfo[index].value = value;
    }

    public void SetBtnEnable(int index, bool enable)
    {
        if(index < 0 || _btnInfo == null || index >= _btnInfo.Length) {
            return;
        }
        if(_btnInfo[index].ctrl == null) {
            return;
        }
        _btnInfo[index].ctrl.SetBtnEnable(enable);
    }

    public void SetBtnEnableAll(bool enable)
    {
        if(_btnInfo == null) {
            return;
        }
        for(int idx = 0; idx < _btnInfo.Length; idx ++) {
            SetBtnEnable(idx, enable);
        }
    }

    public void ClearBtn(int index)
    {
        if(_btnInfo == null || index < 0 || index >= _btnInfo.Length) {
            return;
        }
        // Empty slots are skipped, as in SetBtnEnable.
        if(_btnInfo[index].ctrl == null) {
            return;
        }
        _btnInfo[index].ctrl.Clear();
    }

    public void ClearBtnAll()
    {
        if(_btnInfo == null) {
            return;
        }
        for(int idx = 0; idx < _btnInfo.Length; idx ++) {
            ClearBtn(idx);
        }
    }

    public eButtonState GetBtnState(int index)
    {
        if(_btnInfo == null) {
            return eButtonState.non;
        }

        if(index < 0 || index >= _btnInfo.Length) {
            return eButtonState.non;
        }

        return _btnInfo[index].ctrl.GetButtonState();
    }

    public int GetChangeBtn(eButtonState state)
    {
        if(_btnInfo == null) {
            return -1;
        }

        int n;
        int ret = -1;
        
        // Index order sets priority: if two buttons change in the same frame, only the lower
        // slot's value is returned.
        for(n = 0; n < _btnInfo.Length; n++) {
            if(_btnInfo[n].ctrl == null) {
                continue;
            }

            if(_btnInfo[n].ctrl.ChangeButtonState(state)) {
                ret = _btnInfo[n].value;
                break;
            }
        }

        return ret;
    }

    public int GetPushBtn()
    {
        // A push is a change to the fix state.
        return GetChangeBtn(eButtonState.fix);
    }

    public int GetLongPressBtn()
    {
        if(_btnInfo == null) {
            return -1;
        }

        int n;
        int ret = -1;
        
        for(n = 0; n < _btnInfo.Length; n++) {
            if(_btnInfo[n].ctrl == null) {
                continue;
            }

            if(_btnInfo[n].ctrl.IsLongPress()) {
                ret = _btnInfo[n].value;
                break;
            }
        }

        return ret;
    }
}
