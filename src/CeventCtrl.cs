/*
 * Plays a scripted event scene: CreateEvent parses event rows into an array of CeventCommand and
 * records distinct characters, costumes, objects, motions, sounds and sprites, whose list
 * positions the commands use as indices. The static LoadResource, IsEndLoadResource and
 * UnloadResource load and release costume assets for the same character lists, which are static
 * and shared with the instance. Init then instantiates a model for every listed costume plus a
 * default costume 0 for each character, and an instance for each object prefab. After Play, the
 * owner calls Run once per frame: commands move Ready → SoundWait or DelayWait → Play → End, where
 * PlayCommand applies start effects, CalcCommand advances a command each frame and reports
 * completion, and ProceedCommand reacts to taps. Jumps, choices and skipping are resolved in Run
 * when the gating command ends, and Term destroys instances and releases sound and costume
 * resources.
 */
using UnityEngine;
using elrinex.entity;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The Unity lifecycle methods are empty, so nothing runs on its own: the owner must call
/// CreateEvent, Init, Play and then Run every frame, and finally Term.
/// </summary>
public class CeventCtrl : MonoBehaviour
{
	[SerializeField]
	private Transform _live2DDir;
	[SerializeField]
	private Transform _objectDirUnder;
	[SerializeField]
	private Transform _objectDirOver;
	[SerializeField]
	private CeventCommand[] _eventCommand;
	[SerializeField]
	private GameObject[] _objectPrefab;
	[SerializeField]
	private TextAsset[] _motionData;
	[SerializeField]
	private Sprite[] _bgSprites;

	[SerializeField]
	private bool _autoPlay;
	[SerializeField]
	private bool _autoEventStart;
	[SerializeField]
	private bool _allSkip;

	[SerializeField]
	private float[] _autoMouthTime;

	/// <summary>
	/// Registered with the sound manager in CreateEvent with cSoundResourceOffset applied, and
	/// removed in Term.
	/// </summary>
	private CsoundResourcesCri _eventSoundRes;

	/// <summary>
	/// Static and shared by LoadResource, CreateEvent, Init, Run and Term; entry i pairs with
	/// _costumeIdList[i], which holds the non-zero costume ids seen for character _charaIdList[i].
	/// </summary>
	private static List<int> _charaIdList;
	private static List<List<int>> _costumeIdList;
	/// <summary>
	/// Object names in first-seen order, paired by index with _objectTargetNameList; emotions are
	/// keyed by the name and target pair, so one emotion name used on two characters gets two
	/// entries and two instances.
	/// </summary>
	private List<string> _objectNameList;
	private List<string> _objectTargetNameList;
	/// <summary>
	/// Paired by index with _motionCharaNameList; a command's motion or face index is the position
	/// of its (motion name, who) pair, so the same file used by two characters gets two indices.
	/// </summary>
	private List<string> _motionNameList;
	private List<string> _motionCharaNameList;
	/// <summary>
	/// Distinct sound names in first-seen order; a command's sound index is a position here, and
	/// playback adds cSoundResourceOffset to it.
	/// </summary>
	private List<string> _soundNameList;
	/// <summary>
	/// Distinct sprite names used by BgShow, PopupImg, Present and Telop; positions here index
	/// _bgSprites.
	/// </summary>
	private List<string> _spriteNameList;

	/// <summary>
	/// Keyed by the row number of each SelectStart; the value starts at 0 and becomes the pressed
	/// button number plus one, so 0 means no choice was made there.
	/// </summary>
	private Dictionary<int, int> _selectChoicedIndex;

	/// <summary>
	/// Supplies sound download state and the wipe effects; PlayCommand and Run call it without a
	/// null check, so it must be set before Play.
	/// </summary>
	private Cevent _eventFlow;
	private Camera[] _worldCamera;
	private Camera[] _guiCamera;
	private CguiEvMnSelect[] _selectGui;
	private CguiEvMnTime _selectTimeGui;
	private CguiEvLog _logGui;
	/// <summary>
	/// Number of entries appended by AddMessageLog since the last Play.
	/// </summary>
	private int _logCount;
	private CguiEvPresent _presentGui;
	private CguiEvBg _bgGui;
	private CguiEvPlace _telopGui;
	private CguiObject _popupImgGui;
	private CriManaMovieController _movieController;

	/// <summary>
	/// Dialog handshake: a Dialog command raises the open request and sets title and text, an
	/// outside caller shows the dialog and sets DialogClosed, which ends the command; under auto
	/// play the command raises the auto-close request after its time.
	/// </summary>
	private bool _dialogOpenRequest;
	private bool _dialogOpened;
	private bool _dialogClosed;
	private bool _dialogAutoCloseRequest;
	private string _dialogTitle;
	private string _dialogText;
	/// <summary>
	/// Compared with the type value of JumpDearGeq and JumpDearLss commands; DearAdd adds the
	/// command's time, truncated to an integer.
	/// </summary>
	private int _dear;

	private enum eState
	{
		Non,
		Play,

		_Num,
	}
	/// <summary>
	/// Play while the event runs; Run returns to Non once the gating index passes the last command
	/// or a skip pass resolves the rest.
	/// </summary>
	private eState _state;
	/// <summary>
	/// The command whose End state lets Run move on; jumps and choices are resolved from this
	/// command only.
	/// </summary>
	private int _calcCommandNo;
	/// <summary>
	/// Highest command index started; Run updates every command from 0 through this index, so
	/// several commands can be in flight at once.
	/// </summary>
	private int _lastCommandNo;
	/// <summary>
	/// While true, Run uses zero frame time and skips the whole update block, so no command,
	/// vibration or choice timer advances.
	/// </summary>
	private bool _pause;
	/// <summary>
	/// Set by Skip and passed as the skip argument, so timed commands jump to their end; cleared
	/// when a skip pass stops at a SelectStart or Dialog.
	/// </summary>
	private bool _skipped;
	/// <summary>
	/// One state per command, created in Init and cleared each time a command is made Ready again,
	/// as after a jump back.
	/// </summary>
	private CcommandState[] _commandState;


	/// <summary>
	/// Runtime state of one command: its flow stage, a command-specific step, time spent in Play,
	/// the remaining delay, and start and target values captured in PlayCommand that CalcCommand
	/// interpolates between.
	/// </summary>
	protected class CcommandState
	{
		/// <summary>
		/// Ready is handled on the next pass of Run; SoundWait waits for both the delay and the
		/// sound download; DelayWait counts the delay down; Play calls CalcCommand each frame; End
		/// lets Run advance when this is the gating command.
		/// </summary>
		public enum eComFlow
		{
			Non,
			Ready,
			SoundWait,
			DelayWait,
			Play,
			End,

			_Num,
		}

		/// <summary>
		/// Talk and MessageText go from Play to InputWait when the text finishes or on the first
		/// tap, and to InputEnd on the next tap; CharaMouth goes from Play straight to InputEnd on
		/// a tap.
		/// </summary>
		public enum eMsgStep
		{
			Play,
			InputWait,
			InputEnd,
		}

		public eComFlow flow;
		/// <summary>
		/// Telop and PopupImg use 0 for shown and 1 for closing; Description uses 1 for waiting and
		/// 2 for dismissed; MoviePlay uses 2 for dismissed.
		/// </summary>
		public int step;
		/// <summary>
		/// Seconds spent in Play, added by Run while CalcCommand returns false; ProceedCommand sets
		/// it to the command's full time so timed commands finish on their next check.
		/// </summary>
		public float time;
		/// <summary>
		/// Seconds of delay left before PlayCommand runs, set from the command's delay when it
		/// leaves Ready.
		/// </summary>
		public float delayCnt;

		/// <summary>
		/// Direction commands store angles in setPos and targetPos, not positions.
		/// </summary>
		public Vector3 setPos;
		public Vector3 targetPos;
		public float setScale;
		public float targetScale;
		public Vector3 setRot;
		public Vector3 targetRot;

		public Color setColor;
		public Color targetColor;

		public CcommandState()
		{
			Clear();
		}


		/// <summary>
		/// Scale 1 and white are the neutral defaults, and flow Non keeps the command out of Run's
		/// switch until it is marked Ready.
		/// </summary>
		public void Clear()
		{
			flow = eComFlow.Non;
			step = 0;
			time = 0.0f;
			delayCnt = 0.0f;

			setPos = Vector3.zero;
			targetPos = Vector3.zero;
			setScale = 1.0f;
			targetScale = 1.0f;
			setRot = Vector3.zero;
			targetRot = Vector3.zero;

			setColor = Color.white;
			targetColor = Color.white;
		}
	}


	/// <summary>
	/// State of one character costume instance or one event object, including its components, the
	/// last motions played and vibration and emotion-follow settings.
	/// </summary>
	protected class CobjectState
	{
		public string name;
		public GameObject gameObj;

		/// <summary>
		/// 0 for event objects; EmotionPlay sets it to the followed character, which
		/// SetEmotionFollow reads.
		/// </summary>
		public int charaId;
		/// <summary>
		/// -1 until Init assigns it; 0 is the default model every character gets.
		/// </summary>
		public int costumeId;

		public Clive2DModel model;
		public SpriteRenderer sprite;
		public CguiObject gui;
		public CguiAe ae;
		public Cparticles effect;
		/// <summary>
		/// Play id from the effect manager, or -1; Run sets it back to -1 once the manager reports
		/// the effect stopped.
		/// </summary>
		public int effectPlayId;

		public Color color;
		/// <summary>
		/// Last motion index loaded into each play slot (0 main, 1 face), or -1; SetCharaMotion
		/// skips reloading when a slot already holds the requested index.
		/// </summary>
		public int[] motionIdx;

		/// <summary>
		/// When emotionTargetFollow is true, Run repositions the emotion each frame to the followed
		/// character's drawable named emotionTarget, plus emotionOffset.
		/// </summary>
		public bool emotionTargetFollow;
		public string emotionTarget;
		public Vector3 emotionOffset;

		/// <summary>
		/// A vibrateTime of 0 keeps shaking until an End command; otherwise vibrateCnt counts up to
		/// it, and vibrateSub shrinks the shake linearly to zero over that time.
		/// </summary>
		public bool vibrate;
		public Vector3 vibratePow;
		public float vibrateTime;
		public float vibrateCnt;
		public bool vibrateSub;
		public Vector3 vibrateBasePos;


		public CobjectState()
		{
			charaId = 0;
			costumeId = -1;
			effectPlayId = -1;

			color = Color.white;
			motionIdx = new int[2];
			// The array length of 2 matches MotionPlayNum, which this loop relies on.
			for (int i = 0; i < CeventCtrl.MotionPlayNum; i++)
			{
				motionIdx[i] = -1;
			}
		}
	}


	private const float MessageNameFontSize = 24.0f;
	private const float MessageTextFontSize = 24.0f;
	/// <summary>
	/// Per-character typing interval; a message with positive time scales it, for example time 1.5
	/// gives (int)(1.5 × 50) = 75 ms.
	/// </summary>
	private const int MessageIntervalMS = 50;
	private const float MessageLineSpace = 0.584f;
	private const float DescriptionFontSize = 24.0f;
	private const float DescriptionLineSpace = 0.66f;
	private CfontObject _messageNameFont;
	private CfontMessage _messageTextCtrl;
	private CfontObject _descriptionFont;

	/// <summary>
	/// Parallel with _objectPrefab and _objectNameList; a command's control and target object
	/// indices point here.
	/// </summary>
	private CobjectState[] _object;

	private enum eSeqView
	{
		Play,
		End,

		_Num,
	};

	/// <summary>
	/// Seconds per mouth shape when a command gives no positive interval.
	/// </summary>
	private const float AutoMouthInterval = 0.125f;

	/// <summary>
	/// Character id → costume id → state; costume 0 is the default model that Init creates for
	/// every character, next to each listed costume.
	/// </summary>
	private Dictionary<int, Dictionary<int, CobjectState>> _chara;
	/// <summary>
	/// Costume currently in use for each character, 0 by default; target lookups and
	/// SetEmotionFollow go through it, and Init does not reset existing entries.
	/// </summary>
	private Dictionary<int, int> _enableCostumeId = new Dictionary<int, int>();

	private SpriteRenderer _fadeSprite;
	/// <summary>
	/// Play id of the current BGM, or -1 when none.
	/// </summary>
	private int _bgmPlayId;
	/// <summary>
	/// Sound index → last play id for Se, Voice and Talk voices; SeStop removes the entry,
	/// VoiceStop keeps it.
	/// </summary>
	private Dictionary<int, int> _sePlayId;
	/// <summary>
	/// One entry per log line: the voice sound index, or -1 when the line has no voice.
	/// </summary>
	private List<int> _logVoiceList = new List<int>();
	/// <summary>
	/// Voice index waiting for the next logged message; a Voice command sets it and AddMessageLog
	/// consumes it, after which it is -1.
	/// </summary>
	private int _logVoiceIdx;
	/// <summary>
	/// Sound index of the voice last started; auto play keeps a message open while that voice's
	/// play id is still playing.
	/// </summary>
	private int _playingVoiceIdx;
	/// <summary>
	/// Seconds spent in input wait under auto play; reset when a Talk or MessageText starts and
	/// also advanced by Description.
	/// </summary>
	private float _messageWaitCnt;

	/// <summary>
	/// FlagOn and FlagOff set entries 0 to 31; a Jump with type 1 to 31 jumps only when that flag
	/// is on.
	/// </summary>
	private bool[] _eventFlag;
	private bool _motionCommandPlayed;
	private float _motionElapsedTime;
	private bool _motionProceeded;
	private bool _messageRetry;

	private const float SelectGuiZ = -100;
	/// <summary>
	/// Used when a SelectStart gives no positive time.
	/// </summary>
	private const float SelectTime = 5.0f;
	/// <summary>
	/// Number of SelectTo commands directly after the current SelectStart, including the one with
	/// empty text used for timeout.
	/// </summary>
	private int _selectChoiceNum;
	/// <summary>
	/// Row index of the Label chosen by a button or by timeout, or -1; Run jumps there when the
	/// SelectStart ends.
	/// </summary>
	private int _selectChoiceLabelNo;
	/// <summary>
	/// SelectTo commands with text; their count also selects the GUI, since _selectGuiNo is this
	/// count minus one.
	/// </summary>
	private int _selectBtnNum;
	private int _selectBtnNo;
	private int _selectGuiNo;
	/// <summary>
	/// Button number → label index; Init sizes it to four, so up to four choices with text fit.
	/// </summary>
	private int[] _selectBtnToLabelNo;
	/// <summary>
	/// Label for the SelectTo with empty text; -1 means the choice has no time limit.
	/// </summary>
	private int _selectTimeupToLabelNo;
	private float _selectTime;
	private float _selectTimeCnt;
	private bool _selectTimeup;
	private bool _selectTimeStop;

	private const float AutoPlayMsgWait = 3.0f;
	private const int MotionPlayNo_Main = 0;
	private const int MotionPlayNo_Face = 1;
	private const int MotionPlayNum = 2;
	private const float BgmStopTime = 0.2f;
	private const float TelopStayTime = 2.0f;
	/// <summary>
	/// Closing time used by Telop and PopupImg and the length WipeIn and WipeOut wait.
	/// </summary>
	private const float WipeTime = 0.5f;

	private const int EventFlagMaxNum = 32;

	private const float MotionProceedNonBlendTime = 0.5f;

	/// <summary>
	/// Sizes applied as the movie object's scale, chosen by the movie type of a MoviePlay command.
	/// </summary>
	private const float MovieControllerLandscapeSizeX = 1136.0f;
	private const float MovieControllerLandscapeSizeY = 640.0f;
	private const float MovieControllerPortraitSizeX = 640.0f;
	private const float MovieControllerPortraitSizeY = 1136.0f;
	private const float MovieControllerLandscapeInPortraitSizeX = 640.0f;
	private const float MovieControllerLandscapeInPortraitSizeY = 360.0f;
	private eEventMovieType _movieType;

	/// <summary>
	/// Only stored here; IsGuiHideAll exposes it to the owner.
	/// </summary>
	private bool _guiHideAll;

	/// <summary>
	/// Added to every sound index when playing, and set on the event sound resource, so both sides
	/// agree on the shifted numbers.
	/// </summary>
	public const int cSoundResourceOffset = 1000;

	// 振動
	private bool _worldVibrate;
	/// <summary>
	/// Camera shake shared by world and GUI cameras; a _vibrateTime of 0 keeps shaking until an End
	/// command.
	/// </summary>
	private bool _guiVibrate;
	private Vector3 _vibratePow;
	private float _vibrateTime;
	private float _vibrateCnt;
	private bool _vibrateSub;


