/*
 * Shows a stamp whose Open plays the current animation from its last frame, so it appears already
 * stamped, and whose Begin puts the main change sprite on the Tex layer.
 */
using UnityEngine;

public class CguiTsStamp:CguiAe
{
	public CguiTsStamp() : base() {}

    private enum eLayer
    {
        Tex,
    };

    private enum eTexture
    {
        main,
    };

	public override void Open(float time = 0)
    {
        //アニメ調整:スタンプ
        base.Open(time);
        Play( GetPlayNo(),false,(float)(_ae.GetAnimFrame(GetPlayNo())-1) );  //    開く
    }

	protected override void Init () {
        base.Init();

	}

    protected override void Begin()
    {
        base.Begin();
        _ae.SetLayerSprite(ConvLayerIdx( (int)eLayer.Tex), _changeSprite[(int)eTexture.main]);
    }
}
