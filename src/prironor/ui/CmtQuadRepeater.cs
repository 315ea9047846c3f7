/*
 * Draws one quad whose size and texture coordinates both grow with a tiling factor, so the UVs run
 * past 0..1 as tiling rises. Tiling is set directly, or derived by dividing a size by m_baseSize.
 * Each setter calls UpdateMesh, which rewrites vertices, UVs, colours and triangles on the
 * MeshFilter's mesh. Update also rebuilds whenever m_tiling differs from m_tilingCurrent, so
 * inspector edits are applied, including in edit mode.
 */
using UnityEngine;

namespace prironor.ui
{
	[RequireComponent(typeof(MeshFilter))]
	[RequireComponent(typeof(MeshRenderer))]
	[ExecuteInEditMode]
	public class CmtQuadRepeater : CmtUIElementBase 
	{
#region Variables & Properites
		[SerializeField]
		protected GameObject m_quad = null;
		[SerializeField]
		protected eAnchor m_meshAnchor = eAnchor.CENTER;
		[SerializeField]
		protected eAnchor m_textureAnchor = eAnchor.CENTER;
		[SerializeField]
		protected Texture m_texture = null;
		[SerializeField]
		protected Vector2 m_tiling = Vector2.one;
		[SerializeField]
		protected Vector2 m_maxTiles = new Vector2(10,10);
		[SerializeField]
		protected Vector2 m_baseSize = new Vector2(64, 64);
		[SerializeField]
		protected Rect m_uvRect = new Rect(0, 0, 1, 1);
		[SerializeField]
		protected bool m_invertHorizontal = false;
		[SerializeField]
		protected bool m_invertVertical = false;
		
		protected Vector2 m_tilingCurrent = Vector2.zero;
		protected Vector2 m_spriteCountCurrent = Vector2.zero;
		
		protected Mesh m_mesh;
		protected Vector2 m_meshSize;
		protected MaterialPropertyBlock m_matPropBlock;
		
		protected Vector3[] m_verticesBase = new Vector3[4];
		protected Vector2[] m_uvBase = new Vector2[4];
		protected Color[] m_colorBase = new Color[4];
		protected int[] m_triangleBase = new int[6];
		
		protected Vector3[] m_vertices = new Vector3[4];
		protected Vector2[] m_uvs = new Vector2[4];
		protected int[] m_triangles = new int[6];
		protected Color[] m_colors = new Color[4];
		
		protected const string DEFAULT_MESH_ASSET_PATH = "Assets/Meshes/quad_repeater_mesh.asset";
		
		// Anchor for the mesh to the background image
		public enum eAnchor
		{
			/// <summary>
			/// Values are bit flags: 1 top, 2 bottom, 16 left, 32 right. Corners combine them, e.g.
			/// TOP_LEFT = 16 | 1 = 17. CENTER has no bits set, so both axes fall to the centred
			/// case.
			/// </summary>
			TOP_LEFT 		= 17,
			TOP 			= 1,
			TOP_RIGHT 		= 33,
			LEFT 			= 16,
			CENTER 			= 0,
			RIGHT 			= 32,
			BOTTOM_LEFT 	= 18,
			BOTTOM 			= 2,
			BOTTOM_RIGHT 	= 34,
		}
		
		public eAnchor AnchorMesh
		{
			get { return m_meshAnchor; }
			set { m_meshAnchor = value; }
		}
		
		public eAnchor AnchorTexture
		{
			get { return m_textureAnchor; }
			set { m_textureAnchor = value; }
		}
		
		public bool InvertHorizontal
		{
			get { return m_invertHorizontal; }
			set { m_invertHorizontal = value; }
		}
		
		public bool InvertVertical
		{
			get { return m_invertVertical; }
			set { m_invertVertical = value; }
		}
		
#endregion

		public void Update()
		{
			if((m_tiling - m_tilingCurrent).sqrMagnitude > 0)
			{
				UpdateMesh();
			}
		}
		
		/// <summary>
		/// Runs once. m_initialized is set before the final UpdateMesh so that this call builds the
		/// mesh instead of calling Init again.
		/// </summary>
		public override void Init()
		{
			if(m_initialized)
				return;
			
			base.Init();
			
			// sprite renderer
			if(m_quad == null)
			{
				m_quad = gameObject;
			}
			
			InitMesh();
			m_tilingCurrent = m_tiling;
			
			SetupRenderer();
			
			m_initialized = true;	
			
			UpdateMesh();
		}
		
		public override void Term ()
		{
			base.Term ();
			DestroyMesh();
		}
		
		public void SetTexture(Texture tex)
		{
			m_texture = tex;
			SetupRenderer();
		}

