using UnityEngine;
using com.adjust.sdk;

/// <summary>
/// Sends the game's analytics events to Adjust. Lives on the "system/Adjust" prefab, whose fields
/// hold the app token and the event tokens; an empty token sends nothing.
/// </summary>
public class CadjustManager : MonoBehaviour
{
	[SerializeField] private string				_appToken			= string.Empty;
	[SerializeField] private AdjustEnvironment	_environment		= AdjustEnvironment.Production;
	[SerializeField] private string				_startToken			= string.Empty;	// app started
	[SerializeField] private string				_tutorialToken		= string.Empty;	// main tutorial finished
	[SerializeField] private string				_purchasePageToken	= string.Empty;	// purchase page opened
	[SerializeField] private string				_progressToken		= string.Empty;	// a story or battle played

	private static CadjustManager _adjustMgr;

	public static CadjustManager Instance
	{
		get { return _adjustMgr; }
	}

	/// <summary>
	/// Only the first call instantiates the prefab.
	/// </summary>
	public static void Initialize(string path)
	{
		if( _adjustMgr == null ) {
			GameObject obj = Instantiate( Resources.Load( path ) ) as GameObject;
			if( obj != null ) {
				obj.name = "adjustManager";
				DontDestroyOnLoad( obj );
				_adjustMgr = obj.GetComponent<CadjustManager>();
			}
		}
	}

	/// <summary>
	/// Starts the SDK (without an app token there is nothing to report to) and sends the start event.
	/// </summary>
	public void StartApplication()
	{
		if( string.IsNullOrEmpty( _appToken ) ) return;
		Adjust.start( new AdjustConfig( _appToken, _environment ) );
		Track( _startToken );
	}

	public void FinishTutorial()
	{
		Track( _tutorialToken );
	}

	public void ReachPurchasePage()
	{
		Track( _purchasePageToken );
	}

	/// <summary>
	/// progress names what was played ("Main_Story", "Side_Story", "Battle").
	/// </summary>
	public void SetProgress(string progress)
	{
		Track( _progressToken, ev => ev.addCallbackParameter( "progress", progress ) );
	}

	/// <summary>
	/// A purchase's event token (PurchaseMasterData.adjustToken); the last one carries the price.
	/// </summary>
	public void SendToken(string token)
	{
		Track( token );
	}

	public void SendToken(string token, double yen)
	{
		Track( token, ev => ev.setRevenue( yen, "JPY" ) );
	}

	// fill adds the event's parameters
	private void Track(string token, System.Action<AdjustEvent> fill = null)
	{
		if( string.IsNullOrEmpty( _appToken ) || string.IsNullOrEmpty( token ) ) return;
		AdjustEvent ev = new AdjustEvent( token );
		if( fill != null ) fill( ev );
		Adjust.trackEvent( ev );
	}
}