	/// <summary>
	/// Builds the command table in three passes over the rows: first collect distinct characters,
	/// costumes, objects, motions, sounds, sprites and choice points; then turn each row's names
	/// into indices and build a CeventCommand; then resolve jumps and choices to Label positions.
	/// Command positions equal row numbers, which the third pass relies on when it re-reads rows.
	/// Finally it copies resources in matching order: evRes.ObjectPrefab is read by object index,
	/// so it must follow _objectNameList and be at least as long.
	/// </summary>
	public void CreateEvent(TextAsset eventData, CeventResource evRes, CsoundResourcesCri evSnd)
	{
		CdataStruct dataStruct = new CdataStruct();
		ZDS_Tevent_data data = new ZDS_Tevent_data();

		List<CeventCommand> commandList = new List<CeventCommand>();

		CeventCommand com;
		int i;
		int index;
		int indexChara;
		int indexObj;
		int indexTargetObj;
		int indexMotion;
		int indexFace;
		int indexSnd;
		int targetEventNo;
		string name;
		string motion;
		string face;
		string snd;
		// Separators for the automouth timing list.
		string[] separator = { " ", ",", "\n", "\r" };
		float[] autoArray;
		string[] autoString;

		// Used to replace the name placeholder in message rows; null or an empty name leaves the
		// text unchanged.
		CuserData user = CuserStatus.GetUserData();

		// Rebuilds the static character lists with the same walk LoadResource uses for numeric who
		// and target values, so their order matches what was loaded.
		_charaIdList = new List<int>();
		_costumeIdList = new List<List<int>>();
		_objectNameList = new List<string>();
		_objectTargetNameList = new List<string>();
		_motionNameList = new List<string>();
		_motionCharaNameList = new List<string>();
		_soundNameList = new List<string>();
		_spriteNameList = new List<string>();
		_selectChoicedIndex = new Dictionary<int, int>();

		dataStruct.ImportData(eventData);

		// First pass: only registers names, so every index used later is known before any command
		// is built.
		for (i = 0; i < dataStruct.GetDataCount(); i++)
		{
			data.Parse(dataStruct, i);
			switch ((eEventCommand)data.command)
			{
			case eEventCommand.Talk:
			case eEventCommand.Popup:
			case eEventCommand.CharaShow:
			case eEventCommand.CharaHide:
			case eEventCommand.CharaMoveTo:
			case eEventCommand.CharaMoveToAdd:
			case eEventCommand.CharaMoveToSub:
			case eEventCommand.CharaMotion:
			case eEventCommand.CharaFace:
			case eEventCommand.CharaMouth:
			case eEventCommand.CharaDirection:
			case eEventCommand.ObjectShow:
			case eEventCommand.ObjectHide:
			case eEventCommand.ObjectMoveTo:
			case eEventCommand.ObjectMotion:
			case eEventCommand.ObjectMoveToAdd:
			case eEventCommand.ObjectMoveToSub:
				// A who value that parses as an integer names a character; any other text names an
				// event object.
				if (!string.IsNullOrEmpty(data.who))
				{
					int charaId;
					if (int.TryParse(data.who, out charaId))
					{
						index = _charaIdList.IndexOf(charaId);
						if (index < 0)
						{
							index = _charaIdList.Count;
							_charaIdList.Add(charaId);
							_costumeIdList.Add(new List<int>());
						}
						// Costume 0 is never listed because Init always builds the default model
						// for costume 0 by itself.
						if (data.costume != 0 && !_costumeIdList[index].Contains((int)data.costume))
						{
							_costumeIdList[index].Add((int)data.costume);
						}
					}
					else if (_objectNameList.IndexOf(data.who) < 0)
					{
						// An object name is registered once; its target is taken from the first
						// row that names it.
						_objectNameList.Add(data.who);
						_objectTargetNameList.Add(data.target);
					}
				}
				break;
			case eEventCommand.EmotionPlay:
			case eEventCommand.EmotionStop:
				// For emotions, name is the emotion object and who is its target; the pair is
				// deduplicated, so emotion "E" on targets "1" and "2" becomes two entries.
				if (!string.IsNullOrEmpty(data.name))
				{
					bool isMatch = false;
					if (_objectNameList.IndexOf(data.name) >= 0)
					{
						for (int j = 0; j < _objectNameList.Count; j++)
						{
							if (_objectNameList[j] == data.name &&
								_objectTargetNameList[j] == data.who)
							{
								isMatch = true;
								break;
							}
						}
					}
					if (!isMatch)
					{
						_objectNameList.Add(data.name);
						_objectTargetNameList.Add(data.who);
					}
				}
				break;
			}
			// Movement and Talk targets are registered too, so a character or object used only as
			// a target still gets a model or an instance.
			switch ((eEventCommand)data.command)
			{
			case eEventCommand.CharaMoveTo:
			case eEventCommand.CharaMoveToAdd:
			case eEventCommand.CharaMoveToSub:
			case eEventCommand.ObjectMoveToAdd:
			case eEventCommand.ObjectMoveToSub:
			case eEventCommand.Talk:
			case eEventCommand.ObjectMoveTo:
				if (!string.IsNullOrEmpty(data.target))
				{
					int charaId;
					if (int.TryParse(data.target, out charaId))
					{
						index = _charaIdList.IndexOf(charaId);
						if (index < 0)
						{
							index = _charaIdList.Count;
							_charaIdList.Add(charaId);
							_costumeIdList.Add(new List<int>());
						}
					}
					else if (_objectNameList.IndexOf(data.target) < 0)
					{
						// Objects known only as targets get an empty target name.
						_objectNameList.Add(data.target);
						_objectTargetNameList.Add(string.Empty);
					}
				}
				break;
			}
			switch ((eEventCommand)data.command)
			{
			case eEventCommand.CharaMotion:
			case eEventCommand.CharaFace:
			case eEventCommand.CharaMouth:
			case eEventCommand.CharaColor:
			case eEventCommand.Talk:
			case eEventCommand.CharaShow:
			case eEventCommand.CharaPose:
				// Motions need both a name and a who, because the index is the (motion, who) pair.
				if (!string.IsNullOrEmpty(data.motion) && !string.IsNullOrEmpty(data.who))
				{
					bool isMatch = false;
					if (_motionNameList.IndexOf(data.motion) >= 0)
					{
						for (int j = 0; j < _motionNameList.Count; j++)
						{
							if (_motionNameList[j] == data.motion &&
								_motionCharaNameList[j] == data.who)
							{
								isMatch = true;
								break;
							}
						}
					}
					if (!isMatch)
					{
						_motionNameList.Add(data.motion);
						_motionCharaNameList.Add(data.who);
					}
				}
				// Face values starting with "#" are not registered as motion files, so they get no
				// face motion index.
				if (!string.IsNullOrEmpty(data.face) && !string.IsNullOrEmpty(data.who) && !data.face.StartsWith("#"))
				{
					bool isMatch = false;
					if (_motionNameList.IndexOf(data.face) >= 0)
					{
						for (int j = 0; j < _motionNameList.Count; j++)
						{
							if (_motionNameList[j] == data.face &&
								_motionCharaNameList[j] == data.who)
							{
								isMatch = true;
								break;
							}
						}
					}
					if (!isMatch)
					{
						_motionNameList.Add(data.face);
						_motionCharaNameList.Add(data.who);
					}
				}
				break;
			}
			switch ((eEventCommand)data.command)
			{
			case eEventCommand.Bgm:
			case eEventCommand.Se:
			case eEventCommand.Voice:
			case eEventCommand.SeStop:
			case eEventCommand.VoiceStop:
			case eEventCommand.Talk:
				// Talk rows can carry a voice, so they share the sound list with Bgm, Se and
				// Voice.
				if (!string.IsNullOrEmpty(data.sound) && _soundNameList.IndexOf(data.sound) < 0)
				{
					_soundNameList.Add(data.sound);
				}
				break;
			}
			switch ((eEventCommand)data.command)
			{
			case eEventCommand.BgShow:
			case eEventCommand.PopupImg:
				if (!string.IsNullOrEmpty(data.name) && _spriteNameList.IndexOf(data.name) < 0)
				{
					_spriteNameList.Add(data.name);
				}
				break;
			// Telop registers both its name and its text as sprites; the second pass stores their
			// positions in type and idx.
			case eEventCommand.Telop:
				if (!string.IsNullOrEmpty(data.name) && _spriteNameList.IndexOf(data.name) < 0)
				{
					_spriteNameList.Add(data.name);
				}
				if (!string.IsNullOrEmpty(data.text) && _spriteNameList.IndexOf(data.text) < 0)
				{
					_spriteNameList.Add(data.text);
				}
				break;
			case eEventCommand.Present:
				if (!string.IsNullOrEmpty(data.name) && _spriteNameList.IndexOf(data.name) < 0)
				{
					_spriteNameList.Add(data.name);
				}
				break;
			}
			switch ((eEventCommand)data.command)
			{
			// Every choice point starts as not chosen (0); CalcCommand writes the result under
			// this row number.
			case eEventCommand.SelectStart:
				_selectChoicedIndex.Add(i, 0);
				break;
			}
		}

		// Second pass: each row becomes a command whose names are replaced by list positions.
		for (i = 0; i < dataStruct.GetDataCount(); i++)
		{
			data.Parse(dataStruct, i);

			// Emotion rows look up the object by the name and target pair; other rows look up who
			// as an object name, which gives -1 when who is a character id.
			indexObj = -1;
			switch ((eEventCommand)data.command)
			{
			case eEventCommand.EmotionPlay:
			case eEventCommand.EmotionStop:
				if (!string.IsNullOrEmpty(data.name) && _objectNameList.IndexOf(data.name) >= 0)
				{
					for (int j = 0; j < _objectNameList.Count; j++)
					{
						if (_objectNameList[j] == data.name &&
							_objectTargetNameList[j] == data.who)
						{
							indexObj = j;
							break;
						}
					}
				}
				break;
			default:
				if (!string.IsNullOrEmpty(data.who))
				{
					indexObj = _objectNameList.IndexOf(data.who);
				}
				break;
			}

			// -1 when the target is empty or is a character id.
			indexTargetObj = -1;
			if (!string.IsNullOrEmpty(data.target))
			{
				indexTargetObj = _objectNameList.IndexOf(data.target);
			}

			// TryParse leaves 0 when the text is not an integer, so 0 means "no character"
			// wherever commands check the character id; the parsed target is passed on separately.
			int.TryParse(data.who, out indexChara);
			int.TryParse(data.target, out targetEventNo);

			indexMotion = -1;
			motion = null;
			indexFace = -1;
			face = null;
			switch ((eEventCommand)data.command)
			{
			case eEventCommand.CharaMotion:
			case eEventCommand.CharaFace:
			case eEventCommand.CharaMouth:
			case eEventCommand.CharaColor:
			case eEventCommand.Talk:
			case eEventCommand.CharaShow:
			case eEventCommand.CharaPose:
				// Finds the index of the (motion, who) pair; -1 when the motion is empty or was
				// not registered.
				if (_motionNameList.IndexOf(data.motion) >= 0)
				{
					for (int j = 0; j < _motionNameList.Count; j++)
					{
						if (_motionNameList[j] == data.motion &&
							_motionCharaNameList[j] == data.who)
						{
							indexMotion = j;
							break;
						}
					}
				}
				motion = data.motion;
				if (!string.IsNullOrEmpty(motion))
				{
					// Normalizes the file name: "idle.mtn.bytes" loses ".bytes" and becomes
					// "idle.mtn", and "idle" becomes "idle.mtn".
					if (motion.EndsWith(".mtn.bytes"))
					{
						motion = motion.Substring(0, motion.Length - 6);
					}
					else if (!motion.EndsWith(".mtn"))
					{
						motion += ".mtn";
					}
				}
				// Same lookup for the face motion; faces starting with "#" were not registered, so
				// they stay at -1.
				if (_motionNameList.IndexOf(data.face) >= 0)
				{
					for (int j = 0; j < _motionNameList.Count; j++)
					{
						if (_motionNameList[j] == data.face &&
							_motionCharaNameList[j] == data.who)
						{
							indexFace = j;
							break;
						}
					}
				}
				face = data.face;
				if (!string.IsNullOrEmpty(face))
				{
					if (face.EndsWith(".mtn.bytes"))
					{
						face = face.Substring(0, face.Length - 6);
					}
					else if (!face.EndsWith(".mtn"))
					{
						face += ".mtn";
					}
				}
				break;
			}

			// index keeps -1 here and is passed to the command as is.
			index = -1;
			indexSnd = -1;
			snd = null;
			switch ((eEventCommand)data.command)
			{
			case eEventCommand.Bgm:
			case eEventCommand.Se:
			case eEventCommand.Voice:
			case eEventCommand.SeStop:
			case eEventCommand.VoiceStop:
			case eEventCommand.Talk:
				// -1 when the sound was not registered or is empty.
				indexSnd = _soundNameList.IndexOf(data.sound);
				snd = data.sound;
				// Drops a four-character audio extension, then ".bytes": "v01.wav" becomes "v01"
				// and "v01.acb.bytes" becomes "v01.acb".
				if (!string.IsNullOrEmpty(snd))
				{
					if (snd.EndsWith(".wav") || snd.EndsWith(".WAV") ||
						snd.EndsWith(".acb") || snd.EndsWith(".ACB"))
					{
						snd = snd.Substring(0, snd.Length - 4);
					}
					if (snd.EndsWith(".bytes") || snd.EndsWith(".BYTES"))
					{
						snd = snd.Substring(0, snd.Length - 6);
					}
				}
				break;
			}

			// Sprite positions overwrite the row's own idx and type fields for these commands,
			// with -1 when a name is missing.
			switch ((eEventCommand)data.command)
			{
			case eEventCommand.BgShow:
			case eEventCommand.PopupImg:
			case eEventCommand.Present:
				data.idx = _spriteNameList.IndexOf(data.name);
				break;
			case eEventCommand.Telop:
				// For Telop, type holds the name sprite's index and idx holds the text sprite's
				// index.
				data.type = _spriteNameList.IndexOf(data.name);
				data.idx = _spriteNameList.IndexOf(data.text);
				break;
			}

			// The placeholder is replaced in names and texts of message rows only.
			if (user != null && !string.IsNullOrEmpty(user.name))
			{
				switch ((eEventCommand)data.command)
				{
				case eEventCommand.Talk:
				case eEventCommand.MessageName:
				case eEventCommand.MessageText:
					if (!string.IsNullOrEmpty(data.name))
					{
						data.name = data.name.Replace("＜名前＞", user.name);
					}
					if (!string.IsNullOrEmpty(data.text))
					{
						data.text = data.text.Replace("＜名前＞", user.name);
					}
					break;
				}
			}

			// The timing list is split on spaces, commas and line breaks; an entry that fails to
			// parse becomes 0, so "0.5,0.3,1" gives [0.5, 0.3, 1].
			autoArray = null;
			if (data.automouth != null)
			{
				autoString = data.automouth.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);
				if (autoString.Length > 0)
				{
					autoArray = new float[autoString.Length];
					for (int j = 0; j < autoString.Length; j++)
					{
						float.TryParse(autoString[j], out autoArray[j]);
					}
					// A single value of 0 or less means no timing list, so the command gets null.
					if (autoArray.Length == 1 && autoArray[0] <= 0f)
					{
						autoArray = null;
					}
				}
			}

			// For emotion rows the row's target text is passed on as the command's extra name
			// argument.
			name = null;
			switch ((eEventCommand)data.command)
			{
			case eEventCommand.EmotionPlay:
			case eEventCommand.EmotionStop:
				name = data.target;
				break;
			}

			// Colours are stored as 0–255 per channel and scaled to 0–1; for example 255,128,0,255
			// gives (1, 0.502, 0, 1).
			com = new CeventCommand((eEventCommand)data.command, data.time, data.delay, data.size,
				new Vector3(data.pos[0], data.pos[1], data.pos[2]),
				data.name, data.text,
				indexMotion, motion, indexFace, face, indexSnd, snd, index, autoArray, data.pose, data.costume, data.type, data.idx,
				new Color(data.color[0] / 255.0f, data.color[1] / 255.0f, data.color[2] / 255.0f, data.color[3] / 255.0f),
				new Color(data.bgColor[0] / 255.0f, data.bgColor[1] / 255.0f, data.bgColor[2] / 255.0f, data.bgColor[3] / 255.0f),
				indexObj, indexTargetObj, indexChara, targetEventNo, name, (eEventCalcWaitType)data.nonWait);

			commandList.Add(com);
		}

		// Third pass: jump and choice commands get the position of their Label in _targetObjIdx.
		for (i = 0; i < commandList.Count; i++)
		{
			switch (commandList[i]._command)
			{
			case eEventCommand.Label:
				break;
			case eEventCommand.JumpDearGeq:
			case eEventCommand.JumpDearLss:
			case eEventCommand.JumpItemGeq:
			case eEventCommand.JumpItemLss:
			case eEventCommand.SelectTo:
			case eEventCommand.Jump:
				// The raw row is re-read because the label name is needed as written; this works
				// because command i was built from row i.
				data.Parse(dataStruct, i);
				// A name listing several labels, such as "A/B", picks one at random, once per
				// CreateEvent call, not each time the jump runs.
				if (data.name.IndexOf("/") >= 0 || data.name.IndexOf(",") >= 0 || data.name.IndexOf("\n") >= 0)
				{
					string[] splitter = { "/", ",", "\r\n", "\n" };
					string[] names = data.name.Split(splitter, System.StringSplitOptions.RemoveEmptyEntries);
					int rand = UnityEngine.Random.Range(0, names.Length);
					name = names[rand];
				}
				else
				{
					name = data.name;
				}
				indexObj = -1;
				for (int j = 0; j < commandList.Count; j++)
				{
					if (commandList[j]._command == eEventCommand.Label && commandList[j]._name == name)
					{
						indexObj = j;
						break;
					}
				}
				// A missing label leaves -1; Run only jumps when the target is 0 or more.
				if (indexObj == -1)
				{
					Debug.LogWarning("Event error: ジャンプ命令で指定されたラベルが存在しません。");
				}
				commandList[i]._targetObjIdx = indexObj;
				break;
			}
		}

		// Copies the list into the command array that Run and Init use.
		InitEvent(commandList.Count);
		for (i = 0; i < commandList.Count; i++)
		{
			SetEventCommand(i, commandList[i]);
		}

		InitObjectPrefab(_objectNameList.Count);
		for (i = 0; i < _objectNameList.Count; i++)
		{
			// Prefabs are taken by object index, so the resource list must follow the object name
			// order.
			SetObjectPrefab(i, evRes.ObjectPrefab[i]);
		}

		// Motion data is copied in resource order, and a command's motion index points into it, so
		// evRes.MotionData must follow the order of _motionNameList.
		InitMotionData(evRes.MotionData.Length);
		for (i = 0; i < evRes.MotionData.Length; i++)
		{
			SetMotionData(i, evRes.MotionData[i]);
		}

		// 音声リソースはBGMでも使用するので別で読み込む
		_eventSoundRes = evSnd;
		// Sound indices are then played as index plus cSoundResourceOffset.
		_eventSoundRes.SetOffset(cSoundResourceOffset);	// オフセット加算
		CsoundManagerCri.Instance.AddResources(_eventSoundRes);

