using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Some Colours defined in a format that's easier to see in the
/// editor, saves using hex color format where possible and use it
/// when needing custom colors that don't match Color.rgb values.
/// </summary>
public class CmtColor
{
	public static Color orange = HexColor(240,145,75);
	public static Color purple = HexColor(255,0,255);
	public static Color lime_green = HexColor(0,245,0);
	public static Color slightly_off_red = HexColor(250,20,0);	
	public static Color gold = HexColor(255,244,92);
	public static Color reddish_gray = HexColor(208,191,164);
	public static Color bright_navy_blue = HexColor(25,116,210);
	public static Color transparent = new Color(1.0f,1.0f,1.0f,0.0f);
	public static Color white_25 = new Color(1.0f,1.0f,1.0f,0.25f);
	public static Color white_50 = HexColor(255,255,255,127);
	public static Color white_75 = new Color(1.0f,1.0f,1.0f,0.75f);
	public static Color crimson = HexColor(240,50,60);
	public static Color aqua_blue = HexColor(125,205,245);
	public static Color yellowish = HexColor(250,240,50);
	public static Color earth = HexColor(210,190,165);
	public static Color vegetable_green = HexColor(145,195,30);

	//Convert Hex(0-255) to color of unity colorformat (0.1...)
	public static Color HexColor(int r, int g, int b, int a = 255)
	{
		// Each channel is divided by 255, so 255 gives 1.0 and 127 gives about 0.498. Values
		// outside 0-255 are not clamped.
		return new Color((r/255.0f), (g/255.0f), (b/255.0f), (a/255.0f));
	}
	
	//Compares colors, with alpha value.
	public static bool Compare(Color c1, Color c2)
	{
		// Uses exact float equality, so colors reached by different arithmetic can differ in the
		// last bits and compare unequal.
		if(c1.a != c2.a) return false;
		if (c1.r != c2.r) return false;
		if (c1.g != c2.g) return false;
		if (c1.b != c2.b) return false;
		
		return true;
	}
	
	//Lerp color positions
	public static Color Lerp(Color c1, Color c2, float value)
	{
		// Outside 0..1 the nearer end color is returned instead of extrapolating.
		if(value > 1) return c2;
		if (value < 0) return c1;
		
		return new Color(c1.r+(c2.r-c1.r)*value, c1.g+(c2.g-c1.g)*value, c1.b+(c2.b-c1.b)*value, c1.a+(c2.a-c1.a)*value);
	}
	
	// Parse the string color into a real color, or return
	// the default if the string is empty
	protected static string[] val_separators = new string[]{" ", ","};
	
	public static Color ParseColor(string color)
	{
		if(color == string.Empty || color == null)
		{
			return default_color;
		}
		
		// Expects three or four integers split on spaces or commas, e.g. "240, 145, 75". Fewer
		// than three parts throws, and alpha defaults to 255.
		string[] vals = color.Split(val_separators, StringSplitOptions.RemoveEmptyEntries);
		
		int a = 255;
		
		if( vals.Length == 4 )
		{
			a = int.Parse(vals[3]);	
		}
	
		return HexColor( int.Parse(vals[0]), int.Parse(vals[1]), int.Parse(vals[2]), a);
	}
	
	public static Color ParseColor(string color, float maxVal)
	{
		// Components are divided by maxVal, so "128 64 0" with maxVal 255 gives about (0.5, 0.25,
		// 0). Alpha defaults to maxVal, i.e. 1.
		string[] vals = color.Split(val_separators, StringSplitOptions.RemoveEmptyEntries);
		
		
		float a = maxVal;
		
		if( vals.Length == 4 )
		{
			a = float.Parse(vals[3], CultureInfo.InvariantCulture);	
		}
		
		return new Color(float.Parse(vals[0], CultureInfo.InvariantCulture)/maxVal,float.Parse(vals[1], CultureInfo.InvariantCulture)/maxVal,float.Parse(vals[2], CultureInfo.InvariantCulture)/maxVal,a/maxVal);
	}
	
	// Default color, which fortunately is a constant white unless
	// we set it explicitly.
	protected static Color default_color = Color.white;
	
	// Allow the default color to be overriden.
	public static void SetDefaultColor( Color col)
	{
		default_color = col;
	}
	
}
