/*
 * An empty component; its attribute makes Unity require a RectTransform.
 */
using UnityEngine;

/*! 
	@brief RectTransformを必須にするためのコンポーネント.
*/
[RequireComponent( typeof( RectTransform ) )]
public class CopRequireRect : MonoBehaviour
{
	public CopRequireRect()
	{
	}
}
