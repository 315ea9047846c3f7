/*
 * Pools up to 50 heart effects through one shared instance; each heart flies from a start point to
 * a target when trust rises. Create spawns the hearts. Run moves each active heart every frame and
 * closes it with a sound on arrival. IsEnd reports true once no heart is active.
 */
using UnityEngine;
using prironor.ui;

public class CtrustEffManager : CguiPool {
	private static CtrustEffManager _trustEffMgr;
		
	private const int c_heartNum = 50;
	private const float c_offset = 50f;
	
	private bool _isEnd;		
	private Vector3 _endPos;
	 
	public static CtrustEffManager Instance{
		get{
			return _trustEffMgr;
		}
	}
	
	public bool IsEnd(){
		return _isEnd;
	}
	
	public void Create(Vector3 startPos, Vector3 endPos, int trustUpVal) {
		int iHeart;
		// One heart per 5 points, with at least one for any positive gain: 12 gives 2, 3 gives 1,
		// and 0 gives none.
		int createNum = (int)(trustUpVal / 5);
		if(trustUpVal > 0 && createNum == 0) createNum = 1;

		float offset = c_offset;
		float delay = 0.0f;
		
		_endPos = endPos;
		_endPos.y -= 15.0f;

		// A single heart starts exactly at startPos; several are scattered around it.
		if(createNum <= 1){
			offset = 0.0f;
		} else {
			offset *= (1f + 2f * (float)Clerp.Lerp(createNum, 100f));
		}
		for (iHeart = 0; iHeart < createNum; iHeart++) {
			CreateHeart(startPos, offset, delay);
		}
	}

	private void CreateHeart(Vector3 occur, float offs, float delay) {
		int guiNo = ActiveObject(0);
		// A result of -1 means the pool is full, so this heart is skipped.
		if( guiNo != -1 ) {					
			_isEnd = false;
			CguiCrTrustHeart obj = _gui[guiNo] as CguiCrTrustHeart;
			if(obj != null){						
				occur = CgameUtility.VecRandomPos(occur, 0, offs);
				obj.Born(occur, delay);
				Open(guiNo, false);
			}
		}
	}

	private void UpdateHeart(int guiNo) {
		if (_gui[guiNo] == null || _obj[guiNo].active == false) {
			return;
		}
		_isEnd = false;					
		
		CguiCrTrustHeart heart = _gui[guiNo] as CguiCrTrustHeart;
		if(heart != null){		
			Vector3 endPos = _endPos;
			const float c_moveTime = 0.5f;
			const float c_fixTime = 0.5f;
			heart.Throw(endPos, Random.Range(0, c_moveTime), c_fixTime);
			heart.SetEndPos(endPos);
			if(heart.IsEnd()){
				const int SE_ID = 97;
				CsoundManagerCri.Instance.Play(SE_ID, false, 0f, 8, 0, 5);
				Close(guiNo);
			}
		}		
	}

	protected override void Init() {
		// A second instance only logs and returns before base.Init, so it builds no pool.
		if(_trustEffMgr != null){
			Debug.LogWarning("CtrustEffManagerは複数作成できません");
			return;
		}
		_trustEffMgr = this;

		base.Init();
		InitObjectPool(c_heartNum, -700f, -700f, false);
		for (int i = 0; i < c_heartNum; i++) {
			CreateObject(i, 0, 0);						
		}
	}

	protected override void Term() {
		if(_trustEffMgr == this) _trustEffMgr = null;
		base.Term();
	}
	
	protected override void Run() {
		base.Run();
		// Reset to true each frame; UpdateHeart clears it for any active heart.
		_isEnd = true;                      
		for (int guiNo = 0; guiNo < _gui.Length; guiNo++) {					
			UpdateHeart(guiNo);
		}
	}
}
