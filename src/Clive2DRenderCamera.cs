/*
 * After its camera renders, passes the stored texture number and this renderer's material to
 * Clive2DModel's z-sorted draw.
 */
using UnityEngine;

public class Clive2DRenderCamera : MonoBehaviour
{
   [SerializeField] protected int _renderTexNo = 0;               // Live2Dモデル一括描画用のカメラに割り当てたLive2Dの描画先テクスチャ

   [SerializeField] protected MeshRenderer _meshRenderer;

   /** コンストラクタ */
   // なし

   /** 描画先のテクスチャを変更する */
   public void SetRenderTexNo(int texNo)
   {
      _renderTexNo = texNo;
   }

   public int GetRenderTexNo()
   {
      return _renderTexNo;
   }

   /** Live2Dモデルを一斉描画する */
   private void OnPostRender()
   {
      // Unity calls OnPostRender after the attached camera finishes rendering; reading .material
      // returns this renderer's own material instance.
      Clive2DModel.ModelDrawOnZSort(_renderTexNo, _meshRenderer.material);
   }

}

/** EOF */
