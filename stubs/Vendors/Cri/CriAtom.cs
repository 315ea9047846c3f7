// Stand-in for CRI ADX2 (CriAtom, CriAtomSource, CriAtomEx, CriAtomExPlayer, CriAtomExPlayback): keeps play state, outputs no sound.
using UnityEngine;

// Cue sheets hold sounds, and no sound is output: nothing to load.
public class CriAtom : MonoBehaviour
{
	public static void AddCueSheet(string name, string acbFile, string awbFile, object binder = null)
	{
	}

	public static void AddCueSheet(string name, byte[] acbData, string awbFile, object binder = null)
	{
	}

	public static void RemoveCueSheet(string name)
	{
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

	public CriAtomExPlayer(int maxPath, int maxPathStrings)
	{
	}

	// The file and the output parameters shape a sound, and none is output: nothing to keep.
	public void SetFile(object binder, string path)
	{
	}

	public void SetFormat(CriAtomEx.Format format)
	{
	}

	public void SetVolume(float volume)
	{
	}

	public void SetPitch(float pitch)
	{
	}

	public void SetVoicePriority(int priority)
	{
	}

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
		// Prep is never reported: playback counts as Playing as soon as Start is called, whereas
		// the ADX2 player first passes through Prep while it readies its data.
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
