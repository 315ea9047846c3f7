/*
 * Shows a character cut-in with a spoken line and plays the matching voice, with per-deck text and
 * portraits kept in four entries. SetTalkResource fills an entry. Talk picks one of cRandomRange
 * variants at random, fills a widget with type, text and portraits, then opens it, using either a
 * widget the caller passes in or pooled widget 0. Run resets the recorded talk ID once the
 * matching widget is neither open nor idle, which lets the same talk play again.
 */
using UnityEngine;

public class CcutinManager : CguiPool {
	public enum eTalk {
		non = -1,

		throww = 0,
		wave,
		boss,
		rare,
		win,
		danger,
		death,
		clap,
		sonarLv5,
		sonarLv4,
		sonarLv3,
		sonarLv2,
		sonarLv1,

		num,
	}

	private struct sCutin {
		public CtalkResources	res;
		public eTalk			talkID;
		public Sprite			nromal;
		public Sprite			damage;
	}

	/// <summary>
	/// Indexed by (int)eTalk, so the order and count (13) must match the enum.
	/// </summary>
	private static CguiGaCutinAll.eType[] _type = new CguiGaCutinAll.eType[] {
		CguiGaCutinAll.eType.posi,	// throww,
		CguiGaCutinAll.eType.posi,	// wave,	
		CguiGaCutinAll.eType.posi,	// boss,	
		CguiGaCutinAll.eType.posi,	// rare,	
		CguiGaCutinAll.eType.posi,	// win,		
		CguiGaCutinAll.eType.nega,	// danger,	
		CguiGaCutinAll.eType.nega,	// death,	
		CguiGaCutinAll.eType.posi,	// clap,

		CguiGaCutinAll.eType.posi,	// sonarLv5,
		CguiGaCutinAll.eType.posi,	// sonarLv4,
		CguiGaCutinAll.eType.posi,	// sonarLv3,
		CguiGaCutinAll.eType.posi,	// sonarLv2,
		CguiGaCutinAll.eType.posi,	// sonarLv1,
	};
	/// <summary>
	/// Holds two voices per talk ID in enum order, so talk t uses entries t*2 and t*2+1; death and
	/// clap repeat one voice.
	/// </summary>
	private static CvoiceManager.eVoice[] _voice = new CvoiceManager.eVoice[] {
		CvoiceManager.eVoice.throww01,	// throww
		CvoiceManager.eVoice.throww02,	// throww
		CvoiceManager.eVoice.wave01,	// wave
		CvoiceManager.eVoice.wave02,	// wave
		CvoiceManager.eVoice.boss01,	// boss
		CvoiceManager.eVoice.boss02,	// boss
		CvoiceManager.eVoice.rare01,	// rare
		CvoiceManager.eVoice.rare02,	// rare
		CvoiceManager.eVoice.win01,		// win
		CvoiceManager.eVoice.win02,		// win
		CvoiceManager.eVoice.danger01,	// danger
		CvoiceManager.eVoice.danger02,	// danger
		CvoiceManager.eVoice.death01,	// death
		CvoiceManager.eVoice.death01,	// death
		CvoiceManager.eVoice.clap01,	// clap
		CvoiceManager.eVoice.clap01,	// clap
		CvoiceManager.eVoice.sonarLv5_01,
		CvoiceManager.eVoice.sonarLv5_02,
		CvoiceManager.eVoice.sonarLv4_01,
		CvoiceManager.eVoice.sonarLv4_02,
		CvoiceManager.eVoice.sonarLv3_01,
		CvoiceManager.eVoice.sonarLv3_02,
		CvoiceManager.eVoice.sonarLv2_01,
		CvoiceManager.eVoice.sonarLv2_02,
		CvoiceManager.eVoice.sonarLv1_01,
		CvoiceManager.eVoice.sonarLv1_02,
	};

	/// <summary>
	/// Number of variants per talk ID; res.talk and _voice are laid out in blocks of this size.
	/// </summary>
	static readonly int	cRandomRange = 2;

	private static CcutinManager	_cutinMgr;
	private sCutin[]	_cutin;

	public static CcutinManager Instance{ get{ return _cutinMgr; } }

	public void SetTalkResource( int idx, CtalkResources res, Sprite nromal, Sprite damage ) {
		_cutin[ idx ].res = res;
		_cutin[ idx ].nromal = nromal;
		_cutin[ idx ].damage = damage;
	}

	public void Talk( int deckNo, eTalk talkID, CguiGaCutinAll cutinGui = null ) {
		// Repeating the talk already showing for this deck is ignored until Run resets the ID.
		if( _cutin[ deckNo ].talkID == talkID ) return;
		bool inactive = false;
		// A widget the caller passes in is opened directly; otherwise pooled widget 0 is placed at
		// the origin with its pool depth and opened through the pool.
		if( cutinGui != null ) inactive = true;
		else cutinGui = _gui[ 0 ] as CguiGaCutinAll;

		if( cutinGui != null && _cutin[ deckNo ].res != null ) {
			// The integer overload excludes the upper bound, so rand is 0 or 1.
			int rand = Random.Range( 0, cRandomRange );

			cutinGui.SetType( _type[ (int)talkID ] );
			// For wave (1) with rand 1, the text index is 1*2+1 = 3.
			cutinGui.SetText( _cutin[ deckNo ].res.talk[ (int)talkID * cRandomRange + rand ] );
			cutinGui.SetChara( _cutin[ deckNo ].nromal, _cutin[ deckNo ].damage );
			_cutin[ deckNo ].talkID = talkID;
			if( inactive ) cutinGui.Open( 0.0f );
			else {
				Vector3 pos = Vector3.zero;
				pos.z = _obj[ 0 ].z;
				_gui[ 0 ].SetPosition( pos );
				_gui[ 0 ].UpdateTransform();
				Open( 0, true );
			}

			// サウンド
			int voiceNo = (int)talkID * cRandomRange + rand;
			// Uses the same index as the text, so the voice stays paired with the line shown.
			CvoiceManager.Instance.Play( deckNo, _voice[ voiceNo ], eSoundLayer.gameVoice );
		}
	}

	public bool IsTalk() {
		return _gui[ 0 ].GetState() != eGuiState.non;
	}

	protected override void Init() {
		if( _cutinMgr != null ) {
			Debug.LogWarning( "CcutinManagerは複数作成できません" );
			return;
		}
		_cutinMgr = this;
		base.Init();

		// リソースの作成
		InitObjectPool( 1, -500, -500 );

		// One entry per deckNo from 0 to 3.
		_cutin = new sCutin[ 4 ];
		for( int i=0; i<_cutin.Length; i++ ) {
			_cutin[ i ].talkID = eTalk.non;
		}

		CreateObject( 0, 0, 0 );
	}

	protected override void Term () {
		if( _cutinMgr == this ) _cutinMgr = null;
		_cutin = null;

		base.Term();
	}

	protected override void Run () {
		base.Run();

		for( int i=0; i<_gui.Length; i++ ) {
			// With a single pooled widget, only _cutin[0] is reset here.
			if( _gui[ i ] == null || ( _gui[ i ].GetState() != eGuiState.open && _gui[ i ].GetState() != eGuiState.idle ) ) {
				_cutin[ i ].talkID = eTalk.non;
			}
		}
	}
}
