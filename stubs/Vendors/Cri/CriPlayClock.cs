// Stand-in helper for CRI ADX2/Sofdec: the play state of one sound or movie, on game time; nothing is output.
using UnityEngine;

// Started, it plays for Length seconds of game time (paused time excluded), then it has ended; a loop never ends.
internal class CriPlayClock
{
	internal const float Length = 1.0f;

	bool _started;
	bool _paused;
	float _start;
	float _pausedAt;
	internal bool loop;

	internal bool started { get { return _started; } }
	internal bool paused { get { return _paused; } }
	internal bool ended { get { return _started && !loop && Elapsed() >= Length; } }

	float Elapsed()
	{
		return (_paused ? _pausedAt : Time.time) - _start;
	}

	internal void Start()
	{
		_started = true;
		_start = Time.time;
		_pausedAt = _start;
	}

	internal void Stop()
	{
		_started = false;
	}

	internal void Pause(bool pause)
	{
		if (pause == _paused)
			return;
		if (pause)
			_pausedAt = Time.time;
		else
			_start += Time.time - _pausedAt;
		_paused = pause;
	}
}
