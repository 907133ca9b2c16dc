/*
 * Builds a choice screen where the player picks a free item or a counted item, may choose to use
 * one to three of the counted item, confirms in a yes/no window, and then opens a URL built from
 * that choice or a shop URL. create builds the scene objects and reads settings from
 * MISSION_gameMain.jsonData; stateInit then sets up the INIT, MAIN or CHARGE screen. Five reusable
 * buttons take their role from a BTN_STATE stored on each one, with position and size looked up in
 * btnInfo. Clicks go through clickEvent, which either changes state through setNextState or opens
 * the window, and two chained timers finish building the window.
 */
using UnityEngine;

public class MISSION_find : CBaseScene
{
	/// <summary>
	/// Chooses the confirmation text in setWindowStatus1 and the URL in jumpUrl; NULL marks that no
	/// window is open.
	/// </summary>
	private enum WINDOW_TYPE
	{
		USE_FREEITEM,
		USE_CRGITEM,
		SHOP,
		NULL
	}

	/// <summary>
	/// Each value is also an index into btnInfo, so the order here must match that table entry for
	/// entry.
	/// </summary>
	private enum BTN_STATE
	{
		ITEMSEL_FREEITEM,
		ITEMSEL_CRGITEM,
		CRGSEL_USE1,
		CRGSEL_USE2,
		CRGSEL_USE3,
		CRGSEL_RETURN,
		CRGSEL_SHOP,
		WINDOW_YES,
		WINDOW_NO,
		NULL
	}

	/// <summary>
	/// The values from INIT to USESAVE (0 to 4) index tbl_backState, so adding or moving a value
	/// shifts that lookup.
	/// </summary>
	private enum EVENT_STATE
	{
		NONE = -1,
		INIT,
		MAIN,
		CHARGE,
		WINDOW,
		USESAVE
	}

	/// <summary>
	/// Hit rectangle and animation names for one button role; an empty def or touch string means
	/// setButtonInfo leaves that animation unset.
	/// </summary>
	private struct BTNINFO
	{
		public int x;

		public int y;

		public int w;

		public int h;

		public string def;

		public string touch;

		public BTNINFO(int _x, int _y, int _w, int _h, string _def, string _touch)
		{
			this.x = _x;
			this.y = _y;
			this.w = _w;
			this.h = _h;
			this.def = _def;
			this.touch = _touch;
		}
	}

	private const int BTNOBJ_NUM = 2;

	private const int KEYNUM_MAX = 3;

	private const string STR_SEL_CLASHITEM = "で壊す";

	private const string STR_WND_USEITEM = "タルを破壊します。";

	private const string STR_WND_CONFIRM = "よろしいですか？";

	private const string STR_WND_SHOP = "ショップに移動します。";

	/// <summary>
	/// Read from the "KEY" parameter; it picks the KeyItem animation name and caps how many of the
	/// counted item can be chosen in CHARGE.
	/// </summary>
	private int KEYNUM;

	/// <summary>
	/// Count of the counted item the player holds, read from "ITN2"; shown in haveItemText and used
	/// to grey out quantity buttons.
	/// </summary>
	private int ITN;

	/// <summary>
	/// When it is 1, MAIN offers the second item button; any other value hides that button and
	/// btnBase2.
	/// </summary>
	private int KSL;

	private string URI;

	private string SHP;

	private string KEYMS1;

	private string KEYMS2;

	private string IT1;

	private string IT2;

	private string KEYMS3;

	private string SELMS1;

	private string SELMS2;

	/// <summary>
	/// 1 for the free item or 2 for the counted item; it becomes the first path segment in jumpUrl.
	/// </summary>
	private int selectItem;

	/// <summary>
	/// Chosen quantity minus one (0 to 2), or -1 for the free item, so the +1 in the URL and the
	/// window text gives 0 for the free item.
	/// </summary>
	private int selectItemNum;

	private GUISkin skin;

	private MISSION_UIButton[] Button;

	private CBaseObject BackGround;

	private CBaseObject KeyItem;

	private CBaseObject btnBase1;

	private CBaseObject btnBase2;

	private CBaseObject btnShadow1;

	private CBaseObject btnShadow2;