		/// <summary>
		/// Size is in the units of m_baseSize: with a 64×64 base, a size of 128×32 gives tiling
		/// 2×0.5.
		/// </summary>
		public void SetSize(Vector2 size)
		{
			m_tiling = new Vector2(size.x / m_baseSize.x, size.y/m_baseSize.y);
			UpdateMesh();
		}
		
		public void SetWidth(float width)
		{
			m_tiling.x = width / m_baseSize.x;
			UpdateMesh();
		}

		public void SetHeight(float height)
		{
			m_tiling.y = height / m_baseSize.y;
			UpdateMesh();
		}
		
		public void SetTiling(Vector2 tiling)
		{
			m_tiling = tiling;
			UpdateMesh();
		}
		
		public void SetTilingX(float x)
		{
			m_tiling.x = x;
			UpdateMesh();
		}
		
		public void SetTilingY(float y)
		{
			m_tiling.y = y;
			UpdateMesh();
		}
		
		public override void SetColor (Color color)
		{
			base.SetColor (color);
			for (int i = 0; i < m_colorBase.Length; i++) 
			{
				m_colorBase[i] = color;
			}
			UpdateMesh();
		}
		
		/// <summary>
		/// Before initialization this hands off to Init, which calls back here. With no mesh, it
		/// only runs InitMesh and returns without building.
		/// </summary>
		protected void UpdateMesh()
		{
			if(!m_initialized)
			{
				Init();
				return;
			}
			else if(m_mesh == null)
			{
				InitMesh();
				return;
			}
			
			// Tiling is clamped per axis to ±m_maxTiles, and the clamped value is stored back.
			m_tiling.x = Mathf.Clamp(m_tiling.x, -m_maxTiles.x, m_maxTiles.x);
			m_tiling.y = Mathf.Clamp(m_tiling.y, -m_maxTiles.y, m_maxTiles.y);
			
			Vector3 vertexOffset = new Vector3(0, 0, 0);
			Vector3 uv1 = new Vector3(0, 0, 0);
			Vector3 uv2 = new Vector3(0, 0, 0);
			Vector3 uvOffset = new Vector3(0, 0, 0);
			
			// The mesh anchor picks which point of the quad sits at the local origin: the left
			// edge, the right edge or the centre horizontally. Top, bottom or centre is chosen the
			// same way vertically, since the vertices grow downward from vertexOffset.y.
			if((m_meshAnchor & eAnchor.LEFT) == eAnchor.LEFT)
			{
				vertexOffset.x = 0;
			}
			else if((m_meshAnchor & eAnchor.RIGHT) == eAnchor.RIGHT)
			{
				vertexOffset.x = -m_tiling.x;
			}
			else
			{
				vertexOffset.x = -m_tiling.x/2;
			}
			
			if((m_meshAnchor & eAnchor.TOP) == eAnchor.TOP)
			{
				vertexOffset.y = 0;
			}
			else if((m_meshAnchor & eAnchor.BOTTOM) == eAnchor.BOTTOM)
			{
				vertexOffset.y = m_tiling.y;
			}
			else
			{
				vertexOffset.y = m_tiling.y/2;
			}
			
			uv1.x = m_tiling.x;
			uv2.y = -m_tiling.y;
			
			// Corner order in tile units is 0 top-left, 1 bottom-right, 2 bottom-left, 3
			// top-right. With tiling 2×1 and CENTER, the offset is (-1, 0.5) and the corners are
			// (-1,0.5), (1,-0.5), (-1,-0.5), (1,0.5). A 64×64 base then scales the first corner to
			// (-64,32).
			m_vertices[0] = vertexOffset;
			m_vertices[1] = vertexOffset;
			m_vertices[2] = vertexOffset;
			m_vertices[3] = vertexOffset;
			
			m_vertices[1].y -= m_tiling.y;
			m_vertices[1].x += m_tiling.x;
			m_vertices[2].y -= m_tiling.y;
			m_vertices[3].x += m_tiling.x;
			
			Vector3 mBaseSize;
			mBaseSize.x = m_baseSize.x;
			mBaseSize.y = m_baseSize.y;
			mBaseSize.z = 0;
			
			m_vertices[0] = Vector3.Scale(m_vertices[0], mBaseSize);
			m_vertices[1] = Vector3.Scale(m_vertices[1], mBaseSize);
			m_vertices[2] = Vector3.Scale(m_vertices[2], mBaseSize);
			m_vertices[3] = Vector3.Scale(m_vertices[3], mBaseSize);
			
			// The texture anchor reuses the same rules to place the UV grid; the centred case adds
			// a further half-unit shift.
			if((m_textureAnchor & eAnchor.LEFT) == eAnchor.LEFT)
			{
				vertexOffset.x = 0;
			}
			else if((m_textureAnchor & eAnchor.RIGHT) == eAnchor.RIGHT)
			{
				vertexOffset.x = -m_tiling.x;
			}
			else
			{
				vertexOffset.x = -m_tiling.x/2;
				uvOffset.x = -0.5f;
			}
			
			if((m_textureAnchor & eAnchor.TOP) == eAnchor.TOP)
			{
				vertexOffset.y = 0;
			}
			else if((m_textureAnchor & eAnchor.BOTTOM) == eAnchor.BOTTOM)
			{
				vertexOffset.y = m_tiling.y;
			}
			else
			{
				vertexOffset.y = m_tiling.y/2;
				uvOffset.y = -0.5f;
			}
			
			// UVs span one unit per base-size tile. With LEFT and TOP, u runs from 0 to tiling.x
			// and v from 0 to -tiling.y.
			m_uvs[0] = vertexOffset + uvOffset;
			m_uvs[1] = m_uvs[0];
			m_uvs[2] = m_uvs[0];
			m_uvs[3] = m_uvs[0];
			
			m_uvs[1].x += m_tiling.x;
			m_uvs[1].y -= m_tiling.y;
			m_uvs[2].y -= m_tiling.y;
			m_uvs[3].x += m_tiling.x;
			
			// Swapping UVs between the left and right corner pairs (0 with 3, 2 with 1) mirrors
			// the texture; the vertical case below swaps the top and bottom pairs.
			if(InvertHorizontal)
			{
				Vector2 temp = m_uvs[0];
				m_uvs[0] = m_uvs[3];
				m_uvs[3] = temp;
				temp = m_uvs[2];
				m_uvs[2] = m_uvs[1];
				m_uvs[1] = temp;
			}
			
			if(InvertVertical)
			{
				Vector2 temp = m_uvs[0];
				m_uvs[0] = m_uvs[2];
				m_uvs[2] = temp;
				temp = m_uvs[3];
				m_uvs[3] = m_uvs[1];
				m_uvs[1] = temp;
			}
			
			m_colors = m_colorBase;
			
			m_triangles = m_triangleBase;

			m_mesh.vertices = m_vertices;
			m_mesh.uv = m_uvs;
			m_mesh.colors = m_colors;
			m_mesh.triangles = m_triangles;
			
			// Bounds are recomputed so they match the new vertex extent.
			m_mesh.RecalculateBounds();
			
			// Recording the built tiling stops Update from rebuilding until m_tiling changes
			// again.
			m_tilingCurrent = m_tiling;
		}
		
