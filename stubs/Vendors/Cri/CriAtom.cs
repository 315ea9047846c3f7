// Stand-in for CRI ADX2 (CriAtom, CriAtomSource, CriAtomEx, CriAtomExPlayer, CriAtomExPlayback): keeps play state, outputs no sound.
using System.Collections.Generic;
using UnityEngine;

public class CriAtom : MonoBehaviour
{
	static readonly HashSet<string> cueSheets = new HashSet<string>();

	public static void AddCueSheet(string name, string acbFile, string awbFile, object binder = null)
	{
		cueSheets.Add(name);
	}

	public static void AddCueSheet(string name, byte[] acbData, string awbFile, object binder = null)
	{
		cueSheets.Add(name);
	}

	public static void RemoveCueSheet(string name)
	{
		cueSheets.Remove(name);
	}
}

public static class CriAtomEx
{
	public enum Format
	{
		HCA,
	}

	public enum ResumeMode
	{
		AllPlayback,
	}
}

public struct CriAtomExPlayback
{
}

public class CriAtomExPlayer : System.IDisposable
{
	public enum Status
	{
		Stop,
		Prep,
		Playing,
		PlayEnd,
	}

	internal readonly CriPlayClock clock = new CriPlayClock();
	string _path;
	CriAtomEx.Format _format;
	float _volume = 1.0f;
	float _pitch;
	int _voicePriority;

	public CriAtomExPlayer(int maxPath, int maxPathStrings)
	{
	}

	public void SetFile(object binder, string path)
	{
		_path = path;
	}

	public void SetFormat(CriAtomEx.Format format)
	{
		_format = format;
	}

	public void SetVolume(float volume)
	{
		_volume = volume;
	}

	public void SetPitch(float pitch)
	{
		_pitch = pitch;
	}

	public void SetVoicePriority(int priority)
	{
		_voicePriority = priority;
	}

	// Applies the parameters to what is playing: nothing is output, so nothing to do.
	public void UpdateAll()
	{
	}

	public CriAtomExPlayback Start()
	{
		clock.Start();
		return new CriAtomExPlayback();
	}

	public void Stop()
	{
		clock.Stop();
	}

	public void Pause()
	{
		clock.Pause(true);
	}

	public void Resume(CriAtomEx.ResumeMode mode)
	{
		clock.Pause(false);
	}

	public bool IsPaused()
	{
		return clock.paused;
	}

	public Status GetStatus()
	{
		if (!clock.started)
			return Status.Stop;
		return clock.ended ? Status.PlayEnd : Status.Playing;
	}

	public void Dispose()
	{
		clock.Stop();
	}
}

public class CriAtomSource : MonoBehaviour
{
	public enum Status
	{
		Stop,
		Prep,
		Playing,
		PlayEnd,
	}

	CriAtomExPlayer _player;

	public string cueName { get; set; }
	public string cueSheet { get; set; }
	public float volume { get; set; } = 1.0f;
	public float pitch { get; set; }

	public CriAtomExPlayer player {
		get {
			if (_player == null)
				_player = new CriAtomExPlayer(256, 8);
			return _player;
		}
	}

	public bool loop {
		get { return player.clock.loop; }
		set { player.clock.loop = value; }
	}

	public Status status {
		get { return (Status)(int)player.GetStatus(); }
	}

	public CriAtomExPlayback Play()
	{
		return player.Start();
	}

	public void Stop()
	{
		player.Stop();
	}

	public void Pause(bool sw)
	{
		player.clock.Pause(sw);
	}

	public bool IsPaused()
	{
		return player.IsPaused();
	}
}