	private CBaseObject btnShadow3;

	private CBaseObject windowBase;

	private CTextObject charaText;

	private CTextObject btn1Text;

	private CTextObject btn2Text;

	private CTextObject haveItemText;

	private CTextObject wndText;

	private CTextObject wndBtnLText;

	private CTextObject wndBtnRText;

	private MISSION_find.BTN_STATE btnType;

	private MISSION_find.WINDOW_TYPE wndType;

	private int charge;

	/// <summary>
	/// State to return to when the window is cancelled; setNextState overwrites it on every
	/// accepted transition.
	/// </summary>
	private MISSION_find.EVENT_STATE stateSave;

	/// <summary>
	/// Indexed by the current state when the return button is pressed. The only place that button
	/// is set up is CHARGE (index 2), which maps back to MAIN; NONE entries make setNextState do
	/// nothing.
	/// </summary>
	private MISSION_find.EVENT_STATE[] tbl_backState = new MISSION_find.EVENT_STATE[]
	{
		MISSION_find.EVENT_STATE.NONE,
		MISSION_find.EVENT_STATE.NONE,
		MISSION_find.EVENT_STATE.MAIN,
		MISSION_find.EVENT_STATE.USESAVE,
		MISSION_find.EVENT_STATE.NONE
	};

	private readonly Color32 COL_BLUE = new Color32(0, 57, 169, 255);

	private readonly Color32 COL_DARKGRAY = new Color32(45, 46, 46, 255);

	private readonly Color32 COL_GRAY = new Color32(155, 165, 177, 255);

	private readonly Color32 COL_LIGHTYELLOW = new Color32(230, 255, 145, 255);

	private readonly Color32 COL_YELLOWGREEN = new Color32(210, 255, 145, 255);

	private readonly Color32 COL_GREEN = new Color32(12, 207, 96, 255);

	private readonly Color32 COL_DARKGREEN = new Color32(12, 70, 48, 255);

	/// <summary>
	/// One row per BTN_STATE in the same order; x, y, w, h go to setPos and setSize. The last row,
	/// all zeros, belongs to NULL and goes with a disabled button.
	/// </summary>
	private static readonly MISSION_find.BTNINFO[] btnInfo = new MISSION_find.BTNINFO[]
	{
		new MISSION_find.BTNINFO(28, 578, 590, 120, string.Empty, "BTNItem1"),
		new MISSION_find.BTNINFO(28, 740, 590, 120, string.Empty, "BTNItem2"),
		new MISSION_find.BTNINFO(130, 635, 110, 90, string.Empty, "NumBTN1_touch"),
		new MISSION_find.BTNINFO(270, 695, 110, 90, string.Empty, "NumBTN2_touch"),
		new MISSION_find.BTNINFO(410, 635, 110, 90, string.Empty, "NumBTN3_touch"),
		new MISSION_find.BTNINFO(0, 780, 200, 60, string.Empty, "BTNItem3"),
		new MISSION_find.BTNINFO(440, 780, 200, 60, string.Empty, "BTNItem4"),
		new MISSION_find.BTNINFO(356, 704, 170, 80, string.Empty, "BTNItem6"),
		new MISSION_find.BTNINFO(134, 704, 170, 80, string.Empty, "BTNItem5"),
		new MISSION_find.BTNINFO(0, 0, 0, 0, string.Empty, string.Empty)
	};

