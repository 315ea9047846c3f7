using UnityEngine;

/// <summary>
/// はじめてのキャラ情報
/// </summary>
public class CfirstCharaData
{
    /// <summary>
    /// Plain data for one selectable character in CguiFisAll. name is an index into the name
    /// sprites, not text.
    /// </summary>
    private long _uniqueID;
    private Sprite _chara;
    private string _profile;
    private int _name;

    /// <summary>
    /// ユニークID
    /// </summary>
    public long uniqueID
    {
        get { return _uniqueID; }
        set { _uniqueID = value; }
    }

    /// <summary>
    /// キャラ画像
    /// </summary>
    public Sprite chara
    {
        get { return _chara; }
        set { _chara = value; }
    }

    /// <summary>
    /// プロフィール文章
    /// </summary>
    public string profile
    {
        get { return _profile; }
        set { _profile = value; }
    }

    /// <summary>
    /// 名前画像の添字
    /// </summary>
    public int name
    {
        get { return _name; }
        set { _name = value; }
    }
}
