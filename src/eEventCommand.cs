/// <summary>
/// Numbered codes for event-script commands and for the options some of those commands take, with
/// every enum counting up from zero. Each enum ends in _Num, which sits after the last real entry
/// and so equals how many real entries it has. Values follow declaration order, so inserting or
/// reordering members renumbers every later one.
/// </summary>
public enum eEventCommand
{
	WaitTime = 0,
	Talk,
	Popup,
	MessageName,
	MessageText,
	CharaShow,
	CharaHide,
	CharaMoveTo,
	CharaMoveToAdd,
	CharaMoveToSub,
	CharaMotion,
	CharaFace,
	CharaMouth,
	CharaColor,
	CharaDirection,
	CharaFaceDirection,
	CharaBodyDirection,
	ObjectShow,
	ObjectHide,
	ObjectMoveTo,
	ObjectMotion,
	BgShow,
	BgHide,
	SelectStart,
	SelectTo,
	Label,
	Jump,
	Bgm,
	Se,
	Voice,
	BgmStop,
	SeStop,
	VoiceStop,
	FadeIn,
	FadeOut,
	Present,
	Dialog,
	CharaTexChange,
	CharaTexDefault,
	FlagOn,
	FlagOff,
	CharaRot,
	CharaRotAdd,
	CharaRotSub,
	ObjectRot,
	ObjectRotAdd,
	ObjectRotSub,
	AllVibrate,
	AllVibrateSub,
	AllVibrateStart,
	AllVibrateEnd,
	CameraVibrate,
	CameraVibrateSub,
	CameraVibrateStart,
	CameraVibrateEnd,
	CharaVibrate,
	CharaVibrateSub,
	CharaVibrateStart,
	CharaVibrateEnd,
	ObjectVibrate,
	ObjectVibrateSub,
	ObjectVibrateStart,
	ObjectVibrateEnd,
	Telop,
	WipeIn,
	WipeOut,
	JumpDearGeq,
	JumpDearLss,
	JumpItemGeq,
	JumpItemLss,
	PopupImg,
	DearAdd,
	CharaPose,
	EmotionPlay,
	EmotionStop,
	Description,
	CharaParam,
	MoviePlay,
	GuiHideAll,
	GuiShowAll,
	ObjectMoveToAdd,
	ObjectMoveToSub,

	/// <summary>
	/// With WaitTime at 0 and ObjectMoveToSub at 81, _Num is 82.
	/// </summary>
	_Num
}

public enum eEventMotionLoopType{
	Normal = 0,
	Loop,
	NormalRestart,
	LoopRestart,

	_Num
}

public enum eEventMovieType{
	Landscape = 0,
	Portrait,
	LandscapeInPortrait,

	/// <summary>
	/// Three movie types, so _Num is 3.
	/// </summary>
	_Num
}

public enum eEventObjectHideType
{
	Close = 0,	// とじる
	Hide,		// 隠

	_Num
}

public enum eEventObjectShowType
{
	Under = 0,	// 下
	Over,		// 上

	_Num
}
