// Stand-in for CRI Sofdec (CriManaMovieController, CriMana.Player): keeps play state, shows no movie.
using UnityEngine;

namespace CriMana
{
	public class Player
	{
		public enum Status
		{
			Stop,
			Playing,
			PlayEnd,
		}

		public enum SetMode
		{
			New,
		}

		internal readonly CriPlayClock clock = new CriPlayClock();
		string _path;
		float _volume = 1.0f;

		public Status status {
			get {
				if (!clock.started)
					return Status.Stop;
				return clock.ended ? Status.PlayEnd : Status.Playing;
			}
		}

		public bool SetFile(object binder, string moviePath, SetMode setMode = SetMode.New)
		{
			_path = moviePath;
			return true;
		}

		public void Loop(bool sw)
		{
			clock.loop = sw;
		}

		public void SetVolume(float volume)
		{
			_volume = volume;
		}
	}
}

public class CriManaMovieController : MonoBehaviour
{
	CriMana.Player _player;

	public CriMana.Player player {
		get {
			if (_player == null)
				_player = new CriMana.Player();
			return _player;
		}
	}

	public void Play()
	{
		player.clock.Start();
	}

	public void Stop()
	{
		player.clock.Stop();
	}
}
