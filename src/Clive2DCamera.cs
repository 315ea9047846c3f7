/*
 * Chooses between drawing Live2D models through render-texture objects and drawing them straight
 * from this camera. Start applies the serialized flag once, and SetTextureRender changes it at
 * runtime. Both paths switch every camera and texture object on or off and pass the same flag to
 * Clive2DModel. After each render of this camera, OnPostRender reads the flag. In texture mode it
 * keeps active only as many objects as Clive2DModel reports z-sorted models; otherwise it asks
 * Clive2DModel to draw them.
 */
using UnityEngine;

///<summary>
///Live2Dカメラクラス
///Live2Dモデルの描画担当
///</summary>
public class Clive2DCamera : MonoBehaviour
{
    ///<summary>
    ///Live2Dのテクスチャ描画を使用するかどうか
    ///</summary>
    [SerializeField]
    protected bool _textureRender;

    ///<summary>
    ///Live2D描画用カメラ
    ///</summary>
    [SerializeField]
    protected Clive2DRenderCamera[] _renderCamera;

    ///<summary>
    ///Live2D描画テクスチャ
    ///</summary>
    [SerializeField]
    protected GameObject[] _renderTexture;


    //----描画制御関連-------------------------------------
    ///<summary>
    ///初期化処理
    ///</summary>
    private void Start()
    {
        //テクスチャ描画全体設定
        SetRenderTextureEnable(_textureRender);
        // The model side gets the same flag so the object switching and the model drawing mode
        // agree from the first frame.
        Clive2DModel.SetTextureRenderEnable(_textureRender);
    }

    ///<summary>
    ///テクスチャ描画スイッチ切替
    ///テクスチャにLive2Dを描画するか
    ///trueならテクスチャに描画、falseならカメラに直接描画
    ///</summary>
    public void SetTextureRender(bool render)
    {
        // The field is stored before anything else because OnPostRender reads it every frame to
        // pick texture or direct drawing.
        _textureRender = render;
        //テクスチャ描画全体設定
        SetRenderTextureEnable(_textureRender);
        Clive2DModel.SetTextureRenderEnable(_textureRender);
    }


    ///<summary>
    ///テクスチャ描画スイッチ取得
    ///テクスチャにLive2Dを描画するか
    ///trueならテクスチャに描画、falseならカメラに直接描画
    ///</summary>
    public bool IsTextureRender()
    {
        return _textureRender;
    }

    ///<summary>
    ///テクスチャ描画を行うかどうか
    ///</summary>
    private void SetRenderTextureEnable(bool enable)
    {
        if (_renderCamera != null)
        {
            for (int i = 0; i < _renderCamera.Length; i++)
            {
                // Every camera object gets the same state here; while texture mode is on,
                // OnPostRender later trims the active set to the model count.
                _renderCamera[i].gameObject.SetActive(enable);
            }
        }

        if (_renderTexture != null)
        {
            for (int i = 0; i < _renderTexture.Length; i++)
            {
                _renderTexture[i].SetActive(enable);
            }
        }
    }



    /// <summary>
    /// モデル描画時処理
    /// 全カメラの描画が終わった後の処理
    /// </summary>
    void OnPostRender()
    {
        if (_textureRender)
        {
            if (_renderCamera != null)
            {
                for (int i = 0; i < _renderCamera.Length; i++)
                {
                    // Cameras pair with z-sorted models by index, so with 3 cameras and 2 models,
                    // cameras 0 and 1 stay active and camera 2 is turned off.
                    if (i < Clive2DModel.GetModelNumOnZSort())
                    {
                        _renderCamera[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        _renderCamera[i].gameObject.SetActive(false);
                    }
                }
            }

            if (_renderTexture != null)
            {

                // Uses the same count rule as the cameras, so texture i stays active exactly when
                // camera i does.
                for (int i = 0; i < _renderTexture.Length; i++)
                {
                    if (i < Clive2DModel.GetModelNumOnZSort())
                    {
                        _renderTexture[i].SetActive(true);
                    }
                    else
                    {
                        _renderTexture[i].SetActive(false);
                    }
                }
            }

        }
        else
        {
            // In direct mode nothing is switched, and the models are drawn after this camera has
            // rendered.
            Clive2DModel.ModelDrawOnZSort();
        }
    }

}
