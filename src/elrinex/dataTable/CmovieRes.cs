using UnityEngine;

namespace elrinex.dataTable
{
  /// <summary>
  /// Movies a resource needs; loading the resource requests every entry with a movie ID other
  /// than 0 from the movie downloader.
  /// </summary>
  public class CmovieRes : MonoBehaviour
  {
    [System.Serializable]
    public class Cres
    {
      public int movieID;
    }

    [SerializeField]
    private Cres[] _res;

    public Cres[] res
    {
      get { return this._res; }
    }
  }
}
