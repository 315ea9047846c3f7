using UnityEngine;

namespace elrinex.dataTable
{
	/// <summary>
	/// One file loaded from the resources by CfileManager; asset is set once the state is success.
	/// </summary>
	public class Cfile
	{
		public Object	asset;

		internal string		path;
		internal eFileType	type;
		internal eFileState	state	= eFileState.non;
		internal bool		cancel;

		public eFileState GetState()
		{
			return state;
		}

		/// <summary>
		/// Sprites are loaded as Sprite, other types as whatever the resource holds.
		/// </summary>
		internal void Load()
		{
			if( type == eFileType.sprite ) {
				asset = Resources.Load<Sprite>(path);
			} else {
				asset = Resources.Load(path);
			}
			state = ( asset != null ) ? eFileState.success : eFileState.failure;
		}
	}
}
