/*
 * Holds one event-script command as public fields. The class is marked Serializable so Unity's
 * serializer can save it. The constructor copies each of its twenty-seven arguments into the
 * matching field, in declaration order, with no checks, defaults or conversions. Which fields
 * matter for a given command is not decided here.
 */
using System;
using UnityEngine;

[Serializable]
public class CeventCommand
{
    public eEventCommand _command;

    public float _time;

    public float _delay;

    public float _size;

    public Vector3 _pos;

    public string _name;

    public string _text;

    public int _motionIdx;

    public string _motionName;

    public int _faceMotionIdx;

    public string _faceMotionName;

    public int _soundIdx;

    public string _soundName;

    public int _faceType;

    /// <summary>
    /// The constructor stores the caller's array reference, not a copy, so later writes to that
    /// array are seen through this command.
    /// </summary>
    public float[] _autoMouth;

    public int _pose;

    public int _costume;

    public int _type;

    public int _idx;

    public Color _color;

    public Color _bgColor;

    public int _ctrlObjIdx;

    public int _targetObjIdx;

    public int _ctrlCharaId;

    public int _targetCharaId;

    public string _emotionTarget;

    public eEventCalcWaitType _calcWaitType;

    /// <summary>
    /// Motion, face motion and sound each keep both an index and a name, and neither is worked out
    /// from the other.
    /// </summary>
    public CeventCommand(eEventCommand com, float time, float delay, float size, Vector3 pos, string name, string text, int motionIdx, string motionName, int faceMotionIdx, string faceMotionName, int soundIdx, string soundName, int faceType, float[] autoMouth, int pose, int costume, int type, int idx, Color color, Color bgColor, int ctrlObjIdx, int targetObjIdx, int ctrlCharaId, int targetCharaId, string emotionTarget, eEventCalcWaitType calcWaitType)
    {
        _command = com;
        _time = time;
        _delay = delay;
        _size = size;
        _pos = pos;
        _name = name;
        _text = text;
        _motionIdx = motionIdx;
        _motionName = motionName;
        _faceMotionIdx = faceMotionIdx;
        _faceMotionName = faceMotionName;
        _soundIdx = soundIdx;
        _soundName = soundName;
        _faceType = faceType;
        _autoMouth = autoMouth;
        _pose = pose;
        _costume = costume;
        _type = type;
        _idx = idx;
        _color = color;
        _bgColor = bgColor;
        _ctrlObjIdx = ctrlObjIdx;
        _targetObjIdx = targetObjIdx;
        _ctrlCharaId = ctrlCharaId;
        _targetCharaId = targetCharaId;
        _emotionTarget = emotionTarget;
        _calcWaitType = calcWaitType;
    }
}
