// 画面系:定義 (クラスを付けずに使われる番号)

/// <summary>
/// Cover slots of the book box (CbookBox._coverBase): god and boss follow CbookBox.eType, so
/// the cover of a type is _coverBase[(int)type].
/// </summary>
public enum eCoverBaseType
{
	god		= 0,
	boss,
	sort,
}

// 姿見のボタンパッド (CcharaRoom._boxPad)
public enum eButtonPad
{
	pad1	= 0,
	pad2,
}

/// <summary>
/// Flick directions given to CbuttonCtrl.SetFlickFlg: up and down are eFlickFlg's bits; six adds
/// no direction of its own.
/// </summary>
[System.Flags]
public enum eFlickSet
{
	six		= 0,
	up		= eFlickFlg.upper,
	down	= eFlickFlg.lower,
}

/// <summary>
/// Sprite numbers: a skill's name and mark sprites (CskillRes.sprite), and the sprite of the
/// multiplayer popup's no button.
/// </summary>
public enum eSprite
{
	name	= 0,
	mark	= 1,
	nosp	= 0,
}

/// <summary>
/// Gate stamp, the badge number Cgate hands over: 0 new, 1 not cleared, 2 cleared, 3 cleared
/// with every mission.
/// </summary>
public enum eStamp
{
	oldyouz	= 0,
	newyouz,
	open,
	close,
}
