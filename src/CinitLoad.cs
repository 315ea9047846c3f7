/*
 * Acts as a pass-through start-up flow. Begin moves the state straight to maintenanceCheck, and
 * the first Run call ends into the splash flow and parks in end. When the flow ends, the data
 * table's file-list resource is unloaded if the resource manager does not report its load
 * finished.
 */
using UnityEngine;

using mt.net;

using tect;

public class CinitLoad : CflowBase
{
    public CinitLoad()
    {
    }

    private enum eState
    {
        non = -1,
        start,
        filelist,
        soundlist,
        eventsoundlist,
        movielist,
        charaLoad,
        charaWait,
        maintenanceCheck,
        end
    }

    private eState _state;

    private eFlowList _nextFlow;

    private const int c_soundlist_resID = 3277;
    private const int c_eventsoundlist_resID = 3278;
    private const int c_movielist_resID = 3279;
    private const int c_charaIcn_resID = 2838;

    private void SetState(eState state)
    {
        _state = state;
    }

    private void Setting()
    {
        // Run handles only maintenanceCheck, so the other listed states are not entered here.
        SetState(eState.maintenanceCheck);
    }

    protected override void Init()
    {
        _flowMgr.AttachFlow(eFlowList.init_load, this);
        _state = eState.non;
    }

    protected override void Term()
    {
        _flowMgr.DetachFlow(eFlowList.init_load);
    }

    protected override void Begin()
    {
        Setting();
    }

    protected override void RequestServer() { }

    protected override void Run()
    {
        switch (_state)
        {
            case eState.maintenanceCheck:
                // Moving to end right away stops EndProc from being called again on later frames.
                EndProc(eFlowList.splash, 0, 0.25f, true);
                SetState(eState.end);
                break;
        }
    }

    protected override void CalcGui()
    {

    }

    protected override void EndFlowProc()
    {
        ZDS_TFileList lst = CdataTable.Instance.GetFileListList();
        if (CresourceManager.Instance.IsEnd(lst.fileID) == false)
        {
            CresourceManager.Instance.Unload(lst.fileID);
        }
    }
}
