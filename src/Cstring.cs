/*
 * Splits text into a string array, either at line breaks or at a given separator. When the
 * separator is absent, the whole input comes back as a single element, even if it is empty.
 */
using System;

public class Cstring
{
	/*=============================================================================================
		メソッド
	=============================================================================================*/
	public static void SplitCodeNewLine(out string[] buffer, string splitStr, StringSplitOptions options = StringSplitOptions.RemoveEmptyEntries)
	{
		buffer = null;

		if(splitStr.IndexOf("\r\n")>=0 || splitStr.IndexOf("\n")>=0){
			// The "\r\n" entry removes a Windows line end whole, so no stray \r is left on a line.
			// With the default option, blank lines are dropped.
			string[] split = {"\r\n", "\n"};
			buffer = splitStr.Split(split, options);
		}else{
			buffer = new string[1];
			buffer[0] = splitStr;
		}
	}
	public static void SplitCodeSetting(out string[] buffer, string splitStr, string splitCode)
	{
		if(splitStr.IndexOf(splitCode) >= 0){
			string[] split = {splitCode};
			// Empty pieces are always dropped. Example: "a,,b" split on "," gives {"a", "b"}.
			buffer = splitStr.Split(split, StringSplitOptions.RemoveEmptyEntries);
		}else{
			buffer = new string[1];
			buffer[0] = splitStr;
		}
	}
}