		protected void InitMesh()
		{
			if(Application.isPlaying)
			{
				// Only play mode fetches the mesh here, through MeshFilter.mesh, which gives this
				// renderer its own instance.
				m_mesh = m_quad.GetComponent<MeshFilter>().mesh;
				if(m_mesh == null)
					Debug.Log("No mesh : " + name);
			}
			
			if(m_mesh == null)
				return;
			
			m_verticesBase = m_mesh.vertices;
			m_uvBase = m_mesh.uv;
			
			for (int i = 0; i < m_colorBase.Length; i++) 
			{
				m_colorBase[i] = m_color;
			}
			
			// Two triangles, 0-1-2 and 1-0-3, cover the quad using the corner order set in
			// UpdateMesh.
			m_triangleBase[0] = 0;
			m_triangleBase[1] = 1;
			m_triangleBase[2] = 2;
			m_triangleBase[3] = 1;
			m_triangleBase[4] = 0;
			m_triangleBase[5] = 3;
		}
		
		protected void CreateMesh()
		{
			Debug.Log("Creating Mesh");
			m_mesh = new Mesh();
			m_mesh.name = name + " mesh";
			
			if(!Application.isPlaying)
			{
				m_quad.GetComponent<MeshFilter>().sharedMesh = m_mesh;
			}
			else
			{
				m_quad.GetComponent<MeshFilter>().mesh = m_mesh;
			}
		}
		
		protected void DestroyMesh()
		{
			if(m_mesh == null)
				return;

			// The mesh is destroyed only in play mode.
			if(Application.isPlaying)
			{
				Destroy(m_mesh);
			}
		}
		
		protected void SetupRenderer()
		{
			if(m_texture == null)
				return;

			// The property block sets a white _Color and the texture on this renderer only,
			// leaving the shared material unchanged.
			m_matPropBlock = new MaterialPropertyBlock();
			
			m_matPropBlock.SetColor("_Color", Color.white);
			m_matPropBlock.SetTexture("_MainTex",  m_texture);
			
			m_quad.GetComponent<Renderer>().SetPropertyBlock(m_matPropBlock);
		}
	}
	
}
