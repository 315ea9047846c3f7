using UnityEngine;

/// <summary>
/// Base of the battle's scene objects and of the GUI elements (CguiObject): keeps position, offset, scale, rotation and pivot apart from
/// the engine transform and writes them out in UpdateTransform (or after LateRun when something
/// changed). The display position is position + offset - pivot * scale. Init runs in Awake, Begin in Start, Run in Update, LateRun
/// in LateUpdate and Term in OnDestroy.
/// </summary>
public class Ctransform : MonoBehaviour
{
	private Vector3			_position;
	private Vector3			_offset;
	private Vector3			_scale;
	private Quaternion		_rotation;
	private Vector3			_pivot;
	private bool			_dirty;

	// 座標
	public Vector3 GetPosition()
	{
		return _position;
	}

	public void SetPosition(Vector3 pos)
	{
		_position = pos;
		_dirty = true;
	}

	// z is kept
	public void SetPositionXY(Vector3 pos)
	{
		_position.x = pos.x;
		_position.y = pos.y;
		_dirty = true;
	}

	// オフセット
	public Vector3 GetOffset()
	{
		return _offset;
	}

	public void SetOffset(Vector3 offs)
	{
		_offset = offs;
		_dirty = true;
	}

	public void SetOffsetXY(Vector3 offs)
	{
		_offset.x = offs.x;
		_offset.y = offs.y;
		_dirty = true;
	}

	// スケール
	public Vector3 GetScale()
	{
		return _scale;
	}

	public void SetScale(Vector3 scale)
	{
		_scale = scale;
		_dirty = true;
	}

	public void SetScaleXY(Vector3 scale)
	{
		_scale.x = scale.x;
		_scale.y = scale.y;
		_dirty = true;
	}

	// 回転 (Z軸, 度)
	public void SetRotationZ(float rotZ)
	{
		_rotation = Quaternion.Euler(0.0f, 0.0f, rotZ);
		_dirty = true;
	}

	/// <summary>
	/// Pivot in units of the scale: (0, -0.5, 0) puts the origin on the bottom edge, so a change
	/// of y scale grows the object from that edge. update writes the transform at once.
	/// </summary>
	public void SetPivot(Vector3 pivot, bool update)
	{
		_pivot = pivot;
		_dirty = true;
		if(update) {
			UpdateTransform();
		}
	}

	// 反映
	public void UpdateTransform()
	{
		Vector3 pos = _position + _offset;
		pos.x -= _pivot.x * _scale.x;
		pos.y -= _pivot.y * _scale.y;
		pos.z -= _pivot.z * _scale.z;
		transform.localPosition = pos;
		transform.localRotation = _rotation;
		transform.localScale = _scale;
		_dirty = false;
	}

	// The values start from what the object was created with.
	protected virtual void Init()
	{
		_position = transform.localPosition;
		_rotation = transform.localRotation;
		_scale = transform.localScale;
		_offset = Vector3.zero;
		_pivot = Vector3.zero;
	}

	protected virtual void Term()
	{
	}

	protected virtual void Begin()
	{
	}

	protected virtual void Run()
	{
	}

	protected virtual void LateRun()
	{
	}

	void Awake()
	{
		Init();
	}

	void Start()
	{
		Begin();
	}

	void Update()
	{
		Run();
	}

	void LateUpdate()
	{
		LateRun();
		if(_dirty) {
			UpdateTransform();
		}
	}

	void OnDestroy()
	{
		Term();
	}
}
