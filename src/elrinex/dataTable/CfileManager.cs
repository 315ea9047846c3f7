using System.Collections.Generic;
using UnityEngine;

namespace elrinex.dataTable
{
	/// <summary>
	/// Loads plain (non asset bundle) files from the resources for CresourceManager, which finds it
	/// on its own object. Async loads are queued and done one per frame, as CassetBundleManager does.
	/// </summary>
	public class CfileManager : MonoBehaviour
	{
		private List<Cfile>	_list	= new List<Cfile>();

		void Update()
		{
			// Cancelled entries leave the queue; then the head is loaded.
			for( int i = _list.Count - 1; i >= 0; i-- ) {
				if( _list[i].cancel ) {
					_list.RemoveAt(i);
				}
			}
			if( _list.Count > 0 ) {
				Cfile file = _list[0];
				_list.RemoveAt(0);
				file.Load();
			}
		}

		/// <summary>
		/// path is relative to the resources (ZDS_TPathList.path + file name). A sync load has
		/// finished on return.
		/// </summary>
		public Cfile Load(string path, eFileType type, bool async)
		{
			Cfile file = new Cfile();
			file.path = path;
			file.type = type;
			if( async ) {
				file.state = eFileState.load;
				_list.Add(file);
			} else {
				file.Load();
			}
			return file;
		}

		/// <summary>
		/// Only a file still in the queue can be cancelled.
		/// </summary>
		public void Cancel(Cfile file)
		{
			if( _list.Contains(file) ) {
				file.cancel = true;
			}
		}

		public bool IsCancel(Cfile file)
		{
			return _list.Contains(file) && file.cancel;
		}

		public void Cancel()
		{
			for( int i = 0; i < _list.Count; i++ ) {
				_list[i].cancel = true;
			}
		}

		public bool IsCancel()
		{
			for( int i = 0; i < _list.Count; i++ ) {
				if( _list[i].cancel ) return true;
			}
			return false;
		}
	}
}
