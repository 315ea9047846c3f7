/*
 * Runs a gimmick whose grade chooses among wait animations and which can play a broken animation.
 * Child GUIs that are themselves CguiGaGimmick receive SetInterval, ChangeEnableEff and PlayEffect
 * in turn. Any other children count as effects: Begin counts them in _effNum, and Run replays
 * effect i each time _time[i] reaches _interval[i] while that effect is idle. Run reads _interval
 * whenever effects exist, so SetInterval has to be called before then.
 */
using UnityEngine;

public class CguiGaGimmick : CguiAe
{
    private enum eAnim
    {
        wait1 = 0,
        wait2,
        wait3,
        broken,

        num,
    }

    private int         _grade;
    private int         _effNum;
    private float[]     _time;
    private float[]     _interval;
    private bool[]      _enable;

	/// <summary>
	/// エフェクトとエフェクトの間隔の設定
	/// </summary>
	public void SetInterval( float[] interval )
	{
		_interval = interval;
		
		for( int i=0; i<_childInfo.Length; ++i ){
			CguiGaGimmick child = _childInfo[i].gui as CguiGaGimmick;
            if (child != null)
            {
				child.SetInterval( interval );
			}
		}
	}

    public void SetEnableEff(bool[] enable)
    {
        _enable = enable;
    }

    public void SetGrade(int grade)
    {
        // Grades above 2 and repeats of the current grade are ignored; negative values still reach
        // Play.
        if (grade > 2 || _grade == grade)
        {
            return;
        }

        Play(grade);
        _grade = grade;
    }

    public void Appear()
    {
        Open();
    }

    public void Break()
    {
        if (_animInfo.Length > (int)eAnim.broken)
        {
            Play((int)eAnim.broken);
            // -1 after breaking lets any later grade from 0 to 2 play again.
            _grade = -1;
        }
    }

    public void ChangeEnableEff()
    {
        if (_enable != null && _childInfo != null)
        {
            // For each flag within the _animInfo range, every non-gimmick child is hidden or shown
            // by that flag, so the last such flag decides. Nested gimmicks are told to apply their
            // own flags once per outer pass.
            for (int i = 0; i < _enable.Length; ++i)
            {
                if (i < _animInfo.Length)
                {
                    for (int j = 0; j < _childInfo.Length; ++j)
                    {
                        var child = _childInfo[j].gui as CguiGaGimmick;
                        if (child != null)
                        {
                            child.ChangeEnableEff();
                        }
                        else
                        {
                            if (!_enable[i])
                            {
                                _childInfo[j].gui.Hide(true);
                            }
                            else
                            {
                                _childInfo[j].gui.Hide(false);
                            }
                        }
                    }
                }
            }
        }
    }

    public void PlayEffect()
    {
        if (_childInfo != null)
        {
            for (int i = 0; i < _childInfo.Length; ++i)
            {
                var child = _childInfo[i].gui as CguiGaGimmick;
                if (child != null)
                {
                    child.PlayEffect();
                }
            }
        }
    }


    protected override void Init()
    {
        base.Init();

        _grade = 0;
        // Three timers, one per wait animation. Run uses only the first min(3, _effNum) of them.
        _time = new float[(int)eAnim.num - 1];
    }

    protected override void Begin()
    {
        base.Begin();

        if (_changeSprite != null && _changeSprite.Length > 0)
        {
            for (int i = 0; i < _changeSprite.Length; ++i)
            {
                // Change sprite i goes onto layer i.
                _ae.SetLayerSprite((int)ConvLayerIdx(i), _changeSprite[i]);
            }
        }

        for (int i = 0; i < _childInfo.Length; ++i)
        {
            var child = _childInfo[i].gui as CguiGaGimmick;
            if (child == null)
            {
                // Run treats child indices 0 to _effNum-1 as the effects.
                _effNum++;
            }
        }
    }

    protected override void Run()
    {
        base.Run();

        float time = Ctime.GetUpdate();

        // エフェクト再生
        if(_effNum > 0)
        { 
            for (int i = 0; i < _time.Length; ++i)
            {
                if (i < _effNum)
                {
                    if (_interval[i] <= _time[i])
                    {
                        if (!_childInfo[i].gui.IsPlaying(0))
                        {
                            _childInfo[i].gui.Play(0);
                            _time[i] = 0;
                        }
                    }

                    // The timer keeps growing while an effect plays and is reset to 0 only when
                    // the effect restarts.
                    _time[i] += time;
                }
            }
        }
    }
}