	/// <summary>
	/// Creates every sprite and text object once, with a fixed z for layering, and reads all
	/// mission parameters. Window and count texts start hidden. It ends in INIT so that the first
	/// stateInit calls init.
	/// </summary>
	public override void create()
	{
		base.create();
		this.BackGround = CBaseObject.createObject("KeyEV_BG");
		this.BackGround.setXYZ(-1f, 0f, 50f);
		this.BackGround.setLayer("UI");
		this.KeyItem = CBaseObject.createObject("KeyEV_Item");
		this.KeyItem.setXYZ(0f, 0f, 49f);
		this.KeyItem.setLayer("UI");
		this.btnBase1 = CBaseObject.createObject("KeyEV_BtnBase1");
		this.btnBase1.setXYZ(0f, 0f, 48f);
		this.btnBase1.setLayer("UI");
		this.btnBase2 = CBaseObject.createObject("KeyEV_BtnBase2");
		this.btnBase2.setXYZ(0f, 0f, 47f);
		this.btnBase2.setLayer("UI");
		this.btnShadow1 = CBaseObject.createObject("KeyEV_BtnShadow1");
		this.btnShadow1.setXYZ(0f, 0f, 40f);
		this.btnShadow1.setLayer("UI");
		this.btnShadow2 = CBaseObject.createObject("KeyEV_BtnShadow2");
		this.btnShadow2.setXYZ(0f, 0f, 41f);
		this.btnShadow2.setLayer("UI");
		this.btnShadow3 = CBaseObject.createObject("KeyEV_BtnShadow3");
		this.btnShadow3.setXYZ(0f, 0f, 42f);
		this.btnShadow3.setLayer("UI");
		this.windowBase = CBaseObject.createObject("KeyEV_windowBase");
		this.windowBase.setXYZ(0f, 0f, 10f);
		this.windowBase.setLayer("UI");
		this.URI = CJsonParam.getParamString(MISSION_gameMain.jsonData, "URI");
		this.SHP = CJsonParam.getParamString(MISSION_gameMain.jsonData, "SHP");
		this.KEYNUM = CJsonParam.getParamInt(MISSION_gameMain.jsonData, "KEY");
		this.KEYMS1 = CJsonParam.getParamString(MISSION_gameMain.jsonData, "KEYMS1");
		this.KEYMS2 = CJsonParam.getParamString(MISSION_gameMain.jsonData, "KEYMS2");
		this.IT1 = CJsonParam.getParamString(MISSION_gameMain.jsonData, "IT1");
		this.IT2 = CJsonParam.getParamString(MISSION_gameMain.jsonData, "IT2");
		this.KEYMS3 = CJsonParam.getParamString(MISSION_gameMain.jsonData, "KEYMS3");
		this.SELMS1 = CJsonParam.getParamString(MISSION_gameMain.jsonData, "SELMS1");
		this.SELMS2 = CJsonParam.getParamString(MISSION_gameMain.jsonData, "SELMS2");
		this.ITN = CJsonParam.getParamInt(MISSION_gameMain.jsonData, "ITN2");
		this.KSL = CJsonParam.getParamInt(MISSION_gameMain.jsonData, "KSL");
		this.charaText = CTextObject.createText("Text_Chara");
		this.charaText.setLayerAndPriority("UI", 20f);
		this.charaText.setPosition(-196f, 34f);
		this.charaText.setColorSub(this.COL_BLUE);
		this.charaText.setFontStyle(CTextObject.STYLE.OUTLINE);
		this.btn1Text = CTextObject.createText("Text_Btn1");
		this.btn2Text = CTextObject.createText("Text_Btn2");
		this.haveItemText = CTextObject.createText("Text_haveItem");
		this.haveItemText.setLayerAndPriority("UI", 17f);
		this.haveItemText.setColorSub(this.COL_DARKGRAY);
		this.haveItemText.setFontStyle(CTextObject.STYLE.OUTLINE);
		this.haveItemText.setAnchor(TextAnchor.MiddleCenter);
		// The held count is fixed here from ITN and is only shown or hidden later, never
		// rewritten.
		this.haveItemText.setText("所持数 : " + this.ITN + "個", 0f, -360f);
		this.haveItemText.setViewFlg(false);
		this.wndText = CTextObject.createText("WndText_Main");
		this.wndText.setLayerAndPriority("UI", 4f);
		this.wndText.setColorSub(this.COL_DARKGRAY);
		this.wndText.setFontStyle(CTextObject.STYLE.OUTLINE);
		this.wndText.setText("かくにん", -240f, -74f);
		this.wndText.setViewFlg(false);
		this.wndBtnLText = CTextObject.createText("WndText_BtnL");
		this.wndBtnLText.setLayerAndPriority("UI", 4f);
		this.wndBtnLText.setFontSize(14);
		this.wndBtnLText.setText("いいえ", -105f, -260f);
		this.wndBtnLText.setViewFlg(false);
		this.wndBtnRText = CTextObject.createText("WndText_BtnR");
		this.wndBtnRText.setLayerAndPriority("UI", 4f);
		this.wndBtnRText.setFontSize(14);
		this.wndBtnRText.setText("はい", 122f, -260f);
		this.wndBtnRText.setViewFlg(false);
		this.state = MISSION_find.EVENT_STATE.INIT;
		this.statePrev = MISSION_find.EVENT_STATE.NONE;
	}

