/*
 * A flow step that the flow manager holds under the event_apology slot. Begin fades in over 0.25
 * seconds and enters the start state. Each LateRun adds the frame's update time to a timer that
 * SetState resets. Term detaches the step from the manager.
 */
using UnityEngine;

public class CeventApology : CflowBase
{
    private enum eState
    {
        non = -1,
        start,
        end
    }

    private eState _state;

    private float _time;

    private eFlowList _nextFlow;

    private void SetState(eState state)
    {
        _state = state;
        _time = 0f;
    }

    private void Setting()
    {
        FadeIn(0.25f);
        SetState(eState.start);
    }

    protected override void Init()
    {
        _flowMgr.AttachFlow(eFlowList.event_apology, this);
        // Starts in non, and stays there until Begin calls Setting.
        _state = eState.non;
        _time = 0f;
    }

    protected override void Term()
    {
        _flowMgr.DetachFlow(eFlowList.event_apology, false);
    }

    protected override void Begin()
    {
        Setting();
    }

    protected override void Run()
    {
    }

    protected override void LateRun()
    {
        // The frame time is read before the switch but added after it, so a state set this frame
        // still counts this frame's time.
        float update = Ctime.GetUpdate();
        switch (_state)
        {
            case eState.start:

                _nextFlow = eFlowList.non;
                if (_nextFlow != eFlowList.non)
                {
                    EndProc(_nextFlow, 0f, 0.25f, true);
                    SetState(eState.end);
                }
                break;
            case eState.end:
                break;
        }
        _time += update;
    }

    protected override void CalcGui()
    {
    }
}
