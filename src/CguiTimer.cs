/*
 * Six digit sprites showing either a time split into three two-digit pairs, with the middle pair
 * in base 60, or a zero-padded number.
 */
using System;
using UnityEngine;

public class CguiTimer : CguiSprite
{
	[Serializable]
	private enum eSprite
	{
		n00 = 0,
		n01 = 1,
		n02 = 2,
		n03 = 3,
		n04 = 4,
		n05 = 5
	}

	[SerializeField]
	private Sprite[] _number;

	private int _value = -1;

	/// <summary>
	/// After dividing by 10, pair 4-5 takes the last two digits. After dividing by 100, pair 2-3
	/// takes the remainder mod 60 and pair 0-1 takes the quotient by 60. The clamp value 5999990
	/// shows 99 59 99.
	/// </summary>
	public void SetTime(int time)
	{
		if (time > 5999990)
		{
			time = 5999990;
		}
		time /= 10;
		_sr[4].sprite = _number[time % 100 / 10];
		_sr[5].sprite = _number[time % 10];
		time /= 100;
		_sr[2].sprite = _number[time % 60 / 10];
		_sr[3].sprite = _number[time % 10];
		_sr[0].sprite = _number[time / 600 % 10];
		_sr[1].sprite = _number[time / 60 % 10];
	}

	public void SetValue(int value)
	{
		if (value > 999999)
		{
			value = 999999;
		}
		if (value == _value)
		{
			return;
		}
		_value = value;
		int num = 0;
		string text = value.ToString();
		text = text.PadLeft(_sr.Length, '0');
		for (num = 0; num < text.Length; num++)
		{
			// Subtracting 48, the character '0', turns each digit character into its sprite index.
			_sr[num].sprite = _number[text[num] - 48];
		}
	}
}