	/// <summary>
	/// Starts the looping animations, swaps textures taken from the game main, and creates the five
	/// buttons. Their z values run from 30 to 34 by index. It moves straight to MAIN, so buttons
	/// exist before any later btnReset.
	/// </summary>
	public void init()
	{
		MISSION_gameMain missionMain = (MISSION_gameMain)CBaseScene.gameMain;
		this.BackGround.playAnime("MIS_KeyEV_BG_ssa", 0, true);
		this.KeyItem.playAnime("MIS_KeyEV_Item" + this.KEYNUM + "_ssa", 1, true);
		this.KeyItem.updateChangeTexture(missionMain.getChengeTex("mc_key"), "TARU1");
		this.KeyItem.updateChangeTexture(missionMain.getChengeTex("mc_key"), "TARU2");
		this.KeyItem.updateChangeTexture(missionMain.getChengeTex("mc_key"), "TARU3");
		this.btnBase1.playAnime("MIS_KeyEV_EvBTN1a_ssa", 0, true);
		this.btnBase1.updateChangeTexture(missionMain.getChengeTex("mc_crush1"), "ITEM1");
		this.btnBase2.playAnime("MIS_KeyEV_EvBTN1b_ssa", 0, true);
		this.btnBase2.updateChangeTexture(missionMain.getChengeTex("mc_crush2"), "ITEM2");
		this.skin = CGUIButton.getSkinResources("other/buttonSkin");
		// Buttons 0 and 1 carry text and change role per state; buttons 2 to 4 are used only for
		// the quantity choice in CHARGE.
		this.Button = new MISSION_UIButton[5];
		this.Button[0] = MISSION_UIButton.createBtn("btn0", 0, 0, 0, 0, new CGUIButton.clickEventCallback(this.clickTest_Btn0), this.skin);
		this.Button[1] = MISSION_UIButton.createBtn("btn1", 0, 0, 0, 0, new CGUIButton.clickEventCallback(this.clickTest_Btn1), this.skin);
		this.Button[2] = MISSION_UIButton.createBtn("btn2", 0, 0, 0, 0, new CGUIButton.clickEventCallback(this.clickTest_Btn2), this.skin);
		this.Button[3] = MISSION_UIButton.createBtn("btn3", 0, 0, 0, 0, new CGUIButton.clickEventCallback(this.clickTest_Btn3), this.skin);
		this.Button[4] = MISSION_UIButton.createBtn("btn4", 0, 0, 0, 0, new CGUIButton.clickEventCallback(this.clickTest_Btn4), this.skin);
		for (int i = 0; i < this.Button.Length; i++)
		{
			this.Button[i].setLayer("UI");
			this.Button[i].setAnimationPos(-320f, 480f, (float)(30 + i));
		}
		this.Button[0].setTextObject(this.btn1Text);
		this.Button[1].setTextObject(this.btn2Text);
		this.state = MISSION_find.EVENT_STATE.MAIN;
	}

	/// <summary>
	/// Each sprite is released only if it exists, then its reference is cleared, so calling this
	/// after a partial create does not dereference null.
	/// </summary>
	public override void release()
	{
		base.release();
		this.skin = null;
		this.Button = null;
		if (this.BackGround != null)
		{
			this.BackGround.releaseObject();
		}
		this.BackGround = null;
		if (this.KeyItem != null)
		{
			this.KeyItem.releaseObject();
		}
		this.KeyItem = null;
		if (this.windowBase != null)
		{
			this.windowBase.releaseObject();
		}
		this.windowBase = null;
		if (this.btnBase1 != null)
		{
			this.btnBase1.releaseObject();
		}
		this.btnBase1 = null;
		if (this.btnBase2 != null)
		{
			this.btnBase2.releaseObject();
		}
		this.btnBase2 = null;
		if (this.btnShadow1 != null)
		{
			this.btnShadow1.releaseObject();
		}
		this.btnShadow1 = null;
		if (this.btnShadow2 != null)
		{
			this.btnShadow2.releaseObject();
		}
		this.btnShadow2 = null;
		if (this.btnShadow3 != null)
		{
			this.btnShadow3.releaseObject();
		}
		this.btnShadow3 = null;
	}

