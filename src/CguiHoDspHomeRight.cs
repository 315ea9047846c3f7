/*
 * Holds the right part of the home screen. Banner and menu go through this object's menu control,
 * while cat, room, chat and capture are polled individually, and a capture picker offers movie or
 * wiki. Which capture links exist is read once from the server's URL master data into a bit set.
 * With one link the capture button leads straight to it; with two, Run toggles the picker instead.
 * The banner stays hidden until textures arrive.
 */
using UnityEngine;
using elrinex;
using elrinex.entity;
using elrinex.types;
using elrinex.types.parameters;
using elrinex.request;
using elrinex.request.common;
using elrinex.request.battle;
using elrinex.request.user;
using elrinex.address;
using prironor.ui;

public class CguiHoDspHomeRight : CguiAe
{
	/// <summary>
	/// Bit set of available links: 1 wiki, 2 movie, so 3 means both.
	/// </summary>
	private enum eUrlFlg
	{
		capture = 0x01,
		movie = 0x02
	}

	/// <summary>
	/// movie (6) has no child of its own; it is reached through the capture button or the picker.
	/// </summary>
	public enum eBtnIdx
	{
		banner,
		menu,
		cat,
		room,
        chat,
		capture,
		movie
	}

	/// <summary>
	/// Layout: banner 0, menu 1, cat 2, room 3, chat 4, capture 5, capSelect 6, num 7; btnNum is 2.
	/// </summary>
	private enum eChild
	{
		beginBtn,

		banner = beginBtn,
		menu,
		endBtn,
		btnNum = endBtn - beginBtn, 

		beginMenu = endBtn,
		cat = beginMenu,
		room,
        chat,
		capture,
		endMenu,
		menuNum = endMenu - beginMenu,

		capSelect = endMenu,

		num
	}

	/// <summary>
	/// Set once a non-empty texture array arrives; Run then opens a banner that Open hid.
	/// </summary>
	private bool _bannerSet;
	private bool _bannerHide;
	/// <summary>
	/// -1 until GetCaptureUrlflg first computes it; Init sets the -1.
	/// </summary>
	private int _urlFlg;
	/// <summary>
	/// Whether the capture picker is open; Run flips it on each capture press when both links
	/// exist.
	/// </summary>
	private bool _urlDspToggle;

	public CguiHoDspHomeRight()
	{

	}
	public bool IsDspCapture()
	{
		return _urlDspToggle;
	}
		
	public void SetBannerTex(Sprite[] tex)
	{
		// Null or empty arrays are ignored and leave the banner hidden.
		if( tex != null )
		{
			if( tex.Length > 0 )
			{
				CguiHoBtnBanner btnBanner = _childInfo[(int)eBtnIdx.banner].gui as CguiHoBtnBanner;
				btnBanner.SetBannerTex(tex);
				_bannerSet = true;
			}
		}
	}
	public int GetBannerIdx()
	{
		CguiHoBtnBanner btnBanner = _childInfo[(int)eBtnIdx.banner].gui as CguiHoBtnBanner;
		return btnBanner.GetBannerIdx();
	}

