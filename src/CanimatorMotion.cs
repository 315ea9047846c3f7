/// <summary>
/// Where an animator is: the state number, the time spent in it (seconds, wrapping on each pass),
/// whether the state changed this frame and whether its first pass is still playing.
/// </summary>
public class CanimatorMotion
{
	public int		state;
	public float	cycle;
	public bool		change;
	public bool		playing;
}
