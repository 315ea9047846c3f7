/*
 * Wraps one AudioSource and combines its own volume, pitch and pause with the global and per-layer
 * settings of CsoundManager.Instance. Init binds the source and must come before Play. Calc is the
 * per-frame step: it applies those settings, runs the fade-out started by Stop, and clears the
 * object once the sound is no longer playing. LateCalc counts frames into the count that Clear
 * resets.
 */
using UnityEngine;

public class CsoundObject {
    AudioSource _as;

    int _priority;
    int _layerNo;
    bool _pause;
    /// <summary>
    /// This is set only when this object paused the source itself, so IsPlay still reports playing
    /// while paused and resume calls Play only on a source it paused.
    /// </summary>
    bool _pausing;
    float _pitch;
    float _volume;
    uint _count;
    bool _stop;
    /// <summary>
    /// Fade-out multiplier going from 1 to 0. A mode of non means no fade is running.
    /// </summary>
    sLerp<float> _lf;

    public CsoundObject()
    {
        Clear();
    }

    public void SetLayerNo(int layerNo)
    {
        _layerNo = layerNo;
    }
    public int GetLayerNo()
    {
        return _layerNo;
    }

    public virtual void SetPriority(int priority)
    {
        _priority = priority;
    }
    public int GetPriority()
    {
        return _priority;
    }

    public void SetPause(bool pause)
    {
        _pause = pause;
    }
    public bool GetPause()
    {
        return _pause;
    }
    
    public void SetPitch(float pitch)
    {
        _pitch = pitch;
    }
    public float GetPitch()
    {
        return _pitch;
    }

    public void SetVolume(float volume)
    {
        _volume = volume;
        // The new volume is applied at once, combined with the manager settings, not only on the
        // next Calc.
        UpdateVolume();
    }
    public float GetVolume()
    {
        return _volume;
    }

    public virtual void SetLoop(bool loop)
    {
        if(_as != null) {
            _as.loop = loop;
        }
    }

    protected virtual bool IsActive()
    {
        return (_as != null && _as.clip != null);
    }

    public bool IsExist()
    {
        bool b = false;
        if(IsActive()) {
            b = true;
        }
        return b;
    }

    public virtual string GetAudioName()
    {
        string n = null;
        if(IsActive()) {
            n = _as.clip.name;
        }
        return n;
    }

    public void SetCount(uint count)
    {
        _count = count;
    }
    public uint GetCount()
    {
        return _count;
    }

    public virtual void Clear()
    {
        // The AudioSource binding is kept; only its clip and loop are reset.
        if(_as != null) {
            _as.clip = null;
            _as.loop = false;
        }
        _priority = 0;
        _layerNo = 0;
        _pause = false;
        _pausing = false;
        _pitch = 1.0f;
        _volume = 1.0f;
        _count = 0;
    }

    public virtual void Play(AudioClip audioClip, float delayTime)
    {
        if(_as != null) {
            _as.clip = audioClip;
            _as.PlayDelayed(delayTime);
            // Volume is applied after the clip is set because UpdateVolume does nothing while
            // there is no clip.
            UpdateVolume();
        }
    }

    public virtual bool IsPlay()
    {
        bool b = false;
        if(IsActive()) {
            b = _as.isPlaying || _pausing;
        }
        return b;
    }

    public virtual void Stop(float time)
    {
        _stop = true;

        // With a time of zero or less no fade starts, so if none is running the next Calc stops
        // and clears at once.
        if(time > 0.0f) {
            Clerp.PlayLerp<float>(ref _lf, 1.0f, 0.0f, time, 0.0f, eLerpMode.linear, false);
        }
    }

    protected virtual void StopDirect()
    {
        if(IsActive()) {
            _as.Stop();
        }
    }

    protected void UpdatePause()
    {
        bool pause;
        pause = (_pause || CsoundManager.Instance.GetPause() || CsoundManager.Instance.GetLayerPause(_layerNo));
        UpdatePause(pause);
    }

    protected virtual void UpdatePause(bool pause)
    {
        if(pause) {
            // Pause is called only once; _pausing blocks repeats until resumed.
            if(IsPlay() && !_pausing) {
                if(IsActive()) {
                    _as.Pause();
                }
                _pausing = true;
            }
        } else {
            if(_pausing) {
                if(IsActive()) {
                    _as.Play();
                }
                _pausing = false;
            }
        }
    }

    protected void UpdateVolume()
    {
        float volume;
        volume = _volume * CsoundManager.Instance.GetVolume() * CsoundManager.Instance.GetLayerVolume(_layerNo);
        UpdateVolume(volume);
    }

    protected virtual void UpdateVolume(float volume)
    {
        if(IsActive()) {
            _as.volume = volume;
        }
    }

    protected void UpdatePitch()
    {
        float pitch;
        pitch = _pitch * CsoundManager.Instance.GetPitch() * CsoundManager.Instance.GetLayerPitch(_layerNo);
        UpdatePitch(pitch);
    }

    protected virtual void UpdatePitch(float pitch)
    {
        if(IsActive()) {
            _as.pitch = pitch;
        }
    }


    public void Init(AudioSource ass)
    {
        Clear();

        _lf = new sLerp<float>();
        _lf.mode = eLerpMode.non;

        _as = ass;
        // Turned off so the source plays only through Play.
        _as.playOnAwake = false;
    }

    public void Term()
    {
        Clear();
    }

    public virtual void Calc()
    {
        // Only this object's own pause freezes the fade; global or layer pause does not.
        float deltaTime = Ctime.GetUpdate();
        if(_pause) {
            deltaTime = 0.0f;
        }

        float volume;
        volume = _volume * CsoundManager.Instance.GetVolume() * CsoundManager.Instance.GetLayerVolume(_layerNo);
        if(_lf.mode != eLerpMode.non) {
            // Fade example: Stop(2) at volume 0.8 gives factor 0.5 after one second, so the volume
            // is 0.4.
            volume *= Clerp.CalcFloat(ref _lf, deltaTime);
        }
        UpdateVolume(volume);

        UpdatePause();
        UpdatePitch();

        // When the fade finishes its mode is non, so the sound is stopped and cleared.
        if(_stop && _lf.mode == eLerpMode.non) {
            _stop = false;
            StopDirect();
            Clear();
        }

        // A sound that is neither playing nor paused is cleared. A pending stop is dropped and any
        // fade is cancelled.
        if(!IsPlay()) {
            if(_stop) {
                _stop = false;
                _lf.mode = eLerpMode.non;
                StopDirect();
            }
            Clear();
        }
    }

    public void LateCalc()
    {
        // Counts calls since the last Clear.
        _count ++;
    }
}
