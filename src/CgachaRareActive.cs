/*
 * Shows or hides each object in _objTable from a rarity value, using a fixed five-row table.
 */
using UnityEngine;

public class CgachaRareActive : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _objTable;

	private readonly bool[][] _activeTable =
	{
		new bool[]{ false, false, false, true , false },
		new bool[]{ false, false, true , false, true  },
		new bool[]{ false, false, true , true , true  },
		new bool[]{ false, true , true , true , true  },
		new bool[]{ true , true , true , true , true  },
	};

	/// <summary>
	/// レアセット
	/// </summary>
	public void SetRare( int rare )
	{
		for( int lp = 0 ; lp < _objTable.Length ; lp++ )
		{
			// Rare 1 to 5 picks row rare-1, e.g. rare 2 activates objects 2 and 4 only; rare 0 or
			// less hides all.
			if( rare > 0 )
			{
				if( lp < _objTable.Length )
					_objTable[ lp ].SetActive( _activeTable[rare - 1][lp] );
			}
			else
				_objTable[ lp ].SetActive( false );
		}
	}
}
