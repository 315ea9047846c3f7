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

		public Status status {
			get {
				if (!clock.started)
					return Status.Stop;
				return clock.ended ? Status.PlayEnd : Status.Playing;
			}
		}

		// No movie is read or shown: any file is taken.
		public bool SetFile(object binder, string moviePath, SetMode setMode = SetMode.New)
		{
			return true;
		}

		public void Loop(bool sw)
		{
			clock.loop = sw;
		}

		public void SetVolume(float volume)
		{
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
