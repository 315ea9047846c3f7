using UnityEngine;

public class CscrollTest : MonoBehaviour {
	[SerializeField]
	private CguiObject _guiObj;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Reopens the GUI whenever it reaches the closed state, so it keeps cycling.
		if ( null != _guiObj && eGuiState.non ==_guiObj.GetState() ) {
			_guiObj.Open( 0.0f );
		}
	}
}
