/*
 * Shifts a GameObject sideways so it keeps its distance from the left or right screen edge when
 * the screen's aspect differs from the reference _aspect. Start records the initial position and
 * screen size, then calls Replace. Update calls Replace again whenever the screen size changes.
 * Replace always starts from the recorded position, so offsets never build up. GetOfsReplace
 * performs the same calculation statically, using the current Screen size.
 */
using UnityEngine;


/// <summary>
/// 画面のアスペクト比に合わせて位置を置き換えます
/// </summary>
public class CautoReplace : MonoBehaviour
{
    /// <summary>
    /// Only Left and Right produce an offset. Every other value leaves the object at its initial
    /// position.
    /// </summary>
    public enum eVPosition
    {
        Center,
        Upper,
        Lower,
        Left,
        Right,
        Fit,
        ScaleOnly,
    }

    //=========================================================================
    // プライベート変数
    //=========================================================================

    // エディタで設定
    [SerializeField]
    protected eVPosition    _vPosition;     // 置きかえ位置
    // 生成位置の初期を記憶
    protected Vector2       _firstPos;      // 初期座標
    protected Vector2       _firstScale;    // 初期スケール
    /// <summary>
    /// The y part is never set by either calculation and stays 0.
    /// </summary>
    protected Vector2       _replaceOffset; // 置きかえオフセット
    protected int           _screenWidth;   // 画面幅
    protected int           _screenHeight;  // 画面高さ
    [SerializeField]
    protected Vector2 _aspect = new Vector2( 9, 16 );     // アスペクト比
    [SerializeField]
    private float _baseSize = 640;      // 元のサイズ(640x1136)

    //=========================================================================
    // プライベート関数
    //=========================================================================
    // Use this for initialization
    void Start()
    {
        Transform   transform = gameObject.GetComponent<Transform>();
        // Replace positions from this point every time, so moves made by other code are
        // overwritten on the next Replace.
        _firstPos   = new Vector2( transform.position.x, transform.position.y );
        _firstScale = new Vector2( transform.localScale.x, transform.localScale.y );

        _screenWidth  = Screen.width;
        _screenHeight = Screen.height;
        Replace();
    }

    void Update()
    {
        // A cached size that no longer matches the screen means the resolution or orientation
        // changed.
        if( _screenWidth != Screen.width || _screenHeight != Screen.height )
        {
            _screenWidth = Screen.width;
            _screenHeight = Screen.height;
            Replace();
        }
    }

    /// <summary>
    /// 置き換え位置オフセットの取得
    /// </summary>
    public static Vector2 GetOfsReplace( eVPosition pos, float aspectX = 9, float aspectY = 16, float baseSize = 640 )
    {
        // For 1440x1920 and 9:16, baseHeight is 1080, aspect is 1.333 and width is -106.7, so Left
        // shifts by -106.7 and Right by +106.7. For 1080x1920, width is 0.
        float   baseHeight = Screen.height / aspectY * aspectX;
        float   aspect = Screen.width / baseHeight;     // 基準値を1としたアスペクト比
        float   width  = (1.0f-aspect) * baseSize / 2;  // 基準値との差分（片れ分）

        Vector2 replaceOffset = Vector2.zero;
        switch( pos )
        {
        case eVPosition.Left:
            replaceOffset.x = width;
            break;
        case eVPosition.Center:
            break;
        case eVPosition.Right:
            replaceOffset.x = -width;
            break;
        }
        return replaceOffset;
    }

    /// <summary>
    /// 置き換え座標を算出
    /// </summary>
    public void Replace()
    {
        float   baseHeight = _screenHeight / _aspect.y * _aspect.x;
        float   aspect = _screenWidth / baseHeight; // 基準値を1としたアスペクト比
        float   width  = (1.0f-aspect) * _baseSize / 2;  // 基準値との差分（片れ分）

        _replaceOffset = Vector2.zero;
        switch( _vPosition )
        {
        case eVPosition.Left:
            _replaceOffset.x = width;
            break;
        case eVPosition.Center:
            break;
        case eVPosition.Right:
            _replaceOffset.x = -width;
            break;
        }
        Transform   transform = gameObject.GetComponent<Transform>();
        // z is kept from the current position, not from the start.
        transform.position = new Vector3( _firstPos.x+_replaceOffset.x, _firstPos.y+_replaceOffset.y, transform.position.z );
    }

    /// <summary>
    /// 置き換え位置取得
    /// </summary>
    /// <returns></returns>
    public eVPosition VPosition {  get { return _vPosition; } }

    
    /// <summary>
    /// 置き換え位置設定
    /// </summary>
    /// <returns></returns>
    public void SetVPosition( eVPosition position)
    {
         // Neither this nor SetAspect calls Replace, so a new value takes effect only on the next
         // screen size change or an explicit Replace call.
         _vPosition = position;
    }

    /// <summary>
    /// 置き換えオフセット取得
    /// </summary>
    /// <returns></returns>
    public Vector2 ReplaceOffset { get { return _replaceOffset; } }

    /// <summary>
    /// アスペクト比を返す
    /// </summary>
    public Vector2 Aspect { get { return _aspect; } }

    /// <summary>
    /// アスペクト比を設定
    /// </summary>
    public void SetAspect( Vector2 aspect )
    {
        _aspect = aspect;
    }
};
