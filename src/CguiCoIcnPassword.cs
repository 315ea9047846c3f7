/*
 * A password icon that shows a four-digit number in a font object, with a lock sprite and back
 * layer tinted by whether the password is enabled. SetPassword stores the value and writes it only
 * if the font object exists yet. Begin sets the anchor and size and then writes the stored value
 * again, so a value set before Begin still appears.
 */
using UnityEngine;

public class CguiCoIcnPassword : CguiAe
{
    private enum eLayer
    {
        lockIcn,
        back,
    }

	private enum eFont{
		password,
		num,
	};

	private enum eSprite{
		enable,
		disable,
		num,
	}

	private int _password;
	private bool _enablePassword;

	/// <summary>
	/// パスワードを設定します
	/// </summary>
	public void SetPassword(int password){
		CfontObject fontObj = _fontCtrl.GetFontObject(0);

		_password = password;
		if(fontObj != null){
			// D4 pads to four digits: 7 shows as 0007, while 12345 keeps all five digits.
			fontObj.SetText(_password.ToString("D4"));		
		}
	}
	
	/// <summary>
	/// パスワードが有効かどうかを設定する
	/// </summary>
	public void SetEnablePassword(bool enable) {
		Color color = Color.white;

		_enablePassword = enable;
		int setSprite = (int)eSprite.enable;
		// Disabled uses the second sprite and gray for both the back layer and the text; enabled
		// uses the first sprite and white.
		if(!_enablePassword){
			setSprite = (int)eSprite.disable;
			color = Color.gray;
		}
		_ae.SetLayerSprite( ConvLayerIdx((int)eLayer.lockIcn), _changeSprite[setSprite] );
		_ae.SetLayerColor(ConvLayerIdx((int)eLayer.back), color);
		CfontObject fontObj = _fontCtrl.GetFontObject(0);
		if(fontObj != null){
			fontObj.SetColor(color);
		}
	}

	/// <summary>
	/// パスワードが有効かどうかを返す
	/// </summary>
	public bool GetEnablePassword() {
		return _enablePassword;
	}

	/// <summary>
	/// Begin
	/// </summary>
	protected override void Begin(){
		base.Begin();

		// eFont.password is 0, the same font object the setters fetch by literal index.
		CfontObject fontObj = _fontCtrl.GetFontObject( (int)(eFont.password) );
		if(fontObj != null){
			fontObj.SetAnchor(eFontAnchor.mc);
			fontObj.SetFontSize(18);
			fontObj.SetText(_password.ToString("D4"));		
		}
	}
}