	public override void stateUpdate()
	{
	}

	/// <summary>
	/// Returns the state as it was on entry. btnReset first disables every button, so each branch
	/// turns on only the buttons its screen uses, and any state without a case (WINDOW, USESAVE)
	/// keeps none of its own.
	/// </summary>
	public override object stateInit()
	{
		object state = this.state;
		this.btnReset();
		switch ((MISSION_find.EVENT_STATE)this.state)
		{
		case MISSION_find.EVENT_STATE.INIT:
			this.init();
			break;
		case MISSION_find.EVENT_STATE.MAIN:
			this.btnBase1.playAnime("MIS_KeyEV_EvBTN1a_ssa", 0, true);
			this.btnBase2.playAnime("MIS_KeyEV_EvBTN1b_ssa", 0, true);
			this.btnShadow3.playReset();
			this.btnShadow2.playReset();
			this.btnShadow1.playReset();
			this.haveItemText.setViewFlg(false);
			this.Button[0].setAnimationPos(-320f, 480f, 30f);
			this.Button[0].setTextObject(this.btn1Text);
			this.Button[0].setTextPos(-16f, -158f, 25f);
			this.Button[1].setAnimationPos(-320f, 480f, 29f);
			this.Button[1].setTextObject(this.btn2Text);
			this.Button[1].setTextPos(-16f, -314f, 24f);
			// With KSL not 1, button 1 stays NULL and the second item base is hidden, so only the
			// free item can be chosen.
			if (this.KSL == 1)
			{
				this.setButtonInfo(this.Button[1], MISSION_find.BTN_STATE.ITEMSEL_CRGITEM);
				this.Button[1].setTextFontSize(14);
				this.Button[1].setTextColorDefault(Color.white, this.COL_DARKGRAY);
				this.Button[1].setTextColorTouch(Color.white, this.COL_GRAY);
				this.Button[1].setTextString(this.IT2 + STR_SEL_CLASHITEM);
			}
			else
			{
				this.setButtonInfo(this.Button[1], MISSION_find.BTN_STATE.NULL);
				this.btnBase2.setActiveFlg(false);
			}
			this.setButtonInfo(this.Button[0], MISSION_find.BTN_STATE.ITEMSEL_FREEITEM);
			this.Button[0].setTextFontSize(14);
			this.Button[0].setTextColorDefault(Color.white, this.COL_DARKGRAY);
			this.Button[0].setTextColorTouch(Color.white, this.COL_GRAY);
			this.Button[0].setTextString(this.IT1 + STR_SEL_CLASHITEM);
			this.charaText.setText(this.KEYMS1);
			break;
		// The quantity screen reuses buttons 0 and 1 as return and shop, with labels moved to the
		// bottom corners, and buttons 2 to 4 as quantities 1 to 3.
		case MISSION_find.EVENT_STATE.CHARGE:
			this.btnBase1.playAnime("MIS_KeyEV_EvBTN2_ssa", 0, true);
			this.btnBase2.playReset();
			this.btnShadow3.playReset();
			this.btnShadow2.playReset();
			this.btnShadow1.playReset();
			this.haveItemText.setViewFlg(true);
			this.Button[0].setAnimationPos(-320f, 480f, 30f);
			this.Button[0].setTextObject(this.btn1Text);
			this.Button[0].setTextPos(-226f, -325f, 25f);
			this.Button[1].setAnimationPos(-320f, 480f, 29f);
			this.Button[1].setTextObject(this.btn2Text);
			this.Button[1].setTextPos(226f, -325f, 24f);
			this.setButtonInfo(this.Button[0], MISSION_find.BTN_STATE.CRGSEL_RETURN);
			this.Button[0].setTextFontSize(12);
			this.Button[0].setTextString("戻る");
			this.setButtonInfo(this.Button[1], MISSION_find.BTN_STATE.CRGSEL_SHOP);
			this.Button[1].setTextString(this.SELMS2);
			this.Button[1].setTextFontSize(12);
			this.Button[1].setTextColorDefault(this.COL_YELLOWGREEN, this.COL_DARKGREEN);
			this.Button[1].setTextColorTouch(this.COL_LIGHTYELLOW, this.COL_GREEN);
			this.setButtonInfo(this.Button[2], MISSION_find.BTN_STATE.CRGSEL_USE1);
			this.setButtonInfo(this.Button[3], MISSION_find.BTN_STATE.CRGSEL_USE2);
			this.setButtonInfo(this.Button[4], MISSION_find.BTN_STATE.CRGSEL_USE3);
			// A quantity is offered only if both the held count and KEYNUM reach it. For example,
			// with ITN 2 and KEYNUM 3, only quantity 3 is darkened and disabled, while 1 and 2
			// stay usable.
			if (this.ITN < 3 || this.KEYNUM < 3)
			{
				this.btnShadow3.playAnime("MIS_KeyEV_NumBTN3_dark_ssa", 1, true);
				this.Button[4].setActiveFlg(false);
			}
			if (this.ITN < 2 || this.KEYNUM < 2)
			{
				this.btnShadow2.playAnime("MIS_KeyEV_NumBTN2_dark_ssa", 1, true);
				this.Button[3].setActiveFlg(false);
			}
			if (this.ITN < 1 || this.KEYNUM < 1)
			{
				this.btnShadow1.playAnime("MIS_KeyEV_NumBTN1_dark_ssa", 1, true);
				this.Button[2].setActiveFlg(false);
			}
			this.charaText.setText(this.KEYMS2);
			break;
		}
		return state;
	}

