/*
 * Shows a count from 0 to 5 by putting _changeSprite[count] on layer 0 and replaying animation 0;
 * repeated or out-of-range counts are ignored.
 */
using UnityEngine;

public class CguiGaBunCount_ : CguiAe
{
	private int _count;

	//--------------------------------------------------------

	public void PlayCount( int count )
	{
		if ( count < 0 || count > 5 || _count == count ) {
			return;
		}

		_count = count;
		Stop();
		_ae.SetLayerSprite( 0, _changeSprite[ _count ] );
		Play( 0 );
	}
}
