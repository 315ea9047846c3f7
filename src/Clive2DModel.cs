/*
 * Drives one or more Live2D models that share one GameObject. It loads moc data, textures, physics
 * and motion files. Each frame, Run (called from Update) writes motion, layout, angle, breath,
 * hair, mouth, eye, brow, blink, parameter-animation, pose and physics values into every model,
 * then updates it. The steps run in a fixed order, so a later step overwrites an earlier one that
 * sets the same parameter. LoadModel must run before LoadMotion, because motion parsing reads the
 * canvas matrix that LoadModel builds. A static list shared by all instances collects models in
 * OnRenderObject, so the static ModelDrawOnZSort methods can sort and draw them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Most state here is per instance. Only the z-sort list, its sorted flag and the texture-render
/// flag are static and shared by every model on screen.
/// </summary>
public class Clive2DModel : MonoBehaviour {
	/// <summary>
	/// One moc asset and its texture array per model layer. After LoadModel, entry i of _modelData
	/// corresponds to entry i of _modelInfo.
	/// </summary>
	[System.Serializable]
	public class ModelData {
		public TextAsset mocFile;
		public Texture2D[] textures;
		public ModelData(TextAsset moc, Texture2D[] tex) {
			mocFile = moc;
			textures = tex;
		}
	}
	/// <summary>
	/// Describes one pose for UpdatePose. hideParts are set to opacity 0 at once. showParts of the
	/// new pose fade in with opacity t, while showParts of the previous pose fade out with 1 - t.
	/// </summary>
	[System.Serializable]
	public class PoseParam {
		public string[] showParts;
		public string[] hideParts;
	}

	/// <summary>
	/// Chooses how ParamAnimData.Calc maps elapsed time to a value. None runs once from start to
	/// end and stops. Loop restarts from start. PingPong reverses direction every period. Sin and
	/// Cos oscillate around the midpoint of start and end, with half the range as amplitude and one
	/// full cycle per _animTime.
	/// </summary>
	public enum eParamAnimLoop {
		None,
		Loop,
		PingPong,
		Sin,
		Cos,
	}

	/// <summary>
	/// Animates a single named parameter. Run calls Calc every frame for each dictionary entry and
	/// writes ParamValue into all models. Calc does not look at _play, which only feeds IsEnd, so
	/// the value keeps advancing once the entry is registered, whether or not Start was called.
	/// </summary>
	[System.Serializable]
	public class ParamAnimData {
		public string _paramName;
		public eParamAnimLoop _animLoop;
		public float _startValue;
		public float _endValue;
		public float _animTime;
		/// <summary>
		/// Starts at startValue, so the first frames before any Calc write the start value.
		/// </summary>
		float _paramValue;
		float _animTimeCount;
		bool _animRev;
		bool _play;
		
		public ParamAnimData(string paramName, eParamAnimLoop loop, float time, float startValue, float endValue) {
			_paramName = paramName;
			_animLoop = loop;
			_animTime = time;
			_startValue = startValue;
			_endValue = endValue;
			_paramValue = startValue;
			_play = false;
		}
		/// <summary>
		/// Restarts timing and direction but leaves _paramValue as it was; the next Calc recomputes
		/// it from the reset counter.
		/// </summary>
		public void Start() {
			_animTimeCount = 0.0f;
			_animRev = false;
			_play = true;
		}
		
		/// <summary>
		/// Adds the frame time to the counter, then derives the value from the counter according to
		/// the loop mode.
		/// </summary>
		public void Calc(float update) {
			_animTimeCount += update;
			switch (_animLoop) {
			// Example: start 0, end 10, time 2, counter 1 gives 0 + 10 × 0.5 = 5. When the counter
			// reaches the time, it is clamped, the end value is set and play stops. A zero
			// _animTime jumps straight to the end value on the first call.
			case eParamAnimLoop.None:
				if (_animTimeCount >= _animTime) {
					_animTimeCount = _animTime;
					_paramValue = _endValue;
					_play = false;
				} else {
					_paramValue = _startValue + (_endValue-_startValue) * (_animTimeCount/_animTime);
				}
				break;
			case eParamAnimLoop.Loop:
				// Every looping mode requires _animTime > 0 to avoid dividing by zero; with a zero
				// time the value stays where it was.
				if (_animTime > 0.0f) {
					if (_animTimeCount >= _animTime) {
						// Only one period is subtracted per call. Example: time 2, counter 2.5
						// becomes 0.5, giving a quarter of the way from start to end.
						_animTimeCount -= _animTime;
					}
					_paramValue = _startValue + (_endValue-_startValue) * (_animTimeCount/_animTime);
				}
				break;
			case eParamAnimLoop.PingPong:
				if (_animTime > 0.0f) {
					// Each wrap flips direction. Example: start 0, end 10, time 2, counter 2.5
					// becomes 0.5 with reversal on, so the value is 10 + (0 - 10) × 0.25 = 7.5.
					if (_animTimeCount >= _animTime) {
						_animTimeCount -= _animTime;
						_animRev = !_animRev;
					}
					if (_animRev == false) {
						_paramValue = _startValue + (_endValue-_startValue) * (_animTimeCount/_animTime);
					} else {
						_paramValue = _endValue + (_startValue-_endValue) * (_animTimeCount/_animTime);
					}
				}
				break;
			// h is half the absolute distance between start and end, so the value spans exactly
			// that range whichever end is larger. Example: 0 to 10 over 4 s, counter 1: sin(π/2) ×
			// 5 + 5 = 10. The counter is never wrapped here; the sine's period handles repetition.
			case eParamAnimLoop.Sin:
				if (_animTime > 0.0f) {
					float h;
					if (_startValue > _endValue) {
						h = (_startValue-_endValue)/2.0f;
					} else {
						h = (_endValue-_startValue)/2.0f;
					}
					_paramValue = Mathf.Sin(_animTimeCount/_animTime * Mathf.PI * 2.0f) * h;
					_paramValue += (_startValue+_endValue)/2.0f;
				}
				break;
			// Same as Sin but phase-shifted. At counter 0 the value is midpoint + h, which is 10
			// for a 0-to-10 range, and at half the period it is 0.
			case eParamAnimLoop.Cos:
				if (_animTime > 0.0f) {
					float h;
					if (_startValue > _endValue) {
						h = (_startValue-_endValue)/2.0f;
					} else {
						h = (_endValue-_startValue)/2.0f;
					}
					_paramValue = Mathf.Cos(_animTimeCount/_animTime * Mathf.PI * 2.0f) * h;
					_paramValue += (_startValue+_endValue)/2.0f;
				}
				break;
			}
		}
		
		public float ParamValue {
			get { return _paramValue; }
		}
		
		/// <summary>
		/// True before Start and after a None animation reaches its end. Loop, PingPong, Sin and
		/// Cos never clear _play, so after Start they report false indefinitely.
		/// </summary>
		public bool IsEnd() {
			return (_play == false);
		}
	}
	
	/// <summary>
	/// LoadMotion sets Loaded, Play sets Play, and Run moves Play to End once the slot's queue
	/// manager reports finished. ClearMotion returns a slot to Unload.
	/// </summary>
	private enum eMotionState {
		Unload,
		Loaded,
		Play,
		End,
	}

	/// <summary>
	/// Pairs a loaded Live2D model with the eye-ball position captured by SetEyeBallAutoCenter. Run
	/// blends from that position while the auto-center fade-in lasts.
	/// </summary>
	private class CmodelInfo {
		public live2d.Live2DModelUnity live2DModel;		//モデルデータ
		public Vector2 eyeBallPosOld;

		public CmodelInfo(live2d.Live2DModelUnity model) {
			live2DModel = model;
			eyeBallPosOld = Vector2.zero;
		}
	}
	/// <summary>
	/// State for one motion slot. Each slot owns its own MotionQueueManager, so several slots can
	/// play at once and each writes into every model. The Exist flags come from AnalyzeMotion
	/// scanning the motion text; Play uses them to switch off manual overrides the motion would
	/// otherwise lose to.
	/// </summary>
	private class CmotionInfo {
		public live2d.Live2DMotion motionData;
		public live2d.MotionQueueManager motionMgr;
		public eMotionState state;				//モーションの状態
		/// <summary>
		/// Both counters advance only while the slot is in Play. timeCnt picks the layout frame;
		/// fadeCnt drives the layout fade-in.
		/// </summary>
		public float timeCnt;
		public float fadeCnt;
		public List<Vector3> layoutPos;			//レイアウト座標
		public List<Vector3> layoutScale;		//レイアウトスケール
		public List<Vector3> layoutRot;			//レイアウト回転
		public bool angleExist;
		public bool bodyAngleExist;
		public bool eyeOpenExist;
		public bool eyeSmileExist;
		public bool eyeCloseExist;
		public bool eyeBlinkExist;
		public bool eyeBallExist;
		public bool eyeBallMoveExist;
		public bool browExist;
		public bool hairFrontExist;
		public bool hairSideExist;
		public bool hairBackExist;
		public bool mouthExist;

		public CmotionInfo () {
			motionData = null;
			motionMgr = new live2d.MotionQueueManager ();
			state = eMotionState.Unload;
			timeCnt = 0.0f;
			fadeCnt = 0.0f;
			layoutPos = new List<Vector3>();
			layoutScale = new List<Vector3>();
			layoutRot = new List<Vector3>();
			angleExist = false;
			bodyAngleExist = false;
			eyeOpenExist = false;
			eyeSmileExist = false;
			eyeCloseExist = false;
			eyeBlinkExist = false;
			eyeBallExist = false;
			eyeBallMoveExist = false;
			browExist = false;
			hairFrontExist = false;
			hairSideExist = false;
			hairBackExist = false;
			mouthExist = false;
		}
	}
	
	
	/// <summary>
	/// Models that rendered since the list was last cleared. OnRenderObject adds to it, and
	/// ModelDrawOnZSort sorts it and draws from it.
	/// </summary>
	private static List<Clive2DModel> _zSortModel = null;	//モデルデータ
	/// <summary>
	/// Cleared by any change that affects sort order (position, hide, color), so the indexed
	/// ModelDrawOnZSort re-sorts before its next draw.
	/// </summary>
	private static bool _zSorted = false;					//Z-Sortしたかどうか
	/// <summary>
	/// While true, Run skips setBaseColor for every instance.
	/// </summary>
	private static bool _textureRender = false;				//テクスチャレンダーモード


	[SerializeField]protected ModelData[] _modelData;			//モデルデータ
	/// <summary>
	/// Null until LoadModel. Run returns early while it is null or empty, so nothing animates
	/// before a model is loaded.
	/// </summary>
	private CmodelInfo[] _modelInfo;							//モデルデータ
	[SerializeField]protected TextAsset _physicsFile;			//物理演算
	/// <summary>
	/// Indexed by motion slot number, in parallel with _motionInfo. InitMotionFiles may reallocate
	/// it.
	/// </summary>
	[SerializeField]protected TextAsset[] _motionFiles;			//モーション
	[SerializeField]protected TextAsset[] _motionFileList;		//モーション
	
	[SerializeField]protected PoseParam[] _poseParam;			//パーツの姿勢
	/// <summary>
	/// Copied into _paramAnimData by Init and keyed by each entry's parameter name.
	/// </summary>
	[SerializeField]protected ParamAnimData[] _defaultParamAnim;	//標準のパラメータのアニメーション
	
	
	/// <summary>
	/// Indexes FaceParamTbl. _Num is the count, not a face: passing it to SetFace reads past the
	/// three-row table and throws.
	/// </summary>
	public enum eFace {
		Normal,				//標準表情
		Smile,				//笑顔
		Angry,				//怒り
		_Num
	}
	public enum eHitObject {
		Face,
		_Num
	}
	/// <summary>
	/// One row of facial settings for SetFace. Each bool turns a group of manual overrides on or
	/// off, and the floats that follow give that group's values.
	/// </summary>
	protected struct sFaceParam {
		public bool _eyeBlink;
		public bool _eyeOpen;
		public float _eyeOpenL;
		public float _eyeOpenR;
		public bool _eyeSmile;
		public float _eyeSmileL;
		public float _eyeSmileR;
		public bool _eyeBall;
		public float _eyeBallX;
		public float _eyeBallY;
		public bool _brow;
		public float _browAngleL;
		public float _browAngleR;
		public float _browFormL;
		public float _browFormR;
		public float _browXL;
		public float _browXR;
		public float _browYL;
		public float _browYR;
		public bool _mouth;
		public float _mouthOpen;
		public float _mouthForm;

		public sFaceParam(bool eyeBlink, bool eyeOpen, float eyeOpenL, float eyeOpenR, bool eyeSmile, float eyeSmileL, float eyeSmileR,
						bool eyeBall, float eyeBallX, float eyeBallY,
						bool brow, float browAngleL, float browAngleR, float browFormL, float browFormR, float browXL, float browXR, float browYL, float browYR,
						bool mouth, float mouthOpen, float mouthForm)
		{
			_eyeBlink = eyeBlink;
			_eyeOpen = eyeOpen;
			_eyeOpenL = eyeOpenL;
			_eyeOpenR = eyeOpenR;

			_eyeSmile = eyeSmile;
			_eyeSmileL = eyeSmileL;
			_eyeSmileR = eyeSmileR;

			_eyeBall = eyeBall;
			_eyeBallX = eyeBallX;
			_eyeBallY = eyeBallY;

			_brow = brow;
			_browAngleL = browAngleL;
			_browAngleR = browAngleR;
			_browFormL = browFormL;
			_browFormR = browFormR;
			_browXL = browXL;
			_browXR = browXR;
			_browYL = browYL;
			_browYR = browYR;

			_mouth = mouth;
			_mouthOpen = mouthOpen;
			_mouthForm = mouthForm;
		}
	}
	/// <summary>
	/// Rows follow eFace order: Normal, Smile, Angry. Smile turns blinking off and sets eye smile
	/// and brow form to 1. Angry sets brow angle and form to 1 and mouth form to -1.
	/// </summary>
	protected static sFaceParam[] FaceParamTbl = new sFaceParam[] {
		new sFaceParam(true, true, 1,1, true, 0,0, true, 0,0, true, 0,0, 0,0, 0,0, 0,0, true, 0,1),
		new sFaceParam(false, true, 1,1, true, 1,1, true, 0,0, true, 0,0, 1,1, 0,0, 0,0, true, 0,1),
		new sFaceParam(true, true, 1,1, true, 0,0, true, 0,0, true, 1,1, 1,1, 0,0, 0,0, true, 0,-1),
	};

	/// <summary>
	/// Blink cycle used by Run: stay, close, close_stay, open, then back to stay with a newly drawn
	/// interval.
	/// </summary>
	private enum eEyeBlinkState {
		stay,			//開いた所で止まっている
		close,			//閉じようとしてる
		close_stay,		//閉じたままで止まっている
		open,			//開こうとしてる
	};
	private float	_eyeBlinkIntervalMin = 1.0f;				//目パチタイミング[sec]
	private float	_eyeBlinkIntervalMax = 8.0f;				//目パチタイミング[sec]
	private float	_eyeBlinkCloseTime = 0.08f;				//目が閉じるタイミング[sec]
	private float	_eyeBlinkCloseStayTime = 0.05f;				//目が閉じたまま止まっているタイミング[sec]
	private float	_eyeBlinkOpenTime = 0.08f;				//目が開くタイミング[sec]
	private eEyeBlinkState _eyeBlinkState;					//目パチ状態(閉じる-開くのパラメータ補間用)
	/// <summary>
	/// Drawn at random between the minimum and maximum, but only when both are positive and the
	/// maximum exceeds the minimum; otherwise the old value is kept. A zero interval keeps the stay
	/// state from ever starting a blink.
	/// </summary>
	private float _eyeBlinkInterval;						//目パチタイミング
	private float _eyeBlinkTimeCount;						//目パチのタイマカウンタ
	/// <summary>
	/// Eye-open values read from model 0 when a blink starts. Closing scales from these down to 0,
	/// and opening scales back up to them.
	/// </summary>
	private float _eyeBlinkBeforeParamL;					//目パチ開始前のパラメータ(左)
	private float _eyeBlinkBeforeParamR;					//目パチ開始前のパラメータ(右)
	
	private live2d.framework.L2DPhysics _physics;			//物理演算
	
	/// <summary>
	/// Orthographic matrix built from the canvas size in LoadModel. It maps canvas pixels to a
	/// -1..1 square, with y flipped so canvas top becomes +1. Its m00 (2/width) and m11 (-2/height)
	/// are reused to convert layout and hit coordinates. Before LoadModel it is all zeros.
	/// </summary>
	private Matrix4x4 _live2DCanvasPos;						//Live2Dキャンバスへの変換行列
	/// <summary>
	/// Indexed by eHitObject; GetHitRect looks up the draw ID here.
	/// </summary>
	protected static string[] HitObjectID = new string[] {
		"D_FACE.01",						//表情
	};
	
	/// <summary>
	/// Null until InitMotionFiles. Each later call replaces the whole array and drops any loaded
	/// motions.
	/// </summary>
	private CmotionInfo[] _motionInfo;							//モーションの一覧
	
	
	/// <summary>
	/// Caller-set position. The transform gets this plus _layoutPos, and likewise for scale and
	/// rotation.
	/// </summary>
	private Vector3 _pos;					//座標
	private Vector3 _scale;					//スケール
	private Vector3 _rot;					//回転
	private Vector3 _layoutPos;				//レイアウト座標
	/// <summary>
	/// Captured by Play as the current layout and the motion's first frame. The
	/// Update*(CmotionInfo) methods use them to fade out the jump between the two.
	/// </summary>
	private Vector3 _layoutPosBlendBefore;	//レイアウト座標のフェード前
	private Vector3 _layoutPosBlendAfter;	//レイアウト座標のフェード後
	private Vector3 _layoutScale;			//レイアウトスケール
	private Vector3 _layoutScaleBlendBefore;//レイアウトスケールのフェード前
	private Vector3 _layoutScaleBlendAfter;	//レイアウトスケールのフェード後
	private Vector3 _layoutRot;				//レイアウト回転
	private Vector3 _layoutRotBlendBefore;	//レイアウト回転のフェード前
	private Vector3 _layoutRotBlendAfter;	//レイアウト回転のフェード後
	/// <summary>
	/// Slot whose layout frames drive the transform, or -1 for none. AnalyzeMotion picks the
	/// lowest-numbered slot that has layout data.
	/// </summary>
	private int _layoutPosMotionNo;			//レイアウト座標を持ったモーションの番号
	private int _layoutScaleMotionNo;		//レイアウトスケールを持ったモーションの番号
	private int _layoutRotMotionNo;			//レイアウト回転を持ったモーションの番号
	/// <summary>
	/// Target pose and previous pose. While they differ, Run advances the fade each frame until it
	/// copies the target into the old value.
	/// </summary>
	private int _poseNo;
	private int _poseNoOld;
	private float _poseFadeTime;
	private float _poseFadeTimeCount;
	/// <summary>
	/// When set, Run skips the model update and ModelDraw draws nothing.
	/// </summary>
	private bool _hide;
	
	private float _paramFadeInTime;
	private float _paramFadeOutTime;
	/// <summary>
	/// Keyed by parameter name; Run writes each value under its key, not under the entry's own
	/// _paramName.
	/// </summary>
	private Dictionary<string, ParamAnimData> _paramAnimData;	//標準のパラメータのアニメーションの配列
							
	/// <summary>
	/// Scaled by 30 in Run before being written. Turning it on or off only starts a fade if the
	/// matching fade-enable flag is set.
	/// </summary>
	private bool _angleEnable = false;				//角度所を設定するかどうか
	protected float _angleX;							//X軸回転
	protected float _angleY;							//Y軸回転
	protected float _angleZ;							//Z軸回転
	/// <summary>
	/// Fade-out is armed by default, but fade-in starts only if _angleFadeInEnable is true, and it
	/// defaults to false.
	/// </summary>
	private bool _angleFadeInEnable;				//角度のフェードインのイネーブル
	private bool _angleFadeIn;						//角度のフェードイン中
	private bool _angleFadeOut;						//角度のフェードアウト中
	private bool _angleFadeOutEnable = true;		//角度のフェードアウトのイネーブル
	private float _angleFadeTimeCnt;				//角度のフェードタイムカウント
	
	protected bool _bodyAngleEnable = false;			//体角度所を設定するかどうか
	protected float _bodyAngleX;						//X軸回転
	protected float _bodyAngleY;						//Y軸回転
	protected float _bodyAngleZ;						//Z軸回転
	private bool _bodyAngleFadeInEnable;			//体角度のフェードインのイネーブル
	private bool _bodyAngleFadeIn;					//体角度のフェードイン中
	private bool _bodyAngleFadeOut;					//体角度のフェードアウト中
	private bool _bodyAngleFadeOutEnable = true;	//体角度のフェードアウトのイネーブル
	private float _bodyAngleFadeTimeCnt;			//体角度のフェードタイムカウント
	
	protected bool _eyeOpenEnable = false;//目の開閉を設定するかどうか
	protected float _eyeOpenL;	//片目の開閉
	protected float _eyeOpenR;
	
	protected bool _eyeSmileEnable = false;//目の微笑を設定するかどうか
	protected float _eyeSmileL;	//片目の微笑
	protected float _eyeSmileR;
	
	protected bool _eyeBallEnable = false;//目の水平と上下移動を設定するかどうか
	/// <summary>
	/// Defaults to true, so Run sets the eye-ball parameters from the head angle until a motion or
	/// caller turns this off.
	/// </summary>
	protected bool _eyeBallAutoCenter = true;			//目の視線を中央にもどすかどうか
	protected bool _eyeBallAutoCenterFadeIn;			//目の視線を中央にもどすフェードインしてるかどうか
	private float _eyeBallAutoCenterFadeTimeCnt;	//目の視線を中央にもどすフェードインの時間
	protected float _eyeBallX;			//水平
	protected float _eyeBallY;			//上下
	private bool _eyeBallFadeInEnable;				//目の水平と上下移動のフェードインのイネーブル
	private bool _eyeBallFadeIn;					//目の水平と上下移動のフェードイン中
	private bool _eyeBallFadeOut;					//目の水平と上下移動のフェードアウト中
	private bool _eyeBallFadeOutEnable = true;		//目の水平と上下移動のフェードアウトのイネーブル
	private float _eyeBallFadeTimeCnt;				//目の水平と上下移動のフェードタイムカウント
	
	protected bool _browEnable = false;//眉を設定するかどうか
	protected float _browAngleL;		//角度
	protected float _browAngleR;
	protected float _browFormL;		//形
	protected float _browFormR;
	protected float _browXL;		//水平位置
	protected float _browXR;
	protected float _browYL;		//垂直位置
	protected float _browYR;
	
	
	protected bool _eyeBlinkEnable = true;//目パチを設定するかどうか
	
	protected bool _breathEnable = true;				//呼吸の設定をするかどうか
	protected bool _autoBreathEnable = true;			//呼吸を自動でやるかどうか
	protected float _autoBreathTime = 4.0f;				//自動呼吸の時間
	protected float _breath;							//呼吸
	protected float _autoBreathCnt;						//自動呼吸時のカウント

	protected bool _hairFrontEnable = false;				//前髪を設定するかどうか
	protected bool _hairSideEnable = false;				//横髪を設定するかどうか
	protected bool _hairBackEnable = false;				//後髪
	protected bool _autoHairEnable = false;				//自動で髪を揺らすかどうか
	protected float _autoHairTime = 4.0f;				//自動で髪を揺らす時間
	protected float _hairFront;	//前髪
	protected float _hairSide;	//横髪
	protected float _hairBack;	//後髪
	protected float _autoHairCnt;						//自動髪揺れのカウント

	/// <summary>
	/// When enabled, the color is applied with setBaseColor in Run, or through the material in
	/// ModelDraw. An alpha of 0 skips both the update and the draw whether or not this flag is set.
	/// </summary>
	protected bool _colorEnable;							//セピアをかけるかどうか
	protected Color _color;	//セピアの色
	
	protected bool _mouthEnable=false;						//口の設定をするかどうか
	protected float _mouthOpen;							//口を開く
	protected float _mouthForm;							//口の変形

	/// <summary>
	/// Mouth-open values for the vowel letters. Both the SetMouthX methods and CalcMouthSequence
	/// use them; any other letter gives 0.
	/// </summary>
	protected const float MouthOpenA = 1.0f;
	protected const float MouthOpenI = 0.3f;
	protected const float MouthOpenU = 0.5f;
	protected const float MouthOpenE = 0.85f;
	protected const float MouthOpenO = 0.7f;

	protected const float ParamFadeInTime = 0.5f;
	protected const float ParamFadeOutTime = 0.5f;

	/// <summary>
	/// State for CalcMouthSequence, which shows one letter of the string per interval and restores
	/// the saved opening when it stops.
	/// </summary>
	protected bool _mouthSequenceEnable;					//口を開くシーケンスを行うかどうか
	protected string _mouthSequenceStr;					//口を開くシーケンスの文字列
	protected float _mouthSequenceInterval;				//口を開くシーケンスの時間間隔
	protected float _mouthSequenceCnt;						//口を開くシーケンスのカウンター
	protected int _mouthSequenceNo;							//口を開くシーケンスの番号
	protected float _mouthSequenceOpenOld;					//口を開くシーケンス前の口の開き

	/// <summary>
	/// Init resets transforms, pose, parameter animation and blink timing. It also clears the
	/// shared z-sort list, so any instance's Awake empties it for all models.
	/// </summary>
	private void Awake() {
		Init();
	}

	private void Start() {
	}

	private void Update() {
		Run();
	}

//--------------------------------------------------------------------------------
//	初期化処理
//--------------------------------------------------------------------------------
	protected void Init() {
		//モデル全体
		_pos = Vector3.zero;
		_scale = Vector3.one;
		_rot = Vector3.zero;
		_color = Color.white;
		{
			// Layout offsets begin neutral: zero position and rotation, unit scale. The motion
			// selections start at -1 (none).
			_layoutPos = Vector3.zero;
			_layoutPosBlendBefore = Vector3.zero;
			_layoutPosBlendAfter = Vector3.zero;
			_layoutScale = Vector3.one;
			_layoutScaleBlendBefore = Vector3.one;
			_layoutScaleBlendAfter = Vector3.one;
			_layoutRot = Vector3.zero;
			_layoutRotBlendBefore = Vector3.zero;
			_layoutRotBlendAfter = Vector3.zero;
			_layoutPosMotionNo = -1;
			_layoutScaleMotionNo = -1;
			_layoutRotMotionNo = -1;
		}

		//姿勢
		_poseNo = 0;
		_poseNoOld = 0;
		_poseFadeTime = 0.0f;
		_poseFadeTimeCount = 0.0f;

		//Param制御
		_paramFadeInTime = 0.5f;
		_paramFadeOutTime = 0.5f;

		//標準のパラメータのアニメーション
		{
			// Add throws an ArgumentException if two serialized entries share a parameter name.
			_paramAnimData = new Dictionary<string, ParamAnimData>();
			if (_defaultParamAnim != null) {
				for (int i=0; i<_defaultParamAnim.Length; i++) {
					_paramAnimData.Add(_defaultParamAnim[i]._paramName, _defaultParamAnim[i]);
				}
			}
		}
		
		//目
		{
			_eyeBlinkState = eEyeBlinkState.stay;
			_eyeBlinkTimeCount = 0.0f;
			// Without a valid min/max pair the interval stays 0, and automatic blinking never
			// fires.
			if (_eyeBlinkIntervalMin > 0.0f && _eyeBlinkIntervalMax > 0.0f && _eyeBlinkIntervalMax > _eyeBlinkIntervalMin) {
				_eyeBlinkInterval = Random.Range(_eyeBlinkIntervalMin, _eyeBlinkIntervalMax);
			}
		}
		
		// Static and shared: every instance's Init empties the list all models use.
		InitZSort();

	}
	
//--------------------------------------------------------------------------------
//	実行処理
//--------------------------------------------------------------------------------
	protected void Run() {
		if (_modelInfo == null || _modelInfo.Length == 0) return;

		// Elapsed time for this frame, in seconds. Every counter below advances by it.
		float update = Ctime.GetUpdate();		//更新時間[sec]

		//キャンバスへの変形
		{
			// Set every frame so transform changes made since the last frame take effect: model
			// canvas coordinates go through the ortho matrix, then the object's world matrix.
			for (int i = 0; i < _modelInfo.Length; i++)
			{
				_modelInfo[i].live2DModel.setMatrix(transform.localToWorldMatrix * _live2DCanvasPos);
			}
		}

		//モーション
		{
			if ((_motionInfo != null) && (_motionInfo.Length > 0))
			{
				// Runs from the last slot to the first, so lower-numbered slots apply their
				// parameters later in the frame.
				for (int moNo = _motionInfo.Length - 1; moNo >= 0; moNo--)
				{
					if (_motionInfo[moNo] == null) continue;
					if (_motionInfo[moNo].motionData == null) continue;
					
					//Live2Dモーションパラメータの更新
					for (int i=0; i<_modelInfo.Length; i++) {
						// One queue manager drives every model layer, so all layers receive the
						// same motion values.
						_motionInfo[moNo].motionMgr.updateParam(_modelInfo[i].live2DModel);
					}

					//更新
					if (_motionInfo[moNo].state == eMotionState.Play)
					{
						_motionInfo[moNo].timeCnt += update;
						_motionInfo[moNo].fadeCnt += update;
						
						if ((_motionInfo[moNo].motionMgr.isFinished()) != false) {
							_motionInfo[moNo].state = eMotionState.End;
						}
					}
					
					//レイアウトの座標
					if (_layoutPosMotionNo == moNo && _motionInfo[moNo].layoutPos.Count > 0) {
						UpdatePosition(_motionInfo[moNo]);
					}

					//レイアウトの大きさ
					if (_layoutScaleMotionNo == moNo && _motionInfo[moNo].layoutScale.Count > 0) {
						UpdateScale(_motionInfo[moNo]);
					}

					//レイアウトの回転
					if (_layoutRotMotionNo == moNo && _motionInfo[moNo].layoutRot.Count > 0) {
						UpdateRotation(_motionInfo[moNo]);
					}
				}
			}
		}

		//角度
		{
			float targetX;
			float targetY;
			float targetZ;
			float rate;
			// Caller angles are scaled by 30, so SetAngle(0.5, 0, 0) writes 15 to PARAM_ANGLE_X.
			if (_angleEnable) {
				targetX = _angleX*30.0f;
				targetY = _angleY*30.0f;
				targetZ = _angleZ*30.0f;

				for (int i = 0; i < _modelInfo.Length; i++)
				{
					float vx = targetX;
					float vy = targetY;
					float vz = targetZ;
					// Eased blend: rate = sin(t / fadeIn × π/2). For example, at 0.25 s of a 0.5 s
					// fade it is sin(π/4) ≈ 0.71. Each frame lerps from the value already in the
					// model, including what motions wrote this frame, toward the target.
					if (_angleFadeIn) {//フェードイン中
						rate = Mathf.Sin(_angleFadeTimeCnt/_paramFadeInTime * Mathf.PI / 2.0f);
						vx = Mathf.Lerp(_modelInfo[i].live2DModel.getParamFloat("PARAM_ANGLE_X"), targetX, rate);
						vy = Mathf.Lerp(_modelInfo[i].live2DModel.getParamFloat("PARAM_ANGLE_Y"), targetY, rate);
						vz = Mathf.Lerp(_modelInfo[i].live2DModel.getParamFloat("PARAM_ANGLE_Z"), targetZ, rate);
					}
					_modelInfo[i].live2DModel.setParamFloat("PARAM_ANGLE_X", vx);
					_modelInfo[i].live2DModel.setParamFloat("PARAM_ANGLE_Y", vy);
					_modelInfo[i].live2DModel.setParamFloat("PARAM_ANGLE_Z", vz);
				}
			} else if (_angleFadeOut) {
				targetX = _angleX*30.0f;
				targetY = _angleY*30.0f;
				targetZ = _angleZ*30.0f;
				// The reverse blend: at rate 0 the manual target is written, and at rate 1 the
				// model keeps what motions or other steps set this frame. This hands control back
				// smoothly after disabling.
				rate = Mathf.Sin(_angleFadeTimeCnt/_paramFadeOutTime * Mathf.PI / 2.0f);
				
				for (int i = 0; i < _modelInfo.Length; i++)
				{
					float vx = Mathf.Lerp(targetX, _modelInfo[i].live2DModel.getParamFloat("PARAM_ANGLE_X"), rate);
					float vy = Mathf.Lerp(targetY, _modelInfo[i].live2DModel.getParamFloat("PARAM_ANGLE_Y"), rate);
					float vz = Mathf.Lerp(targetZ, _modelInfo[i].live2DModel.getParamFloat("PARAM_ANGLE_Z"), rate);
					_modelInfo[i].live2DModel.setParamFloat("PARAM_ANGLE_X", vx);
					_modelInfo[i].live2DModel.setParamFloat("PARAM_ANGLE_Y", vy);
					_modelInfo[i].live2DModel.setParamFloat("PARAM_ANGLE_Z", vz);
				}
			}

			//フェードインアウト
			if (_angleFadeIn || _angleFadeOut) {
				_angleFadeTimeCnt += update;
				if (_angleFadeIn) {
					if (_angleFadeTimeCnt >= _paramFadeInTime) {
						_angleFadeIn = false;
					}
				}
				if (_angleFadeOut) {
					if (_angleFadeTimeCnt >= _paramFadeOutTime) {
						_angleFadeOut = false;
					}
				}
			}
		}

		//体角度
		{
			float targetX;
			float targetY;
			float targetZ;
			float rate;
			// Body angles use a factor of 10 instead of 30; the fade logic matches the head angle
			// block.
			if (_bodyAngleEnable) {
				targetX = _bodyAngleX*10.0f;
				targetY = _bodyAngleY*10.0f;
				targetZ = _bodyAngleZ*10.0f;

				for (int i = 0; i < _modelInfo.Length; i++)
				{
					float vx = targetX;
					float vy = targetY;
					float vz = targetZ;
					if (_bodyAngleFadeIn) {//フェードイン中
						rate = Mathf.Sin(_bodyAngleFadeTimeCnt/_paramFadeInTime * Mathf.PI / 2.0f);
						vx = Mathf.Lerp(_modelInfo[i].live2DModel.getParamFloat("PARAM_BODY_ANGLE_X"), targetX, rate);
						vy = Mathf.Lerp(_modelInfo[i].live2DModel.getParamFloat("PARAM_BODY_ANGLE_Y"), targetY, rate);
						vz = Mathf.Lerp(_modelInfo[i].live2DModel.getParamFloat("PARAM_BODY_ANGLE_Z"), targetZ, rate);
					}
					_modelInfo[i].live2DModel.setParamFloat("PARAM_BODY_ANGLE_X", vx);
					_modelInfo[i].live2DModel.setParamFloat("PARAM_BODY_ANGLE_Y", vy);
					_modelInfo[i].live2DModel.setParamFloat("PARAM_BODY_ANGLE_Z", vz);
				}
			} else if (_bodyAngleFadeOut) {
				targetX = _bodyAngleX*10.0f;
				targetY = _bodyAngleY*10.0f;
				targetZ = _bodyAngleZ*10.0f;
				rate = Mathf.Sin(_bodyAngleFadeTimeCnt/_paramFadeOutTime * Mathf.PI / 2.0f);
				
				for (int i = 0; i < _modelInfo.Length; i++)
				{
					float vx = Mathf.Lerp(targetX, _modelInfo[i].live2DModel.getParamFloat("PARAM_BODY_ANGLE_X"), rate);
					float vy = Mathf.Lerp(targetY, _modelInfo[i].live2DModel.getParamFloat("PARAM_BODY_ANGLE_Y"), rate);
					float vz = Mathf.Lerp(targetZ, _modelInfo[i].live2DModel.getParamFloat("PARAM_BODY_ANGLE_Z"), rate);
					_modelInfo[i].live2DModel.setParamFloat("PARAM_BODY_ANGLE_X", vx);
					_modelInfo[i].live2DModel.setParamFloat("PARAM_BODY_ANGLE_Y", vy);
					_modelInfo[i].live2DModel.setParamFloat("PARAM_BODY_ANGLE_Z", vz);
				}
			}

			//フェードインアウト
			if (_bodyAngleFadeIn || _bodyAngleFadeOut) {
				_bodyAngleFadeTimeCnt += update;
				if (_bodyAngleFadeIn) {
					if (_bodyAngleFadeTimeCnt >= _paramFadeInTime) {
						_bodyAngleFadeIn = false;
					}
				}
				if (_bodyAngleFadeOut) {
					if (_bodyAngleFadeTimeCnt >= _paramFadeOutTime) {
						_bodyAngleFadeOut = false;
					}
				}
			}
		}

		//呼吸
		CalcAutoBreath();
		// CalcAutoBreath runs first and refreshes _breath. With auto breathing off, the value from
		// SetBreath is written instead.
		if (_breathEnable) {
			for (int i = 0; i < _modelInfo.Length; i++)
			{
				_modelInfo[i].live2DModel.setParamFloat("PARAM_BREATH", _breath);
			}
		}
		
		//髪
		CalcAutoHair();
		// CalcAutoHair fills all three hair values, but each is written only if its own enable
		// flag is on, and all of them default to off.
		for (int i = 0; i < _modelInfo.Length; i++)
		{
			if (_hairFrontEnable) {
				_modelInfo[i].live2DModel.setParamFloat("PARAM_HAIR_FRONT", _hairFront);
			}
			if (_hairSideEnable) {
				_modelInfo[i].live2DModel.setParamFloat("PARAM_HAIR_SIDE", _hairSide);
			}
			if (_hairBackEnable) {
				_modelInfo[i].live2DModel.setParamFloat("PARAM_HAIR_BACK", _hairBack);
			}
		}

		//口
		if (_mouthEnable) {
			for (int i = 0; i < _modelInfo.Length; i++)
			{
				_modelInfo[i].live2DModel.setParamFloat("PARAM_MOUTH_OPEN_Y", _mouthOpen);
				_modelInfo[i].live2DModel.setParamFloat("PARAM_MOUTH_FORM", _mouthForm);
			}
		}
		//口の開きをモーションシーケンス
		CalcMouthSequence();

		//目
		if (_eyeOpenEnable) {//目の開閉
			for (int i = 0; i < _modelInfo.Length; i++)
			{
				_modelInfo[i].live2DModel.setParamFloat("PARAM_EYE_L_OPEN", _eyeOpenL);
				_modelInfo[i].live2DModel.setParamFloat("PARAM_EYE_R_OPEN", _eyeOpenR);
			}
		}
		if (_eyeSmileEnable) {//目の微笑
			for (int i = 0; i < _modelInfo.Length; i++)
			{
				_modelInfo[i].live2DModel.setParamFloat("PARAM_EYE_L_SMILE", _eyeSmileL);
				_modelInfo[i].live2DModel.setParamFloat("PARAM_EYE_R_SMILE", _eyeSmileR);
			}
		}
		// Points the eyes against the head turn: eye = -angle / 50, so PARAM_ANGLE_X 15 gives eye
		// ball X -0.3. It reads the angle after the angle block above has written it.
		if (_eyeBallAutoCenter) {//目線を中央に戻しながらパント移動
			float av;
			float curVX;
			float curVY;
			// Eased weight for leaving the eye position captured by SetEyeBallAutoCenter. It
			// reaches 1 after the fade-in time and then ends the fade.
			if (_eyeBallAutoCenterFadeIn) {//視線を中央に戻しフェードイン中
				_eyeBallAutoCenterFadeTimeCnt += update;
				if (_eyeBallAutoCenterFadeTimeCnt < _paramFadeInTime) {
					av = Mathf.Sin(_eyeBallAutoCenterFadeTimeCnt/_paramFadeInTime * Mathf.PI / 2.0f);
				} else {
					av = 1.0f;
					_eyeBallAutoCenterFadeIn = false;
				}
			} else {
				av = 1.0f;
			}
			for (int i = 0; i < _modelInfo.Length; i++)
			{
				//補間したパラメータを再使用してしまうと値が増えてしまうので、補間する前のパラメータを使用する
				curVX = (float)_modelInfo[i].live2DModel.getParamFloat("PARAM_ANGLE_X");
				curVY = (float)_modelInfo[i].live2DModel.getParamFloat("PARAM_ANGLE_Y");
				curVX = -curVX/50.0f;
				curVY = -curVY/50.0f;
				if (_eyeBallAutoCenterFadeIn) {//視線を中央に戻しフェードイン中
					curVX = Mathf.Lerp(_modelInfo[i].eyeBallPosOld.x, curVX, av);
					curVY = Mathf.Lerp(_modelInfo[i].eyeBallPosOld.y, curVY, av);
				}
				_modelInfo[i].live2DModel.setParamFloat("PARAM_EYE_BALL_X", curVX);
				_modelInfo[i].live2DModel.setParamFloat("PARAM_EYE_BALL_Y", curVY);
			}
		}
		// Runs after auto-center, so when both are active the manual eye position is the one that
		// remains. Its fade-in starts from whatever value auto-center or a motion just wrote.
		if (_eyeBallEnable)
		{//目線の水平と上下移動
			float rate;
			for (int i = 0; i < _modelInfo.Length; i++)
			{
				float vx = _eyeBallX;
				float vy = _eyeBallY;
				if (_eyeBallFadeIn)
				{//フェードイン中
					rate = Mathf.Sin(_eyeBallFadeTimeCnt / _paramFadeInTime * Mathf.PI / 2.0f);
					vx = Mathf.Lerp(_modelInfo[i].live2DModel.getParamFloat("PARAM_EYE_BALL_X"), _eyeBallX, rate);
					vy = Mathf.Lerp(_modelInfo[i].live2DModel.getParamFloat("PARAM_EYE_BALL_Y"), _eyeBallY, rate);
				}
				_modelInfo[i].live2DModel.setParamFloat("PARAM_EYE_BALL_X", vx);
				_modelInfo[i].live2DModel.setParamFloat("PARAM_EYE_BALL_Y", vy);
			}
		}
		else if (_eyeBallFadeOut)
		{//目線の水平と上下移動
			// Hands the eyes back from the manual values to whatever the model holds, using the
			// same eased curve as the angle fade-out.
			float rate = Mathf.Sin(_eyeBallFadeTimeCnt / _paramFadeOutTime * Mathf.PI / 2.0f);

			for (int i = 0; i < _modelInfo.Length; i++)
			{
				float vx = Mathf.Lerp(_eyeBallX, _modelInfo[i].live2DModel.getParamFloat("PARAM_EYE_BALL_X"), rate);
				float vy = Mathf.Lerp(_eyeBallY, _modelInfo[i].live2DModel.getParamFloat("PARAM_EYE_BALL_Y"), rate);
				_modelInfo[i].live2DModel.setParamFloat("PARAM_EYE_BALL_X", vx);
				_modelInfo[i].live2DModel.setParamFloat("PARAM_EYE_BALL_Y", vy);
			}
		}
		//フェードインアウト
		if (_eyeBallFadeIn || _eyeBallFadeOut)
		{
			// Shared counter; each flag clears when the counter passes its own fade time.
			_eyeBallFadeTimeCnt += update;
			if (_eyeBallFadeIn)
			{
				if (_eyeBallFadeTimeCnt >= _paramFadeInTime)
				{
					_eyeBallFadeIn = false;
				}
			}
			if (_eyeBallFadeOut)
			{
				if (_eyeBallFadeTimeCnt >= _paramFadeOutTime)
				{
					_eyeBallFadeOut = false;
				}
			}
		}
		//眉
		if (_browEnable) {
			for (int i = 0; i < _modelInfo.Length; i++)
			{
				_modelInfo[i].live2DModel.setParamFloat("PARAM_BROW_L_ANGLE", _browAngleL);
				_modelInfo[i].live2DModel.setParamFloat("PARAM_BROW_R_ANGLE", _browAngleR);
				_modelInfo[i].live2DModel.setParamFloat("PARAM_BROW_L_FORM", _browFormL);
				_modelInfo[i].live2DModel.setParamFloat("PARAM_BROW_R_FORM", _browFormR);
				_modelInfo[i].live2DModel.setParamFloat("PARAM_BROW_L_X", _browXL);
				_modelInfo[i].live2DModel.setParamFloat("PARAM_BROW_R_X", _browXR);
				_modelInfo[i].live2DModel.setParamFloat("PARAM_BROW_L_Y", _browYL);
				_modelInfo[i].live2DModel.setParamFloat("PARAM_BROW_R_Y", _browYR);
			}
		}
		//目パチ
		if (_eyeBlinkEnable) {
			// Automatic blinking pauses while any slot whose motion contains eye closing or
			// changing eye values has not finished. This keeps the blink from overriding the
			// motion's eyes.
			bool motionEyeEnable = false;
			if (_motionInfo != null) {
				for (int i=0; i<_motionInfo.Length; i++) {
					if (_motionInfo[i].eyeBlinkExist == true || _motionInfo[i].eyeCloseExist == true) {
						if (IsEnd(i) == false) {
							motionEyeEnable = true;
							break;
						}
					}
				}
			}
			if (motionEyeEnable == false) {
				switch (_eyeBlinkState) {
				// In stay, the counter runs to the random interval. It then resets even if no
				// blink starts, so a skipped blink waits a full new interval.
				case eEyeBlinkState.stay:
					if (_eyeBlinkInterval > 0.0f) {
						_eyeBlinkTimeCount += update;
						if (_eyeBlinkTimeCount >= _eyeBlinkInterval) {
							_eyeBlinkBeforeParamL = (float)_modelInfo[0].live2DModel.getParamFloat("PARAM_EYE_L_OPEN");
							_eyeBlinkBeforeParamR = (float)_modelInfo[0].live2DModel.getParamFloat("PARAM_EYE_R_OPEN");
							_eyeBlinkTimeCount = 0.0f;
							//微笑で目が閉じている時は目パチしない
							if (_eyeBlinkBeforeParamL > 0.0f && _eyeBlinkBeforeParamR > 0.0f) {
								// Also requires both eye-smile values of model 0 to be below 1
								// before closing starts.
								if ((float)_modelInfo[0].live2DModel.getParamFloat("PARAM_EYE_L_SMILE") < 1.0f && (float)_modelInfo[0].live2DModel.getParamFloat("PARAM_EYE_R_SMILE") < 1.0f) {
									_eyeBlinkState = eEyeBlinkState.close;
								}
							}
						}
					}
					break;
				// Linear close: open = before × (1 - progress). With before 1, close time 0.08 s
				// and counter 0.04 s, 0.5 is written.
				case eEyeBlinkState.close:
					_eyeBlinkTimeCount += update;
					float progressValue;
					if (_eyeBlinkTimeCount < _eyeBlinkCloseTime) {
						progressValue = _eyeBlinkTimeCount/_eyeBlinkCloseTime;
					} else {
						_eyeBlinkState = eEyeBlinkState.close_stay;
						_eyeBlinkTimeCount = 0.0f;
						progressValue = 1.0f;
					}

					for (int i = 0; i < _modelInfo.Length; i++)
					{
						_modelInfo[i].live2DModel.setParamFloat("PARAM_EYE_L_OPEN", _eyeBlinkBeforeParamL - _eyeBlinkBeforeParamL * progressValue);
						_modelInfo[i].live2DModel.setParamFloat("PARAM_EYE_R_OPEN", _eyeBlinkBeforeParamR - _eyeBlinkBeforeParamR * progressValue);
					}
					break;
				// Nothing is written in this state, so the eye parameters keep whatever earlier
				// steps left in them.
				case eEyeBlinkState.close_stay:
					_eyeBlinkTimeCount += update;
					if (_eyeBlinkTimeCount >= _eyeBlinkCloseStayTime) {
						_eyeBlinkState = eEyeBlinkState.open;
						_eyeBlinkTimeCount = 0.0f;
					}
					break;
				// Linear reopen to the captured value: open = before × progress. On completion a
				// new interval is drawn under the same min/max rule as in Init.
				case eEyeBlinkState.open:
					_eyeBlinkTimeCount += update;
					if (_eyeBlinkTimeCount < _eyeBlinkOpenTime) {
						progressValue = _eyeBlinkTimeCount/_eyeBlinkOpenTime;
					} else {
						_eyeBlinkState = eEyeBlinkState.stay;
						_eyeBlinkTimeCount = 0.0f;
						progressValue = 1.0f;
						if (_eyeBlinkIntervalMin > 0.0f && _eyeBlinkIntervalMax > 0.0f && _eyeBlinkIntervalMax > _eyeBlinkIntervalMin) {
							_eyeBlinkInterval = Random.Range(_eyeBlinkIntervalMin, _eyeBlinkIntervalMax);
						}
					}

					for (int i = 0; i < _modelInfo.Length; i++)
					{
						_modelInfo[i].live2DModel.setParamFloat("PARAM_EYE_L_OPEN", _eyeBlinkBeforeParamL * progressValue);
						_modelInfo[i].live2DModel.setParamFloat("PARAM_EYE_R_OPEN", _eyeBlinkBeforeParamR * progressValue);
					}
					break;
				}
			}
		}

		//標準のパラメータのアニメーション
		{
			// Runs after all manual parameter blocks, so an animated parameter overrides a manual
			// write to the same name.
			foreach (string name in _paramAnimData.Keys)
			{
				if (_paramAnimData[name] != null)
				{
					_paramAnimData[name].Calc(update);
					float value = _paramAnimData[name].ParamValue;
					for (int i = 0; i < _modelInfo.Length; i++)
					{
						_modelInfo[i].live2DModel.setParamFloat(name, value);
					}
				}
			}
		}
		
		//姿勢制御
		if (_poseParam != null) {
			// A target beyond the pose array freezes the fade. SetPoseParam can shrink the array
			// under an active pose.
			if (_poseNo < _poseParam.Length) {
				if (_poseNo != _poseNoOld) {
					// Fade fraction = count / time. For example, 0.25 s into a 0.5 s fade, the new
					// pose's parts get opacity 0.5 and the old pose's parts 0.5.
					_poseFadeTimeCount += update;
					if (_poseFadeTimeCount < _poseFadeTime) {
						UpdatePose(_poseNo, _poseNoOld, _poseFadeTimeCount/_poseFadeTime);
					}else{
						UpdatePose(_poseNo, _poseNoOld, 1.0f);
						_poseNoOld = _poseNo;
					}
				}
			}
		}
		
		//物理演算
		if (_physics != null) {
			// Runs after every parameter write above, so the physics step starts from this frame's
			// values.
			for (int i = 0; i < _modelInfo.Length; i++)
			{
				_physics.updateParam(_modelInfo[i].live2DModel);
			}
		}
		
		//表示するしないの設定
		if (_hide == false && _color.a > 0.0f) {
			// A negative or zero local scale also skips the update, including a mirrored scale.
			// UpdateScale can produce one from a negative caller scale.
			if (transform.localScale.x > 0.0f && transform.localScale.y > 0.0f) {
				//セピアの設定(テクスチャレンダーの場合は後で変更)
				if (_colorEnable && _textureRender == false) {
					for (int i = 0; i < _modelInfo.Length; i++)
					{
						// setBaseColor takes alpha first, then red, green, blue.
						_modelInfo[i].live2DModel.getDrawParam().setBaseColor(_color.a, _color.r, _color.g, _color.b);
					}
				}
			
				//モデルを動かす
				for (int i = 0; i < _modelInfo.Length; i++)
				{
					_modelInfo[i].live2DModel.update();
				}
			}
		}
	}

//--------------------------------------------------------------------------------
//	モデル関連
//--------------------------------------------------------------------------------

	/// <summary>
	/// 各種ファイルを指定するためにモデルの数を設定
	/// </summary>
	public void InitModels(int num) {
		// Replaces the array with num empty entries. Each needs a moc file before LoadModel, which
		// otherwise fails reading bytes from a null asset.
		_modelData = new ModelData[num];
		for (int i = 0; i < num; i++) {
			_modelData[i] = new ModelData(null, null);
		}
	}
	/// <summary>
	/// モデルのmocファイルを設定
	/// </summary>
	public void SetModel(int modelNo, TextAsset mocFile){
		// modelNo must be below the count given to InitModels; the array is indexed directly.
		_modelData[modelNo].mocFile = mocFile;
	}
	/// <summary>
	/// モデルのmocファイルを取得
	/// </summary>
	public TextAsset GetModel(int modelNo) {
		return _modelData[modelNo].mocFile;
	}
	/// <summary>
	/// モデルのテクスチャを設定(配列はnullの可能性があるので気をつける)
	/// </summary>
	public void SetTextures(int modelNo, Texture2D[] textures) {
		// Only stores the array. It reaches the model at the next LoadModel, through
		// LoadTextureDefault; use LoadTexture to change an already loaded model.
		_modelData[modelNo].textures = textures;
	}
	/// <summary>
	/// モデルのテクスチャを取得
	/// </summary>
	public Texture2D[] GetTextures(int modelNo) {
		return _modelData[modelNo].textures;
	}
	
	///物理演算ファイルを設定
	public void SetPhysics(TextAsset physics) {
		// Read only by LoadModel; setting it later does nothing until the model is reloaded.
		_physicsFile = physics;
	}
	///物理演算ファイルを取得
	public TextAsset GetPhysics() {
		return _physicsFile;
	}
	
	/// <summary>
	/// パーツの姿勢制御を設定
	/// </summary>
	public void SetPoseParam(PoseParam[] poseParam) {
		// Does not reset _poseNo. If the current pose index exceeds the new array, Run and
		// UpdatePose skip pose handling.
		_poseParam = poseParam;
	}
	/// <summary>
	/// パーツの姿勢制御を取得
	/// </summary>
	public PoseParam[] GetPoseParam() {
		return _poseParam;
	}
	
	/// <summary>
	/// モデルをmocファイルを読み込んで作成
	/// (テクスチャは現在のを継続して使用するので、切り替える場合はLoadTextureを使用)
	/// </summary>
	public void LoadModel() {
		// Rebuilds every model from _modelData, discarding any previously loaded models and their
		// eye-ball snapshots.
		_modelInfo = new CmodelInfo[_modelData.Length];
		
		//モデルのロード(marge)してキャンバスへの変換行列を求める
		{
			//mocファイルを使ってモデルを構築
			for (int i=0; i<_modelInfo.Length; i++) {
				// Textures are applied right after each model is created, so the model exists
				// before LoadTextureDefault indexes _modelInfo.
				_modelInfo[i] = new CmodelInfo(live2d.Live2DModelUnity.loadModel(_modelData[i].mocFile.bytes));

				///リソースの読み込み
				LoadTextureDefault(i);
				
				//キャンバスへの変換行列
				float cw = _modelInfo[i].live2DModel.getCanvasWidth();
				float ch = _modelInfo[i].live2DModel.getCanvasHeight();
				// Rebuilt inside the loop, so the last model's canvas size decides the shared
				// matrix. Example: a 1280×720 canvas gives m00 = 2/1280 and m11 = -2/720.
				_live2DCanvasPos = Matrix4x4.Ortho(0,cw,ch,0,-50.0f,50.0f);
			}
		}
				
		//大きさを設定
		UpdateScale();
		
		//物理演算のロード
		if (_physicsFile != null) {
			// Without a physics file, any physics object from an earlier load is kept.
			_physics = live2d.framework.L2DPhysics.load(_physicsFile.bytes);
		}
		
		_poseNo = 0;
		_poseNoOld = 0;
		_poseFadeTime = 0.0f;
		_poseFadeTimeCount = 0.0f;
		// Applies pose 0 at full strength, showing its parts and hiding its hidden ones. It does
		// nothing if no poses are set.
		UpdatePose(0, 0, 1.0f);
	}

	/// <summary>
	/// モデルのテクスチャを読み込む
	/// </summary>
	public void LoadTexture(int modelNo, Texture2D[] textures) {
		// Array position is the texture slot number. Null entries are skipped, so those slots keep
		// their current texture.
		if (textures != null) {
			for (int i=0; i<textures.Length; i++) {
				if (textures[i] != null) {
					_modelInfo[modelNo].live2DModel.setTexture(i, textures[i]);
				}
			}
		}
	}
	/// <summary>
	/// モデルの初期テクスチャを読み込む
	/// </summary>
	public void LoadTextureDefault(int modelNo) {
		// Same as LoadTexture, but with the textures stored for this model in _modelData.
		if (_modelData[modelNo].textures != null) {
			for (int i=0; i<_modelData[modelNo].textures.Length; i++) {
				if (_modelData[modelNo].textures[i] != null) {
					_modelInfo[modelNo].live2DModel.setTexture(i, _modelData[modelNo].textures[i]);
				}
			}
		}
	}
	
	
//--------------------------------------------------------------------------------
//	モーション
//--------------------------------------------------------------------------------
	/// <summary>
	/// モーションの数を設定
	/// </summary>
	public void InitMotionFiles(int motionNum){
		// Every slot is recreated empty. _motionFiles grows only if it is too short, and its first
		// motionNum entries are cleared, so files must be set again with SetMotionFile.
		_motionInfo = new CmotionInfo[motionNum];
		if (_motionFiles == null || motionNum > _motionFiles.Length) {
			_motionFiles = new TextAsset[motionNum];
		}
		for (int i=0; i<motionNum; i++) {
			_motionFiles[i] = null;
			_motionInfo[i] = new CmotionInfo();
		}
		_layoutPosMotionNo = -1;
		_layoutScaleMotionNo = -1;
		_layoutRotMotionNo = -1;
	}
	//モーションファイルを設定
	public void SetMotionFile(int no, TextAsset motionFile) {
		// No range check; the index must be below the size given to InitMotionFiles.
		_motionFiles[no] = motionFile;
	}
	//モーションファイル一覧を取得
	public TextAsset[] MotionFileList {
		get { return _motionFileList; }
	}
	//モーションファイルをロード
	public void LoadMotion(int motNo) {
		// Analysis runs first and reads the canvas matrix, so LoadModel must already have run. A
		// slot with no file is left untouched.
		if (_motionFiles[motNo] != null) {
			AnalyzeMotion(motNo);
			//モーションデータをロード
			_motionInfo[motNo].motionData = live2d.Live2DMotion.loadMotion(_motionFiles[motNo].bytes);
			
			//モーションの情報構築
			_motionInfo[motNo].state = eMotionState.Loaded;
			_motionInfo[motNo].timeCnt = 0.0f;
			_motionInfo[motNo].fadeCnt = 0.0f;
		}
	}
	//モーションの解析
	private void AnalyzeMotion(int motNo) {
		// Scans the motion text, where each line is a name, an equals sign and comma-separated
		// values per frame. It fills the layout frame lists and the parameter-presence flags, then
		// updates which slot drives layout.
		CmotionInfo motInfo = _motionInfo[motNo];
		TextAsset motText = _motionFiles[motNo];
		
		string[] lineArray;
		string[] paramArray;
		// Handles CRLF, LF and CR endings; RemoveEmptyEntries drops blank lines.
		string[] lineSplit = new string[]{ "\r\n", "\n", "\r" };
		string[] paramSplit = new string[]{ "," };
		
		//LAYOUTの座標の設定チェック
		motInfo.layoutPos.Clear();
		// Lists and flags are reset so a reloaded slot carries nothing from its previous file.
		motInfo.layoutScale.Clear();
		motInfo.layoutRot.Clear();
		
		//使用しているパラメータの取得
		motInfo.angleExist = false;
		motInfo.bodyAngleExist = false;
		motInfo.eyeOpenExist = false;
		motInfo.eyeSmileExist = false;
		motInfo.eyeCloseExist = false;
		motInfo.eyeBlinkExist = false;
		motInfo.eyeBallExist = false;
		motInfo.eyeBallMoveExist = false;
		motInfo.browExist = false;
		motInfo.hairFrontExist = false;
		motInfo.hairSideExist = false;
		motInfo.hairBackExist = false;
		motInfo.mouthExist = false;
		
		lineArray = motText.text.Split( lineSplit, System.StringSplitOptions.RemoveEmptyEntries );
		for (int i = 0; i < lineArray.Length; i++) {
			// The j-th value sets frame j. X and Y lines may come in either order: existing frames
			// get the axis updated, and new frames are appended with the other axis at 0.
			if (lineArray[i].StartsWith("LAYOUT:X=")) {
				string lineStr = lineArray[i].Substring("LAYOUT:X=".Length);
				paramArray = lineStr.Split( paramSplit, System.StringSplitOptions.RemoveEmptyEntries );
				for (int j = 0; j < paramArray.Length; j++) {
					// float.Parse throws on text that is not a number and uses the invariant
					// culture. LAYOUT lines must therefore hold plain numbers, while the eye lines
					// below use TryParse and read bad entries as 0.
					float fValue = float.Parse(paramArray[j], System.Globalization.CultureInfo.InvariantCulture);
					//0.0〜1.0⇒-1.0〜1.0に変換
					fValue = fValue - (1.0f/_live2DCanvasPos.m00);
					if (j < motInfo.layoutPos.Count) {
						Vector3 layoutP = motInfo.layoutPos[j];
						layoutP.x = fValue;
						motInfo.layoutPos[j] = layoutP;
					} else {
						Vector3 layoutP = new Vector3(fValue, 0.0f, 0.0f);
						motInfo.layoutPos.Add(layoutP);
					}
				}
			}
			if (lineArray[i].StartsWith("LAYOUT:Y=")) {
				string lineStr = lineArray[i].Substring("LAYOUT:Y=".Length);
				paramArray = lineStr.Split( paramSplit, System.StringSplitOptions.RemoveEmptyEntries );
				for (int j = 0; j < paramArray.Length; j++) {
					float fValue = float.Parse(paramArray[j], System.Globalization.CultureInfo.InvariantCulture);
					//0.0〜1.0⇒-1.0〜1.0|上下反転に変換
					fValue = -fValue - (1.0f/_live2DCanvasPos.m11);
					if (j < motInfo.layoutPos.Count) {
						Vector3 layoutP = motInfo.layoutPos[j];
						layoutP.y = fValue;
						motInfo.layoutPos[j] = layoutP;
					} else {
						Vector3 layoutP = new Vector3(0.0f, fValue, 0.0f);
						motInfo.layoutPos.Add(layoutP);
					}
				}
			}
			// Scale frames default the missing axis to 1, not 0, so a file with only SCALE_X keeps
			// unit Y.
			if (lineArray[i].StartsWith("LAYOUT:SCALE_X=")) {
				string lineStr = lineArray[i].Substring("LAYOUT:SCALE_X=".Length);
				paramArray = lineStr.Split( paramSplit, System.StringSplitOptions.RemoveEmptyEntries );
				for (int j = 0; j < paramArray.Length; j++) {
					float fValue = float.Parse(paramArray[j], System.Globalization.CultureInfo.InvariantCulture);
					if (j < motInfo.layoutScale.Count) {
						Vector3 layoutS = motInfo.layoutScale[j];
						layoutS.x = fValue;
						motInfo.layoutScale[j] = layoutS;
					} else {
						Vector3 layoutS = new Vector3(fValue, 1.0f, 1.0f);
						motInfo.layoutScale.Add(layoutS);
					}
				}
			}
			if (lineArray[i].StartsWith("LAYOUT:SCALE_Y=")) {
				string lineStr = lineArray[i].Substring("LAYOUT:SCALE_Y=".Length);
				paramArray = lineStr.Split( paramSplit, System.StringSplitOptions.RemoveEmptyEntries );
				for (int j = 0; j < paramArray.Length; j++) {
					float fValue = float.Parse(paramArray[j], System.Globalization.CultureInfo.InvariantCulture);
					if (j < motInfo.layoutScale.Count) {
						Vector3 layoutS = motInfo.layoutScale[j];
						layoutS.y = fValue;
						motInfo.layoutScale[j] = layoutS;
					} else {
						Vector3 layoutS = new Vector3(1.0f, fValue, 1.0f);
						motInfo.layoutScale.Add(layoutS);
					}
				}
			}
			if (lineArray[i].StartsWith("PARAM_ANGLE_X=") || 
				lineArray[i].StartsWith("PARAM_ANGLE_Y=") ||
				lineArray[i].StartsWith("PARAM_ANGLE_Z=")) {
				motInfo.angleExist = true;
			}
			if (lineArray[i].StartsWith("PARAM_BODY_ANGLE_X=") || 
				lineArray[i].StartsWith("PARAM_BODY_ANGLE_Y=") ||
				lineArray[i].StartsWith("PARAM_BODY_ANGLE_Z=")) {
				motInfo.bodyAngleExist = true;
			}
			// L and R prefixes have the same length, so one Substring fits both. Any 0 marks eye
			// closing. Any change between consecutive values marks a blink, so "1,1,0,1" sets
			// both. Unparsable entries read as 0 and count as closed.
			if (lineArray[i].StartsWith("PARAM_EYE_L_OPEN=") || 
				lineArray[i].StartsWith("PARAM_EYE_R_OPEN=")) {
				motInfo.eyeOpenExist = true;
				{
					string lineStr = lineArray[i].Substring("PARAM_EYE_L_OPEN=".Length);
					paramArray = lineStr.Split( paramSplit, System.StringSplitOptions.RemoveEmptyEntries );
					float oldValue = 0;
					for (int j = 0; j < paramArray.Length; j++) {
						float fValue = 0;
						float.TryParse(paramArray[j], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fValue);
						if (fValue == 0.0f) {
							motInfo.eyeCloseExist = true;
						}
						if (j > 0 && fValue != oldValue) {
							motInfo.eyeBlinkExist = true;
						}
						oldValue = fValue;
					}
				}
			}
			if (lineArray[i].StartsWith("PARAM_EYE_L_SMILE=") || 
				lineArray[i].StartsWith("PARAM_EYE_R_SMILE=")) {
				motInfo.eyeSmileExist = true;
				{
					string lineStr = lineArray[i].Substring("PARAM_EYE_L_SMILE=".Length);
					paramArray = lineStr.Split( paramSplit, System.StringSplitOptions.RemoveEmptyEntries );
					float oldValue = 0;
					for (int j = 0; j < paramArray.Length; j++) {
						float fValue = 0;
						float.TryParse(paramArray[j], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fValue);
						// For smile lines, 1 rather than 0 counts as closed eyes; a value change
						// still marks a blink.
						if (fValue == 1.0f) {
							motInfo.eyeCloseExist = true;
						}
						if (j > 0 && fValue != oldValue) {
							motInfo.eyeBlinkExist = true;
						}
						oldValue = fValue;
					}
				}
			}
			if (lineArray[i].StartsWith("PARAM_EYE_BALL_X=") || 
				lineArray[i].StartsWith("PARAM_EYE_BALL_Y=")) {
				
				// The presence of any eye-ball line turns off manual eye control in Play. Only a
				// nonzero value, checked below, stops auto-centering.
				motInfo.eyeBallExist = true;

				//パラメータの移動チェック
				{
					string lineStr = lineArray[i].Substring("PARAM_EYE_BALL_X=".Length);
					paramArray = lineStr.Split( paramSplit, System.StringSplitOptions.RemoveEmptyEntries );
					for (int j = 0; j < paramArray.Length; j++) {
						float fValue = 0;
						float.TryParse(paramArray[j], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fValue);
						// One nonzero frame is enough, so the scan stops there.
						if (fValue != 0) {
							motInfo.eyeBallMoveExist = true;
							break;
						}
					}
				}
			}
			if (lineArray[i].StartsWith("PARAM_BROW_L_ANGLE=") || 
				lineArray[i].StartsWith("PARAM_BROW_R_ANGLE=") ||
				lineArray[i].StartsWith("PARAM_BROW_L_FORM=") || 
				lineArray[i].StartsWith("PARAM_BROW_R_FORM=") ||
				lineArray[i].StartsWith("PARAM_BROW_L_X=") || 
				lineArray[i].StartsWith("PARAM_BROW_R_X=") ||
				lineArray[i].StartsWith("PARAM_BROW_L_Y=") || 
				lineArray[i].StartsWith("PARAM_BROW_R_Y=")) {
				motInfo.browExist = true;
			}
			if (lineArray[i].StartsWith("PARAM_HAIR_FRONT=")) {
				motInfo.hairFrontExist = true;
			}
			if (lineArray[i].StartsWith("PARAM_HAIR_SIDE=")) {
				motInfo.hairSideExist = true;
			}
			if (lineArray[i].StartsWith("PARAM_HAIR_BACK=")) {
				motInfo.hairBackExist = true;
			}
			if (lineArray[i].StartsWith("PARAM_MOUTH_OPEN_Y=") || 
				lineArray[i].StartsWith("PARAM_MOUTH_FORM=")) {
				motInfo.mouthExist = true;
			}
		}
		
		//座標⇒スケール⇒回転の順で最初に見つけたのを適応させる
		if (motInfo.layoutPos.Count > 0) {
			// The lowest slot number with layout data wins. A lower slot loaded later takes over
			// from a higher one.
			if (_layoutPosMotionNo == -1 || motNo < _layoutPosMotionNo) {
				_layoutPosMotionNo = motNo;
			}
		} else {
			// A reload without layout data releases only its own selection; no other slot is
			// searched to replace it.
			if (_layoutPosMotionNo == motNo) {
				_layoutPosMotionNo = -1;
			}
		}
		if (motInfo.layoutScale.Count > 0) {
			if (_layoutScaleMotionNo == -1 || motNo < _layoutScaleMotionNo) {
				_layoutScaleMotionNo = motNo;
			}
		} else {
			if (_layoutScaleMotionNo == motNo) {
				_layoutScaleMotionNo = -1;
			}
		}
		if (motInfo.layoutRot.Count > 0) {
			if (_layoutRotMotionNo == -1 || motNo < _layoutRotMotionNo) {
				_layoutRotMotionNo = motNo;
			}
		} else {
			if (_layoutRotMotionNo == motNo) {
				_layoutRotMotionNo = -1;
			}
		}
	}
	
	//モーションのロードが完了しているか
	public bool IsLoadMotion() {
		// Checks slot 0 only.
		return IsLoadMotion(0);
	}
	//モーションのロードが完了しているか
	public bool IsLoadMotion(int motNo) {
		// motNo is not range-checked after the empty test, so an index past the end throws.
		if (_motionInfo == null || _motionInfo.Length <= 0) {
			return false;
		}
		if (_motionInfo[motNo].motionData == null) {
			return false;
		}
		return true;
	}
	
	//モーション情報のクリア
	public void ClearMotion() {
		// Clears every slot through the indexed overload.
		if (_motionInfo != null && _motionInfo.Length > 0) {
			for (int i=0; i<_motionInfo.Length; i++) {
				ClearMotion(i);
			}
		}
	}
	public void ClearMotion(int motNo) {
			// A fresh queue manager drops any running motion. The layout lists and Exist flags
			// from the last analysis stay, but the layout selection is released.
			_motionInfo[motNo].motionData = null;
			_motionInfo[motNo].motionMgr = new live2d.MotionQueueManager();
			_motionInfo[motNo].state = eMotionState.Unload;
			if (_layoutPosMotionNo == motNo) {
				_layoutPosMotionNo = -1;
			}
			if (_layoutScaleMotionNo == motNo) {
				_layoutScaleMotionNo = -1;
			}
			if (_layoutRotMotionNo == motNo) {
				_layoutRotMotionNo = -1;
			}
	}

	//モーションのブレンド(in)[msec]を設定
	public void SetMotionBlendInMsec(int motNo, int msec) {
		// Applies only to a loaded motion, so call it after LoadMotion. The fade-in value also
		// sets the layout fade length in the Update methods.
		if (_motionInfo != null) {
			if (motNo >= 0 && motNo < _motionInfo.Length) {
				if (_motionInfo[motNo].motionData != null) {
					((live2d.AMotion)_motionInfo[motNo].motionData).setFadeIn(msec);
				}
			}
		}
	}
	//モーションのブレンド(out)[msec]を設定
	public void SetMotionBlendOutMsec(int motNo, int msec) {
		if (_motionInfo != null) {
			if (motNo >= 0 && motNo < _motionInfo.Length) {
				if (_motionInfo[motNo].motionData != null) {
					((live2d.AMotion)_motionInfo[motNo].motionData).setFadeOut(msec);
				}
			}
		}
	}
	//ループを設定
	public void SetLoop(int motNo, bool loop) {
		// Applies only after LoadMotion; before that the call is ignored.
		if (_motionInfo != null) {
			if (motNo >= 0 && motNo < _motionInfo.Length) {
				if (_motionInfo[motNo].motionData != null) {
					_motionInfo[motNo].motionData.setLoop(loop);
				}
			}
		}
	}
	//ループを取得
	public bool IsLoop(int motNo) {
		// Returns false for a missing slot or an unloaded motion as well as for a non-looping one.
		if (_motionInfo != null) {
			if (motNo >= 0 && motNo < _motionInfo.Length) {
				if (_motionInfo[motNo] != null) {
					if (_motionInfo[motNo].motionData != null) {
						return _motionInfo[motNo].motionData.isLoop();
					}
				}
			}
		}
		return false;
	}

	//モーションの再生を先頭からする
	public void Play() {
		// Starts every slot; slots without loaded motion data are skipped by the overload.
		if (_motionInfo != null && _motionInfo.Length > 0) {
			for (int i=0; i<_motionInfo.Length; i++) {
				Play(i);
			}
		}
	}
	public void Play(int motNo) {
		// Out-of-range, null or unloaded slots return without change.
		if (motNo < 0 || motNo >= _motionInfo.Length || _motionInfo[motNo] == null || _motionInfo[motNo].motionData == null) return;
		
		CmotionInfo motInfo = _motionInfo[motNo];
		// Restarts the slot from the top and resets both counters, whatever state it was in.
		motInfo.motionMgr.startMotion(motInfo.motionData, false);
		motInfo.state = eMotionState.Play;
		motInfo.timeCnt = 0.0f;
		motInfo.fadeCnt = 0.0f;

		//モーションに他パラメータがある時はmagerだとMotion側の上書きができない仕様の為、disableしてパラメータを上書きする
		if (motInfo.angleExist) {
			// The manual overrides switched off here are not switched back on when the motion
			// ends; callers must re-enable them.
			SetAngleEnable(false);
		}
		if (motInfo.bodyAngleExist) {
			SetBodyAngleEnable(false);
		}
		if (motInfo.eyeOpenExist) {
			SetEyeOpenEnable(false);
		}
		if (motInfo.eyeSmileExist) {
			SetEyeSmileEnable(false);
		}
		if (motInfo.eyeBallExist) {
			SetEyeBallEnable(false);
		}
		if (motInfo.browExist) {
			SetBrowEnable(false);
		}
		if (motInfo.hairFrontExist) {
			SetHairFrontEnable(false);
		}
		if (motInfo.hairSideExist) {
			SetHairSideEnable(false);
		}
		if (motInfo.hairBackExist) {
			SetHairBackEnable(false);
		}
		if (motInfo.mouthExist) {
			SetMouthEnable(false);
		}
		//モーションの中のeyeBallで再生が終わった時に補正できるようにboolを使って視線位置補正の処理を止める
		if (motInfo.eyeOpenExist || motInfo.eyeSmileExist || motInfo.eyeBallExist || motInfo.browExist) {
			// A motion that moves the eyes stops auto-centering. One that only touches eye
			// opening, smile or brows turns auto-centering on, starting a fade-in from the current
			// eye position.
			SetEyeBallAutoCenter(!motInfo.eyeBallMoveExist);
		}
		//モーションの中のeyeBlinkで再生が終わった時に補正できるように目パチの状態を戻す
		if (motInfo.eyeOpenExist || motInfo.eyeCloseExist || motInfo.eyeBlinkExist) {
			// Restarting the blink cycle stops a half-finished blink from writing over the
			// motion's eye values.
			_eyeBlinkState = eEyeBlinkState.stay;
			_eyeBlinkTimeCount = 0.0f;
		}
		
		//レイアウトの座標
		if (motNo == _layoutPosMotionNo && motInfo.layoutPos.Count > 0) {
			// Stores the current layout and the motion's first frame. The fade then starts from
			// where the model stands instead of jumping.
			_layoutPosBlendBefore = _layoutPos;
			_layoutPosBlendAfter = motInfo.layoutPos[0];
		}

		//レイアウトの大きさ
		if (motNo == _layoutScaleMotionNo && motInfo.layoutScale.Count > 0) {
			_layoutScaleBlendBefore = _layoutScale;
			_layoutScaleBlendAfter = motInfo.layoutScale[0];
		}

		//レイアウトの回転
		if (motNo == _layoutRotMotionNo && motInfo.layoutRot.Count > 0) {
			_layoutRotBlendBefore = _layoutRot;
			_layoutRotBlendAfter = motInfo.layoutRot[0];
		}
	}
	//全てのモーションが再生終了しているかどうか
	public bool IsEnd() {
		// Unloaded slots are ignored; with no slots, or none loaded, the result is true.
		bool ret = true;
		if (_motionInfo != null && _motionInfo.Length > 0) {
			for (int i=0; i<_motionInfo.Length; i++) {
				if (_motionInfo[i].motionData != null && IsEnd(i) == false) {
					ret = false;
					break;
				}
			}
		}
		return ret;
	}
	//再生終了しているかどうか
	public bool IsEnd(int mno) {
		// Asks the queue manager directly, whatever the slot's eMotionState.
		return _motionInfo[mno].motionMgr.isFinished();
	}

//--------------------------------------------------------------------------------
//	大きさ・座標・回転
//--------------------------------------------------------------------------------
	/// <summary>
	/// 座標を設定
	/// </summary>
	public void SetPosition(Vector3 pos) {
		_pos = pos;
		// With a layout slot selected, the offset is recomputed from that slot's current frame
		// before applying; otherwise the stored offset is reused.
		if (_motionInfo != null && _motionInfo.Length > 0 && _layoutPosMotionNo != -1) {//モーションにレイアウト座標がある
			UpdatePosition(_motionInfo[_layoutPosMotionNo]);
		} else {
			UpdatePosition();
		}
	}
	/// <summary>
	/// 座標を取得
	/// </summary>
	public Vector3 GetPosition() {
		return _pos;
	}
	/// <summary>
	/// 座標を更新
	/// </summary>
	private void UpdatePosition(CmotionInfo info) {
		Vector3 v = Vector3.zero;
		Vector3 over = Vector3.zero;
		Vector3 over2 = Vector3.zero;
		if (info != null && info.layoutPos != null && info.layoutPos.Count > 0) {
			float fps = 30.0f;
			if (info.motionData != null) {
				fps = info.motionData.getFPS();
			}
			// Frame index = floor(seconds × motion fps), clamped to the last frame. For example,
			// 0.5 s at 30 fps gives frame 15, and a 10-frame list stays on frame 9.
			int timeCnt = (int)((info.timeCnt) * fps);
			if (timeCnt >= info.layoutPos.Count) timeCnt = info.layoutPos.Count-1;
			v = info.layoutPos[timeCnt];

			//フェードインが設定されているかどうか
			float fadeIn = 1.0f;
			if (info.motionData != null) {
				// The motion's fade-in is in milliseconds; without motion data a default of 1 s is
				// used.
				fadeIn = ((live2d.AMotion)info.motionData).getFadeIn() / 1000.0f;
			}
			//フェードインしているかどうか
			if (fadeIn > 0.0f) {
				float fade = 1.0f;

				if (info.fadeCnt < fadeIn) {
					fade = info.fadeCnt/fadeIn;
				}
				over = _layoutPosBlendAfter - _layoutPosBlendBefore;
				over2 = over * fade;
				// Subtracts the jump from the before value to the first frame and adds it back
				// gradually. With before (0,0), first frame (10,0), current frame (12,0) and fade
				// 0.5, the result is 12 - 10 + 5 = 7.
				_layoutPos = v - over + over2;
			} else {
				_layoutPos = v;
			}
		}
		
		UpdatePosition();
	}
	private void UpdatePosition() {
		transform.localPosition = _pos + _layoutPos;
		// Moving changes the z-sort key, so the shared list is marked for re-sorting.
		_zSorted = false;
	}
	
	/// <summary>
	/// 大きさを設定
	/// </summary>
	public void SetScale(Vector3 scale) {
		_scale = scale;
		// Same selection as SetPosition, but for scale frames.
		if (_motionInfo != null && _motionInfo.Length > 0 && _layoutScaleMotionNo != -1) {//モーションにレイアウトスケールがある
			UpdateScale(_motionInfo[_layoutScaleMotionNo]);
		} else {
			UpdateScale();
		}
	}
	/// <summary>
	/// 大きさを取得
	/// </summary>
	public Vector3 GetScale() {
		return _scale;
	}
	/// <summary>
	/// 大きさを更新
	/// </summary>
	private void UpdateScale(CmotionInfo info) {
		// The scale blend works like the position blend. The offset is added rather than
		// multiplied, and the default frame is unit scale.
		Vector3 v = Vector3.one;
		Vector3 over = Vector3.zero;
		Vector3 over2 = Vector3.zero;
		if (info != null && info.layoutScale != null && info.layoutScale.Count > 0) {
			float fps = 30.0f;
			if (info.motionData != null) {
				fps = info.motionData.getFPS();
			}
			int timeCnt = (int)((info.timeCnt) * fps);
			if (timeCnt >= info.layoutScale.Count) timeCnt = info.layoutScale.Count-1;
			v = info.layoutScale[timeCnt];
			//フェードインが設定されているかどうか
			float fadeIn = 1.0f;
			if (info.motionData != null) {
				fadeIn = ((live2d.AMotion)info.motionData).getFadeIn() / 1000.0f;
			}
			//フェードインしているかどうか
			if (fadeIn > 0.0f) {
				float fade = 1.0f;
				
				if (info.fadeCnt < fadeIn) {
					fade = info.fadeCnt/fadeIn;
				}
				over = _layoutScaleBlendAfter - _layoutScaleBlendBefore;
				over2 = over * fade;
				_layoutScale = v - over + over2;
			} else {
				_layoutScale = v;
			}
		}
		
		UpdateScale();
	}
	private void UpdateScale() {
		// While the matrix is still zero (before LoadModel), the canvas factor stays 1 on both
		// axes.
		Vector3 live2DCanvasScale = Vector3.one;
		if (_live2DCanvasPos.m00 != 0) {
			live2DCanvasScale.x = 1.0f / _live2DCanvasPos.m00;
		}
		if (_live2DCanvasPos.m11 != 0) {
			live2DCanvasScale.y = -1.0f / _live2DCanvasPos.m11;
		}
		
		// Final scale = caller scale × layout scale × (width/2, height/2, 1). With unit scales and
		// a 1280×720 canvas this is (640, 360, 1), which undoes the -1..1 squeeze of the ortho
		// matrix.
		Vector3 v = Vector3.Scale(_scale, _layoutScale);
		v = Vector3.Scale(v, live2DCanvasScale);

		transform.localScale = v;
	}
	
	/// <summary>
	/// 回転を設定
	/// </summary>
	public void SetRotation(Vector3 rot) {
		_rot = rot;
		if (_motionInfo != null && _motionInfo.Length > 0 && _layoutRotMotionNo != -1) {//モーションにレイアウト回転がある
			UpdateRotation(_motionInfo[_layoutRotMotionNo]);
		} else {
			UpdateRotation();
		}
	}
	/// <summary>
	/// 回転を取得
	/// </summary>
	public Vector3 GetRotation() {
		return _rot;
	}
	/// <summary>
	/// 回転を更新
	/// </summary>
	private void UpdateRotation(CmotionInfo info) {
		Vector3 v = Vector3.zero;
		Vector3 over = Vector3.zero;
		Vector3 over2 = Vector3.zero;
		if (info != null && info.layoutRot != null && info.layoutRot.Count > 0) {
			float fps = 30.0f;
			if (info.motionData != null) {
				fps = info.motionData.getFPS();
			}
			int timeCnt = (int)((info.timeCnt) * fps);
			if (timeCnt >= info.layoutRot.Count) timeCnt = info.layoutRot.Count-1;
			v = info.layoutRot[timeCnt];
			//フェードインが設定されているかどうか
			float fadeIn = 1.0f;
			if (info.motionData != null) {
				fadeIn = ((live2d.AMotion)info.motionData).getFadeIn() / 1000.0f;
			}
			//フェードインしているかどうか
			if (fadeIn > 0.0f) {
				float fade = 1.0f;
				
				if (info.fadeCnt < fadeIn) {
					fade = info.fadeCnt/fadeIn;
				}
				over = _layoutRotBlendAfter - _layoutRotBlendBefore;
				over2 = over * fade;
				_layoutRot = v - over + over2;
			} else {
				_layoutRot = v;
			}
		}
		
		UpdateRotation();
	}
	private void UpdateRotation() {
		// Caller and layout rotations are added per axis in degrees before building one
		// quaternion.
		transform.localRotation = Quaternion.Euler(_rot.x+_layoutRot.x, _rot.y+_layoutRot.y, _rot.z+_layoutRot.z);
	}
	
	/// <summary>
	/// 非表示を設定
	/// </summary>
	public void SetHide(bool hide) {
		_hide = hide;
		// Hidden models sort to the end, so the shared order must be rebuilt.
		_zSorted = false;
	}
	/// <summary>
	/// 非表示を取得
	/// </summary>
	public bool GetHide() {
		return _hide;
	}
//--------------------------------------------------------------------------------
//	パラメータ
//--------------------------------------------------------------------------------
	/// <summary>
	/// パラメータフェードイン時間を設置
	/// </summary>
	public void SetParamFadeInTime(float t) {
		// Shared by the angle, body angle and eye-ball fades and the auto-center fade. A change
		// affects fades already running.
		_paramFadeInTime = t;
	}
	/// <summary>
	/// パラメータフェードアウト時間を設置
	/// </summary>
	public void SetParamFadeOutTime(float t) {
		_paramFadeOutTime = t;
	}
	
	/// <summary>
	/// 角度を設定するかどうか(モーションも含む)
	/// </summary>
	public void SetAngleEnable(bool enable) {
		// Fades start only on a real transition, and they restart the shared counter. Repeating
		// the current value changes nothing.
		if (_angleEnable == false && enable == true) {
			if (_angleFadeInEnable) {
				_angleFadeIn = true;
				_angleFadeTimeCnt = 0.0f;
			}
		} 
		if (_angleEnable == true && enable == false) {
			if (_angleFadeOutEnable) {
				_angleFadeOut = true;
				_angleFadeTimeCnt = 0.0f;
			}
		}
		_angleEnable = enable;
	}
	/// <summary>
	/// 角度を設定しているかどうか(モーションも含む)を取得
	/// </summary>
	public bool GetAngleEnable() {
		return _angleEnable;
	}
	/// <summary>
	/// 角度を設定
	/// </summary>
	public void SetAngle(float x, float y, float z) {
		// Values are normalized: Run multiplies them by 30 and GetAngleRefX divides by 30.
		_angleX = x;
		_angleY = y;
		_angleZ = z;
	}
	public void SetAngleX(float x) {
		_angleX = x;
	}
	public void SetAngleY(float y) {
		_angleY = y;
	}
	public void SetAngleZ(float z) {
		_angleZ = z;
	}
	/// <summary>
	/// 角度を取得
	/// </summary>
	public float GetAngleX() {
		return _angleX;
	}
	public float GetAngleY() {
		return _angleY;
	}
	public float GetAngleZ() {
		return _angleZ;
	}
	/// <summary>
	/// 角度をモデル参照値から取得
	/// </summary>
	public float GetAngleRefX() {
		if (_modelInfo != null && _modelInfo.Length > 0) {
			// Reads model 0's current parameter, which may come from a motion, and undoes Run's
			// scaling, so 15 reads as 0.5.
			return (float)_modelInfo[0].live2DModel.getParamFloat("PARAM_ANGLE_X") / 30.0f;
		}
		return 0.0f;
	}
	public float GetAngleRefY() {
		if (_modelInfo != null && _modelInfo.Length > 0) {
			return (float)_modelInfo[0].live2DModel.getParamFloat("PARAM_ANGLE_Y") / 30.0f;
		}
		return 0.0f;
	}
	public float GetAngleRefZ() {
		if (_modelInfo != null && _modelInfo.Length > 0) {
			return (float)_modelInfo[0].live2DModel.getParamFloat("PARAM_ANGLE_Z") / 30.0f;
		}
		return 0.0f;
	}
	/// <summary>
	/// 体の角度を設定するかどうか(モーションも含む)
	/// </summary>
	public void SetBodyAngleEnable(bool enable) {
		// Same transition logic as SetAngleEnable, with its own flags and counter.
		if (_bodyAngleEnable == false && enable == true) {
			if (_bodyAngleFadeInEnable) {
				_bodyAngleFadeIn = true;
				_bodyAngleFadeTimeCnt = 0.0f;
			}
		} 
		if (_bodyAngleEnable == true && enable == false) {
			if (_bodyAngleFadeOutEnable) {
				_bodyAngleFadeOut = true;
				_bodyAngleFadeTimeCnt = 0.0f;
			}
		}
		_bodyAngleEnable = enable;
	}
	/// <summary>
	/// 体の角度を設定しているかどうか(モーションも含む)を取得
	/// </summary>
	public bool GetBodyAngleEnable() {
		return _bodyAngleEnable;
	}
	/// <summary>
	/// 体の角度を設定
	/// </summary>
	public void SetBodyAngle(float x, float y, float z) {
		_bodyAngleX = x;
		_bodyAngleY = y;
		_bodyAngleZ = z;
	}
	public void SetBodyAngleX(float x) {
		_bodyAngleX = x;
	}
	public void SetBodyAngleY(float y) {
		_bodyAngleY = y;
	}
	public void SetBodyAngleZ(float z) {
		_bodyAngleZ = z;
	}
	/// <summary>
	/// 体の角度を取得
	/// </summary>
	public float GetBodyAngleX() {
		return _bodyAngleX;
	}
	public float GetBodyAngleY() {
		return _bodyAngleY;
	}
	public float GetBodyAngleZ() {
		return _bodyAngleZ;
	}
	/// <summary>
	/// 体の角度をモデル参照値から取得
	/// </summary>
	public float GetBodyAngleRefX() {
		if (_modelInfo != null && _modelInfo.Length > 0) {
			// Divides by the body factor of 10, the inverse of Run's scaling.
			return (float)_modelInfo[0].live2DModel.getParamFloat("PARAM_BODY_ANGLE_X") / 10.0f;
		}
		return 0.0f;
	}
	public float GetBodyAngleRefY() {
		if (_modelInfo != null && _modelInfo.Length > 0) {
			return (float)_modelInfo[0].live2DModel.getParamFloat("PARAM_BODY_ANGLE_Y") / 10.0f;
		}
		return 0.0f;
	}
	public float GetBodyAngleRefZ() {
		if (_modelInfo != null && _modelInfo.Length > 0) {
			return (float)_modelInfo[0].live2DModel.getParamFloat("PARAM_BODY_ANGLE_Z") / 10.0f;
		}
		return 0.0f;
	}
	/// <summary>
	/// 呼吸を設定するかどうか
	/// </summary>
	public void SetBreathEnable(bool enable) {
		_breathEnable = enable;
	}
	/// <summary>
	/// 呼吸を設定するかどうかを取得
	/// </summary>
	public bool GetBreathEnable() {
		return _breathEnable;
	}
	/// <summary>
	/// 呼吸を設定
	/// </summary>
	public void SetBreath(float breath) {
		_breath = breath;
	}
	/// <summary>
	/// 呼吸を取得
	/// </summary>
	public float GetBreath() {
		return _breath;
	}
	/// <summary>
	/// 呼吸を自動で行うかどうかを設定
	/// </summary>
	public void SetAutoBreathEnable(bool enable) {
		_autoBreathEnable = enable;
	}
	/// <summary>
	/// 呼吸を自動で行うかどうかを取得
	/// </summary>
	public bool GetAutoBreathEnable() {
		return _autoBreathEnable;
	}
	/// <summary>
	/// 自動呼吸の間隔[秒]を設定
	/// </summary>
	public void SetAutoBreathTime(float sec) {
		_autoBreathTime = sec;
	}
	/// <summary>
	/// 自動呼吸の間隔[秒]を取得
	/// </summary>
	public float GetAutoBreathTime() {
		return _autoBreathTime;
	}
	/// <summary>
	/// 呼吸を自動で行う
	/// </summary>
	protected void CalcAutoBreath() {
		// A non-positive period disables auto breathing and avoids a division by zero.
		if (_autoBreathEnable == false) return;
		if (_autoBreathTime <= 0.0f) return;
		
		//呼吸の制御
		_autoBreathCnt += Ctime.GetUpdate();
		// The counter drops to 0 on reaching the period, discarding any overshoot.
		if (_autoBreathCnt >= _autoBreathTime) {
			_autoBreathCnt = 0.0f;
		}
		float pos = _autoBreathCnt/_autoBreathTime;
		// A sine shifted into 0..1. With a 4 s period, second 1 gives 1, second 2 gives 0.5 and
		// second 3 gives 0.
		_breath = Mathf.Sin(pos*Mathf.PI*2.0f)/2.0f + 0.5f;
	}

	/// <summary>
	/// 髪の揺れを前髪のみで設定するかどうか
	/// </summary>
	public void SetHairFrontEnable(bool enable) {
		_hairFrontEnable = enable;
	}
	/// <summary>
	/// 髪の揺れを前髪のみで設定するかどうかを取得
	/// </summary>
	public bool GetHairFrontEnable() {
		return _hairFrontEnable;
	}
	/// <summary>
	/// 髪の揺れを横髪のみで設定するかどうか
	/// </summary>
	public void SetHairSideEnable(bool enable) {
		_hairSideEnable = enable;
	}
	/// <summary>
	/// 髪の揺れを横髪のみで設定するかどうかを取得
	/// </summary>
	public bool GetHairSideEnable() {
		return _hairSideEnable;
	}
	/// <summary>
	/// 髪の揺れを後髪のみで設定するかどうか
	/// </summary>
	public void SetHairBackEnable(bool enable) {
		_hairBackEnable = enable;
	}
	/// <summary>
	/// 髪の揺れを後髪のみで設定するかどうかを取得
	/// </summary>
	public bool GetHairBackEnable() {
		return _hairBackEnable;
	}
	/// <summary>
	/// 髪の揺れを前髪のみで設定
	/// </summary>
	public void SetHairFront(float hair) {
		_hairFront = hair;
	}
	/// <summary>
	/// 髪の揺れを前髪のみを取得
	/// </summary>
	public float GetHairFront() {
		return _hairFront;
	}
	/// <summary>
	/// 髪の揺れを横髪のみで設定
	/// </summary>
	public void SetHairSide(float hair) {
		_hairSide = hair;
	}
	/// <summary>
	/// 髪の揺れを横髪のみを取得
	/// </summary>
	public float GetHairSide() {
		return _hairSide;
	}
	/// <summary>
	/// 髪の揺れを後髪のみで設定
	/// </summary>
	public void SetHairBack(float hair) {
		_hairBack = hair;
	}
	/// <summary>
	/// 髪の揺れを後髪のみを取得
	/// </summary>
	public float GetHairBack() {
		return _hairBack;
	}
	/// <summary>
	/// 髪を自動で揺らせるようにする
	/// </summary>
	public void SetAutoHairEnable(bool enable) {
		_autoHairEnable = enable;
	}
	/// <summary>
	/// 髪を自動で揺らせるようにしているかを取得
	/// </summary>
	public bool GetAutoHairEnable() {
		return _autoHairEnable;
	}
	/// <summary>
	/// 自動髪揺れの間隔[秒]を設定
	/// </summary>
	public void SetAutoHairTime(float sec) {
		_autoHairTime = sec;
	}
	/// <summary>
	/// 自動髪揺れの間隔[秒]を取得
	/// </summary>
	public float GetAutoHairTime() {
		return _autoHairTime;
	}
	/// <summary>
	/// 髪を自動で揺らす
	/// </summary>
	protected void CalcAutoHair() {
		// Same guards and wrap as CalcAutoBreath.
		if (_autoHairEnable == false) return;
		if (_autoHairTime <= 0.0f) return;
		
		//髪揺れの制御
		_autoHairCnt += Ctime.GetUpdate();
		if (_autoHairCnt >= _autoHairTime) {
			_autoHairCnt = 0.0f;
		}
		float pos = _autoHairCnt/_autoHairTime;
		// Unshifted sine in -1..1, copied to all three hair parts; the enable flags in Run decide
		// which get written.
		_hairFront = Mathf.Sin(pos*Mathf.PI*2.0f);
		_hairSide = _hairFront;
		_hairBack = _hairFront;
	}

	/// <summary>
	/// 目パチを設定するかどうかを設定
	/// </summary>
	public void SetEyeBlinkEnable(bool enable) {
		// Draws a new interval but does not reset the blink state or counter, so a blink in
		// progress finishes first.
		_eyeBlinkEnable = enable;
		if (_eyeBlinkIntervalMin > 0.0f && _eyeBlinkIntervalMax > 0.0f && _eyeBlinkIntervalMax > _eyeBlinkIntervalMin) {
			_eyeBlinkInterval = Random.Range(_eyeBlinkIntervalMin, _eyeBlinkIntervalMax);
		}
	}
	/// <summary>
	/// 目パチの動きの[ms]を設定
	/// closingMotion:閉じるまでの時間
	/// closedMotion:閉じたまま止まっている時間
	/// openingMotion:開くまでの時間
	/// </summary>
	public void SetEyeBlinkMotionTime(int closingMotionMsec, int closedMotionMsec, int openingMotionMsec) {
		// Milliseconds to seconds; for example, 80 becomes 0.08.
		_eyeBlinkCloseTime = (float)closingMotionMsec / 1000.0f;
		_eyeBlinkCloseStayTime = (float)closedMotionMsec / 1000.0f;
		_eyeBlinkOpenTime= (float)openingMotionMsec / 1000.0f;
	}
	/// <summary>
	/// 目パチのインターバルの最大値[ms]を設定する(標準は[1000 - 8000]で自動変化)
	/// </summary>
	public void SetEyeBlinkInterval(int blinkIntervalMsec) {
		// Only the maximum changes. If it is not above the 1 s minimum, later draws are skipped
		// and the last interval stays in use.
		_eyeBlinkIntervalMax = (float)blinkIntervalMsec / 1000.0f;
	}
	/// <summary>
	/// 目の開閉を設定するかどうかを設定
	/// </summary>
	public void SetEyeOpenEnable(bool enable) {
		_eyeOpenEnable = enable;
	}
	/// <summary>
	/// 目の開閉を設定するかどうかを取得
	/// </summary>
	public bool GetEyeOpenEnable() {
		return _eyeOpenEnable;
	}
	/// <summary>
	/// 片目の開きを設定
	/// </summary>
	public void SetEyeOpenL(float op) {
		_eyeOpenL = op;
	}
	public void SetEyeOpenR(float op) {
		_eyeOpenR = op;
	}
	/// <summary>
	/// 片目の開きを取得
	/// </summary>
	public float GetEyeOpenL() {
		return _eyeOpenL;
	}
	public float GetEyeOpenR() {
		return _eyeOpenR;
	}
	/// <summary>
	/// 目の微笑を設定するかどうかを設定
	/// </summary>
	public void SetEyeSmileEnable(bool enable) {
		_eyeSmileEnable = enable;
	}
	/// <summary>
	/// 目の微笑を設定するかどうかを取得
	/// </summary>
	public bool GetEyeSmileEnable() {
		return _eyeSmileEnable;
	}
	/// <summary>
	/// 目の微笑を設定
	/// </summary>
	public void SetEyeSmileL(float sm) {
		_eyeSmileL = sm;
	}
	public void SetEyeSmileR(float sm) {
		_eyeSmileR = sm;
	}
	/// <summary>
	/// 目の微笑を取得
	/// </summary>
	public float GetEyeSmileL() {
		return _eyeSmileL;
	}
	public float GetEyeSmileR() {
		return _eyeSmileR;
	}

	/// <summary>
	/// 目の視線を設定するかどうかを設定
	/// </summary>
	public void SetEyeBallEnable(bool enable) {
		// Transition logic matches SetAngleEnable. The fade-in needs _eyeBallFadeInEnable, which
		// defaults to false.
		if (_eyeBallEnable == false && enable == true) {
			if (_eyeBallFadeInEnable) {
				_eyeBallFadeIn = true;
				_eyeBallFadeTimeCnt = 0.0f;
			}
		} 
		if (_eyeBallEnable == true && enable == false) {
			if (_eyeBallFadeOutEnable) {
				_eyeBallFadeOut = true;
				_eyeBallFadeTimeCnt = 0.0f;
			}
		}
		_eyeBallEnable = enable;
	}
	/// <summary>
	/// 目の視線を設定するかどうかを取得
	/// </summary>
	public bool GetEyeBallEnable() {
		return _eyeBallEnable;
	}
	/// <summary>
	/// 目の視線を自動で中央に戻すかどうかを設定
	/// </summary>
	public void SetEyeBallAutoCenter(bool enable) {
		// Turning this on from off snapshots each model's current eye values for Run to blend
		// from. It walks _modelInfo, so LoadModel must have run first.
		if (_eyeBallAutoCenter == false && enable == true) {
			_eyeBallAutoCenterFadeIn = true;
			_eyeBallAutoCenterFadeTimeCnt = 0.0f;
			
			for (int i=0; i<_modelInfo.Length; i++) {
				_modelInfo[i].eyeBallPosOld.x = (float)_modelInfo[i].live2DModel.getParamFloat("PARAM_EYE_BALL_X");
				_modelInfo[i].eyeBallPosOld.y = (float)_modelInfo[i].live2DModel.getParamFloat("PARAM_EYE_BALL_Y");
			}
		}
		// Turning it off needs no snapshot: the manual eye-ball block or a motion takes over from
		// the current values.
		_eyeBallAutoCenter = enable;
	}
	/// <summary>
	/// 目の視線を自動で中央に戻すかどうかを取得
	/// </summary>
	public bool GetEyeBallAutoCenter() {
		return _eyeBallAutoCenter;
	}
	/// <summary>
	/// 目の視線・水平を設定
	/// </summary>
	public void SetEyeBallX(float x) {
		_eyeBallX = x;
	}
	/// <summary>
	/// 目の視線・水平を取得
	/// </summary>
	public float GetEyeBallX() {
		return _eyeBallX;
	}
	/// <summary>
	/// 目の視線・垂直を設定
	/// </summary>
	public void SetEyeBallY(float y) {
		_eyeBallY = y;
	}
	/// <summary>
	/// 目の視線・垂直を取得
	/// </summary>
	public float GetEyeBallY() {
		return _eyeBallY;
	}
	/// <summary>
	/// 目の視線をモデル参照値から取得 (水平方向)
	/// </summary>
	public float GetEyeBallRefX() {
		if (_modelInfo != null && _modelInfo.Length > 0) {
			// Returns the raw parameter, with no scaling, because Run writes eye-ball values
			// unscaled.
			return (float)_modelInfo[0].live2DModel.getParamFloat("PARAM_EYE_BALL_X");
		}
		return 0.0f;
	}
	/// <summary>
	/// 目の視線をモデル参照値から取得 (垂直方向)
	/// </summary>
	public float GetEyeBallRefY() {
		if (_modelInfo != null && _modelInfo.Length > 0) {
			return (float)_modelInfo[0].live2DModel.getParamFloat("PARAM_EYE_BALL_Y");
		}
		return 0.0f;
	}
	/// <summary>
	/// 眉を設定するかどうかを設定
	/// </summary>
	public void SetBrowEnable(bool enable) {
		// Takes effect without any fade; Run simply starts or stops writing the brow group.
		_browEnable = enable;
	}
	/// <summary>
	/// 眉を設定するかどうかを取得
	/// </summary>
	public bool GetBrowEnable() {
		return _browEnable;
	}
	/// <summary>
	/// 眉の角度を設定
	/// </summary>
	public void SetBrowAngleL(float angle) {
		_browAngleL = angle;
	}
	public void SetBrowAngleR(float angle) {
		_browAngleR = angle;
	}
	/// <summary>
	/// 眉の角度を取得
	/// </summary>
	public float GetBrowAngleL() {
		return _browAngleL;
	}
	public float GetBrowAngleR() {
		return _browAngleR;
	}
	/// <summary>
	/// 眉の形を設定
	/// </summary>
	public void SetBrowFormL(float fm) {
		_browFormL = fm;
	}
	public void SetBrowFormR(float fm) {
		_browFormR = fm;
	}
	/// <summary>
	/// 眉の形を取得
	/// </summary>
	public float GetBrowFormL() {
		return _browFormL;
	}
	public float GetBrowFormR() {
		return _browFormR;
	}
	/// <summary>
	/// 眉の水平位置を設定
	/// </summary>
	public void SetBrowXL(float x) {
		_browXL = x;
	}
	public void SetBrowXR(float x) {
		_browXR = x;
	}
	/// <summary>
	/// 眉の水平位置を取得
	/// </summary>
	public float GetBrowXL() {
		return _browXL;
	}
	public float GetBrowXR() {
		return _browXR;
	}
	/// <summary>
	/// 眉の垂直位置を設定
	/// </summary>
	public void SetBrowYL(float y) {
		_browYL = y;
	}
	public void SetBrowYR(float y) {
		_browYR = y;
	}
	/// <summary>
	/// 眉の垂直位置を取得
	/// </summary>
	public float GetBrowYL() {
		return _browYL;
	}
	public float GetBrowYR() {
		return _browYR;
	}



	public void SetMouthA() {
		// Only stores the opening; Run writes it only while mouth control is enabled, and a
		// running sequence overrides it.
		_mouthOpen = MouthOpenA;
	}
	public void SetMouthI() {
		_mouthOpen = MouthOpenI;
	}
	public void SetMouthU() {
		_mouthOpen = MouthOpenU;

	}
	public void SetMouthE() {
		_mouthOpen = MouthOpenE;
	}
	public void SetMouthO() {
		_mouthOpen = MouthOpenO;
	}
	public void SetMouthN() {
		_mouthOpen = 0.0f;
	}
	/// <summary>
	/// 口を開くを設定(0.0f(閉じる) - 1.0f(開く))
	/// </summary>
	public void SetMouthOpen(float op) {
		// Expected range is 0 (closed) to 1 (open); the value is not clamped.
		_mouthOpen = op;
	}
	/// <summary>
	/// 口を開くを取得
	/// </summary>
	public float GetMouthOpen() {
		return _mouthOpen;
	}
	/// <summary>
	/// 口の微笑を設定(-1.0f(悲しい) - 1.0f(笑う))
	/// </summary>
	public void SetMouthSmile(float smile) {
		// Stored as the mouth form parameter; -1 to 1 is expected but not enforced.
		_mouthForm = smile;
	}
	/// <summary>
	/// 口の微笑を取得
	/// </summary>
	public float GetMouthSmile() {
		return _mouthForm;
	}
	/// <summary>
	/// 口の設定をするかどうかを設定
	/// </summary>
	public void SetMouthEnable(bool enable) {
		// Plain flag with no fade; Play turns it off for motions that contain mouth lines.
		_mouthEnable = enable;
	}
	/// <summary>
	/// 口の設定をするかどうかを取得
	/// </summary>
	public bool GetMouthEnable() {
		return _mouthEnable;
	}
	/// <summary>
	/// 口を開くシーケンスの文字列(a:あ/i:い/u:う/e:え/o:お/n:ん)を設定
	/// </summary>
	public void SetMouthSequenceStr(string mouthStr) {
		_mouthSequenceStr = mouthStr;
	}
	/// <summary>
	/// 口を開くシーケンスの文字の時間を設定
	/// </summary>
	public void SetMouthSequenceInterval(float interval) {
		_mouthSequenceInterval = interval;
	}
	/// <summary>
	/// 口を開くシーケンスの内容と時間を設定(他でSetMouthSequenceInterval, SetMouthSequenceStrしているとそちらからでも設定できる)
	/// </summary>
	public void SetMouthSequence(float time, float interval = 0.125f) {
		// Takes the first time/interval letters of a fixed pattern. With time 1 and interval 0.125
		// it takes 8 letters; if that count reaches the pattern length, the whole pattern is used.
		string seqStr = "aeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaon";
		string str = string.Empty;
		// A non-positive interval leaves the string empty, and CalcMouthSequence then returns
		// before writing anything.
		if (interval > 0.0f) {
			int num = (int)(time/interval);
			if (num > 0) {
				if (num < seqStr.Length) {
					str = seqStr.Substring(0, num);
				} else {
					str = seqStr;
				}
			}
		}
		SetMouthSequenceStr(str);
		SetMouthSequenceInterval(interval);
	}
	/// <summary>
	/// 口を開くシーケンスを開始する
	/// </summary>
	public void StartMouthSequence() {
		// Saves the current opening only while mouth control is on; otherwise stopping restores 0.
		_mouthSequenceOpenOld = 0.0f;
		if (_mouthEnable) {
			_mouthSequenceOpenOld = _mouthOpen;
		}
		_mouthSequenceEnable = true;
		_mouthSequenceCnt = 0.0f;
		_mouthSequenceNo = 0;
	}
	/// <summary>
	/// 口を開くシーケンスを止める
	/// </summary>
	public void StopMouthSequence() {
		if (_mouthSequenceEnable) {
			// Restores the saved opening to every model. It walks _modelInfo, so a model must be
			// loaded.
			for (int i = 0; i < _modelInfo.Length; i++) {
				_modelInfo[i].live2DModel.setParamFloat("PARAM_MOUTH_OPEN_Y", _mouthSequenceOpenOld);
			}
			_mouthSequenceEnable = false;
		}
	}
	/// <summary>
	/// 口を開くシーケンスが終了したか
	/// </summary>
	public bool IsEndMouthSequence() {
		return (_mouthSequenceEnable != true);
	}
	/// <summary>
	/// 口の開きをシーケンス制御(口を開閉する時のラグで動かないので、モーションにしてある所はモーションで再現すること)
	/// </summary>
	protected void CalcMouthSequence() {
		// With an empty string or zero interval the method returns before any check, so the
		// sequence never reaches its end and IsEndMouthSequence stays false until
		// StopMouthSequence.
		if (_mouthSequenceEnable == false) return;
		if (_mouthSequenceStr == null || _mouthSequenceStr.Length == 0) return;
		if (_mouthSequenceInterval == 0.0f) return;
		
		// Ends once the counter covers every letter. With 8 letters at 0.125 s, that is at 1 s.
		if (_mouthSequenceCnt >= _mouthSequenceInterval * _mouthSequenceStr.Length) {
			StopMouthSequence();
			return;
		}
		
		// Letter index = floor(counter / interval). With interval 0.125 and counter 0.3 the index
		// is 2.
		_mouthSequenceNo = (int)(_mouthSequenceCnt / _mouthSequenceInterval);
		string seqStr = _mouthSequenceStr.Substring(_mouthSequenceNo, 1);
		float mo = 0.0f;
		if (seqStr == "a") {
			mo = MouthOpenA;
		} else if (seqStr == "i") {
			mo = MouthOpenI;
		} else if (seqStr == "u") {
			mo = MouthOpenU;
		} else if (seqStr == "e") {
			mo = MouthOpenE;
		} else if (seqStr == "o") {
			mo = MouthOpenO;
		} else {
			// Letters other than a, i, u, e and o close the mouth.
			mo = 0.0f;
		}
		for (int i = 0; i < _modelInfo.Length; i++) {
			_modelInfo[i].live2DModel.setParamFloat("PARAM_MOUTH_OPEN_Y", mo);
		}
		
		// The counter advances after writing, so the first frame shows letter 0.
		_mouthSequenceCnt += Ctime.GetUpdate();
	}

	/// <summary>
	/// 表情を設定
	/// </summary>
	public void SetFace(eFace face) {
		// The enum value indexes the table directly, so only the three defined faces are valid.
		sFaceParam prm = Clive2DModel.FaceParamTbl[(int)face];
		SetEyeBlinkEnable(prm._eyeBlink);
		SetEyeOpenEnable(prm._eyeOpen);
		SetEyeOpenL(prm._eyeOpenL);
		SetEyeOpenR(prm._eyeOpenR);
		SetEyeSmileEnable(prm._eyeSmile);
		SetEyeSmileL(prm._eyeSmileL);
		SetEyeSmileR(prm._eyeSmileR);
		// Every row enables the manual eye ball at (0,0). Because that block runs after
		// auto-center in Run, SetFace keeps the eyes centered.
		SetEyeBallEnable(prm._eyeBall);
		SetEyeBallX(prm._eyeBallX);
		SetEyeBallY(prm._eyeBallY);
		SetBrowEnable(prm._brow);
		SetBrowAngleL(prm._browAngleL);
		SetBrowAngleR(prm._browAngleR);
		SetBrowFormL(prm._browFormL);
		SetBrowFormR(prm._browFormR);
		SetBrowXL(prm._browXL);
		SetBrowXR(prm._browXR);
		SetBrowYL(prm._browYL);
		SetBrowYR(prm._browYR);
		SetMouthEnable(prm._mouth);
		SetMouthOpen(prm._mouthOpen);
		SetMouthSmile(prm._mouthForm);
	}

	/// <summary>
	/// セピアをかけるかどうかを設定
	/// </summary>
	public void SetColorEnable(bool enable) {
		_colorEnable = enable;
		// Alpha is part of the z-sort test, so the shared order must be rebuilt.
		_zSorted = false;
	}
	/// <summary>
	/// セピアをかけるかどうかを取得
	/// </summary>
	public bool GetColorEnable() {
		return _colorEnable;
	}
	/// <summary>
	/// セピアの色を設定
	/// </summary>
	public void SetColor(Color color) {
		_color = color;
		_zSorted = false;
	}
	/// <summary>
	/// セピアの色を取得
	/// </summary>
	public Color GetColor() {
		return _color;
	}

	/// <summary>
	/// 指定したパーツのα値を設定する
	/// </summary>
	public void SetPartsAlpha(string partsID, float alpha) {
		// Sets the same part opacity on every model layer; without a loaded model the call does
		// nothing.
		if (_modelInfo != null) {
			for (int i = 0; i < _modelInfo.Length; i++) {
				_modelInfo[i].live2DModel.setPartsOpacity(partsID, alpha);
			}
		}
	}
	/// <summary>
	/// 指定した姿勢にする
	/// </summary>
	public void SetPose(int pose, float time = 0.0f) {
		// Indexes outside the pose array, or the pose already targeted, are ignored.
		if (_poseParam != null) {
			if (pose < _poseParam.Length) {
				if (pose != _poseNo) {
					_poseNoOld = _poseNo;
					_poseNo = pose;
					_poseFadeTime = time;
					_poseFadeTimeCount = 0.0f;
					// A zero time applies the pose at once and marks the fade done, so Run does
					// not fade. The old pose's shown parts are left as they were.
					if (time == 0.0f) {
						_poseNoOld = pose;
						UpdatePose(pose, pose, 1.0f);
					}
				}
			}
		}
	}
	/// <summary>
	/// 指定したの姿勢を更新する
	/// </summary>
	private void UpdatePose(int pose, int poseOld, float t) {
		if (_poseParam != null) {
			if (pose < _poseParam.Length) {
				// Hidden parts are forced to 0 on every call, so they stay hidden during the whole
				// fade.
				if (_poseParam[pose].hideParts != null) {
					for (int ino=0; ino<_poseParam[pose].hideParts.Length; ino++) {
						SetPartsAlpha(_poseParam[pose].hideParts[ino], 0.0f);
					}
				}
				
				// The old pose's parts are faded only while switching. A part listed in both poses
				// ends at the new pose's value t, because that write comes last.
				if (pose != poseOld) {
					if (poseOld >= 0) {
						if (_poseParam[poseOld].showParts != null) {
							for (int ino=0; ino<_poseParam[poseOld].showParts.Length; ino++) {
								SetPartsAlpha(_poseParam[poseOld].showParts[ino], 1.0f-t);
							}
						}
					}
				}
				if (_poseParam[pose].showParts != null) {
					for (int ino=0; ino<_poseParam[pose].showParts.Length; ino++) {
						SetPartsAlpha(_poseParam[pose].showParts[ino], t);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// パラメータのアニメーションを追加
	/// </summary>
	public void AddParamAnim(string paramName, ParamAnimData paramAnimData) {
		// An existing name is replaced; before Init creates the dictionary, the call is ignored.
		// The key, not paramAnimData._paramName, is the parameter written, and null values are
		// kept but skipped by Run.
		if (_paramAnimData != null) {
			if (_paramAnimData.ContainsKey(paramName)) {
				_paramAnimData[paramName] = paramAnimData;
			} else {
				_paramAnimData.Add(paramName, paramAnimData);
			}
		}
	}
	/// <summary>
	/// パラメータのアニメーションを削除
	/// </summary>
	public void RemoveParamAnim(string paramName) {
		if (_paramAnimData != null) {
			if (_paramAnimData.ContainsKey(paramName)) {
				_paramAnimData.Remove(paramName);
			}
		}
	}
	/// <summary>
	/// パラメータのアニメーションスタート
	/// </summary>
	public void StartParamAnim(string paramName) {
		// Resets timing on the stored entry; unknown names are ignored.
		if (_paramAnimData != null) {
			if (_paramAnimData.ContainsKey(paramName)) {
				if (_paramAnimData[paramName] != null) {
					_paramAnimData[paramName].Start();
				}
			}
		}
	}
	/// <summary>
	/// パラメータのアニメーションが終了したか
	/// </summary>
	public bool IsEndParamAnim(string paramName) {
		// Unknown names and null entries report finished.
		if (_paramAnimData != null) {
			if (_paramAnimData.ContainsKey(paramName)) {
				if (_paramAnimData[paramName] != null) {
					return _paramAnimData[paramName].IsEnd();
				}
			}
		}
		return true;
	}

	/// <summary>
	/// ヒットチェック
	/// </summary>
	public bool IsHit(Vector2 hitPos, eHitObject hitObj) {
		Rect rect;
		bool exist = GetHitRect(hitObj, out rect);
		// Inclusive on all edges, in the same world-space terms that GetDrawRect produces.
		if (exist) {
			if (hitPos.x >= rect.xMin && hitPos.x <= rect.xMax &&
				hitPos.y >= rect.yMin && hitPos.y <= rect.yMax) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// ヒットチェックの矩形を取得
	/// </summary>
	public bool GetHitRect(eHitObject hitObj, out Rect rect) {
		bool exist = false;
		rect = new Rect();
		// HitObjectID maps the enum to a draw ID; _Num reads past that table and throws.
		exist = GetDrawRect(HitObjectID[(int)hitObj], out rect);
		return exist;
	}

	/// <summary>
	/// 描画ポリゴンの矩形を取得(canvasの大きさの調整が甘い)
	/// </summary>
	public bool GetDrawRect(string drawID, out Rect rect) {
		// Uses the first model layer that contains the draw ID and returns false if none does. The
		// box ignores the transform's rotation and the canvas factor in its scale.
		bool exist = false;
		rect = new Rect();
		if (_modelInfo != null) {
			for (int i = 0; i < _modelInfo.Length; i++) {
				// A negative index means this layer lacks the draw ID, so the next layer is tried.
				int drawNo = _modelInfo[i].live2DModel.getDrawDataIndex(drawID);
				if (drawNo >= 0) {
					//取得
					float[] array = _modelInfo[i].live2DModel.getTransformedPoints(drawNo);
					if (array != null && array.Length >= 4) {
						//なるべく大きい範囲で取得
						float xLeft = _modelInfo[i].live2DModel.getCanvasWidth();
						float xRight = 0;
						float yTop = _modelInfo[i].live2DModel.getCanvasHeight();
						float yBottom = 0;
						for (int j = 0; j < array.Length; j += 2) {
							float x = array[j+0];
							float y = array[j+1];
							if (x < xLeft) {
								xLeft = x;
							}
							if (x > xRight) {
								xRight = x;
							}
							if (y < yTop) {
								yTop = y;
							}
							if (y > yBottom) {
								yBottom = y;
							}
						}
						
						//Unity空間に変換
						xLeft = xLeft - (1.0f/_live2DCanvasPos.m00);
						xRight = xRight - (1.0f/_live2DCanvasPos.m00);
						yTop = -yTop - (1.0f/_live2DCanvasPos.m11);
						yBottom = -yBottom - (1.0f/_live2DCanvasPos.m11);
						
						//大きさを調整
						xLeft *= (_scale.x * _layoutScale.x);
						xRight *= (_scale.x * _layoutScale.x);
						yTop *= (_scale.y * _layoutScale.y);
						yBottom *= (_scale.y * _layoutScale.y);
						
						//座標を調整
						xLeft += (_pos.x + _layoutPos.x);
						xRight += (_pos.x + _layoutPos.x);
						yTop += (_pos.y + _layoutPos.y);
						yBottom += (_pos.y + _layoutPos.y);
						
						rect.xMin = xLeft;
						rect.xMax = xRight;
						// Because the y flip makes the canvas top the larger value, yBottom
						// becomes the minimum and yTop the maximum.
						rect.yMin = yBottom;
						rect.yMax = yTop;
						
						exist = true;
						break;
					}
				}
			}
		}
		return exist;
	}
	
	private void OnRenderObject() {
		// Unity calls this after a camera renders the object. The model joins the shared list
		// once; the non-indexed ModelDrawOnZSort empties the list, so registration repeats each
		// frame.
		if (_zSortModel == null) {
			_zSortModel = new List<Clive2DModel>();
		}
		if (_modelInfo != null && _modelInfo.Length > 0) {
			// Only loaded models are added, and Contains prevents duplicates within one gathering
			// pass.
			if (_zSortModel.Contains(this) == false) {
				_zSortModel.Add(this);
				_zSorted = false;
			}
		}
	}
	
	/// <summary>
	/// Live2Dモデルを描く
	/// </summary>
	public void ModelDraw(Material material = null) {
		// Draws only layers whose render mode is 0, and only when visible with positive local
		// scale. The material color is set whether or not the draw happened.
		if (_modelInfo != null && _modelInfo.Length > 0) {
			if (_hide == false) {
				for (int i = 0; i < _modelInfo.Length; i++) {
					if (_modelInfo[i].live2DModel.getRenderMode() == 0) {
						if (_color.a > 0.0f) {
							if (transform.localScale.x > 0.0f && transform.localScale.y > 0.0f) {
								_modelInfo[i].live2DModel.draw();
							}
						}
						if (_colorEnable && material != null) {
							material.color = _color;
						}
					}
				}
			}
		}
	}
	
	public static void SetTextureRenderEnable(bool enable) {
		// Static: switches base-color handling for every instance at once.
		_textureRender = enable;
	}
	
	public static bool IsTextureRenderEnable() {
		return _textureRender;
	}
	
	public static void InitZSort() {
		if (_zSortModel == null) {
			_zSortModel = new List<Clive2DModel>();
		}
		// Empties the shared list for all instances and marks it unsorted.
		_zSortModel.Clear();
		_zSorted = false;
	}
	public static int GetModelNumOnZSort() {
		if (_zSortModel != null) {
			return _zSortModel.Count;
		}
		return 0;
	}
	public static void ModelDrawOnZSort() {
		if (_zSortModel != null && _zSortModel.Count > 0) {
			// Sorts and draws every registered model, then clears the list so the next frame's
			// OnRenderObject calls rebuild it.
			_zSortModel.Sort(CompareByZ);
			for (int i = 0; i < _zSortModel.Count; i++) {
				if (_zSortModel[i] != null) {
					_zSortModel[i].ModelDraw();
				}
			}
			_zSortModel.Clear();
		}
	}
	public static void ModelDrawOnZSort(int modelNo, Material material) {
		if (_zSortModel != null && _zSortModel.Count > 0) {
			if (modelNo < _zSortModel.Count) {
				// Sorts once, then reuses the order until a position, hide or color change clears
				// the flag. The list is not cleared, so repeated calls with different indexes draw
				// in the same sorted order.
				if (_zSorted == false) {
					_zSortModel.Sort(CompareByZ);
					_zSorted = true;
				}
				
				if (_zSortModel[modelNo] != null) {
					_zSortModel[modelNo].ModelDraw(material);
				}
			}
		}
	}
	private static int CompareByZ(Clive2DModel a, Clive2DModel b) {
		if (a != null && b != null) {
			// Invisible models (zero alpha, hidden or zero scale) go after visible ones. When both
			// are invisible, the first is placed after the second.
			if (a.GetColor().a == 0.0f || a.GetHide() || a.transform.localScale == Vector3.zero) {
				return 1;
			}
			if (b.GetColor().a == 0.0f || b.GetHide() || b.transform.localScale == Vector3.zero) {
				return -1;
			}
			// A larger world z comes first, so the z 5 model is drawn before the z 2 model.
			if (a.transform.position.z < b.transform.position.z) {
				return 1;
			} else if (a.transform.position.z > b.transform.position.z) {
				return -1;
			} else {
				// Equal z falls back to x, with larger x first; identical positions compare equal.
				if (a.transform.position.x < b.transform.position.x) {
					return 1;
				} else if (a.transform.position.x > b.transform.position.x) {
					return -1;
				}
			}
		}
		return 0;
		
	}
}