	public override void keyCheck()
	{
	}

	/// <summary>
	/// All five handlers read back the role stored on their button, so one physical button acts
	/// differently on each screen.
	/// </summary>
	private void clickTest_Btn0()
	{
		this.btnType = (MISSION_find.BTN_STATE)this.Button[0].getBtnType();
		this.clickEvent(this.btnType);
	}

	private void clickTest_Btn1()
	{
		this.btnType = (MISSION_find.BTN_STATE)this.Button[1].getBtnType();
		this.clickEvent(this.btnType);
	}

	private void clickTest_Btn2()
	{
		this.btnType = (MISSION_find.BTN_STATE)this.Button[2].getBtnType();
		this.clickEvent(this.btnType);
	}

	private void clickTest_Btn3()
	{
		this.btnType = (MISSION_find.BTN_STATE)this.Button[3].getBtnType();
		this.clickEvent(this.btnType);
	}

	private void clickTest_Btn4()
	{
		this.btnType = (MISSION_find.BTN_STATE)this.Button[4].getBtnType();
		this.clickEvent(this.btnType);
	}

	/// <summary>
	/// Item choices record the selection and open the window. Moving to the counted item goes to
	/// CHARGE, cancel closes the window and restores stateSave, and yes opens the URL without
	/// changing state.
	/// </summary>
	private void clickEvent(MISSION_find.BTN_STATE type)
	{
		switch (type)
		{
		case MISSION_find.BTN_STATE.ITEMSEL_FREEITEM:
			this.selectItem = 1;
			this.selectItemNum = -1;
			this.openWindow(MISSION_find.WINDOW_TYPE.USE_FREEITEM);
			break;
		case MISSION_find.BTN_STATE.ITEMSEL_CRGITEM:
			this.setNextState(MISSION_find.EVENT_STATE.CHARGE);
			break;
		case MISSION_find.BTN_STATE.WINDOW_NO:
			this.closeWindow();
			this.setNextState(this.stateSave);
			break;
		case MISSION_find.BTN_STATE.WINDOW_YES:
			this.jumpUrl();
			break;
		case MISSION_find.BTN_STATE.CRGSEL_USE1:
			this.selectItem = 2;
			this.selectItemNum = 0;
			this.openWindow(MISSION_find.WINDOW_TYPE.USE_CRGITEM);
			break;
		case MISSION_find.BTN_STATE.CRGSEL_USE2:
			this.selectItem = 2;
			this.selectItemNum = 1;
			this.openWindow(MISSION_find.WINDOW_TYPE.USE_CRGITEM);
			break;
		case MISSION_find.BTN_STATE.CRGSEL_USE3:
			this.selectItem = 2;
			this.selectItemNum = 2;
			this.openWindow(MISSION_find.WINDOW_TYPE.USE_CRGITEM);
			break;
		case MISSION_find.BTN_STATE.CRGSEL_SHOP:
			this.openWindow(MISSION_find.WINDOW_TYPE.SHOP);
			break;
		case MISSION_find.BTN_STATE.CRGSEL_RETURN:
			// The lookup goes through tbl_backState rather than a fixed MAIN, so the target
			// follows whatever state the return button is pressed in.
			this.setNextState(this.tbl_backState[(int)this.state]);
			break;
		}
		// Cancel and back actions play CANCEL; every other press, including yes, plays DECIDE.
		if (type == MISSION_find.BTN_STATE.WINDOW_NO || type == MISSION_find.BTN_STATE.CRGSEL_RETURN)
		{
			SoundManage.playSe((int)SoundControl.SE.CANCEL);
		}
		else
		{
			SoundManage.playSe((int)SoundControl.SE.DECIDE);
		}
	}

