/// <summary>
/// Puts single-line text in font object 0 at size 24 with a shadow, clearing objects 1 and 2. Text
/// with a newline clears object 0 and sends its first two lines to objects 1 and 2. Further lines
/// are dropped.
/// </summary>
public class CguiEvBtnSelect : CguiAe
{
	public void SetText(string str)
	{
		string[] array = str.Split('\n');
		if (array.Length == 1)
		{
			CfontObject fontObject = _fontCtrl.GetFontObject(0);
			fontObject.SetFontSize(24f);
			fontObject.SetShadow(true);
			fontObject.SetText(str);
			fontObject = _fontCtrl.GetFontObject(1);
			fontObject.SetText(string.Empty);
			fontObject = _fontCtrl.GetFontObject(2);
			fontObject.SetText(string.Empty);
		}
		else
		{
			CfontObject fontObject2 = _fontCtrl.GetFontObject(0);
			fontObject2.SetText(string.Empty);
			fontObject2 = _fontCtrl.GetFontObject(1);
			fontObject2.SetFontSize(24f);
			fontObject2.SetText(array[0]);
			fontObject2 = _fontCtrl.GetFontObject(2);
			fontObject2.SetFontSize(24f);
			fontObject2.SetText(array[1]);
		}
	}
}
