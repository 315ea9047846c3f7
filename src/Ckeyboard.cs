using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class Ckeyboard : MonoBehaviour
{
    [SerializeField] GameObject _inputFieldObj;
    [SerializeField] Text _placeholder;

    InputField _inputField;

    static Ckeyboard _instance = null;
    public static Ckeyboard Instance {
        get { return _instance; }
    }

    enum eState
    {
        inputWait = 0,
        done,
        cancel,
        end
    }

    eState _state = eState.inputWait;

    bool _mobile = false;
    bool _cancel = false;
    string _intpuText;
    public string InputText {
        get { return ConvertNotRichText(_intpuText); }
    }

    #if UNITY_ANDROID || UNITY_IOS
    TouchScreenKeyboard _keyboard = null;
    #endif

    void Awake()
    {
        if(_instance != null) {
            Debug.LogWarning("Ckeyboardは複数作成できません");
            return;
        }

        _instance = this;
    }

    void Start()
    {
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            _mobile = true;
        } else {
            _mobile = false;
            _inputField = _inputFieldObj.GetComponent<InputField>();
            _inputField.onEndEdit.AddListener(EndEvent);
        }

        _inputFieldObj.SetActive(false);

        _state = eState.end;
    }

    void Update()
    {
        if(_mobile) {
            #if UNITY_ANDROID || UNITY_IOS
            switch(_state) {
            case eState.inputWait:
                if(_keyboard.done) {
                    _state = eState.done;
                } else if(_keyboard.wasCanceled) {
                    _state = eState.cancel;
                }
                break;
            case eState.done:
                _intpuText = _keyboard.text;
                _state = eState.end;
                break;
            case eState.cancel:
                _intpuText = _keyboard.text;
                _cancel = true;
                _state = eState.end;
                break;
            }
            #endif
        } else {
            switch(_state) {
            case eState.inputWait:
                _intpuText = _inputField.text;
                break;
            case eState.done:
                _state = eState.end;
                _intpuText = _inputField.text;
                _inputFieldObj.SetActive(false);
                break;
            case eState.cancel:
                _intpuText = _inputField.text;
                break;
            }
        }
    }

    void OnDestroy()
    {
        if(_instance != null) {
            Term();
        }
    }

    public void Term()
    {
        if(_instance == this) _instance = null;
    }

    public void Open(string initText = "", string placeholder = "", TouchScreenKeyboardType boardType = TouchScreenKeyboardType.Default, bool multLine = false, bool mask = false, bool alert = false)
    {
        _state = eState.inputWait;
        _cancel = false;
        _intpuText = initText;

        if(_mobile) {
            #if UNITY_ANDROID || UNITY_IOS
            if(TouchScreenKeyboard.visible == false) {
                _keyboard = TouchScreenKeyboard.Open(_intpuText, boardType, true, multLine, mask, alert, placeholder);
            }
            #endif
        } else {
            _inputFieldObj.SetActive(true);

            _inputField.ActivateInputField();
            _inputField.text = _intpuText;

            _placeholder.text = placeholder;

            switch(boardType) {
            case TouchScreenKeyboardType.NumbersAndPunctuation:
                if(mask) {
                    _inputField.contentType = InputField.ContentType.Password;
                } else {
                    _inputField.contentType = InputField.ContentType.DecimalNumber;
                }
                break;
            case TouchScreenKeyboardType.EmailAddress:
                if(mask) {
                    _inputField.contentType = InputField.ContentType.Password;
                } else {
                    _inputField.contentType = InputField.ContentType.EmailAddress;
                }
                break;
            case TouchScreenKeyboardType.NamePhonePad:
                if(mask) {
                    _inputField.contentType = InputField.ContentType.Password;
                } else {
                    _inputField.contentType = InputField.ContentType.Alphanumeric;
                }
                break;
            case TouchScreenKeyboardType.NumberPad:
                if(mask) {
                    _inputField.contentType = InputField.ContentType.Pin;
                } else {
                    _inputField.contentType = InputField.ContentType.IntegerNumber;
                }
                break;
            default:
                if(mask) {
                    _inputField.contentType = InputField.ContentType.Password;
                } else {
                    _inputField.contentType = InputField.ContentType.Standard;
                }
                break;
            }
        }
    }

    public bool IsEnd()
    {
        if(_state != eState.end) {
            return false;
        }

        return true;
    }

    public bool IsCancel()
    {
        return _cancel;
    }

    private void EndEvent(string str)
    {
        _state = eState.done;
    }

    private string DelLineWord(string str)
    {
        string retStr = str;
        if(retStr.Length > 0) {
            string[] word = {
                "\n",   //Enter //LineFeed
                "\r",   //Return
            };

            foreach(string w in word) {
                retStr = retStr.Replace(w, string.Empty);
            }
        }

        return retStr;
    }

    private string ConvertNotRichText(string base_str)
    {
        string outputStr = base_str;
        string[] bold = {
            "<b>", "</b>",
            "<i>", "</i>",
            "</size>",
            "</color>",
            "</material>",
        };
        string[] firstTag = {
            "<size=",
            "<color=",
            "<material=",
            "<quad",
        };

        for(int idx = 0; idx < bold.Length; idx++) {
            outputStr = outputStr.Replace(bold[idx], string.Empty);
        }

        for(int idx = 0; idx < firstTag.Length; idx++) {
            string pattern = @"(\" + firstTag[idx] + @")(?<group>.+?)(\>)";
            string group = string.Empty;
            while(true) {
                group = Regex.Match(outputStr, pattern).Groups["group"].Value;
                if(string.IsNullOrEmpty(group) == false) {
                    outputStr = outputStr.Replace(firstTag[idx] + group + ">", string.Empty);
                } else {
                    break;
                }
            }
        }

        return outputStr;
    }
}