		// 背景はエモーションでも使用するので別で読み込む
		InitChangeSprites(_spriteNameList.Count);
		// Each sprite name loses a four-character image extension and is matched against the
		// resource sprites' names; the first match wins and unmatched names leave a null entry.
		for (i = 0; i < _spriteNameList.Count; i++)
		{
			string sprtName = _spriteNameList[i];
			if (sprtName.EndsWith(".png") || sprtName.EndsWith(".PNG") ||
				sprtName.EndsWith(".tga") || sprtName.EndsWith(".TGA") ||
				sprtName.EndsWith(".jpg") || sprtName.EndsWith(".JPG"))
			{
				sprtName = sprtName.Substring(0, sprtName.Length - 4);
			}
			for (int j = 0; j < evRes.ChangeSprite.Length; j++)
			{
				if (evRes.ChangeSprite[j] != null && evRes.ChangeSprite[j].name == sprtName)
				{
					SetChangeSprite(i, evRes.ChangeSprite[j]);
					break;
				}
			}
		}
	}


	/// <summary>
	/// These getters return the live lists built by CreateEvent, not copies.
	/// </summary>
	public List<string> GetObjectNameList()
	{
		return _objectNameList;
	}


	public List<string> GetMotionNameList()
	{
		return _motionNameList;
	}


	public List<string> GetSoundNameList()
	{
		return _soundNameList;
	}


	public List<string> GetSpriteNameList()
	{
		return _spriteNameList;
	}


	public void InitEvent(int comNum)
	{
		_eventCommand = new CeventCommand[comNum];
	}


	/// <summary>
	/// Out-of-range numbers or a missing table are ignored without a message.
	/// </summary>
	public void SetEventCommand(int comNo, CeventCommand com)
	{
		if (_eventCommand != null && comNo < _eventCommand.Length)
		{
			_eventCommand[comNo] = com;
		}
	}


	public void InitObjectPrefab(int objectNum)
	{
		_objectPrefab = new GameObject[objectNum];
	}


	/// <summary>
	/// Unlike SetEventCommand, this and the other setters below index the array without a range
	/// check.
	/// </summary>
	public void SetObjectPrefab(int no, GameObject prefab)
	{
		_objectPrefab[no] = prefab;
	}


	public void InitMotionData(int motionNum)
	{
		_motionData = new TextAsset[motionNum];
	}


	public void SetMotionData(int no, TextAsset motion)
	{
		_motionData[no] = motion;
	}


	public void InitChangeSprites(int num)
	{
		_bgSprites = new Sprite[num];
	}


	public void SetChangeSprite(int no, Sprite sprt)
	{
		_bgSprites[no] = sprt;
	}


	public void SetEventFlow(Cevent ev)
	{
		_eventFlow = ev;
	}


	public void SetLive2DDir(Transform dir)
	{
		_live2DDir = dir;
	}


	public void SetObjectDirUnder(Transform dir)
	{
		_objectDirUnder = dir;
	}


	public void SetObjectDirOver(Transform dir)
	{
		_objectDirOver = dir;
	}


	public void SetWorldCamera(Camera[] camera)
	{
		_worldCamera = camera;
	}


	public void SetGuiCamera(Camera[] camera)
	{
		_guiCamera = camera;
	}


	public void SetPause(bool pause)
	{
		_pause = pause;
	}


	public bool Pause
	{
		get
		{
			return _pause;
		}
	}


	public void SetMessageNameFont(CfontObject fontObj)
	{
		_messageNameFont = fontObj;
	}


	public CfontObject GetMessageNameFont()
	{
		return _messageNameFont;
	}


	/// <summary>
	/// Applies the default typing interval and line spacing; messages with a positive time change
	/// the interval again when they play.
	/// </summary>
	public void SetMessageTextCtrl(CfontMessage msg)
	{
		_messageTextCtrl = msg;
		if (_messageTextCtrl != null)
		{
			_messageTextCtrl.SetIntervalMS(MessageIntervalMS);
			CfontObject fontObj = _messageTextCtrl.GetFontObject();
			if (fontObj != null)
			{
				fontObj.SetLineSpacing(MessageLineSpace);
			}
		}
	}


	public CfontMessage GetMessageTextCtrl()
	{
		return _messageTextCtrl;
	}


	/// <summary>
	/// Applies line spacing and a middle-left anchor; Description commands set text, colour, size
	/// and position later.
	/// </summary>
	public void SetDescriptionFont(CfontObject fontObj)
	{
		_descriptionFont = fontObj;
		if (fontObj != null)
		{
			fontObj.SetLineSpacing(DescriptionLineSpace);
			fontObj.SetAnchor(eFontAnchor.ml);
		}
	}


	public CfontObject GetDescriptionFont()
	{
		return _descriptionFont;
	}


	public void SetSelectGui(CguiEvMnSelect[] selectGui)
	{
		_selectGui = selectGui;
	}


	public void SetSelectTimeGui(CguiEvMnTime selectTimeGui)
	{
		_selectTimeGui = selectTimeGui;
	}


	public void SetLogGui(CguiEvLog logGui)
	{
		_logGui = logGui;
	}


	public void SetPresentGui(CguiEvPresent presentGui)
	{
		_presentGui = presentGui;
	}


	public void SetFadeSprite(SpriteRenderer sr)
	{
		_fadeSprite = sr;
	}


	public void SetBgGui(CguiEvBg gui)
	{
		_bgGui = gui;
	}


	public void SetTelopGui(CguiEvPlace telopGui)
	{
		_telopGui = telopGui;
	}


	public void SetPopupImgGui(CguiObject popupImgGui)
	{
		_popupImgGui = popupImgGui;
	}


	public void SetMovieController(CriManaMovieController movieController)
	{
		_movieController = movieController;
	}


	/// <summary>
	/// Scans the whole table, so it answers whether the event contains the command at all, not
	/// whether it is playing.
	/// </summary>
	public bool IsCommandExist(eEventCommand command)
	{
		if (_eventCommand != null)
		{
			for (int i = 0; i < _eventCommand.Length; i++)
			{
				if (_eventCommand[i]._command == command)
				{
					return true;
				}
			}
		}
		return false;
	}


	public bool DialogOpenRequest
	{
		get { return _dialogOpenRequest; }
		set { _dialogOpenRequest = value; }
	}


	public bool DialogOpened
	{
		get { return _dialogOpened; }
		set { _dialogOpened = value; }
	}


	public bool DialogClosed
	{
		get { return _dialogClosed; }
		set { _dialogClosed = value; }
	}


	public bool DialogAutoCloseRequest
	{
		get { return _dialogAutoCloseRequest; }
		set { _dialogAutoCloseRequest = value; }
	}


	public string DialogTitle
	{
		get { return _dialogTitle; }
		set { _dialogTitle = value; }
	}


	public string DialogText
	{
		get { return _dialogText; }
		set { _dialogText = value; }
	}


	public int Dear
	{
		get { return _dear; }
		set { _dear = value; }
	}


	/// <summary>
	/// These lifecycle methods do nothing; all per-frame work happens in Run.
	/// </summary>
	void Awake()
	{
	}


	void Start()
	{
	}


	void Update()
	{
	}


	/// <summary>
	/// Static so costume loading can start before any controller instance exists; it builds the
	/// same character and costume lists as CreateEvent, then asks the loader for each listed
	/// costume and each character's default. Poll IsEndLoadResource until it returns true before
	/// calling Init.
	/// </summary>
	public static void LoadResource(TextAsset eventData)
	{
		CdataStruct dataStruct = new CdataStruct();
		ZDS_Tevent_data data = new ZDS_Tevent_data();

		_charaIdList = new List<int>();
		_costumeIdList = new List<List<int>>();

		// Only character ids and costumes are collected here; object, motion and sound lists are
		// left to CreateEvent.
		dataStruct.ImportData(eventData);

		int charaId;
		int costumeId;

		{
			int index;
			for (int i = 0; i < dataStruct.GetDataCount(); i++)
			{
				data.Parse(dataStruct, i);
				switch ((eEventCommand)data.command)
				{
				case eEventCommand.Talk:
				case eEventCommand.Popup:
				case eEventCommand.CharaShow:
				case eEventCommand.CharaHide:
				case eEventCommand.CharaMoveTo:
				case eEventCommand.CharaMoveToAdd:
				case eEventCommand.CharaMoveToSub:
				case eEventCommand.CharaMotion:
				case eEventCommand.CharaFace:
				case eEventCommand.CharaMouth:
				case eEventCommand.CharaDirection:
				case eEventCommand.ObjectShow:
				case eEventCommand.ObjectHide:
				case eEventCommand.ObjectMoveTo:
				case eEventCommand.ObjectMotion:
				case eEventCommand.ObjectMoveToAdd:
				case eEventCommand.ObjectMoveToSub:
					// who values that are not integers are objects and need no costume load.
					if (!string.IsNullOrEmpty(data.who) && int.TryParse(data.who, out charaId))
					{
						index = _charaIdList.IndexOf(charaId);
						if (index < 0)
						{
							index = _charaIdList.Count;
							_charaIdList.Add(charaId);
							_costumeIdList.Add(new List<int>());
						}
						if (data.costume != 0 && !_costumeIdList[index].Contains((int)data.costume))
						{
							_costumeIdList[index].Add((int)data.costume);
						}
					}
					break;
				}
				switch ((eEventCommand)data.command)
				{
				case eEventCommand.CharaMoveTo:
				case eEventCommand.CharaMoveToAdd:
				case eEventCommand.CharaMoveToSub:
				case eEventCommand.ObjectMoveToAdd:
				case eEventCommand.ObjectMoveToSub:
				case eEventCommand.Talk:
				case eEventCommand.ObjectMoveTo:
					// Target characters are listed with no costumes, so only their default model
					// is loaded.
					if (!string.IsNullOrEmpty(data.target) && int.TryParse(data.target, out charaId) && _charaIdList.IndexOf(charaId) < 0)
					{
						_charaIdList.Add(charaId);
						_costumeIdList.Add(new List<int>());
					}
					break;
				}
			}
		}

		// Each character loads its listed costumes plus its default.
		for (int i = 0; i < _charaIdList.Count; i++)
		{
			charaId = _charaIdList[i];
			for (int j = 0; j < _costumeIdList[i].Count; j++)
			{
				costumeId = _costumeIdList[i][j];
				CcostumeLoader.LoadCostumeAtCostumeID(charaId, costumeId);
			}
			CcostumeLoader.LoadCostumeAtCharaID(charaId);
		}
	}


	/// <summary>
	/// True when every listed costume and every character's default report done; with no characters
	/// it is true at once.
	/// </summary>
	public static bool IsEndLoadResource()
	{
		bool isEnd = true;
		int charaId;
		int costumeId;

		for (int i = 0; i < _charaIdList.Count; i++)
		{
			charaId = _charaIdList[i];
			for (int j = 0; j < _costumeIdList[i].Count; j++)
			{
				costumeId = _costumeIdList[i][j];
				if (!CcostumeLoader.IsEndCostumeAtCostumeID(charaId, costumeId))
				{
					isEnd = false;
					break;
				}
			}
			if (!CcostumeLoader.IsEndCostumeAtCharaID(charaId))
			{
				isEnd = false;
				break;
			}
		}
		return isEnd;
	}


	/// <summary>
	/// Unloads every listed costume and default, then empties the lists; a second call finds empty
	/// lists and does nothing.
	/// </summary>
	public static void UnloadResource()
	{
		int charaId;
		int costumeId;

		if (_charaIdList != null)
		{
			for (int i = 0; i < _charaIdList.Count; i++)
			{
				charaId = _charaIdList[i];
				for (int j = 0; j < _costumeIdList[i].Count; j++)
				{
					costumeId = _costumeIdList[i][j];
					CcostumeLoader.UnloadCostumeAtCostumeID(charaId, costumeId);
				}
				CcostumeLoader.UnloadCostumeAtCharaID(charaId);
				_costumeIdList[i].Clear();
			}
			_charaIdList.Clear();
			_costumeIdList.Clear();
		}
	}


	/// <summary>
	/// Needs CreateEvent and finished costume loading first. Creates command states, a hidden model
	/// per listed costume plus a default per character, and a hidden instance per object prefab,
	/// then resets choice buttons, sound ids and flags.
	/// </summary>
	public void Init()
	{
		int charaId;
		int costumeId;

		// One state per command, so _commandState indices match _eventCommand.
		_commandState = new CcommandState[_eventCommand.Length];
		for (int i = 0; i < _commandState.Length; i++)
		{
			_commandState[i] = new CcommandState();
		}

		GameObject gameObj;

		// Costume models are built first and the default costume 0 last for each character.
		_chara = new Dictionary<int, Dictionary<int, CobjectState>>();
		for (int i = 0; i < _charaIdList.Count; i++)
		{
			charaId = _charaIdList[i];
			_chara.Add(charaId, new Dictionary<int, CobjectState>());
			for (int j = 0; j < _costumeIdList[i].Count; j++)
			{
				costumeId = _costumeIdList[i][j];
				// A costume's model must already be loaded, or Instantiate gets nothing.
				gameObj = (GameObject)Instantiate(CcostumeLoader.GetModelAtCostumeID(charaId, costumeId));
				_chara[charaId].Add(costumeId, new CobjectState());
				_chara[charaId][costumeId].name = gameObj.name;
				_chara[charaId][costumeId].charaId = charaId;
				_chara[charaId][costumeId].costumeId = costumeId;
				_chara[charaId][costumeId].gameObj = gameObj;
				_chara[charaId][costumeId].model = gameObj.GetComponent<Clive2DModel>();
				if (_chara[charaId][costumeId].model != null)
				{
					Texture2D[] tex = CcostumeLoader.GetCostumeAtCostumeID(charaId, costumeId);
					_chara[charaId][costumeId].model.SetTextures(0, tex);
					_chara[charaId][costumeId].model.LoadModel();
					_chara[charaId][costumeId].model.InitMotionFiles(MotionPlayNum);
					if (_live2DDir != null)
					{
						gameObj.transform.SetParent(_live2DDir, false);
					}
				}
				// Instances are hidden by zero scale, not by deactivation; SetCharaCostume swaps
				// costumes by moving this scale between instances.
				_chara[charaId][costumeId].gameObj.transform.localScale = Vector3.zero;
			}
			// Every character also gets costume 0, which CharaTexDefault and the initial
			// _enableCostumeId value depend on.
			gameObj = (GameObject)Instantiate(CcostumeLoader.GetModelAtCharaID(charaId));
			_chara[charaId].Add(0, new CobjectState());
			_chara[charaId][0].name = gameObj.name;
			_chara[charaId][0].charaId = charaId;
			_chara[charaId][0].costumeId = 0;
			_chara[charaId][0].gameObj = gameObj;
			_chara[charaId][0].model = gameObj.GetComponent<Clive2DModel>();
			if (_chara[charaId][0].model != null)
			{
				Texture2D[] tex = CcostumeLoader.GetCostumeAtCharaID(charaId);
				_chara[charaId][0].model.SetTextures(0, tex);
				_chara[charaId][0].model.LoadModel();
				_chara[charaId][0].model.InitMotionFiles(MotionPlayNum);
				if (_live2DDir != null)
				{
					gameObj.transform.SetParent(_live2DDir, false);
				}
			}
			_chara[charaId][0].gameObj.transform.localScale = Vector3.zero;

			// The current costume starts at 0 and survives a later Init for the same character.
			if (!_enableCostumeId.ContainsKey(charaId))
			{
				_enableCostumeId.Add(charaId, 0);
			}
		}

		// One state per prefab slot, so object indices from commands stay valid even when a prefab
		// is missing.
		_object = new CobjectState[_objectPrefab.Length];
		for (int i = 0; i < _objectPrefab.Length; i++)
		{
			_object[i] = new CobjectState();
			if (_objectPrefab[i] != null)
			{
				gameObj = (GameObject)Instantiate(_objectPrefab[i]);
				_object[i].name = _objectPrefab[i].name;
				_object[i].gameObj = gameObj;
				_object[i].sprite = gameObj.GetComponent<SpriteRenderer>();
				_object[i].gui = gameObj.GetComponent<CguiObject>();
				_object[i].ae = gameObj.GetComponent<CguiAe>();
				_object[i].effect = gameObj.GetComponent<Cparticles>();
				_object[i].gameObj.transform.localScale = Vector3.zero;
			}
			else
			{
				// A missing prefab still gets a state, but with no game object.
				_object[i].name = "dummy" + i;
				_object[i].gameObj = null;
				_object[i].sprite = null;
				_object[i].gui = null;
				_object[i].ae = null;
				_object[i].effect = null;
				Debug.LogError("エモーション等に存在しないオブジェクト名が指定されています。");
			}
		}

		// 複数選択gui用
		_selectBtnToLabelNo = new int[4];

		// No BGM is playing and no sound is tracked at start.
		_bgmPlayId = -1;
		_sePlayId = new Dictionary<int, int>();

		// All 32 flags start off.
		_eventFlag = new bool[EventFlagMaxNum];
	}


	/// <summary>
	/// Sound resources are removed first, then character instances are destroyed while the static
	/// lists still name them, then UnloadResource empties those lists, and finally object effects
	/// are stopped and objects destroyed.
	/// </summary>
	public void Term()
	{
		// サウンド削除
		if (_eventSoundRes != null)
		{
			CsoundManagerCri.Instance.RemoveResources(_eventSoundRes);
			_eventSoundRes = null;
		}

		int charaId;
		int costumeId;

		// Walks the same lists Init used, so every instance is found; this must run before
		// UnloadResource clears them.
		if (_chara != null)
		{
			for (int i = 0; i < _charaIdList.Count; i++)
			{
				charaId = _charaIdList[i];
				for (int j = 0; j < _costumeIdList[i].Count; j++)
				{
					costumeId = _costumeIdList[i][j];
					if (_chara[charaId][costumeId].gameObj != null)
					{
						Destroy(_chara[charaId][costumeId].gameObj);
					}
				}
				if (_chara[charaId][0].gameObj != null)
				{
					Destroy(_chara[charaId][0].gameObj);
				}
			}
			_chara = null;
		}
		// Clears the static lists shared with LoadResource.
		UnloadResource();

		if (_object != null)
		{
			for (int i = 0; i < _object.Length; i++)
			{
				// Effects are stopped through the manager, because they are not children of the
				// object.
				if (_object[i].effectPlayId != -1)
				{
					CeffectManager.Instance.Stop(_object[i].effectPlayId);
				}
				if (_object[i].gameObj != null)
				{
					Destroy(_object[i].gameObj);
				}
			}
			_object = null;
		}
	}


	/// <summary>
	/// Per-frame driver: starts commands that are Ready, waits out delays and downloads, advances
	/// commands in Play, updates camera and object shake, emotion follow and effects, and, when the
	/// gating command has ended, resolves choices, jumps and skipping before making the next
	/// command Ready.
	/// </summary>
	public void Run()
	{
		// Auto start only acts while idle, so it never restarts a running event.
		if (_autoEventStart)
		{
			if (_state == eState.Non)
			{
				Play();
			}
		}

		// Nothing runs until Play sets the state.
		if (_state == eState.Non)
		{
			return;
		}

		//コマンドがなければ
		if (_eventCommand == null)
		{
			return;
		}

		//全てスキップならば全てスキップをする
		if (_allSkip)
		{
			// Skip acts only once, because it returns when _skipped is already set.
			Skip();
		}

		// Frame time, forced to zero while paused.
		float upd = Ctime.GetUpdate();
		if (_pause)
		{
			upd = 0.0f;
		}

		CeventCommand com;
		CcommandState state;
		CobjectState obj;
		int charaId;
		int costumeId;
		bool done;
		bool calced = false;
		bool isHide;
		Vector3 localPos;
		Vector3 camPos;
		float rate;
		int somePointIndex;
		int targetEventNo;

		// Ended commands fall through the switch, so only Ready, waiting and playing commands do
		// work.
		if (!_pause)
		{
			// The bound is read again each iteration, so a command made Ready inside this loop is
			// handled in the same frame.
			for (int i = 0; i <= _lastCommandNo; i++)
			{
				com = _eventCommand[i];
				state = _commandState[i];

				switch (state.flow)
				{
				// A command needs to wait only when it has a sound that has not finished
				// downloading; while skipping, it plays at once even so.
				case CcommandState.eComFlow.Ready:
					done = true;
					if (com._soundIdx >= 0 && !string.IsNullOrEmpty(com._soundName) && !_eventFlow.IsSoundDownloadEnd(com._soundName))
					{
						done = false;
					}
					// Waiting for a download also counts down the delay at the same time.
					if (!_skipped && !done)
					{
						_commandState[i].flow = CcommandState.eComFlow.SoundWait;
						_commandState[i].delayCnt = _eventCommand[i]._delay;
					}
					else if (_eventCommand[i]._delay <= 0.0f)
					{
						PlayCommand(i, _skipped);
						_commandState[i].flow = CcommandState.eComFlow.Play;
						_commandState[i].step = 0;
						_commandState[i].time = 0.0f;
						_commandState[i].delayCnt = 0.0f;
					}
					else
					{
						_commandState[i].flow = CcommandState.eComFlow.DelayWait;
						_commandState[i].delayCnt = _eventCommand[i]._delay;
					}
					// Non-wait chaining: when the newest command is NonWait and not a SelectStart
					// or Dialog, the next command becomes Ready now. With command 0 NonWait and
					// command 1 a Talk, both start in the same frame.
					if (_eventCommand[i]._calcWaitType == eEventCalcWaitType.NonWait &&
						_eventCommand[i]._command != eEventCommand.SelectStart &&
						_eventCommand[i]._command != eEventCommand.Dialog &&
						i == _lastCommandNo &&
						_lastCommandNo < _eventCommand.Length - 1)
					{
						// When the gating command is the non-wait one, the gate moves on with it;
						// otherwise only the newest index grows and the gate stays on the waiting
						// command.
						if (_calcCommandNo == _lastCommandNo)
						{
							_calcCommandNo++;
							_lastCommandNo = _calcCommandNo;
						}
						else
						{
							_lastCommandNo++;
						}
						_commandState[_lastCommandNo].Clear();
						_commandState[_lastCommandNo].flow = CcommandState.eComFlow.Ready;
					}
					break;
				// Both conditions are needed: the delay has run out and the sound has finished
				// downloading.
				case CcommandState.eComFlow.SoundWait:
					if (_commandState[i].delayCnt > 0.0f)
					{
						_commandState[i].delayCnt -= upd;
					}
					if (_commandState[i].delayCnt <= 0.0f &&
						_eventFlow.IsSoundDownloadEnd(com._soundName))
					{
						PlayCommand(i, _skipped);
						_commandState[i].flow = CcommandState.eComFlow.Play;
						_commandState[i].step = 0;
						_commandState[i].time = 0.0f;
					}
					break;
				case CcommandState.eComFlow.DelayWait:
					_commandState[i].delayCnt -= upd;
					if (_commandState[i].delayCnt <= 0.0f)
					{
						PlayCommand(i, _skipped);
						_commandState[i].flow = CcommandState.eComFlow.Play;
						_commandState[i].step = 0;
						_commandState[i].time = 0.0f;
					}
					break;
				// CalcCommand is called every frame; time only grows while it reports unfinished.
				case CcommandState.eComFlow.Play:
					done = CalcCommand(i, _skipped);
					// TextEndToNext: when the gating message is waiting for input, the next
					// command starts while the message stays up.
					if (_eventCommand[i]._calcWaitType == eEventCalcWaitType.TextEndToNext &&
						i == _calcCommandNo &&
						i == _lastCommandNo &&
						i < _eventCommand.Length - 1 &&
						IsMessageStay())
					{
						_lastCommandNo++;
						_commandState[_lastCommandNo].Clear();
						_commandState[_lastCommandNo].flow = CcommandState.eComFlow.Ready;
					}
					if (!done)
					{
						_commandState[i].time += upd;
					}
					else
					{
						_commandState[i].flow = CcommandState.eComFlow.End;
					}
					break;
				}
			}

			//ゆれ
			if (_worldVibrate || _guiVibrate)
			{
				// rate shrinks the shake linearly for the Sub variants: with time 1.0 and 0.25 s
				// elapsed, rate is 0.75, so a power of 10 gives x offsets in ±7.5.
				rate = 1.0f;
				if (_vibrateSub && _vibrateTime > 0.0f)
				{
					rate = 1.0f - _vibrateCnt / _vibrateTime;
				}
				localPos = Vector3.zero;
				// The offset is written as the camera's x and y, not added to them, so cameras are
				// assumed to sit at x 0, y 0.
				localPos.x = _vibratePow.x * Random.Range(-1.0f, 1.0f) * rate;
				localPos.y = _vibratePow.y * Random.Range(-1.0f, 1.0f) * rate;
				if (_worldVibrate)
				{
					for (int i = 0; i < _worldCamera.Length; i++)
					{
						camPos = _worldCamera[i].transform.localPosition;
						camPos.x = localPos.x;
						camPos.y = localPos.y;
						_worldCamera[i].transform.localPosition = camPos;
					}
				}
				if (_guiVibrate)
				{
					for (int i = 0; i < _guiCamera.Length; i++)
					{
						camPos = _guiCamera[i].transform.localPosition;
						camPos.x = localPos.x;
						camPos.y = localPos.y;
						_guiCamera[i].transform.localPosition = camPos;
					}
				}
				// An untimed shake (time 0) keeps running until an End command; a timed one puts
				// the cameras back at x 0, y 0 when its time is used up.
				if (_vibrateTime > 0.0f)
				{
					_vibrateCnt += Ctime.GetUpdate();
					// Real frame time is used here, not the paused value, but this block only runs
					// while not paused.
					if (_vibrateCnt >= _vibrateTime)
					{
						_vibrateCnt = _vibrateTime;
						if (_worldVibrate)
						{
							for (int i = 0; i < _worldCamera.Length; i++)
							{
								camPos = _worldCamera[i].transform.localPosition;
								camPos.x = 0.0f;
								camPos.y = 0.0f;
								_worldCamera[i].transform.localPosition = camPos;
							}
							_worldVibrate = false;
						}
						if (_guiVibrate)
						{
							for (int i = 0; i < _guiCamera.Length; i++)
							{
								camPos = _guiCamera[i].transform.localPosition;
								camPos.x = 0.0f;
								camPos.y = 0.0f;
								_guiCamera[i].transform.localPosition = camPos;
							}
							_guiVibrate = false;
						}
					}
				}
			}

			//キャラクター
			for (int i = 0; i < _charaIdList.Count; i++)
			{
				// Every costume instance and the default are updated, whether shown or not.
				charaId = _charaIdList[i];
				for (int j = 0; j < _costumeIdList[i].Count; j++)
				{
					costumeId = _costumeIdList[i][j];
					obj = _chara[charaId][costumeId];
					CalcObjectVibrate(obj);
				}
				obj = _chara[charaId][0];
				CalcObjectVibrate(obj);
			}

			// エモーション
			for (int i = 0; i < _object.Length; i++)
			{
				// Event objects shake the same way around their own base positions.
				CalcObjectVibrate(_object[i]);
			}

			//モーション　時間進行
			if (_motionCommandPlayed)
			{
				// Motion time only counts while the motion flag is set.
				_motionElapsedTime += upd;
			}

			for (int i = 0; i < _object.Length; i++)
			{
				// Followed emotions are moved every frame, so they stay on a character that moves
				// or shakes.
				if (_object[i].emotionTargetFollow)
				{
					SetEmotionFollow(_object[i]);
				}
			}

			for (int i = 0; i < _object.Length; i++)
			{
				// Clears ids of effects that have finished on their own, so ObjectHide and Term do
				// not stop them again.
				if (_object[i].effectPlayId != -1 && !CeffectManager.Instance.IsPlay(_object[i].effectPlayId))
				{
					_object[i].effectPlayId = -1;
				}
			}

			// Advances only when the gating command has ended. Choices and jumps set both indices
			// to the Label's position, and the increment after them starts the command after the
			// Label.
			if (_calcCommandNo < _eventCommand.Length &&
				_commandState[_calcCommandNo].flow == CcommandState.eComFlow.End)
			{
				// 選択
				if (_eventCommand[_calcCommandNo]._command == eEventCommand.SelectStart && _selectChoiceLabelNo != -1)
				{
					// Each later check reads the command at the current index, so once a jump or
					// choice has moved it onto a Label, the remaining checks see that Label and do
					// nothing.
					_calcCommandNo = _selectChoiceLabelNo;
					_lastCommandNo = _selectChoiceLabelNo;
				}
				// ジャンプ
				if (_eventCommand[_calcCommandNo]._command == eEventCommand.Jump && _eventCommand[_calcCommandNo]._targetObjIdx >= 0)
				{
					// Type 0 jumps always; type 1 to 31 jumps only when that flag is on; other
					// types never jump.
					somePointIndex = _eventCommand[_calcCommandNo]._type;
					if (somePointIndex == 0)
					{
						_calcCommandNo = _eventCommand[_calcCommandNo]._targetObjIdx;
						_lastCommandNo = _calcCommandNo;
					}
					else if (somePointIndex > 0 && somePointIndex < EventFlagMaxNum && _eventFlag[somePointIndex])
					{
						_calcCommandNo = _eventCommand[_calcCommandNo]._targetObjIdx;
						_lastCommandNo = _calcCommandNo;
					}
				}
				// ハートの数でジャンプ
				if (_eventCommand[_calcCommandNo]._command == eEventCommand.JumpDearGeq && _eventCommand[_calcCommandNo]._targetObjIdx >= 0)
				{
					// Jumps when the affection value is at least the command's type; JumpDearLss
					// below jumps when it is lower.
					targetEventNo = _eventCommand[_calcCommandNo]._type;
					if (_dear >= targetEventNo)
					{
						_calcCommandNo = _eventCommand[_calcCommandNo]._targetObjIdx;
						_lastCommandNo = _calcCommandNo;
					}
				}
				if (_eventCommand[_calcCommandNo]._command == eEventCommand.JumpDearLss && _eventCommand[_calcCommandNo]._targetObjIdx >= 0)
				{
					targetEventNo = _eventCommand[_calcCommandNo]._type;
					if (_dear < targetEventNo)
					{
						_calcCommandNo = _eventCommand[_calcCommandNo]._targetObjIdx;
						_lastCommandNo = _calcCommandNo;
					}
				}
				// アイテムの数でジャンプ
				if (_eventCommand[_calcCommandNo]._command == eEventCommand.JumpItemGeq && _eventCommand[_calcCommandNo]._targetObjIdx >= 0)
				{
					// Compares the command's own idx value with its type, both read from the row.
					somePointIndex = _eventCommand[_calcCommandNo]._idx;
					targetEventNo = _eventCommand[_calcCommandNo]._type;
					if (somePointIndex >= targetEventNo)
					{
						_calcCommandNo = _eventCommand[_calcCommandNo]._targetObjIdx;
						_lastCommandNo = _calcCommandNo;
					}
				}
				if (_eventCommand[_calcCommandNo]._command == eEventCommand.JumpItemLss && _eventCommand[_calcCommandNo]._targetObjIdx >= 0)
				{
					somePointIndex = _eventCommand[_calcCommandNo]._idx;
					targetEventNo = _eventCommand[_calcCommandNo]._type;
					if (somePointIndex < targetEventNo)
					{
						_calcCommandNo = _eventCommand[_calcCommandNo]._targetObjIdx;
						_lastCommandNo = _calcCommandNo;
					}
				}

				// 次
				_lastCommandNo++;
				// With a Label at 10 as the jump target, the indices become 10 and then 11 here,
				// so command 11 is made Ready next.
				_calcCommandNo = _lastCommandNo;

				// Past the end nothing is made Ready, and the end check below stops the event.
				if (_calcCommandNo < _eventCommand.Length)
				{
					// 次の行
					_commandState[_calcCommandNo].Clear();
					_commandState[_calcCommandNo].flow = CcommandState.eComFlow.Ready;
				}

				// スキップ処理
				if (_skipped)
				{
					// スキップ設定が全てスキップの場合
					if (_allSkip)
					{
						// SkipAll plays and resolves every remaining command in this one frame,
						// without following jumps, then the event ends.
						for (int i = _calcCommandNo; i < _eventCommand.Length; i++)
						{
							// 選択肢、選択肢ジャンプ、ダイアログコマンド以外
							if (_eventCommand[i]._command != eEventCommand.SelectStart &&
								_eventCommand[i]._command != eEventCommand.SelectTo &&
								_eventCommand[i]._command != eEventCommand.Dialog)
							{
								PlayCommand(i, true);
								CalcCommand(i, true);
							}
						}
						// Marks the event as finished; Run sets the state to Non below.
						calced = true;
					}
					// スキップ設定が未読の場合
					else
					{
						// Skipping unread text: first a forward scan, following jumps, checks
						// whether a SelectStart or Dialog lies ahead; isHide records that result.
						calced = true;
						isHide = false;
						// Each jump sets i to the Label, and the loop's increment moves past it.
						for (int i = _calcCommandNo; i < _eventCommand.Length; i++)
						{
							// 選択肢でストップする前に未読を飛ばすの停止
							if (_eventCommand[i]._command == eEventCommand.SelectStart ||
								_eventCommand[i]._command == eEventCommand.Dialog)
							{
								// Reaching a choice or dialog means the player must still decide
								// there.
								isHide = true;
								break;
							}
							if (_eventCommand[i]._command == eEventCommand.Jump && _eventCommand[i]._targetObjIdx >= 0)
							{
								// These branches copy the jump rules from the gate logic above so
								// the scan follows the same path the event will take.
								somePointIndex = _eventCommand[i]._type;
								if (somePointIndex == 0)
								{
									i = _eventCommand[i]._targetObjIdx;
								}
								else if (somePointIndex > 0 && somePointIndex < EventFlagMaxNum && _eventFlag[somePointIndex])
								{
									i = _eventCommand[i]._targetObjIdx;
								}
							}
							// ハートの数でジャンプ
							else if (_eventCommand[i]._command == eEventCommand.JumpDearGeq && _eventCommand[i]._targetObjIdx >= 0)
							{
								targetEventNo = _eventCommand[i]._type;
								if (_dear >= targetEventNo)
								{
									i = _eventCommand[i]._targetObjIdx;
								}
							}
							else if (_eventCommand[i]._command == eEventCommand.JumpDearLss && _eventCommand[i]._targetObjIdx >= 0)
							{
								targetEventNo = _eventCommand[i]._type;
								if (_dear < targetEventNo)
								{
									i = _eventCommand[i]._targetObjIdx;
								}
							}
							// アイテムの数でジャンプ
							else if (_eventCommand[i]._command == eEventCommand.JumpItemGeq && _eventCommand[i]._targetObjIdx >= 0)
							{
								somePointIndex = _eventCommand[i]._idx;
								targetEventNo = _eventCommand[i]._type;
								if (somePointIndex >= targetEventNo)
								{
									i = _eventCommand[i]._targetObjIdx;
								}
							}
							else if (_eventCommand[i]._command == eEventCommand.JumpItemLss && _eventCommand[i]._targetObjIdx >= 0)
							{
								somePointIndex = _eventCommand[i]._idx;
								targetEventNo = _eventCommand[i]._type;
								if (somePointIndex < targetEventNo)
								{
									i = _eventCommand[i]._targetObjIdx;
								}
							}
						}
						// Walks the same path again: it stops at the first SelectStart or Dialog,
						// follows jumps, and ends or plays instantly every other command.
						while (_calcCommandNo < _eventCommand.Length)
						{
							// 選択肢（設定で未読をとばすを選んでいると停止）、ダイアログ
							if (_eventCommand[_calcCommandNo]._command == eEventCommand.SelectStart ||
								_eventCommand[_calcCommandNo]._command == eEventCommand.Dialog)
							{
								// The choice or dialog is started normally, skipping is switched
								// off, and the event goes on from there.
								PlayCommand(_calcCommandNo, false);
								_skipped = false;
								calced = false;
								_commandState[_calcCommandNo].flow = CcommandState.eComFlow.Play;
								_commandState[_calcCommandNo].step = 0;
								_commandState[_calcCommandNo].time = 0.0f;
								break;
							}
							// ジャンプ
							else if (_eventCommand[_calcCommandNo]._command == eEventCommand.Jump && _eventCommand[_calcCommandNo]._targetObjIdx >= 0)
							{
								somePointIndex = _eventCommand[_calcCommandNo]._type;
								if (somePointIndex == 0)
								{
									_calcCommandNo = _eventCommand[_calcCommandNo]._targetObjIdx;
								}
								else if (somePointIndex > 0 && somePointIndex < EventFlagMaxNum && _eventFlag[somePointIndex])
								{
									_calcCommandNo = _eventCommand[_calcCommandNo]._targetObjIdx;
								}
							}
							// ハートの数でジャンプ
							else if (_eventCommand[_calcCommandNo]._command == eEventCommand.JumpDearGeq && _eventCommand[_calcCommandNo]._targetObjIdx >= 0)
							{
								targetEventNo = _eventCommand[_calcCommandNo]._type;
								if (_dear >= targetEventNo)
								{
									_calcCommandNo = _eventCommand[_calcCommandNo]._targetObjIdx;
								}
							}
							else if (_eventCommand[_calcCommandNo]._command == eEventCommand.JumpDearLss && _eventCommand[_calcCommandNo]._targetObjIdx >= 0)
							{
								targetEventNo = _eventCommand[_calcCommandNo]._type;
								if (_dear < targetEventNo)
								{
									_calcCommandNo = _eventCommand[_calcCommandNo]._targetObjIdx;
								}
							}
							// アイテムの数でジャンプ
							else if (_eventCommand[_calcCommandNo]._command == eEventCommand.JumpItemGeq && _eventCommand[_calcCommandNo]._targetObjIdx >= 0)
							{
								somePointIndex = _eventCommand[_calcCommandNo]._idx;
								targetEventNo = _eventCommand[_calcCommandNo]._type;
								if (somePointIndex >= targetEventNo)
								{
									_calcCommandNo = _eventCommand[_calcCommandNo]._targetObjIdx;
								}
							}
							else if (_eventCommand[_calcCommandNo]._command == eEventCommand.JumpItemLss && _eventCommand[_calcCommandNo]._targetObjIdx >= 0)
							{
								somePointIndex = _eventCommand[_calcCommandNo]._idx;
								targetEventNo = _eventCommand[_calcCommandNo]._type;
								if (somePointIndex < targetEventNo)
								{
									_calcCommandNo = _eventCommand[_calcCommandNo]._targetObjIdx;
								}
							}
							else
							{
								// Commands are only played when a choice or dialog lies ahead, so
								// the scene is in the right state when it appears; otherwise they
								// are just marked ended and the event finishes.
								if (isHide)
								{
									PlayCommand(_calcCommandNo, true);
									CalcCommand(_calcCommandNo, true);
								}
								// Marked ended here; the gate logic does not run on them during
								// this walk.
								_commandState[_calcCommandNo].flow = CcommandState.eComFlow.End;
							}
							_calcCommandNo++;
						}
						// With no stop point the index is past the end, and calced stays true.
						_lastCommandNo = _calcCommandNo;
					}
				}
			}
		}

		// イベント終了チェック
		if (_calcCommandNo >= _eventCommand.Length)
		{
			// Past the last command the event is over.
			calced = true;
		}

		// 終了
		if (calced)
		{
			// Set after the frame's work, so the last command still got its final update.
			_state = eState.Non;
		}
	}


	// イベント開始
	public void Play()
	{
		// Starts the event from command 0: puts character models back under the model parent,
		// makes command 0 Ready, and resets skip, choices, shaking, motion timers, the log, auto
		// play, voice tracking and the dialog handshake. Needs Init and a log GUI first.
		if (_live2DDir != null)
		{
			int charaId;
			int costumeId;

			for (int i = 0; i < _charaIdList.Count; i++)
			{
				charaId = _charaIdList[i];
				for (int j = 0; j < _costumeIdList[i].Count; j++)
				{
					costumeId = _costumeIdList[i][j];
					if (_chara[charaId][costumeId].gameObj != null)
					{
						_chara[charaId][costumeId].gameObj.transform.SetParent(_live2DDir, false);
					}
				}
				if (_chara[charaId][0].gameObj != null)
				{
					_chara[charaId][0].gameObj.transform.SetParent(_live2DDir, false);
				}
			}
		}
		_state = eState.Play;
		_calcCommandNo = 0;
		_lastCommandNo = 0;
		_commandState[0].Clear();
		_commandState[0].flow = CcommandState.eComFlow.Ready;
		_skipped = false;
		_allSkip = false;
		_selectChoiceNum = 0;
		_selectChoiceLabelNo = -1;
		_selectBtnNo = -1;
		_selectTime = SelectTime;
		_selectTimeup = false;
		_worldVibrate = false;
		_guiVibrate = false;
		_motionCommandPlayed = false;
		_motionElapsedTime = 0.0f;
		_motionProceeded = false;

		_logGui.ClearText();
		_logCount = 0;
		_logVoiceList.Clear();
		_logVoiceIdx = -1;

		_autoPlay = false;
		_playingVoiceIdx = -1;
		_messageWaitCnt = 0.0f;

		_dialogOpenRequest = false;
		_dialogOpened = false;
		_dialogClosed = false;
		_dialogAutoCloseRequest = false;
		_dialogTitle = string.Empty;
		_dialogText = string.Empty;
	}


	// 進行 次のコマンドへ進む。(ページ送りに相当)
	public void Proceed()
	{
		// Passes a tap to every command now in Play, so a message and a move started together both
		// react.
		if (_state == eState.Play && _eventCommand != null)
		{
			for (int i = 0; i <= _lastCommandNo; i++)
			{
				if (_commandState[i].flow == CcommandState.eComFlow.Play)
				{
					ProceedCommand(i);
				}
			}
			_messageRetry = false;
		}
	}


	// スキップ
	public void Skip()
	{
		// Calls Proceed first so the current message finishes at once, then stops voice layer 6;
		// the guard makes repeated calls do nothing.
		if (_state == eState.Play && !_skipped)
		{
			Proceed();
			_skipped = true;
			CsoundManagerCri.Instance.StopLayer(6, 0.0f);
			_playingVoiceIdx = -1;
			_messageRetry = false;
		}
	}


	// 全てスキップ
	public void SkipAll()
	{
		// Only sets the flag; the next Run calls Skip and the skip pass then resolves every
		// remaining command.
		_allSkip = true;
	}


	// 選択肢へ戻る
	public void BackToSelect()
	{
		// Searches backward from the command before the gate for the latest SelectStart; with
		// none, it stops at command 0. With the gate at 12 and a SelectStart at 8, play restarts
		// at 8. The stored choice results are left as they are.
		int cmdNo = _calcCommandNo;
		if (_calcCommandNo > 0)
		{
			cmdNo = _calcCommandNo - 1;
			for (; cmdNo > 0; cmdNo--)
			{
				if (_eventCommand[cmdNo]._command == eEventCommand.SelectStart)
				{
					break;
				}
			}
		}

		_calcCommandNo = cmdNo;
		_lastCommandNo = cmdNo;
		_commandState[cmdNo].Clear();
		_commandState[cmdNo].flow = CcommandState.eComFlow.Ready;

		_selectChoiceNum = 0;
		_selectChoiceLabelNo = -1;
		_selectBtnNo = -1;
		_selectTime = SelectTime;
		_selectTimeup = false;

		_messageRetry = false;
	}


	// 選択肢から戻る
	public void BackToMessage()
	{
		// Searches backward from the gate itself for the latest Talk or MessageText with text, or
		// command 0; _messageRetry makes the replay reuse the stored mouth timing. Later commands
		// are not undone.
		int cmdNo = _calcCommandNo;
		if (_calcCommandNo > 0)
		{
			cmdNo = _calcCommandNo;
			for (; cmdNo > 0; cmdNo--)
			{
				if ((_eventCommand[cmdNo]._command == eEventCommand.Talk ||
					 _eventCommand[cmdNo]._command == eEventCommand.MessageText) &&
					!string.IsNullOrEmpty(_eventCommand[cmdNo]._text))
				{
					break;
				}
			}
		}

		_calcCommandNo = cmdNo;
		_lastCommandNo = cmdNo;
		_commandState[cmdNo].Clear();
		_commandState[cmdNo].flow = CcommandState.eComFlow.Ready;

		_selectChoiceNum = 0;
		_selectChoiceLabelNo = -1;
		_selectBtnNo = -1;
		_selectTime = SelectTime;
		_selectTimeup = false;

		_messageRetry = true;
	}


	// 終了チェック
	public bool IsEnd()
	{
		// Also true before Play and after CreateEvent.
		return (_state == eState.Non);
	}


	// 会話中か
	public bool IsTalk()
	{
		// Scans the whole table, so it tells whether the event contains any Talk, Popup or
		// MessageText at all, not whether one is showing.
		int i;
		bool isTalk = false;
		for (i = 0; i < _eventCommand.Length; i++)
		{
			if (_eventCommand[i]._command == eEventCommand.Talk)
			{
				isTalk = true;
				break;
			}
			if (_eventCommand[i]._command == eEventCommand.Popup)
			{
				isTalk = true;
				break;
			}
			if (_eventCommand[i]._command == eEventCommand.MessageText)
			{
				isTalk = true;
				break;
			}
		}
		return isTalk;
	}


	/// <summary>
	/// Only commands up to the newest started index can be in Play.
	/// </summary>
	public bool IsCommandPlay(eEventCommand command)
	{
		CeventCommand com;
		CcommandState state;
		for (int i = 0; i <= _lastCommandNo; i++)
		{
			com = _eventCommand[i];
			state = _commandState[i];
			if (state.flow == CcommandState.eComFlow.Play && com._command == command)
			{
				return true;
			}
		}
		return false;
	}


	// メッセージ中か
	public bool IsMessageActive()
	{
		// True while a Talk or MessageText is in Play, whether typing or waiting for input.
		CeventCommand com;
		CcommandState state;

		for (int i = 0; i <= _lastCommandNo; i++)
		{
			com = _eventCommand[i];
			state = _commandState[i];
			if (state.flow == CcommandState.eComFlow.Play)
			{
				if (com._command == eEventCommand.Talk ||
					com._command == eEventCommand.MessageText)
				{
					return true;
				}
			}
		}
		return false;
	}


	// メッセージで送り待ちか
	public bool IsMessageStay()
	{
		// NonWait messages are left out, because the event moves on past them without input.
		CeventCommand com;
		CcommandState state;

		for (int i = 0; i <= _lastCommandNo; i++)
		{
			com = _eventCommand[i];
			state = _commandState[i];
			if (com._command == eEventCommand.Talk ||
				com._command == eEventCommand.MessageText)
			{
				if (com._calcWaitType != eEventCalcWaitType.NonWait)
				{
					if (state.flow == CcommandState.eComFlow.Play && state.step == (int)CcommandState.eMsgStep.InputWait)
					{
						return true;
					}
				}
			}
		}
		return false;
	}


	// 選択肢で結果待ちか
	public bool IsSelectStay()
	{
		// True while a SelectStart is in Play, that is, while its buttons are waiting.
		CeventCommand com;
		CcommandState state;
		for (int i = 0; i <= _lastCommandNo; i++)
		{
			com = _eventCommand[i];
			state = _commandState[i];
			if (com._command == eEventCommand.SelectStart && state.flow == CcommandState.eComFlow.Play)
			{
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// True for the frame between a SelectStart becoming Ready and starting.
	/// </summary>
	public bool IsSelectReady()
	{
		CeventCommand com;
		CcommandState state;
		for (int i = 0; i <= _lastCommandNo; i++)
		{
			com = _eventCommand[i];
			state = _commandState[i];
			if (com._command == eEventCommand.SelectStart && state.flow == CcommandState.eComFlow.Ready)
			{
				return true;
			}
		}
		return false;
	}


	// 選択肢：選択時間終了
	public bool IsSelectTimeup()
	{
		return _selectTimeup;
	}


	// 選択肢：選択数
	public int GetSelectNum()
	{
		return _selectChoiceNum;
	}


	public int GetSelectButtonNum()
	{
		return _selectBtnNum;
	}


	// 選択肢：現在選択中の場所
	public int GetSelectButtonNo()
	{
		return _selectBtnNo;
	}


	// 選択肢：経過時間
	public float GetSelectDoneTime()
	{
		return _selectTimeCnt;
	}


	// 選択肢：経過時間（%)
	public float GetSelectDoneTimeRate()
	{
		// Elapsed time over the limit: 2.5 s of 5 s gives 0.5.
		return _selectTimeCnt / _selectTime;
	}

	public bool IsMovieLandscape()
	{
		return (_movieType == eEventMovieType.Landscape);
	}


	public bool IsGuiHideAll()
	{
		return _guiHideAll;
	}


	public bool IsPlayBgm()
	{
		return (_bgmPlayId != -1);
	}


	/// <summary>
	/// Fades the BGM out over BgmStopTime and forgets its id.
	/// </summary>
	public void StopBgm()
	{
		if (_bgmPlayId != -1)
		{
			CsoundManagerCri.Instance.Stop(_bgmPlayId, BgmStopTime);
			_bgmPlayId = -1;
		}
	}


	public int GetLogVoiceIndex(int no)
	{
		// Returns -1 for entries without a voice and for numbers outside the log.
		if (_logVoiceList != null && no >= 0 && no < _logVoiceList.Count && _logVoiceList[no] >= 0)
		{
			return _logVoiceList[no];
		}
		else
		{
			return -1;
		}
	}


	public void SetAutoPlay(bool autoplay)
	{
		_autoPlay = autoplay;
	}


	public bool IsAutoPlay()
	{
		return _autoPlay;
	}


	// 選択肢：選択結果
	public int[] GetSelectChoicedIndex()
	{
		// Copies the choice results in the dictionary's enumeration order, where entries were
		// added in row order; with no choice points it returns an empty array, not null.
		int[] result = null;
		if (_selectChoicedIndex != null && _selectChoicedIndex.Count > 0)
		{
			result = new int[_selectChoicedIndex.Values.Count];
			_selectChoicedIndex.Values.CopyTo(result, 0);
		}
		else
		{
			result = new int[0];
		}
		return result;
	}


	/// <summary>
	/// Applies the start of one command: shows or swaps character models, starts motions, sounds,
	/// fades, GUIs, movies and shakes, and stores start and target values in the command state for
	/// CalcCommand. With skip true, timed changes are applied at their end value and most sounds,
	/// effects and GUIs are not started.
	/// </summary>
	private void PlayCommand(int comNo, bool skip)
	{
		CeventCommand com = _eventCommand[comNo];
		CcommandState state = _commandState[comNo];
		CobjectState targetObj = null;   // 対象となるオブジェクト
		CobjectState ctrlObj = null;     // 制御するオブジェクト（例：対象に移動させるオブジェクト）
		StudentMasterData charaParam = null;
		bool blend = true;
		bool restore = false;
		int charaId;
		int costumeId;
		int targetCharaId;
		int targetCostumeId;
		int i;
		int j;
		int index;
		int indexSnd;
		int findAndStop;
		Clive2DModel.ParamAnimData animData;
		string[] names;

		// Commands with no case here, such as Label, SelectTo and Jump, have nothing to start; Run
		// resolves them when they end.
		switch (com._command)
		{
		case eEventCommand.WaitTime:
			break;
		case eEventCommand.Talk:

			// A character id of 0 means the message has no speaker model.
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null && ctrlObj.model != null)
				{
					// Swaps costume instances only when the requested costume differs from the
					// current one, keeping the old instance's position and scale.
					if (costumeId != _enableCostumeId[charaId])
					{
						SetCharaCostume(charaId, costumeId);
						_enableCostumeId[charaId] = costumeId;
					}
					SetCharaShow(ctrlObj, com._pos, com._size, com._size);
					// restore forces the face motion to reload when the main motion is about to
					// change, even if the face index is the same.
					if (com._faceMotionIdx >= 0)
					{
						if (com._motionIdx >= 0 && ctrlObj.motionIdx[MotionPlayNo_Main] != com._motionIdx)
						{
							restore = true;
						}
						SetCharaMotion(ctrlObj, com._faceMotionIdx, MotionPlayNo_Face, eEventMotionLoopType.Normal, true, restore);
					}
					else if (com._faceType >= 0)
					{
						ctrlObj.model.SetFace((Clive2DModel.eFace)com._faceType);
					}
					// A Talk's main motion always goes to slot 0, with the loop mode taken from
					// the command's type.
					if (com._motionIdx >= 0)
					{
						SetCharaMotion(ctrlObj, com._motionIdx, MotionPlayNo_Main, (eEventMotionLoopType)com._type, true);
					}
					// Auto mouth runs only when the command has both a timing list and text.
					if (com._autoMouth != null && com._autoMouth.Length > 0 && !string.IsNullOrEmpty(com._text))
					{
						// A retried message keeps the earlier timing copy rather than taking the
						// command's again.
						if (!_messageRetry)
						{
							// 口ぱくを自動で
							_autoMouthTime = new float[com._autoMouth.Length];
							for (i = 0; i < _autoMouthTime.Length; i++)
							{
								_autoMouthTime[i] = com._autoMouth[i];
							}
						}
						// autoForm true and autoTime false: the built-in mouth pattern is cut to
						// the timing list.
						SetCharaMouthSequence(ctrlObj, com._text, AutoMouthInterval, true, false, _autoMouthTime);
					}
					if (com._pose >= 0)
					{
						ctrlObj.model.SetPose(com._pose);
					}
					// Colour is applied at once; no fade happens for Talk.
					state.setColor = com._color;
					state.targetColor = com._color;
					if (ctrlObj.model != null)
					{
						ctrlObj.color = com._color;
						ctrlObj.model.SetColorEnable(true);
						ctrlObj.model.SetColor(com._color);
					}
				}
			}

			// 音声
			if (com._soundIdx >= 0 && !skip && !_eventFlow.IsSoundDownloadFailed(com._soundName))
			{
				// A new voice first stops layer 6, so only one voice plays at a time; skipped or
				// failed voices stay silent.
				CsoundManagerCri.Instance.StopLayer(6, 0.0f);
				indexSnd = CsoundManagerCri.Instance.Play(com._soundIdx + cSoundResourceOffset, false, 0.0f, 6, 1, 5);
				if (_sePlayId.ContainsKey(com._soundIdx))
				{
					_sePlayId[com._soundIdx] = indexSnd;
				}
				else
				{
					_sePlayId.Add(com._soundIdx, indexSnd);
				}
				_playingVoiceIdx = com._soundIdx;
			}
			// The voice index is logged even when nothing was played, so the log can still offer
			// the voice.
			_logVoiceIdx = com._soundIdx;

			_messageNameFont.SetText(com._name);
			_messageNameFont.SetColor(Color.white);
			_messageNameFont.SetFontSize(MessageNameFontSize);
			_messageTextCtrl.SetText(com._text);

			// A positive time scales the typing interval; the new interval stays in effect for
			// later messages without a time of their own.
			if (com._time > 0.0f)
			{
				_messageTextCtrl.SetIntervalMS((int)(com._time * MessageIntervalMS));
			}

			_messageTextCtrl.GetFontObject().SetColor(Color.white);
			_messageTextCtrl.GetFontObject().SetFontSize(MessageTextFontSize);
			// Clears the shown text before Play starts typing.
			_messageTextCtrl.GetFontObject().SetText(string.Empty);

			_messageTextCtrl.Play();
			if (skip)
			{
				_messageTextCtrl.Skip();
			}

			// Empty texts are not logged, and the pending voice index stays for the next one.
			if (!string.IsNullOrEmpty(com._text))
			{
				AddMessageLog(com._text, _logVoiceIdx);
				_logVoiceIdx = -1;
			}

			_messageWaitCnt = 0.0f;
			break;
		case eEventCommand.Popup:
			break;
		case eEventCommand.MessageName:
			_messageNameFont.SetText(com._name);
			_messageNameFont.SetColor(com._color);
			// MessageName scales the base name size by the command's size and uses the command's
			// colour.
			_messageNameFont.SetFontSize(MessageNameFontSize * com._size);
			break;
		case eEventCommand.MessageText:
			_messageTextCtrl.SetText(com._text);
			if (com._time > 0.0f)
			{
				_messageTextCtrl.SetIntervalMS((int)(com._time * MessageIntervalMS));
			}
			_messageTextCtrl.GetFontObject().SetColor(com._color);
			_messageTextCtrl.GetFontObject().SetFontSize(MessageTextFontSize * com._size);
			_messageTextCtrl.GetFontObject().SetText(string.Empty);

			_messageTextCtrl.Play();
			if (skip)
			{
				_messageTextCtrl.Skip();
			}

			if (!string.IsNullOrEmpty(com._text))
			{
				AddMessageLog(com._text, _logVoiceIdx);
				_logVoiceIdx = -1;
			}
			_messageWaitCnt = 0.0f;
			break;
		case eEventCommand.CharaShow:
			// Unlike Talk, CharaShow plays its main motion on the slot given by the command's idx.
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null)
				{
					if (costumeId != _enableCostumeId[charaId])
					{
						SetCharaCostume(charaId, costumeId);
						_enableCostumeId[charaId] = costumeId;
					}
					SetCharaShow(ctrlObj, com._pos, com._size, com._size);
					state.setColor = com._color;
					state.targetColor = com._color;
					if (ctrlObj.model != null)
					{
						ctrlObj.color = com._color;
						ctrlObj.model.SetColorEnable(true);
						ctrlObj.model.SetColor(com._color);
					}
					if (com._faceMotionIdx >= 0)
					{
						if (com._motionIdx >= 0 && ctrlObj.motionIdx[MotionPlayNo_Main] != com._motionIdx)
						{
							restore = true;
						}
						SetCharaMotion(ctrlObj, com._faceMotionIdx, MotionPlayNo_Face, eEventMotionLoopType.Normal, true, restore);
					}
					else if (com._faceType >= 0)
					{
						ctrlObj.model.SetFace((Clive2DModel.eFace)com._faceType);
					}
					if (com._motionIdx >= 0)
					{
						SetCharaMotion(ctrlObj, com._motionIdx, com._idx, (eEventMotionLoopType)com._type, true);
					}

					if (com._pose >= 0)
					{
						ctrlObj.model.SetPose(com._pose);
					}
				}
			}
			break;
		case eEventCommand.CharaHide:
			// A model is hidden through the model; an instance without a model is deactivated.
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null)
				{
					if (ctrlObj.model != null)
					{
						ctrlObj.model.SetHide(true);
					}
					else
					{
						ctrlObj.gameObj.SetActive(false);
					}
				}
			}
			break;
		case eEventCommand.CharaMoveTo:
		case eEventCommand.CharaMoveToAdd:
		case eEventCommand.CharaMoveToSub:
			// Move setup: the target is another character's current costume or an event object
			// plus the command's offset, or otherwise absolute x and y with the same scale and
			// offset fix as SetCharaShow.
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				charaParam = Cserver.GetMasterChara(charaId);
				if (ctrlObj != null)
				{
					if (com._targetCharaId != 0)
					{
						targetCharaId = com._targetCharaId;
						targetCostumeId = _enableCostumeId[targetCharaId];
						targetObj = _chara[targetCharaId][targetCostumeId];
					}
					else if (com._targetObjIdx >= 0)
					{
						targetObj = _object[com._targetObjIdx];
					}
					// Start scale is read back from the model's x scale; the target scale includes
					// the character's master scale.
					state.setScale = ctrlObj.model.GetScale().x;
					state.targetScale = com._size * charaParam.live2DScale;
					state.setPos = ctrlObj.model.GetPosition();
					// Target-relative moves skip the height fix, so the offset is used as given.
					if (targetObj != null)
					{
						if (targetObj.model != null)
						{
							state.targetPos = targetObj.model.GetPosition();
						}
						else
						{
							state.targetPos = targetObj.gameObj.transform.localPosition;
						}
						state.targetPos += com._pos;
					}
					else
					{
						// Keeps the model's z. With size 1 and a master scale of 1.2, the target
						// scale is 1.2 and y rises by 0.2 × 568 = 113.6 plus the master offset.
						state.targetPos = ctrlObj.model.GetPosition();
						state.targetPos.x = com._pos.x;
						state.targetPos.y = com._pos.y;
						state.targetPos.y += (state.targetScale - 1.0f) * 568;
						state.targetPos.y += charaParam.live2DOffset;
					}
					// A zero time or a skip places the model now; CalcCommand then only confirms
					// the target.
					if (skip || com._time == 0.0f)
					{
						ctrlObj.model.SetPosition(state.targetPos);
						ctrlObj.model.SetScale(new Vector3(state.targetScale, state.targetScale, 1.0f));
					}
				}
			}
			break;
		case eEventCommand.CharaMotion:
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null)
				{
					if (com._faceMotionIdx >= 0)
					{
						if (com._motionIdx >= 0 && ctrlObj.motionIdx[MotionPlayNo_Main] != com._motionIdx)
						{
							restore = true;
						}
						SetCharaMotion(ctrlObj, com._faceMotionIdx, MotionPlayNo_Face, eEventMotionLoopType.Normal, true, restore);
					}
					else if (com._faceType >= 0)
					{
						ctrlObj.model.SetFace((Clive2DModel.eFace)com._faceType);
					}
					if (com._motionIdx >= 0)
					{
						SetCharaMotion(ctrlObj, com._motionIdx, com._idx, (eEventMotionLoopType)com._type, true);
					}
					if (com._pose >= 0)
					{
						ctrlObj.model.SetPose(com._pose);
					}
				}
			}
			break;
		case eEventCommand.CharaFace:
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null)
				{
					if (com._faceMotionIdx >= 0)
					{
						if (com._motionIdx >= 0 && ctrlObj.motionIdx[MotionPlayNo_Main] != com._motionIdx)
						{
							restore = true;
						}
						SetCharaMotion(ctrlObj, com._faceMotionIdx, MotionPlayNo_Face, eEventMotionLoopType.Normal, true, restore);
					}
					else if (com._faceType >= 0)
					{
						ctrlObj.model.SetFace((Clive2DModel.eFace)com._faceType);
					}
					if (com._motionIdx >= 0)
					{
						SetCharaMotion(ctrlObj, com._motionIdx, com._idx, (eEventMotionLoopType)com._type, true);
					}
					if (com._pose >= 0)
					{
						ctrlObj.model.SetPose(com._pose);
					}
				}
			}
			break;
		case eEventCommand.CharaMouth:
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null)
				{
					if (!_messageRetry)
					{
						if (com._autoMouth != null)
						{
							_autoMouthTime = new float[com._autoMouth.Length];
							for (i = 0; i < _autoMouthTime.Length; i++)
							{
								_autoMouthTime[i] = com._autoMouth[i];
							}
						}
						else
						{
							_autoMouthTime = new float[0];
						}
					}
					SetCharaMouthSequence(ctrlObj, com._text, com._time, string.IsNullOrEmpty(com._text), (com._autoMouth == null), _autoMouthTime);
					if (com._faceMotionIdx >= 0)
					{
						if (com._motionIdx >= 0 && ctrlObj.motionIdx[MotionPlayNo_Main] != com._motionIdx)
						{
							restore = true;
						}
						SetCharaMotion(ctrlObj, com._faceMotionIdx, MotionPlayNo_Face, eEventMotionLoopType.Normal, true, restore);
					}
					else if (com._faceType >= 0)
					{
						ctrlObj.model.SetFace((Clive2DModel.eFace)com._faceType);
					}
					if (com._motionIdx >= 0)
					{
						SetCharaMotion(ctrlObj, com._motionIdx, com._idx, (eEventMotionLoopType)com._type, true);
					}
					if (com._pose >= 0)
					{
						ctrlObj.model.SetPose(com._pose);
					}
				}
			}
			break;
		case eEventCommand.CharaColor:
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null)
				{
					SetCharaShow(ctrlObj, com._pos, com._size, com._size);
					state.setColor = ctrlObj.color;
					state.targetColor = com._color;
					if (ctrlObj.model != null)
					{
						ctrlObj.model.SetColorEnable(true);
						if (skip || com._time == 0.0f)
						{
							ctrlObj.color = state.targetColor;
							ctrlObj.model.SetColor(state.targetColor);
						}
					}
					if (com._faceMotionIdx >= 0)
					{
						if (com._motionIdx >= 0 && ctrlObj.motionIdx[MotionPlayNo_Main] != com._motionIdx)
						{
							restore = true;
						}
						SetCharaMotion(ctrlObj, com._faceMotionIdx, MotionPlayNo_Face, eEventMotionLoopType.Normal, true, restore);
					}
					else if (com._faceType >= 0)
					{
						ctrlObj.model.SetFace((Clive2DModel.eFace)com._faceType);
					}
					if (com._motionIdx >= 0)
					{
						SetCharaMotion(ctrlObj, com._motionIdx, com._idx, (eEventMotionLoopType)com._type, true);
					}
					if (com._pose >= 0)
					{
						ctrlObj.model.SetPose(com._pose);
					}
				}
			}
			break;
		case eEventCommand.CharaDirection:
			// Direction commands turn both head and body, storing the current angles as the start.
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null && ctrlObj.model != null)
				{
					ctrlObj.model.SetAngleEnable(true);
					ctrlObj.model.SetBodyAngleEnable(true);
					state.setPos = new Vector3(ctrlObj.model.GetAngleX(), ctrlObj.model.GetAngleY(), 0.0f);
					state.targetPos = com._pos;
					if (skip || com._time == 0.0f)
					{
						ctrlObj.model.SetAngle(state.targetPos.x, state.targetPos.y, state.targetPos.z);
						ctrlObj.model.SetBodyAngle(state.targetPos.x, state.targetPos.y, state.targetPos.z);
					}
				}
			}
			break;
		case eEventCommand.CharaFaceDirection:
			// Unlike CharaDirection, a zero time is not applied here; CalcCommand applies the
			// target on its first call because no time remains.
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null && ctrlObj.model != null)
				{
					ctrlObj.model.SetAngleEnable(true);
					state.setPos = new Vector3(ctrlObj.model.GetAngleX(), ctrlObj.model.GetAngleY(), 0.0f);
					state.targetPos = com._pos;
					if (skip)
					{
						ctrlObj.model.SetAngle(state.targetPos.x, state.targetPos.y, state.targetPos.z);
					}
				}
			}
			break;
		case eEventCommand.CharaBodyDirection:
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null && ctrlObj.model != null)
				{
					ctrlObj.model.SetBodyAngleEnable(true);
					state.setPos = new Vector3(ctrlObj.model.GetAngleX(), ctrlObj.model.GetAngleY(), 0.0f);
					state.targetPos = com._pos;
					if (skip)
					{
						ctrlObj.model.SetBodyAngle(state.targetPos.x, state.targetPos.y, state.targetPos.z);
					}
				}
			}
			break;
		case eEventCommand.ObjectShow:
			// The object is placed, activated and scaled before its sprite colour, GUI and effect
			// are set.
			if (com._ctrlObjIdx >= 0)
			{
				ctrlObj = _object[com._ctrlObjIdx];
				ctrlObj.gameObj.transform.localPosition = com._pos;
				ctrlObj.gameObj.SetActive(true);
				ctrlObj.gameObj.transform.localScale = new Vector3(com._size, com._size, 1.0f);
				if (ctrlObj.sprite != null)
				{
					ctrlObj.sprite.color = com._color;
				}
				if (ctrlObj.gui != null)
				{
					ctrlObj.gui.Open(0.0f);
				}
				// The effect is played separately through the manager, placed and scaled like the
				// object, but not when skipping.
				if (ctrlObj.effect != null && !skip)
				{
					ctrlObj.effectPlayId = CeffectManager.Instance.Play(
						ctrlObj.effect.gameObject, 0.0f);
					CeffectManager.Instance.SetPosition(ctrlObj.effectPlayId, com._pos);
					CeffectManager.Instance.SetScale(ctrlObj.effectPlayId, ctrlObj.gameObj.transform.localScale);
				}
				// Type 0 parents the object under the lower layer and any other type under the
				// upper layer; the effect follows the same parent.
				if (com._type == 0)
				{
					if (_objectDirUnder != null)
					{
						ctrlObj.gameObj.transform.SetParent(_objectDirUnder, false);
						if (ctrlObj.effectPlayId != -1)
						{
							CeffectManager.Instance.SetParent(ctrlObj.effectPlayId, _objectDirUnder.gameObject);
						}
					}
				}
				else
				{
					if (_objectDirOver != null)
					{
						ctrlObj.gameObj.transform.SetParent(_objectDirOver, false);
						if (ctrlObj.effectPlayId != -1)
						{
							CeffectManager.Instance.SetParent(ctrlObj.effectPlayId, _objectDirOver.gameObject);
						}
					}
				}
			}
			break;
		case eEventCommand.ObjectHide:
			if (com._ctrlObjIdx >= 0)
			{
				ctrlObj = _object[com._ctrlObjIdx];
				// When skipping or without a GUI, the object is deactivated at once.
				if (ctrlObj.gui != null && !skip)
				{
					// A GUI object closes with its animation only when it has a close index and
					// the type is 0; otherwise it is deactivated at once.
					blend = false;
					if (ctrlObj.ae != null &&
						ctrlObj.ae.GetCloseIndex() != -1 &&
						com._type == 0)
					{
						blend = true;
					}
					if (blend)
					{
						ctrlObj.gui.Close();
					}
					else
					{
						ctrlObj.gameObj.SetActive(false);
					}
				}
				else
				{
					ctrlObj.gameObj.SetActive(false);
				}
				// Any running effect stops with the object.
				if (ctrlObj.effectPlayId != -1)
				{
					CeffectManager.Instance.Stop(ctrlObj.effectPlayId);
					ctrlObj.effectPlayId = -1;
				}
			}
			break;
		case eEventCommand.ObjectMoveTo:
		case eEventCommand.ObjectMoveToAdd:
		case eEventCommand.ObjectMoveToSub:
			// Same target rules as character moves, but reading the game object's position, since
			// event objects have no model.
			if (com._ctrlObjIdx >= 0)
			{
				ctrlObj = _object[com._ctrlObjIdx];
				if (com._targetCharaId != 0)
				{
					targetCharaId = com._targetCharaId;
					targetCostumeId = _enableCostumeId[targetCharaId];
					targetObj = _chara[targetCharaId][targetCostumeId];
				}
				else if (com._targetObjIdx >= 0)
				{
					targetObj = _object[com._targetObjIdx];
				}
				state.setPos = ctrlObj.gameObj.transform.localPosition;
				if (targetObj != null)
				{
					state.targetPos = targetObj.gameObj.transform.localPosition;
					state.targetPos += com._pos;
				}
				else
				{
					// An absolute move keeps the object's z.
					state.targetPos = new Vector3(com._pos.x, com._pos.y, ctrlObj.gameObj.transform.localPosition.z);
				}
				state.setScale = ctrlObj.gameObj.transform.localScale.x;
				state.targetScale = com._size;
				if (skip || com._time == 0.0f)
				{
					ctrlObj.gameObj.transform.localPosition = state.targetPos;
					ctrlObj.gameObj.transform.localScale = new Vector3(state.targetScale, state.targetScale, 1.0f);
				}
			}
			break;
		case eEventCommand.ObjectMotion:
			// Needs a motion index of 0 or more; only objects with a GUI component play it.
			if (com._ctrlObjIdx >= 0 && com._idx >= 0)
			{
				ctrlObj = _object[com._ctrlObjIdx];
				if (ctrlObj.gui != null)
				{
					ctrlObj.gui.Play(com._idx);
				}
			}
			break;
		case eEventCommand.BgShow:
			// The background also stops voice layer 6, so a voice does not carry over a scene
			// change.
			if (_bgGui != null)
			{
				_bgGui.Hide(false);
				if (_bgSprites != null && com._idx >= 0 && com._idx < _bgSprites.Length)
				{
					_bgGui.SetSprite(_bgSprites[com._idx]);
				}
				CsoundManagerCri.Instance.StopLayer(6, 0.0f);
				_playingVoiceIdx = -1;
			}
			break;
		case eEventCommand.BgHide:
			if (_bgGui != null)
			{
				_bgGui.Hide(true);
			}
			break;

		case eEventCommand.SelectStart:
			// 選択肢表示
			_selectChoiceNum = 0;
			_selectChoiceLabelNo = -1;
			_selectTimeupToLabelNo = -1;
			_selectBtnNum = 0;
			_selectBtnNo = -1;
			_selectGuiNo = 0;
			// A non-positive time falls back to SelectTime.
			_selectTime = (com._time > 0.0f) ? com._time : SelectTime;
			_selectTimeup = false;
			// Reads consecutive SelectTo commands. With SelectStart at 20 and SelectTo at 21
			// "Yes", 22 "No" and 23 "" this gives two buttons, three choices, 23's label as the
			// timeout target and GUI number 1.
			for (i = comNo + 1; i < _eventCommand.Length; i++)
			{
				if (_eventCommand[i]._command != eEventCommand.SelectTo)
				{
					break;
				}
				// A SelectTo with text becomes a button; one with empty text is the timeout
				// target.
				if (!string.IsNullOrEmpty(_eventCommand[i]._text))
				{
					_selectBtnToLabelNo[_selectBtnNum] = _eventCommand[i]._targetObjIdx;
					_selectBtnNum++;
				}
				else
				{
					_selectTimeupToLabelNo = _eventCommand[i]._targetObjIdx;
				}
				_selectChoiceNum++;
			}

			// The number of buttons picks which choice GUI is used: one button uses GUI 0, two use
			// GUI 1.
			_selectGuiNo = _selectBtnNum - 1;
			if (_selectGui != null)
			{
				// Button texts are numbered from 0 and skip the empty timeout entry, so text and
				// button numbers line up.
				j = 0;
				for (i = 0; i < _selectChoiceNum; i++)
				{
					index = comNo + 1 + i;
					if (!string.IsNullOrEmpty(_eventCommand[index]._text))
					{
						_selectGui[_selectGuiNo].SetText(j, _eventCommand[index]._text);
						j++;
					}
				}
			}

			_selectTimeCnt = 0.0f;
			_selectTimeStop = false;
			break;
		case eEventCommand.SelectTo:
			// 選択肢移動
			break;
		case eEventCommand.Label:
			// ラベル
			break;
		case eEventCommand.Jump:
			// ジャンプ
			break;


		case eEventCommand.Bgm:
			// A new BGM cuts the old one at once.
			if (_bgmPlayId != -1)
			{
				CsoundManagerCri.Instance.Stop(_bgmPlayId, 0.0f);
				_bgmPlayId = -1;
			}
			// BGM plays on layer 7 with true as the second Play argument, and plays even while
			// skipping.
			if (!_eventFlow.IsSoundDownloadFailed(com._soundName))
			{
				_bgmPlayId = CsoundManagerCri.Instance.Play(com._soundIdx + cSoundResourceOffset, true, 0.0f, 7, 1, 5);
			}
			break;
		case eEventCommand.Se:
			if (!skip && !_eventFlow.IsSoundDownloadFailed(com._soundName))
			{
				// 同じ番号の効果音が鳴っていたら停止する
				if (_sePlayId.ContainsKey(com._soundIdx))
				{
					// Restarting the same effect stops its previous instance first.
					findAndStop = _sePlayId[com._soundIdx];
					if (CsoundManagerCri.Instance.IsPlay(findAndStop))
					{
						CsoundManagerCri.Instance.Stop(findAndStop, 0.0f);
					}
				}

				// A non-zero type passes true as the second Play argument, the same value Bgm
				// uses.
				blend = false;
				if (com._type != 0)
				{
					blend = true;
				}
				indexSnd = CsoundManagerCri.Instance.Play(com._soundIdx + cSoundResourceOffset, blend, 0.0f, 5, 1, 5);
				if (_sePlayId.ContainsKey(com._soundIdx))
				{
					_sePlayId[com._soundIdx] = indexSnd;
				}
				else
				{
					_sePlayId.Add(com._soundIdx, indexSnd);
				}
			}
			break;
		case eEventCommand.Voice:
			if (!skip && !_eventFlow.IsSoundDownloadFailed(com._soundName))
			{
				CsoundManagerCri.Instance.StopLayer(6, 0.0f);
				indexSnd = CsoundManagerCri.Instance.Play(com._soundIdx + cSoundResourceOffset, false, 0.0f, 6, 1, 5);
				if (_sePlayId.ContainsKey(com._soundIdx))
				{
					_sePlayId[com._soundIdx] = indexSnd;
				}
				else
				{
					_sePlayId.Add(com._soundIdx, indexSnd);
				}
				_playingVoiceIdx = com._soundIdx;
			}
			_logVoiceIdx = com._soundIdx;
			break;
		case eEventCommand.BgmStop:
			if (_bgmPlayId != -1)
			{
				// A negative time falls back to BgmStopTime.
				CsoundManagerCri.Instance.Stop(_bgmPlayId, (com._time >= 0f) ? com._time : BgmStopTime);
				_bgmPlayId = -1;
			}
			break;
		case eEventCommand.SeStop:
			// SeStop forgets the mapping after stopping; VoiceStop below keeps it.
			if (_sePlayId.ContainsKey(com._soundIdx))
			{
				findAndStop = _sePlayId[com._soundIdx];
				if (CsoundManagerCri.Instance.IsPlay(findAndStop))
				{
					CsoundManagerCri.Instance.Stop(findAndStop, com._time);
				}
				_sePlayId.Remove(com._soundIdx);
			}
			break;
		case eEventCommand.VoiceStop:
			if (_sePlayId.ContainsKey(com._soundIdx))
			{
				findAndStop = _sePlayId[com._soundIdx];
				if (CsoundManagerCri.Instance.IsPlay(findAndStop))
				{
					CsoundManagerCri.Instance.Stop(findAndStop, com._time);
				}
			}
			break;


		case eEventCommand.FadeIn:
			// FadeIn starts fully covered; CalcCommand lowers the alpha over the command's time.
			if (_fadeSprite != null)
			{
				_fadeSprite.enabled = true;
				_fadeSprite.color = new Color(com._color.r, com._color.g, com._color.b, 1.0f);
			}
			break;
		case eEventCommand.FadeOut:
			if (_fadeSprite != null)
			{
				_fadeSprite.enabled = true;
				_fadeSprite.color = new Color(com._color.r, com._color.g, com._color.b, 0.0f);
			}
			break;


		case eEventCommand.Present:
			// The present GUI only opens when not skipping.
			if (!skip && _presentGui != null)
			{
				_presentGui.Open(0.0f);
				if (_bgSprites != null && com._idx >= 0)
				{
					_presentGui.SetSprite(_bgSprites[com._idx]);
				}
			}
			break;
		// ダイアログ
		case eEventCommand.Dialog:
			// Only raises the request; the owner opens the dialog, and CalcCommand waits for
			// DialogClosed.
			DialogOpenRequest = true;
			DialogTitle = com._name;
			DialogText = com._text;
			break;

		case eEventCommand.CharaTexChange:
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				// Swapping copies the shown costume's position and scale to the new one;
				// SetCharaShow then places it again from the command.
				if (costumeId != _enableCostumeId[charaId])
				{
					SetCharaCostume(charaId, costumeId);
					_enableCostumeId[charaId] = costumeId;

					// 表示している状況で切り替えた時に消えていたのでとりあえず足してみる
					SetCharaShow(ctrlObj, com._pos, com._size, com._size);
				}
			}
			break;

		case eEventCommand.CharaTexDefault:
			// Costume 0 is the default model that Init always builds.
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = 0;
				ctrlObj = _chara[charaId][costumeId];
				if (costumeId != _enableCostumeId[charaId])
				{
					SetCharaCostume(charaId, costumeId);
					_enableCostumeId[charaId] = costumeId;

					// 表示している状況で切り替えた時に消えていたのでとりあえず足してみる
					SetCharaShow(ctrlObj, com._pos, com._size, com._size);
				}
			}
			break;

		case eEventCommand.FlagOn:
			// Out-of-range flag numbers are ignored.
			if (com._type >= 0 && com._type < 32)
			{
				_eventFlag[com._type] = true;
			}
			break;
		case eEventCommand.FlagOff:
			if (com._type >= 0 && com._type < 32)
			{
				_eventFlag[com._type] = false;
			}
			break;

		case eEventCommand.CharaRot:
		case eEventCommand.CharaRotAdd:
		case eEventCommand.CharaRotSub:
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null)
				{
					// Rotation uses the same target rules as moves: another character's current
					// costume or an object plus the offset in pos, or pos as an absolute rotation.
					if (com._targetCharaId != 0)
					{
						targetCharaId = com._targetCharaId;
						targetCostumeId = _enableCostumeId[targetCharaId];
						targetObj = _chara[targetCharaId][targetCostumeId];
					}
					else if (com._targetObjIdx >= 0)
					{
						targetObj = _object[com._targetObjIdx];
					}
					// The start value is read from the model, so the controlled character needs
					// one.
					state.setRot = ctrlObj.model.GetRotation();
					if (targetObj != null)
					{
						if (targetObj.model != null)
						{
							state.targetRot = targetObj.model.GetRotation();
						}
						else
						{
							state.targetRot = targetObj.gameObj.transform.localRotation.eulerAngles;
						}
						state.targetRot += com._pos;
					}
					else
					{
						state.targetRot = com._pos;
					}
					if (skip || com._time == 0.0f)
					{
						ctrlObj.model.SetRotation(state.targetRot);
					}
				}
			}
			break;
		case eEventCommand.ObjectRot:
		case eEventCommand.ObjectRotAdd:
		case eEventCommand.ObjectRotSub:
			if (com._ctrlObjIdx >= 0)
			{
				ctrlObj = _object[com._ctrlObjIdx];
				if (com._targetCharaId != 0)
				{
					targetCharaId = com._targetCharaId;
					targetCostumeId = _enableCostumeId[targetCharaId];
					targetObj = _chara[targetCharaId][targetCostumeId];
				}
				else if (com._targetObjIdx >= 0)
				{
					targetObj = _object[com._targetObjIdx];
				}
				state.setRot = ctrlObj.gameObj.transform.localRotation.eulerAngles;
				if (targetObj != null)
				{
					state.targetRot = targetObj.gameObj.transform.localRotation.eulerAngles;
					state.targetRot += com._pos;
				}
				else
				{
					state.targetRot = com._pos;
				}
				if (skip || com._time == 0.0f)
				{
					ctrlObj.gameObj.transform.localRotation = Quaternion.Euler(state.targetRot);
				}
			}
			break;

		case eEventCommand.AllVibrate:
		case eEventCommand.AllVibrateSub:
			// Timed shakes do nothing when skipping or when the time is not positive.
			if (!skip && com._time > 0.0f)
			{
				_worldVibrate = true;
				_guiVibrate = true;
				_vibratePow = com._pos;
				_vibrateTime = com._time;
				_vibrateCnt = 0.0f;
				_vibrateSub = false;
				if (com._command == eEventCommand.AllVibrateSub)
				{
					_vibrateSub = true;
				}
			}
			break;
		case eEventCommand.AllVibrateStart:
			// Start commands set time 0, so the shake lasts until the matching End command.
			_worldVibrate = true;
			_guiVibrate = true;
			_vibratePow = com._pos;
			_vibrateTime = 0.0f;
			_vibrateCnt = 0.0f;
			_vibrateSub = false;
			break;

		case eEventCommand.AllVibrateEnd:
			// End puts every camera back at x 0, y 0 and keeps its z.
			_worldVibrate = false;
			_guiVibrate = false;
			for (i = 0; i < _worldCamera.Length; i++)
			{
				_worldCamera[i].transform.localPosition = new Vector3(0.0f, 0.0f, _worldCamera[i].transform.localPosition.z);
			}
			for (i = 0; i < _guiCamera.Length; i++)
			{
				_guiCamera[i].transform.localPosition = new Vector3(0.0f, 0.0f, _guiCamera[i].transform.localPosition.z);
			}
			break;

		case eEventCommand.CameraVibrate:
		case eEventCommand.CameraVibrateSub:
			// Camera shakes move only the world cameras; GUI cameras stay still.
			if (!skip && com._time > 0.0f)
			{
				_worldVibrate = true;
				_vibratePow = com._pos;
				_vibrateTime = com._time;
				_vibrateCnt = 0.0f;
				_vibrateSub = false;
				if (com._command == eEventCommand.CameraVibrateSub)
				{
					_vibrateSub = true;
				}
			}
			break;
		case eEventCommand.CameraVibrateStart:
			_worldVibrate = true;
			_vibratePow = com._pos;
			_vibrateTime = 0.0f;
			_vibrateCnt = 0.0f;
			_vibrateSub = false;
			break;
		case eEventCommand.CameraVibrateEnd:
			_worldVibrate = false;
			for (i = 0; i < _worldCamera.Length; i++)
			{
				_worldCamera[i].transform.localPosition = new Vector3(0.0f, 0.0f, _worldCamera[i].transform.localPosition.z);
			}
			break;

		case eEventCommand.CharaVibrate:
		case eEventCommand.CharaVibrateSub:
			if (!skip && com._ctrlCharaId != 0 && com._time > 0.0f)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null)
				{
					ctrlObj.vibrate = true;
					ctrlObj.vibratePow = com._pos;
					ctrlObj.vibrateTime = com._time;
					ctrlObj.vibrateCnt = 0.0f;
					ctrlObj.vibrateSub = false;
					if (com._command == eEventCommand.CharaVibrateSub)
					{
						ctrlObj.vibrateSub = true;
					}
					// The base position is taken now, so shaking ends where the model was at the
					// start.
					ctrlObj.vibrateBasePos = ctrlObj.model.GetPosition();
				}
			}
			break;
		case eEventCommand.CharaVibrateStart:
			// Start variants leave vibrateTime at 0, so the shake lasts until CharaVibrateEnd.
			if (!skip && com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null)
				{
					ctrlObj.vibrate = true;
					ctrlObj.vibratePow = com._pos;
					ctrlObj.vibrateTime = 0.0f;
					ctrlObj.vibrateSub = false;
					ctrlObj.vibrateBasePos = ctrlObj.model.GetPosition();
				}
			}
			break;
		case eEventCommand.CharaVibrateEnd:
			// End puts the model back at the base position taken when the shake started.
			if (!skip && com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null)
				{
					ctrlObj.vibrate = false;
					ctrlObj.model.SetPosition(ctrlObj.vibrateBasePos);
				}
			}
			break;

		case eEventCommand.ObjectVibrate:
		case eEventCommand.ObjectVibrateSub:
			// Objects shake around their local position.
			if (!skip && com._ctrlObjIdx >= 0 && com._time > 0.0f)
			{
				ctrlObj = _object[com._ctrlObjIdx];
				ctrlObj.vibrate = true;
				ctrlObj.vibratePow = com._pos;
				ctrlObj.vibrateTime = com._time;
				ctrlObj.vibrateCnt = 0.0f;
				ctrlObj.vibrateSub = false;
				if (com._command == eEventCommand.ObjectVibrateSub)
				{
					ctrlObj.vibrateSub = true;
				}
				ctrlObj.vibrateBasePos = ctrlObj.gameObj.transform.localPosition;
			}
			break;
		case eEventCommand.ObjectVibrateStart:
			if (!skip && com._ctrlObjIdx >= 0)
			{
				ctrlObj = _object[com._ctrlObjIdx];
				ctrlObj.vibrate = true;
				ctrlObj.vibratePow = com._pos;
				ctrlObj.vibrateTime = 0.0f;
				ctrlObj.vibrateSub = false;
				ctrlObj.vibrateBasePos = ctrlObj.gameObj.transform.localPosition;
			}
			break;
		case eEventCommand.ObjectVibrateEnd:
			if (!skip && com._ctrlObjIdx >= 0)
			{
				ctrlObj = _object[com._ctrlObjIdx];
				ctrlObj.vibrate = false;
				ctrlObj.gameObj.transform.localPosition = ctrlObj.vibrateBasePos;
			}
			break;

		case eEventCommand.Telop:
			// Telop uses the name sprite as the first image and the text sprite as the second,
			// passing null for a missing one.
			if (!skip && _telopGui != null)
			{
				_telopGui.Open(0.0f);
				if (_bgSprites != null)
				{
					if (com._type >= 0 && com._idx >= 0)
					{
						_telopGui.SetSprite(_bgSprites[com._type], _bgSprites[com._idx]);
					}
					else if (com._type >= 0)
					{
						_telopGui.SetSprite(_bgSprites[com._type], null);
					}
					else if (com._idx >= 0)
					{
						_telopGui.SetSprite(null, _bgSprites[com._idx]);
					}
				}
			}
			break;
		case eEventCommand.WipeIn:
			if (!skip)
			{
				_eventFlow.EventWipeIn();
			}
			break;
		case eEventCommand.WipeOut:
			if (!skip)
			{
				_eventFlow.EventWipeOut();
			}
			break;

		case eEventCommand.PopupImg:
			if (!skip && _popupImgGui != null)
			{
				_popupImgGui.Open(0.0f);
				if (_bgSprites != null && com._idx >= 0 && com._idx < _bgSprites.Length)
				{
				}
			}
			break;

		case eEventCommand.DearAdd:
			// The time value is cast to int, so 2.9 adds 2.
			_dear += (int)com._time;
			break;

		case eEventCommand.CharaPose:
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null)
				{
					// CharaPose passes the command's time to SetPose.
					if (com._pose >= 0)
					{
						ctrlObj.model.SetPose(com._pose, com._time);
					}
					if (com._faceMotionIdx >= 0)
					{
						if (com._motionIdx >= 0 && ctrlObj.motionIdx[MotionPlayNo_Main] != com._motionIdx)
						{
							restore = true;
						}
						SetCharaMotion(ctrlObj, com._faceMotionIdx, MotionPlayNo_Face, eEventMotionLoopType.Normal, true, restore);
					}
					else if (com._faceType >= 0)
					{
						ctrlObj.model.SetFace((Clive2DModel.eFace)com._faceType);
					}
					if (com._motionIdx >= 0)
					{
						SetCharaMotion(ctrlObj, com._motionIdx, com._idx, (eEventMotionLoopType)com._type, true);
					}
				}
			}
			break;

		case eEventCommand.EmotionPlay:
			// The emotion is placed, activated and scaled like an object, then parented to the
			// upper layer.
			if (com._ctrlObjIdx >= 0)
			{
				ctrlObj = _object[com._ctrlObjIdx];
				ctrlObj.gameObj.transform.localPosition = com._pos;
				ctrlObj.gameObj.SetActive(true);
				ctrlObj.gameObj.transform.localScale = new Vector3(com._size, com._size, 1.0f);
				if (ctrlObj.gui != null)
				{
					ctrlObj.gui.Open(0.0f);
				}

				// With a character id, pos becomes an offset from the followed point instead of an
				// absolute position, and the first placement happens now.
				ctrlObj.emotionTargetFollow = false;
				if (com._ctrlCharaId != 0)
				{
					ctrlObj.emotionTargetFollow = true;
					ctrlObj.emotionTarget = com._emotionTarget;
					ctrlObj.emotionOffset = com._pos;
					ctrlObj.charaId = com._ctrlCharaId;
					SetEmotionFollow(ctrlObj);
				}

				if (_objectDirOver != null)
				{
					ctrlObj.gameObj.transform.SetParent(_objectDirOver, false);
				}
			}
			break;
		case eEventCommand.EmotionStop:
			if (com._ctrlObjIdx >= 0)
			{
				ctrlObj = _object[com._ctrlObjIdx];
				ctrlObj.gameObj.SetActive(false);
			}
			break;

		case eEventCommand.Description:

			// Description uses the command's colour, scaled size and position.
			_descriptionFont.SetText(com._text);
			_descriptionFont.SetColor(com._color);
			_descriptionFont.SetFontSize(DescriptionFontSize * com._size);
			_descriptionFont.transform.localPosition = com._pos;
			break;

		case eEventCommand.CharaParam:
			// Needs a character and at least one parameter name.
			if (com._ctrlCharaId != 0 && !string.IsNullOrEmpty(com._name))
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null)
				{
					// Several names separated by "/", "," or line breaks each get the same
					// animation settings.
					if (com._name.IndexOf("/") >= 0 || com._name.IndexOf(",") >= 0 || com._name.IndexOf("\n") >= 0)
					{
						string[] splitter = { "/", ",", "\r\n", "\n" };
						names = com._name.Split(splitter, System.StringSplitOptions.RemoveEmptyEntries);
						for (i = 0; i < names.Length; i++)
						{
							// The loop mode comes from type, the length from time, and the two
							// values from pos.x and pos.y.
							animData = new Clive2DModel.ParamAnimData(names[i],
								(Clive2DModel.eParamAnimLoop)com._type,
								com._time, com._pos.x, com._pos.y);
							ctrlObj.model.AddParamAnim(names[i], animData);
							ctrlObj.model.StartParamAnim(names[i]);
						}
					}
					else
					{
						animData = new Clive2DModel.ParamAnimData(com._name,
							(Clive2DModel.eParamAnimLoop)com._type,
							com._time, com._pos.x, com._pos.y);
						ctrlObj.model.AddParamAnim(com._name, animData);
						ctrlObj.model.StartParamAnim(com._name);
					}
				}
			}
			break;

		case eEventCommand.MoviePlay:
			// The movie is named by a list number in the name field; 0 or text that does not parse
			// plays nothing.
			int movieListNo = 0;
			int.TryParse(com._name, out movieListNo);
			if (movieListNo != 0)
			{
				var movieinfo = CdataTable.Instance.GetMovieList(movieListNo);
				// The file is looked up in the cache folder with a ".usme" extension; a missing
				// file plays nothing.
				var filename = System.IO.Path.Combine(Cpath.GetPath(ePath.cache), movieinfo.filename + ".usme");
				if (System.IO.File.Exists(filename))
				{
					_movieController.gameObject.SetActive(true);
					_movieController.player.SetFile(null, filename, CriMana.Player.SetMode.New);
					_movieController.player.Loop(false);
					_movieController.player.SetVolume(CmenuStatus.option.eventBgmVolume);
					_movieController.Play();
					
					// Landscape rotates the movie by -90° at full size, Portrait uses the portrait
					// size, and any other type shows a landscape movie unrotated in the portrait
					// frame.
					_movieType = (eEventMovieType)com._type;
					if (_movieType == eEventMovieType.Landscape)
					{
						_movieController.gameObject.transform.localScale = new Vector3(MovieControllerLandscapeSizeX, MovieControllerLandscapeSizeY, 1.0f);
						_movieController.gameObject.transform.localRotation = Quaternion.Euler(0, 0, -90.0f);
					}
					else if (_movieType == eEventMovieType.Portrait)
					{
						_movieController.gameObject.transform.localScale = new Vector3(MovieControllerPortraitSizeX, MovieControllerPortraitSizeY, 1.0f);
						_movieController.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
					}
					else
					{
						_movieController.gameObject.transform.localScale = new Vector3(MovieControllerLandscapeInPortraitSizeX, MovieControllerLandscapeInPortraitSizeY, 1.0f);
						_movieController.gameObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
					}
				}
			}
			break;

		case eEventCommand.GuiHideAll:
			// Only sets the flag that IsGuiHideAll reports.
			_guiHideAll = true;
			break;
		case eEventCommand.GuiShowAll:
			_guiHideAll = false;
			break;
		}
	}


	private void ProceedCommand(int comNo)
	{
		// Reacts to one tap on a command in Play: timed commands get their full time so their next
		// CalcCommand ends them, messages move one input step, and GUI-based commands start
		// closing.
		CeventCommand com = _eventCommand[comNo];
		CcommandState state = _commandState[comNo];
		switch (com._command)
		{
		// Setting time to the full length ends a wait on the next CalcCommand.
		case eEventCommand.WaitTime:
			state.time = com._time;
			state.delayCnt = 0.0f;
			break;
		case eEventCommand.Popup:
			break;
		case eEventCommand.Talk:
		case eEventCommand.MessageText:
			// The first tap finishes typing at once; the second ends the message.
			if (state.step == (int)CcommandState.eMsgStep.Play)
			{
				state.step = (int)CcommandState.eMsgStep.InputWait;
				_messageTextCtrl.Skip();
			}
			else if (state.step == (int)CcommandState.eMsgStep.InputWait)
			{
				state.step = (int)CcommandState.eMsgStep.InputEnd;
			}
			break;
		case eEventCommand.CharaMouth:
			// One tap ends the mouth sequence.
			if (state.step == (int)CcommandState.eMsgStep.Play)
			{
				state.step = (int)CcommandState.eMsgStep.InputEnd;
			}
			break;
		case eEventCommand.CharaRot:
		case eEventCommand.CharaRotAdd:
		case eEventCommand.CharaRotSub:
		case eEventCommand.ObjectRot:
		case eEventCommand.ObjectRotAdd:
		case eEventCommand.ObjectRotSub:
		case eEventCommand.CharaMoveTo:
		case eEventCommand.CharaMoveToAdd:
		case eEventCommand.CharaMoveToSub:
		case eEventCommand.ObjectMoveToAdd:
		case eEventCommand.ObjectMoveToSub:
		case eEventCommand.ObjectMoveTo:
			// Moves and rotations jump to their targets on the next CalcCommand.
			state.time = com._time;
			state.delayCnt = 0.0f;
			break;
		case eEventCommand.AllVibrate:
		case eEventCommand.AllVibrateSub:
		case eEventCommand.CameraVibrate:
		case eEventCommand.CameraVibrateSub:
		case eEventCommand.CharaVibrate:
		case eEventCommand.CharaVibrateSub:		
		case eEventCommand.ObjectVibrate:
		case eEventCommand.ObjectVibrateSub:
			// Shakes end on the next CalcCommand, which also sets their count to the end.
			state.time = com._time;
			state.delayCnt = 0.0f;
			break;
		case eEventCommand.Present:
			// The present GUI hides now, and the full time ends the command.
			state.time = com._time;
			state.delayCnt = 0.0f;
			if (_presentGui != null)
			{
				_presentGui.Hide(true);
			}
			break;
		case eEventCommand.Telop:
			if (_telopGui != null)
			{
				// Only the first tap closes the telop; later taps do nothing.
				if (state.step == 0)
				{
					_telopGui.Close();
					state.step = 1;
				}
			}
			break;
		case eEventCommand.PopupImg:
			if (_popupImgGui != null)
			{
				if (state.step == 0)
				{
					_popupImgGui.Close();
					state.step = 1;
				}
			}
			break;
		case eEventCommand.Description:
			// Step 1 is the waiting step that CalcCommand sets; the tap moves it to step 2, which
			// ends the command.
			if (state.step == 1)
			{
				state.step = 2;
			}
			break;
		case eEventCommand.MoviePlay:
			// Step 2 makes CalcCommand stop the movie.
			if (state.step == 0)
			{
				state.step = 2;
			}
			break;
		}

		// モーション途中でスキップされた場合
		if (_motionCommandPlayed)
		{
			// Marks that a tap came while the motion flag was set.
			_motionProceeded = true;
		}

	}


	// コマンド実行処理
	// return true:実行完了
	private bool CalcCommand(int comNo, bool skip)
	{
		// Advances one command for this frame and returns true when it has finished, after which
		// Run marks it End. Timed commands read state.time, which Run adds to while this returns
		// false; with skip true every case finishes at once and applies its final value where it
		// has one.
		CeventCommand com = _eventCommand[comNo];
		CcommandState state = _commandState[comNo];
		CobjectState ctrlObj = null;
		float rate, scale;
		Vector3 pos, rot;
		int charaId;
		int costumeId;
		bool done = false;
		string[] names;

		// Commands without a case here finish on the frame they start.
		switch (com._command)
		{
		case eEventCommand.WaitTime:
			// WaitTime ends when its time has passed or on a skip; ProceedCommand makes it pass.
			if (state.time >= com._time || skip)
			{
				done = true;
			}
			break;
		case eEventCommand.Popup:
			done = true;
			break;
		case eEventCommand.MessageName:
			done = true;
			break;
		case eEventCommand.Talk:
		case eEventCommand.MessageText:
			// While skipping, unfinished typing is finished at once.
			if (!_messageTextCtrl.IsEnd() && skip)
			{
				_messageTextCtrl.Skip();
			}
			// When typing ends, the message waits for input.
			if (state.step == (int)CcommandState.eMsgStep.Play)
			{
				if (_messageTextCtrl.IsEnd())
				{
					state.step = (int)CcommandState.eMsgStep.InputWait;
				}
			}
			// Under auto play the message closes after AutoPlayMsgWait seconds of input wait, but
			// stays while its voice is still playing.
			if (state.step == (int)CcommandState.eMsgStep.InputWait && _autoPlay)
			{
				_messageWaitCnt += Ctime.GetUpdate();
				if (_messageWaitCnt >= AutoPlayMsgWait)
				{
					done = true;
					// The play id is looked up by the last voice started; both were recorded
					// together when the voice began.
					if (_playingVoiceIdx != -1 &&
						CsoundManagerCri.Instance.IsPlay(_sePlayId[_playingVoiceIdx]))
					{
						done = false;
					}
				}
			}
			// The message ends on the second tap or a skip, and any auto mouth sequence stops with
			// it.
			if (state.step == (int)CcommandState.eMsgStep.InputEnd || skip)
			{
				done = true;
				if (com._autoMouth != null && com._autoMouth.Length > 0 && !string.IsNullOrEmpty(com._text) && com._ctrlCharaId != 0)
				{
					charaId = com._ctrlCharaId;
					costumeId = com._costume;
					ctrlObj = _chara[charaId][costumeId];
					if (ctrlObj != null && ctrlObj.model != null)
					{
						ctrlObj.model.StopMouthSequence();
					}
				}
			}
			break;
		case eEventCommand.CharaShow:
			done = true;
			break;
		case eEventCommand.CharaHide:
			done = true;
			break;
		case eEventCommand.CharaMoveTo:
		case eEventCommand.CharaMoveToAdd:
		case eEventCommand.CharaMoveToSub:
			// A missing character ends the move at once.
			done = true;
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null)
				{
					// A skip places the model at the target.
					if (skip)
					{
						ctrlObj.model.SetPosition(state.targetPos);
						ctrlObj.model.SetScale(new Vector3(state.targetScale, state.targetScale, 1.0f));
						done = true;
					}
					else if (state.time < com._time)
					{
						// rate goes from 0 to 1 over the command's time.
						rate = state.time / com._time;
						if (com._command == eEventCommand.CharaMoveToAdd)
						{
							// Add eases in with 1 − cos(rate·π/2) and Sub eases out with
							// sin(rate·π/2): at rate 0.5, Add gives 0.293 and Sub 0.707.
							rate = (1.0f - Mathf.Cos(rate * Mathf.PI / 2.0f));
						}
						else if (com._command == eEventCommand.CharaMoveToSub)
						{
							rate = (Mathf.Sin(rate * Mathf.PI / 2.0f));
						}
						pos = Vector3.Lerp(state.setPos, state.targetPos, rate);
						// Scale follows the same eased rate; from 1.0 to 1.2 at rate 0.5 the scale
						// is 1.1.
						scale = rate * (state.targetScale - state.setScale) + state.setScale;
						ctrlObj.model.SetPosition(pos);
						ctrlObj.model.SetScale(new Vector3(scale, scale, 1.0f));
						done = false;
					}
					else
					{
						ctrlObj.model.SetPosition(state.targetPos);
						ctrlObj.model.SetScale(new Vector3(state.targetScale, state.targetScale, 1.0f));
						done = true;
					}
				}
			}
			break;

		case eEventCommand.CharaMotion:
			// A skip or a command with no main motion ends at once.
			if (skip || com._motionIdx < 0)
			{
				done = true;
			}
			else if (com._ctrlCharaId != 0 && com._motionIdx >= 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null)
				{
					// Also ends when there is no model or motion, or the main slot loops, so a
					// looping motion never holds up the event.
					if (ctrlObj.model == null || !ctrlObj.model.IsLoadMotion() || ctrlObj.model.IsLoop(MotionPlayNo_Main) || ctrlObj.model.IsEnd())
					{
						done = true;
					}
				}
			}
			break;

		case eEventCommand.CharaMouth:

			// Without a model there is nothing to wait for.
			done = true;
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null && ctrlObj.model != null)
				{
					done = false;
					// Ends when the sequence has run out, or on a tap or skip, which also stops
					// the mouth.
					if (ctrlObj.model.IsEndMouthSequence())
					{
						done = true;
					}
					else if (state.step == (int)CcommandState.eMsgStep.InputEnd || skip)
					{
						done = true;
						ctrlObj.model.StopMouthSequence();
					}
				}
			}
			break;

		case eEventCommand.CharaColor:
			// Colour fades from the colour taken at start to the target; halfway from white to
			// black is grey (0.5, 0.5, 0.5).
			done = true;
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null && ctrlObj.model != null)
				{
					if (skip)
					{
						ctrlObj.color = state.targetColor;
						done = true;
					}
					else if (state.time < com._time)
					{
						// rate below 1 until the time has passed; the model gets the blended
						// colour every frame.
						rate = state.time / com._time;
						ctrlObj.color = Color.Lerp(state.setColor, state.targetColor, rate);
						done = false;
					}
					else
					{
						ctrlObj.color = state.targetColor;
						done = true;
					}
					ctrlObj.model.SetColor(ctrlObj.color);
				}
			}
			break;

		case eEventCommand.CharaDirection:
			// Head and body turn together from the stored angles to the target angles.
			done = true;
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null && ctrlObj.model != null)
				{
					if (skip)
					{
						ctrlObj.model.SetAngle(state.targetPos.x, state.targetPos.y, state.targetPos.z);
						ctrlObj.model.SetBodyAngle(state.targetPos.x, state.targetPos.y, state.targetPos.z);
						done = true;
					}
					else if (state.time < com._time)
					{
						rate = state.time / com._time;
						pos = Vector3.Lerp(state.setPos, state.targetPos, rate);
						ctrlObj.model.SetAngle(pos.x, pos.y, pos.z);
						ctrlObj.model.SetBodyAngle(pos.x, pos.y, pos.z);
						done = false;
					}
					else
					{
						ctrlObj.model.SetAngle(state.targetPos.x, state.targetPos.y, state.targetPos.z);
						ctrlObj.model.SetBodyAngle(state.targetPos.x, state.targetPos.y, state.targetPos.z);
						done = true;
					}
				}
			}
			break;
		case eEventCommand.CharaFaceDirection:
			// Only the head angles change here.
			done = true;
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null && ctrlObj.model != null)
				{
					if (skip)
					{
						ctrlObj.model.SetAngle(state.targetPos.x, state.targetPos.y, state.targetPos.z);
						done = true;
					}
					else if (state.time < com._time)
					{
						rate = state.time / com._time;
						pos = Vector3.Lerp(state.setPos, state.targetPos, rate);
						ctrlObj.model.SetAngle(pos.x, pos.y, pos.z);
						done = false;
					}
					else
					{
						ctrlObj.model.SetAngle(state.targetPos.x, state.targetPos.y, state.targetPos.z);
						done = true;
					}
				}
			}
			break;
		case eEventCommand.CharaBodyDirection:
			// Only the body angles change here.
			done = true;
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null && ctrlObj.model != null)
				{
					if (skip)
					{
						ctrlObj.model.SetBodyAngle(state.targetPos.x, state.targetPos.y, state.targetPos.z);
						done = true;
					}
					else if (state.time < com._time)
					{
						rate = state.time / com._time;
						pos = Vector3.Lerp(state.setPos, state.targetPos, rate);
						ctrlObj.model.SetBodyAngle(pos.x, pos.y, pos.z);
						done = false;
					}
					else
					{
						ctrlObj.model.SetBodyAngle(state.targetPos.x, state.targetPos.y, state.targetPos.z);
						done = true;
					}
				}
			}
			break;

		case eEventCommand.ObjectShow:
			done = true;
			break;
		case eEventCommand.ObjectHide:
			done = true;
			break;
		case eEventCommand.ObjectMoveTo:
		case eEventCommand.ObjectMoveToAdd:
		case eEventCommand.ObjectMoveToSub:
			// A missing object index ends the move at once.
			done = true;
			if (com._ctrlObjIdx >= 0)
			{
				ctrlObj = _object[com._ctrlObjIdx];
				if (skip)
				{
					ctrlObj.gameObj.transform.localPosition = state.targetPos;
					done = true;
				}
				else if (state.time < com._time)
				{
					// Same easing as character moves, written to the object's local position and
					// scale.
					rate = state.time / com._time;
					if (com._command == eEventCommand.ObjectMoveToAdd)
					{
						rate = (1.0f - Mathf.Cos(rate * Mathf.PI / 2.0f));
					}
					else if (com._command == eEventCommand.ObjectMoveToSub)
					{
						rate = (Mathf.Sin(rate * Mathf.PI / 2.0f));
					}
					ctrlObj.gameObj.transform.localPosition = Vector3.Lerp(state.setPos, state.targetPos, rate);
					scale = rate * (state.targetScale - state.setScale) + state.setScale;
					ctrlObj.gameObj.transform.localScale = new Vector3(scale, scale, 1.0f);
					done = false;
				}
				else
				{
					ctrlObj.gameObj.transform.localPosition = state.targetPos;
					ctrlObj.gameObj.transform.localScale = new Vector3(state.targetScale, state.targetScale, 1.0f);
					done = true;
				}
			}
			break;
		case eEventCommand.ObjectMotion:
			// Ends when skipping, or once the object's GUI stops playing or it has none.
			if (skip)
			{
				done = true;
			}
			else if (com._ctrlObjIdx >= 0 && com._idx >= 0)
			{
				ctrlObj = _object[com._ctrlObjIdx];
				if (ctrlObj.gui == null || !ctrlObj.gui.IsPlaying())
				{
					done = true;
				}
			}
			break;

		case eEventCommand.SelectStart:
			// タッチによる入力待ち
			_selectBtnNo = _selectGui[_selectGuiNo].GetMenuCtrl().GetPushBtn();
			// A pressed button picks its label and records the result as the button number plus
			// one.
			if (_selectBtnNo >= 0)
			{
				_selectChoiceLabelNo = _selectBtnToLabelNo[_selectBtnNo];

				// Only choice points found in CreateEvent have an entry; any other is logged.
				if (_selectChoicedIndex.ContainsKey(comNo))
				{
					_selectChoicedIndex[comNo] = _selectBtnNo + 1;
				}
				else
				{
					Debug.LogError("Event error. Nonexistent choices. comNo:" + comNo);
				}
			}

			// 選択中の場合は時間経過処理をはさむ
			else
			{
				// Without a press the timer runs.
				if (!_selectTimeStop)
				{
					_selectTimeCnt += Ctime.GetUpdate();
				}
				// Without a timeout target or with a zero time the gauge stays full and there is
				// no time limit.
				if (_selectTimeupToLabelNo == -1 || _selectTime == 0.0f)
				{
					// 時間切れなし
					_selectTimeGui.SetGaugeRate(1.0f);
				}
				else if (_selectTimeCnt >= _selectTime)
				{
					// 時間切れ
					_selectChoiceLabelNo = _selectTimeupToLabelNo;
					// On timeout the timeout label is taken and the gauge empties.
					_selectTimeGui.SetGaugeRate(0.0f);
					_selectTimeup = true;
				}
				else
				{
					// The gauge falls from 1 to 0; 2 s into a 5 s choice gives 0.6.
					rate = (1.0f - (_selectTimeCnt / _selectTime));
					_selectTimeGui.SetGaugeRate(rate);
				}
			}

			// ラベルが指定されたら終了
			if (_selectChoiceLabelNo >= 0)
			{
				// The command ends once a label is known, and Run jumps there.
				done = true;
			}
			break;
		case eEventCommand.FadeIn:
			// rate is elapsed time over the fade time; FadeIn sets alpha to 1 − rate, so 0.3 s
			// into a 0.6 s fade gives alpha 0.5.
			rate = state.time / com._time;
			if (rate >= 1.0f || skip)
			{
				rate = 1.0f;
				done = true;
			}
			if (_fadeSprite != null)
			{
				_fadeSprite.color = new Color(com._color.r, com._color.g, com._color.b, 1.0f - rate);
			}
			break;
		case eEventCommand.FadeOut:
			// FadeOut sets alpha to rate, covering the screen over the time.
			rate = state.time / com._time;
			if (rate >= 1.0f || skip)
			{
				rate = 1.0f;
				done = true;
			}
			if (_fadeSprite != null)
			{
				_fadeSprite.color = new Color(com._color.r, com._color.g, com._color.b, rate);
			}
			break;
		case eEventCommand.Present:
			// Present ends after its time, which a tap sets to the full length.
			if (state.time >= com._time)
			{
				done = true;
			}
			break;
		// ダイアログ
		case eEventCommand.Dialog:
			// Under auto play a positive time asks the owner to close the dialog once it has
			// passed.
			if (_autoPlay && com._time > 0.0f && state.time >= com._time)
			{
				DialogAutoCloseRequest = true;
			}
			// The command waits until the owner reports the dialog closed.
			if (DialogClosed)
			{
				done = true;
			}
			break;

		case eEventCommand.CharaRot:
		case eEventCommand.CharaRotAdd:
		case eEventCommand.CharaRotSub:
			// Same easing and interpolation as moves, applied to the model's rotation.
			done = true;
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null)
				{
					if (skip)
					{
						ctrlObj.model.SetRotation(state.targetRot);
						done = true;
					}
					else if (state.time < com._time)
					{
						rate = state.time / com._time;
						if (com._command == eEventCommand.CharaRotAdd)
						{
							rate = (1.0f - Mathf.Cos(rate * Mathf.PI / 2.0f));
						}
						else if (com._command == eEventCommand.CharaRotSub)
						{
							rate = (Mathf.Sin(rate * Mathf.PI / 2.0f));
						}
						rot = Vector3.Lerp(state.setRot, state.targetRot, rate);
						ctrlObj.model.SetRotation(rot);
						done = false;
					}
					else
					{
						ctrlObj.model.SetRotation(state.targetRot);
						done = true;
					}
				}
			}
			break;
		case eEventCommand.ObjectRot:
		case eEventCommand.ObjectRotAdd:
		case eEventCommand.ObjectRotSub:
			// Objects rotate through Euler angles on their local rotation.
			done = true;
			if (com._ctrlObjIdx >= 0)
			{
				ctrlObj = _object[com._ctrlObjIdx];
				if (skip)
				{
					ctrlObj.gameObj.transform.localRotation = Quaternion.Euler(state.targetRot);
					done = true;
				}
				else if (state.time < com._time)
				{
					rate = state.time / com._time;
					if (com._command == eEventCommand.ObjectRotAdd)
					{
						rate = (1.0f - Mathf.Cos(rate * Mathf.PI / 2.0f));
					}
					else if (com._command == eEventCommand.ObjectRotSub)
					{
						rate = (Mathf.Sin(rate * Mathf.PI / 2.0f));
					}
					rot = Vector3.Lerp(state.setRot, state.targetRot, rate);
					ctrlObj.gameObj.transform.localRotation = Quaternion.Euler(rot);
					done = false;
				}
				else
				{
					ctrlObj.gameObj.transform.localRotation = Quaternion.Euler(state.targetRot);
					done = true;
				}
			}
			break;

		case eEventCommand.AllVibrate:
		case eEventCommand.AllVibrateSub:
		case eEventCommand.CameraVibrate:
		case eEventCommand.CameraVibrateSub:
			// Setting the count to the time makes Run's shake block reset the cameras on its next
			// frame.
			if (state.time >= com._time || skip)
			{
				_vibrateCnt = _vibrateTime;
				done = true;
			}
			break;

		case eEventCommand.CharaVibrate:
		case eEventCommand.CharaVibrateSub:
			// Without a character the shake ends at once.
			done = true;
			if (com._ctrlCharaId != 0)
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null)
				{
					// Setting the count to the time lets CalcObjectVibrate put the model back on
					// its next call.
					done = false;
					if (state.time >= com._time || skip)
					{
						ctrlObj.vibrateCnt = ctrlObj.vibrateTime;
						done = true;
					}
				}
			}
			break;

		case eEventCommand.ObjectVibrate:
		case eEventCommand.ObjectVibrateSub:
			// Without an object index the shake ends at once.
			done = true;
			if (com._ctrlObjIdx >= 0)
			{
				done = false;
				if (state.time >= com._time || skip)
				{
					ctrlObj = _object[com._ctrlObjIdx];
					ctrlObj.vibrateCnt = ctrlObj.vibrateTime;
					done = true;
				}
			}
			break;

		case eEventCommand.Telop:
			// Telop ends at once without a GUI.
			done = true;
			if (_telopGui != null)
			{
				done = false;
				// Step 0 shows the telop for TelopStayTime seconds, then closes it and restarts
				// the timer; step 1 waits WipeTime, so an untouched telop takes about 2.5 s.
				switch (state.step)
				{
				case 0:
					// A tap may have closed the telop already, which moves it to step 1.
					if (state.time >= TelopStayTime)
					{
						_telopGui.Close();
						state.time = 0.0f;
						state.step = 1;
					}
					break;
				case 1:
					// Waits out the close animation.
					if (state.time >= WipeTime)
					{
						done = true;
					}
					break;
				}
			}
			break;
		case eEventCommand.WipeIn:
			// Wipes last just over WipeTime.
			if (state.time > WipeTime)
			{
				done = true;
			}
			break;
		case eEventCommand.WipeOut:
			if (state.time > WipeTime)
			{
				done = true;
			}
			break;
		case eEventCommand.PopupImg:
			// PopupImg waits in step 0 until a tap closes it, then waits WipeTime in step 1.
			done = true;
			if (_popupImgGui != null)
			{
				done = false;
				switch (state.step)
				{
				case 0:
					break;
				case 1:
					if (state.time >= WipeTime)
					{
						done = true;
					}
					break;
				}
			}
			break;
		case eEventCommand.Description:
			// Step 1 is the waiting step; ProceedCommand moves it to step 2.
			if (state.step == 0)
			{
				state.step = 1;
			}
			// Under auto play a description closes after AutoPlayMsgWait seconds, counted in the
			// same counter as messages.
			if (state.step == 1 && _autoPlay)
			{
				_messageWaitCnt += Ctime.GetUpdate();
				if (_messageWaitCnt >= AutoPlayMsgWait)
				{
					done = true;
				}
			}
			// A tap, which sets step 2, or a skip ends it.
			if (state.step == 2 || skip)
			{
				done = true;
			}
			break;
		case eEventCommand.CharaParam:
			// A skip ends parameter animations at once.
			if (skip)
			{
				done = true;
			}
			else if (com._ctrlCharaId != 0 && !string.IsNullOrEmpty(com._name))
			{
				charaId = com._ctrlCharaId;
				costumeId = com._costume;
				ctrlObj = _chara[charaId][costumeId];
				if (ctrlObj != null)
				{
					// Loop modes None, PingPong, Sin and Cos end the command at once; other modes
					// wait for the animation.
					if (ctrlObj.model == null || com._type == (int)Clive2DModel.eParamAnimLoop.None ||
						com._type == (int)Clive2DModel.eParamAnimLoop.PingPong ||
						com._type == (int)Clive2DModel.eParamAnimLoop.Sin ||
						com._type == (int)Clive2DModel.eParamAnimLoop.Cos
					   )
					{
						done = true;
					}
					else if (com._name.IndexOf("/") >= 0 || com._name.IndexOf(",") >= 0 || com._name.IndexOf("\n") >= 0)
					{
						string[] splitter = { "/", ",", "\r\n", "\n" };
						names = com._name.Split(splitter, System.StringSplitOptions.RemoveEmptyEntries);
						// With several names, only the first one's end is checked.
						if (ctrlObj.model.IsEndParamAnim(names[0]))
						{
							done = true;
						}
					}
					else if (ctrlObj.model.IsEndParamAnim(com._name))
					{
						done = true;
					}
				}
			}
			break;
		case eEventCommand.MoviePlay:
			int movieListNo = 0;
			// The movie is checked again by its list number; no number or no file means there is
			// nothing to wait for.
			int.TryParse(com._name, out movieListNo);
			if (movieListNo != 0)
			{
				var movieInfo = CdataTable.Instance.GetMovieList(movieListNo);
				var filename = System.IO.Path.Combine(Cpath.GetPath(ePath.cache), movieInfo.filename + ".usme");
				if (System.IO.File.Exists(filename))
				{
					// Ends when the player reports end or stop, or on a tap or skip, and stops the
					// controller.
					if (_movieController.player.status == CriMana.Player.Status.PlayEnd || _movieController.player.status == CriMana.Player.Status.Stop)
					{
						_movieController.Stop();
						done = true;
					}
					else if (state.step == 2 || skip)
					{
						_movieController.Stop();
						done = true;
					}
				}
				else
				{
					done = true;
				}
			}
			else
			{
				done = true;
			}
			// A finished movie is hidden by zero scale; MoviePlay sets the scale again next time.
			if (done)
			{
				_movieController.gameObject.transform.localScale = new Vector3(0, 0, 0);
			}
			break;
		// Any other command finishes on the frame it starts.
		default:
			done = true;
			break;
		}
		return done;
	}


	// スケール、座標、モーションを設定する
	private void SetCharaShow(CobjectState ctrlObj, Vector3 pos, float sclX, float sclY)
	{
		// Scales by the character's master scale and raises y by (scale − 1) × 568 plus the master
		// offset: size 1 with master scale 1.2 raises y by 113.6 plus the offset. Then it
		// activates the object and unhides the model.
		StudentMasterData charaParam = Cserver.GetMasterChara(ctrlObj.charaId);
		float scaleX = sclX * charaParam.live2DScale;
		float scaleY = sclY * charaParam.live2DScale;
		pos.y += (scaleY - 1.0f) * 568;
		pos.y += charaParam.live2DOffset;
		ctrlObj.gameObj.SetActive(true);
		ctrlObj.model.SetPosition(pos);
		ctrlObj.model.SetScale(new Vector3(scaleX, scaleY, 1.0f));
		ctrlObj.model.SetHide(false);
	}


	/// <summary>
	/// Loads and plays a motion in one slot; loop types Loop and LoopRestart loop. The file is
	/// reloaded for the restart types, a new index or forcePlay; otherwise only the loop setting
	/// changes, so the running motion goes on.
	/// </summary>
	private void SetCharaMotion(CobjectState ctrlObj, int motionIdx, int playNo, eEventMotionLoopType loopType, bool blend = true, bool forcePlay = false)
	{
		bool loop = false;
		if (ctrlObj != null && ctrlObj.model != null && motionIdx >= 0)
		{
			if (loopType == eEventMotionLoopType.Loop || loopType == eEventMotionLoopType.LoopRestart)
			{
				loop = true;
			}

			if (_motionData != null && motionIdx < _motionData.Length)
			{
				if (loopType == eEventMotionLoopType.NormalRestart || loopType == eEventMotionLoopType.LoopRestart || 
					ctrlObj.motionIdx[playNo] != motionIdx || forcePlay)
				{
					ctrlObj.motionIdx[playNo] = motionIdx;
					ctrlObj.model.SetMotionFile(playNo, _motionData[motionIdx]);
					ctrlObj.model.LoadMotion(playNo);
					ctrlObj.model.SetLoop(playNo, loop);
					// Every caller here passes blend true, so this zero blend time is not used by
					// this class.
					if (!blend)
					{
						ctrlObj.model.SetMotionBlendInMsec(playNo, 0);
					}
					ctrlObj.model.Play(playNo);
				}
				else
				{
					ctrlObj.model.SetLoop(playNo, loop);
				}
			}
		}
	}


	// 口パク時間設定
	private void SetCharaMouthSequence(CobjectState ctrlObj, string text, float mouthInterval, bool autoForm, bool autoTime, float[] mouthTime)
	{
		// Builds the mouth sequence string and starts it; autoForm replaces the text with the
		// built-in pattern below.
		string mouthSequence = "aeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaonaeniuneonaon";
		// A non-positive interval falls back to AutoMouthInterval.
		if (mouthInterval <= 0f)
		{
			mouthInterval = AutoMouthInterval;
		}

		if (autoForm)
		{
			text = mouthSequence;
		}

		if (autoTime)
		{

			// autoTime: typing takes one character per MessageIntervalMS, so 20 characters take
			// 1.0 s, and at 0.125 s per shape the text is cut to 8 characters.
			float allTimeSec = text.Length * MessageIntervalMS / 1000.0f;
			int num = (int)(allTimeSec / mouthInterval);
			if (num < text.Length)
			{
				text = text.Substring(0, num);
			}
			ctrlObj.model.SetMouthSequenceStr(text);
		}
		else
		{
			// Otherwise the timing list alternates: even entries take the first (time / interval)
			// characters of the text and odd entries add that many "n" characters. With interval
			// 0.125, [0.5, 0.25] gives 4 characters and then "nn".
			string seq = string.Empty;
			int num;
			for (int i = 0; i < mouthTime.Length; i++)
			{
				num = (int)(mouthTime[i] / mouthInterval);
				if (i % 2 == 0)
				{
					if (num > 0)
					{
						if (num < text.Length)
						{
							seq += text.Substring(0, num);
						}
						else
						{
							seq += text;
						}
					}
				}
				else
				{
					for (int j = 0; j < num; j++)
					{
						seq += "n";
					}
				}
			}
			ctrlObj.model.SetMouthSequenceStr(seq);
		}
		ctrlObj.model.SetMouthSequenceInterval(mouthInterval);
		ctrlObj.model.StartMouthSequence();
	}


	/// <summary>
	/// Swaps the shown costume instance: the current one's position and scale go to the new one,
	/// and the current one is hidden by zero scale. With a current costume of -1 the new one gets
	/// zero position and scale.
	/// </summary>
	private void SetCharaCostume(int charaId, int costumeId)
	{
		CobjectState obj = null;
		int enableCostumeId;
		Vector3 pos;
		Vector3 scale;

		enableCostumeId = _enableCostumeId[charaId];
		pos = Vector3.zero;
		scale = Vector3.zero;
		if (enableCostumeId != -1)
		{
			obj = _chara[charaId][enableCostumeId];
			if (obj.gameObj != null)
			{
				pos = obj.gameObj.transform.localPosition;
				scale = obj.gameObj.transform.localScale;
				obj.gameObj.transform.localScale = Vector3.zero;
			}
		}
		obj = _chara[charaId][costumeId];
		if (obj.gameObj != null)
		{
			obj.gameObj.transform.localPosition = pos;
			obj.gameObj.transform.localScale = scale;
		}
	}


	/// <summary>
	/// Shakes one character or object around its base position with the same rate rule as the
	/// cameras; a timed shake ends by returning to the base position and clearing vibrate.
	/// </summary>
	private void CalcObjectVibrate(CobjectState ctrlObj)
	{
		float rate;
		Vector3 pos;

		if (ctrlObj != null && ctrlObj.vibrate)
		{
			rate = 1.0f;
			if (ctrlObj.vibrateSub && ctrlObj.vibrateTime > 0.0f)
			{
				rate = 1.0f - ctrlObj.vibrateCnt / ctrlObj.vibrateTime;
			}
			pos = ctrlObj.vibrateBasePos;
			pos.x += ctrlObj.vibratePow.x * Random.Range(-1.0f, 1.0f) * rate;
			pos.y += ctrlObj.vibratePow.y * Random.Range(-1.0f, 1.0f) * rate;
			if (ctrlObj.model != null)
			{
				ctrlObj.model.SetPosition(pos);
			}
			else if (ctrlObj.gameObj != null)
			{
				ctrlObj.gameObj.transform.localPosition = pos;
			}
			if (ctrlObj.vibrateTime > 0.0f)
			{
				ctrlObj.vibrateCnt += Ctime.GetUpdate();
				if (ctrlObj.vibrateCnt >= ctrlObj.vibrateTime)
				{
					ctrlObj.vibrateCnt = ctrlObj.vibrateTime;
					pos = ctrlObj.vibrateBasePos;
					if (ctrlObj.model != null)
					{
						ctrlObj.model.SetPosition(pos);
					}
					else if (ctrlObj.gameObj != null)
					{
						ctrlObj.gameObj.transform.localPosition = pos;
					}
					ctrlObj.vibrate = false;
				}
			}
		}
	}


	/// <summary>
	/// Places an emotion on its character: the model's position, or the centre of the drawable
	/// named emotionTarget, plus the offset. A rect from x 100 to 200 and y 50 to 150 gives (150,
	/// 100). With character id 0 only the offset is used.
	/// </summary>
	private void SetEmotionFollow(CobjectState ctrlObj)
	{
		int charaId;
		int costumeId;
		CobjectState targetObj;
		Vector3 pos = Vector3.zero;
		Rect rect;
		float posX, posY;

		// The character's current costume is followed, so the emotion stays on after a costume
		// swap.
		if (ctrlObj.charaId != 0)
		{
			charaId = ctrlObj.charaId;
			costumeId = _enableCostumeId[charaId];
			targetObj = _chara[charaId][costumeId];
			if (targetObj.model != null)
			{
				// デフォルトは位置を参照
				pos = targetObj.model.GetPosition();

				// 変更したいところが指定されているか
				if (!string.IsNullOrEmpty(ctrlObj.emotionTarget) &&
					targetObj.model.GetDrawRect(ctrlObj.emotionTarget, out rect))
				{
					// The centre of the drawable's rectangle replaces the model's position.
					posX = (rect.xMin + rect.xMax) / 2.0f;
					posY = (rect.yMin + rect.yMax) / 2.0f;
					pos = new Vector3(posX, posY, 0.0f);
				}
			}
		}
		// The offset is added in both cases.
		ctrlObj.gameObj.transform.localPosition = pos + ctrlObj.emotionOffset;
	}

	/// <summary>
	/// Appends the shown name, the text, its line count and whether it has a voice, then records
	/// the voice index for GetLogVoiceIndex. Empty lines are not counted, so "a\n\nb" counts 2. The
	/// name is whatever the name font shows at that moment, so it must be set before the text is
	/// logged.
	/// </summary>
	private void AddMessageLog(string text, int voiceIdx)
	{
		string[] separator = { "\n" };
		int enterCount = text.Split(separator, System.StringSplitOptions.RemoveEmptyEntries).Length;
		_logGui.AppendText(_messageNameFont.GetText(), text, enterCount, (voiceIdx >= 0));
		_logVoiceList.Add(voiceIdx);
		_logCount++;
	}
}