	public void SetUpdateIcn( int btnIdx, bool enable )
	{
		// Only menu and room take update markers here; other indices do nothing.
		CguiHoIcnUpdate icnUpdate = null;
		switch( btnIdx )
		{
		case (int)eBtnIdx.menu:
			icnUpdate = _childInfo[(int)eChild.menu].gui as CguiHoIcnUpdate;
			break;
		case (int)eBtnIdx.room:
			icnUpdate = _childInfo[(int)eChild.room].gui as CguiHoIcnUpdate;
			break;
		}
		if( icnUpdate != null)
		{
			icnUpdate.SetUpdateIcon(enable);
		}
	}
	public int GetPushBtn()
	{
		int btn = _menuCtrl.GetPushBtn();
		if( btn == -1 )
		{
			// Children 2 to 5 are scanned, and the first pushed one decides the result.
			for (int i = 0; i < 4; ++i)
			{
				btn = _childInfo[(int)eBtnIdx.cat+i].gui.GetMenuCtrl().GetPushBtn();
				if( btn != -1 )
				{
					switch( (int)eBtnIdx.cat+i )
					{
					case (int)eBtnIdx.cat:
						btn = (int)eBtnIdx.cat;
						break;
					case (int)eBtnIdx.room:
						btn = (int)eBtnIdx.room;
						break;
                    case(int)eBtnIdx.chat:
                        btn = (int)eBtnIdx.chat;
                        break;
					case (int)eBtnIdx.capture:
						// With zero or two links a capture press yields -1; with two, Run handles
						// the press by toggling the picker. With exactly one link, wiki maps to
						// capture and movie to movie.
						if( GetDspUrlCount() == 0 || GetDspUrlCount() > 1)
						{
							btn = -1;
						}
						else if( IsDspWiki() == true )
						{
							btn = (int)eBtnIdx.capture;
						}
						else if( IsDspMovie() == true )
						{
							btn = (int)eBtnIdx.movie;
						}
						break;
					}
					break;
				}
			}

			// If nothing else was pushed, the picker's choice is mapped: its movie gives movie and
			// its wiki gives capture.
			if( btn == -1 )
			{
				CguiHoDspCapture capSelect = _childInfo[(int)eChild.capSelect].gui as CguiHoDspCapture;
				if( capSelect != null )
				{
					switch( capSelect.GetPushBtn() )
					{
					case (int)CguiHoDspCapture.eBtnIdx.movie:
						btn = (int)eBtnIdx.movie;
						break;
					case (int)CguiHoDspCapture.eBtnIdx.wiki:
						btn = (int)eBtnIdx.capture;
						break;
					}
				}
			}
		}
		else if( btn == (int)eBtnIdx.banner)
		{
			CguiHoBtnBanner btnBanner = _childInfo[(int)eBtnIdx.banner].gui as CguiHoBtnBanner;
			if( btnBanner.IsPossiblePush() == false )
			{
				btn = -1;
			}
		}

		return btn;
	}
	/// <summary>
	/// Keys for the URL master lookups.
	/// </summary>
	private enum eCgReq
	{
		wiki = 10002,
		movie = 10001
	}

	private bool IsDspWiki()
	{
		int flg = GetCaptureUrlflg();
		bool ret = false;
		if( ( flg & (int)eUrlFlg.capture ) != 0)
		{
			ret = true;
		}
		
		return ret;
	}
	private bool IsDspMovie()
	{
		int flg = GetCaptureUrlflg();
		bool ret = false;
		if( ( flg & (int)eUrlFlg.movie ) != 0)
		{
			ret = true;
		}
		
		return ret;
	}
	/// <summary>
	/// Counts set bits; e.g. flag 3 gives 2 and flag 1 gives 1.
	/// </summary>
	private int GetDspUrlCount()
	{
		int flg = GetCaptureUrlflg();
		int count = 0;
		if( ( flg & (int)eUrlFlg.capture ) != 0)
		{
			count++;
		}
		if( ( flg & (int)eUrlFlg.movie ) != 0)
		{
			count++;
		}
		return count;
	}

