/*
 * Holds an inspector-set clip array with a base number. CsoundManager.AddResources registers clip
 * i under offset + i, and RemoveResources removes it the same way.
 */
using UnityEngine;

public class CsoundResources : MonoBehaviour
{

	[SerializeField]
	protected int			_offset;
	[SerializeField]
	protected AudioClip[]	_audioClip;

	/*=============================================================================================
		アクセス関数
	=============================================================================================*/
	public void SetOffset(int offset)
	{
		_offset = offset;
	}
	public int GetOffset()
	{
		return _offset;
	}

	public void SetAudioClips(AudioClip[] audioClip)
	{
		_audioClip = audioClip;
	}
	public AudioClip[] GetAudioClips()
	{
		return _audioClip;
	}

	public AudioClip GetAudioClip(int index)
	{
		return _audioClip[index];
	}
}