	/// <summary>
	/// NONE is ignored, which lets tbl_backState mark entries with no way back. Otherwise the state
	/// being left is kept in stateSave before switching.
	/// </summary>
	private void setNextState(MISSION_find.EVENT_STATE st)
	{
		if (st != MISSION_find.EVENT_STATE.NONE)
		{
			this.stateSave = (MISSION_find.EVENT_STATE)this.state;
			this.state = st;
		}
	}

	/// <summary>
	/// Buttons 0 and 1 are disabled right away so they cannot be clicked during the window
	/// animation. Their window roles are assigned 0.4 seconds later, through setWindowStatus1 after
	/// 0.1 seconds and then setWindowStatus2.
	/// </summary>
	private void openWindow(MISSION_find.WINDOW_TYPE type)
	{
		this.wndType = type;
		this.windowBase.playAnime("MIS_KeyEV_EvWINDOW_ssa", 1, true);
		CEventTimer.startTimer(0.1f, new CEventTimer.eventCallback(this.setWindowStatus1), "find_openwindow");
		this.Button[0].setActiveFlg(false);
		this.Button[1].setActiveFlg(false);
		this.setNextState(MISSION_find.EVENT_STATE.WINDOW);
	}

	/// <summary>
	/// Moves the left and right window labels onto buttons 0 and 1, fades all three window texts in
	/// from zero alpha, and fills the main text from wndType and the chosen quantity.
	/// </summary>
	private void setWindowStatus1()
	{
		CEventTimer.startTimer(0.3f, new CEventTimer.eventCallback(this.setWindowStatus2), "find_openwindow");
		this.Button[1].setTextObject(this.wndBtnRText);
		this.Button[1].setTextColorDefault(Color.white, this.COL_DARKGRAY);
		this.Button[1].setTextColorTouch(Color.white, this.COL_GRAY);
		this.Button[0].setTextObject(this.wndBtnLText);
		this.Button[0].setTextColorDefault(Color.white, this.COL_DARKGRAY);
		this.Button[0].setTextColorTouch(Color.white, this.COL_GRAY);
		this.wndText.setViewFlg(true);
		this.wndText.setAlpha(0f);
		this.wndText.setAlphaAnimation(0f, 1f, 5);
		this.wndBtnLText.setViewFlg(true);
		this.wndBtnLText.setAlpha(0f);
		this.wndBtnLText.setAlphaAnimation(0f, 1f, 5);
		this.wndBtnRText.setViewFlg(true);
		this.wndBtnRText.setAlpha(0f);
		this.wndBtnRText.setAlphaAnimation(0f, 1f, 5);
		string text = string.Empty;
		switch (this.wndType)
		{
		case MISSION_find.WINDOW_TYPE.USE_FREEITEM:
			text = this.IT1 + "でタルを破壊します。\nよろしいですか？";
			break;
		case MISSION_find.WINDOW_TYPE.USE_CRGITEM:
			// selectItemNum is zero-based, so choosing CRGSEL_USE2 (1) shows a count of 2.
			text = this.IT2 + (this.selectItemNum + 1) + "個を使用して\nタルを破壊します。よろしいですか？";
			break;
		case MISSION_find.WINDOW_TYPE.SHOP:
			text = "ショップに移動します。よろしいですか？";
			break;
		}
		this.wndText.setText(text);
	}