	private int GetCaptureUrlflg()
	{
		// Computed once and cached. A link counts only when its entry exists with a non-empty
		// path; e.g. a wiki path set and a missing movie entry give 1. The early return on a
		// missing movie entry still leaves _urlFlg cached, since it already holds 0 or 1.
		if( _urlFlg == -1 )
		{
			_urlFlg = 0;
			UrlMasterData url = Cserver.GetMasterURL((int)eCgReq.wiki);
			if( url == null )
			{
			}
			else if( url.path == null || url.path == string.Empty )
			{
			}
			else
			{
				_urlFlg |= (int)eUrlFlg.capture;
			}
			
			url = Cserver.GetMasterURL((int)eCgReq.movie);
			if( url == null )
			{
				return _urlFlg;
			}
			if( url.path == null || url.path == string.Empty )
			{
			}
			else
			{
				_urlFlg |= (int)eUrlFlg.movie;
			}
		}


		return _urlFlg;
	}
	public override void Open(float time = 0.0f)
	{
		// Types are assigned before base.Open: cat as a fishery-family button, and room, chat and
		// capture as present-family ones.
		CguiHoIcnUpdate icnUpdate = _childInfo[(int)eChild.cat].gui as CguiHoIcnUpdate;
		CguiHoBtnFishery btnfishery = icnUpdate.GetBtnGui() as CguiHoBtnFishery;
		btnfishery.SetBtnType( CguiHoBtnFishery.eBtnType.cat );

		icnUpdate = _childInfo[(int)eChild.room].gui as CguiHoIcnUpdate;
		CguiHoBtnPresent btnPresent = icnUpdate.GetBtnGui() as CguiHoBtnPresent;
		btnPresent.SetBtnType( CguiHoBtnPresent.eBtnType.room );

        icnUpdate = _childInfo[(int)eChild.chat].gui as CguiHoIcnUpdate;
        btnPresent = icnUpdate.GetBtnGui() as CguiHoBtnPresent;
        btnPresent.SetBtnType(CguiHoBtnPresent.eBtnType.chat);

		icnUpdate = _childInfo[(int)eChild.capture].gui as CguiHoIcnUpdate;
		btnPresent = icnUpdate.GetBtnGui() as CguiHoBtnPresent;
		btnPresent.SetBtnType( CguiHoBtnPresent.eBtnType.capture );

		base.Open(time);
		// Without textures yet, the banner is hidden, and Run reopens it once SetBannerTex
		// succeeds.
		if( _bannerSet == false)
		{
			_childInfo[(int)eChild.banner].gui.Hide(true);
			_bannerHide = true;
		}

		// cat is always hidden, capture only when no link exists, and the picker starts closed.
		_childInfo[(int)eChild.cat].gui.Hide(true);
		if( GetDspUrlCount() == 0)
		{
			_childInfo[(int)eChild.capture].gui.Hide(true);
		}

		_childInfo[(int)eChild.capSelect].gui.Hide(true);
	}
	
	protected override void Init()
	{
		base.Init();
		// After base.Init, marks the URL flags as not yet read.
		_urlFlg = -1;
	}
	protected override void Begin()
	{
		base.Begin();
		// Two menu entries with event ids equal to their child indices.
		_menuCtrl.InitSetBtnNum((int)eChild.btnNum);
		_menuCtrl.SetBtnInfo( (int)eBtnIdx.banner, _childInfo[(int)eChild.banner].gui.GetButtonCtrl(), (int)eChild.banner );
		_menuCtrl.SetBtnInfo( (int)eBtnIdx.menu, _childInfo[(int)eChild.menu].gui.GetButtonCtrl(), (int)eChild.menu );
	}
	protected override void Run()
	{
		base.Run();
		if( _bannerSet == true && _bannerHide == true )
		{
			_bannerHide = false;
			_childInfo[(int)eChild.banner].gui.Open();
		}
		// With both links, each capture press plays a sound and toggles the picker, and
		// IsDspCapture reports the new state.
		if( GetDspUrlCount() > 1 )
		{
			int btn = _childInfo[(int)eChild.capture].gui.GetMenuCtrl().GetPushBtn();
			if( btn != -1 )
			{
				CsoundManagerCri.Instance.Play(97, false, 0.0f, 8, 0, 5);
				if( _urlDspToggle == true )
				{
					_childInfo[(int)eChild.capSelect].gui.Close();
				}
				else
				{
					_childInfo[(int)eChild.capSelect].gui.Open();
				}
				_urlDspToggle = !_urlDspToggle;
			}
		}
	}
}