	/// <summary>
	/// Button 0 becomes no and button 1 becomes yes, with z 9 and 8 so they match the window layer,
	/// which sits at z 10.
	/// </summary>
	private void setWindowStatus2()
	{
		this.setButtonInfo(this.Button[0], MISSION_find.BTN_STATE.WINDOW_NO);
		this.Button[0].setAnimationPos(-320f, 480f, 9f);
		this.setButtonInfo(this.Button[1], MISSION_find.BTN_STATE.WINDOW_YES);
		this.Button[1].setAnimationPos(-320f, 480f, 8f);
	}

	/// <summary>
	/// Only hides the window. Restoring button roles is left to the state set afterwards by
	/// clickEvent.
	/// </summary>
	private void closeWindow()
	{
		this.wndType = MISSION_find.WINDOW_TYPE.NULL;
		this.windowBase.playReset();
		this.wndText.setViewFlg(false);
		this.wndBtnLText.setViewFlg(false);
		this.wndBtnRText.setViewFlg(false);
	}

	private void btnReset()
	{
		// Before init runs (the INIT state), no buttons exist yet.
		if (this.Button == null)
		{
			return;
		}
		for (int i = 0; i < this.Button.Length; i++)
		{
			this.setButtonInfo(this.Button[i], MISSION_find.BTN_STATE.NULL);
		}
	}

	/// <summary>
	/// Builds URI/selectItem/(selectItemNum+1). For example, the free item gives ".../1/0", and
	/// using two of the counted item gives ".../2/2". The shop window instead opens the SHP value.
	/// </summary>
	private void jumpUrl()
	{
		switch (this.wndType)
		{
		case MISSION_find.WINDOW_TYPE.USE_FREEITEM:
		case MISSION_find.WINDOW_TYPE.USE_CRGITEM:
			this.URI = CJsonParam.getParamString("URI");
			this.URI = this.URI + "/" + this.selectItem.ToString() + "/" + (this.selectItemNum + 1).ToString();
			CGameMain.getUrl(this.URI);
			break;
		case MISSION_find.WINDOW_TYPE.SHOP:
			CGameMain.getUrl(CJsonParam.getParamString("SHP"));
			break;
		}
	}

	/// <summary>
	/// Activates the button first so the table position, size and animations apply, then stores the
	/// role for the click handlers. NULL finally disables the button and clears both animations, so
	/// a reset button neither reacts nor plays its old touch animation.
	/// </summary>
	private void setButtonInfo(MISSION_UIButton btnObj, MISSION_find.BTN_STATE type)
	{
		int num = (int)type;
		btnObj.setActiveFlg(true);
		btnObj.setPos(MISSION_find.btnInfo[num].x, MISSION_find.btnInfo[num].y);
		btnObj.setSize(MISSION_find.btnInfo[num].w, MISSION_find.btnInfo[num].h);
		btnObj.resetBtnAnm();
		if (MISSION_find.btnInfo[num].def != string.Empty)
		{
			btnObj.setDefaultAnime("MIS_KeyEV_" + MISSION_find.btnInfo[num].def + "_ssa");
		}
		if (MISSION_find.btnInfo[num].touch != string.Empty)
		{
			btnObj.setTouchingAnime("MIS_KeyEV_" + MISSION_find.btnInfo[num].touch + "_ssa");
		}
		btnObj.setBtnType((int)type);
		if (type == MISSION_find.BTN_STATE.NULL)
		{
			btnObj.setActiveFlg(false);
			btnObj.setDefaultAnime(string.Empty);
			btnObj.setTouchingAnime(string.Empty);
		}
	}
}
