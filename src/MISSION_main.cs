/*
 * Runs the main mission sequence. create binds the scene objects, reads the CSV tables from the
 * launch JSON and starts in INIT. MAIN plays the entrance and waits for a tap, and LOOP then
 * replays one attack step per table entry while advancing gauges and money. EVENT picks the
 * outcome from the event table: a speech balloon, a found key that fades into the finder scene, or
 * an item pickup. WAIT opens the mission URI on the next tap. The frame counter times every step.
 */
using System;
using UnityEngine;

public class MISSION_main : CBaseScene {
	private enum MAIN_STATE{
		INIT,
		MAIN,
		LOOP,
		EVENT,
		FIND,
		ITEMGET,
		WAIT,
	};
	/// <summary>
	/// Step index into t_eid, t_eff and t_mny, also passed to the gauges' adsub.
	/// </summary>
	int ADV_CNT;
	/// <summary>
	/// t_evt[0] is the number of loop steps and t_evt[1] the event type Event acts on.
	/// </summary>
	int[] t_evt;
	int[] t_eid;
	int[] t_eff;
	int[] t_msp;
	int[] t_prg;
	int[] t_exp;
	int[] t_mny;
	int KEYNUM;
	string URI;
    readonly Color32 COL_OUT_TITLE = new Color32(2, 143, 195, 255);
	
	/// <summary>
	/// Four gauges, filled from the objects sinkou, koudou, keiken and level. Index 1 advances at
	/// the start of each step, and indexes 0 and 2 advance at frame 10.
	/// </summary>
	MISSION_ui[] gagenum;
	MISSION_sta money;
	
    public CBaseObject BackGround = null;
    public MISSION_CharaObject Player = null;
    public MISSION_EnemyObject Enemy = null;
    CBaseObject PressBtn;
    CTextObject TitleText;
	
    //=========================================
    //
    //生成処理
    //	
    public override void create(){
        base.create();

        GameObject obj;

        MISSION_gameMain sg = (MISSION_gameMain)gameMain;

        //背景
        obj = GameObject.Find("MIS_BG_ssa");
        BackGround = obj.GetComponent<CBaseObject>();
        // Both background layers use mc_back1; setChangeTexture updates them again if the download
        // finishes later.
        BackGround.createChangeTexture(sg.getChengeTex("mc_back1"), "BG");
        BackGround.createChangeTexture(sg.getChengeTex("mc_back1"), "BG2");

        //待機キャラ
        obj = GameObject.Find("Player");
        Player = obj.GetComponent<MISSION_CharaObject>();
        Player.createChangeTexture(sg.getChengeTex("mc_chara1"), "CHR1");
        
        obj = GameObject.Find("Enemy");
        Enemy = obj.GetComponent<MISSION_EnemyObject>();
        Enemy.createChangeTexture(sg.getChengeTex("mc_enemy1"), "CHR1");
        Enemy.createChangeTexture(sg.getChengeTex("mc_item"), "ITEM");
        Enemy.setTexture(sg.getChengeTex("mc_enemy1"), sg.getChengeTex("mc_enemy2"));	// bundles that landed before create missed setChangeTexture's pair

        //ゲーム進行UI周り

        //PressButton
        PressBtn = CBaseObject.createObject("_PressBtn");
        PressBtn.setXYZ(0, 0, 16);
        PressBtn.obj.layer = LayerMask.NameToLayer("UI");
		//TITLEテキスト
        TitleText = CTextObject.createText("Text_Title");
        TitleText.setFontSize(18);
        TitleText.setColorSub   (COL_OUT_TITLE);
        TitleText.setLayerAndPriority("UI", 5.0f);
        TitleText.setText("■ "+CJsonParam.getParamString("MIT"), -310, 406);
        TitleText.setFontStyle(CTextObject.STYLE.OUTLINE);
        //ゲージアニメ
        gagenum = new MISSION_ui[4];
        obj = GameObject.Find("sinkou");
        gagenum[0]  = obj.GetComponent<MISSION_ui>();
        obj = GameObject.Find("koudou");
        gagenum[1]  = obj.GetComponent<MISSION_ui>();
        obj = GameObject.Find("keiken");
        gagenum[2]  = obj.GetComponent<MISSION_ui>();
        obj = GameObject.Find("level");
        gagenum[3]  = obj.GetComponent<MISSION_ui>();
        //所持金
        obj = GameObject.Find("MIS_STAmoney_ssa");
        money  = obj.GetComponent<MISSION_sta>();
        
        setParam();

        state = MAIN_STATE.INIT;
    }
    public void init()
    {
        ADV_CNT = 0;
    }
    
    //リリース
    public override void release()
    {
        base.release();

        if (BackGround != null)
        {
            BackGround.releaseObject();
        }
        BackGround = null;

        if (Player != null)
        {
            Player.releaseObject();
        }
        Player = null;

        if (Enemy != null)
        {
            Enemy.releaseObject();
        }
        Enemy = null;
		
        if (gagenum != null)
        {
			for(int i=0; i<gagenum.Length; i++){
	            if (gagenum[i] != null)
	            {
	                gagenum[i].releaseObject();
	            }
			}
        }
		
        if (PressBtn != null)
        {
            PressBtn.releaseObject();
        }
        PressBtn = null;


        if (TitleText != null)
        {
            UnityEngine.Object.Destroy(TitleText.gameObject);
        }
        TitleText = null;

        gagenum = null;
        t_evt=null;
        t_eid=null;
        t_eff=null;
        t_msp=null;
        t_prg=null;
        t_exp=null;
        t_mny=null;
        money=null;
    }
    
    // ステート別メイン処理
    public override void stateUpdate()
    {
        switch ((MAIN_STATE)state)
        {
            case MAIN_STATE.INIT:
                // INIT lasts until frame exceeds 2 before the entrance animations start.
                if (frame > 2)
                {
                    state = MAIN_STATE.MAIN;
                }
                break;
            case MAIN_STATE.MAIN:       //ボタン入力待ち
                break;
            case MAIN_STATE.LOOP:       //ゲームループ処理
                Loop();
                break;
            case MAIN_STATE.EVENT:      //イベント発生チェック
                // Event runs only on frame 15 of the EVENT state.
                if(frame == 15){
                    Event();
                }
                break;
            case MAIN_STATE.FIND:       //ファインダー出現
                if (frame == 3) {
                    SoundManage.playSe(18);
                }
                if (frame == 8)
                {
                    SoundManage.playSe(19);
                }
				// On frame 20 the screen fades out and in over 20 frames each, and
				// changeState_FIND runs when the fade-out ends.
				if(frame==20){
					CScreenFade.setLayerAndPriority("UI", 1.0f);
					CScreenFade.setFadeOutIn(20,20);
					CScreenFade.setFadeOutFinishedCallback(changeState_FIND);
				}
                break;
            case MAIN_STATE.ITEMGET:    //アイテムゲット演出
                if (frame == 25) {
                    SoundManage.playSe(19);
                }
                if(frame==30){
                    Enemy.playAnime("MIS_ItemGET_ssa", 1, true);
                    Enemy.setAnimeNext("MIS_ItemGET_loop_ssa");
                }
				// From frame 38 the item stays shown and the scene waits for a tap.
				if(frame>=38){
                    state = MAIN_STATE.WAIT;
                    SoundManage.playSe(51);
                }
                break;
            default:
                break;
        }
    }
    
    //ゲームステート初期化
    public override object stateInit()
    {
        object oval = state;
        switch ((MAIN_STATE)state)
        {
            case MAIN_STATE.INIT:
                init();
                break;
            case MAIN_STATE.MAIN:
                BackGround.playAnime("MIS_BG_ssa", 1, true);
                Player.playAnime("IN_ssa", 1, true);
                // t_eid holds 1-based enemy ids, so id 1 selects mc_enemy1 and id 2 selects
                // mc_enemy2.
                Enemy.setTexIndex(t_eid[ADV_CNT] - 1);
                Enemy.playAnime("MIS_ENE_IN_ssa", 1, true);
                break;
            case MAIN_STATE.LOOP:
            case MAIN_STATE.EVENT:
            case MAIN_STATE.FIND:
            case MAIN_STATE.ITEMGET:
                // Entering any of these states resets frame to 1 and ADV_CNT to 0, including EVENT
                // after the last loop step.
                frame = 1;
                ADV_CNT = 0;
                break;
            default:
                break;
        }

        return oval;
    }
    
    //キー入力取得
    public override void keyCheck()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            switch ((MAIN_STATE)state)
            {
                case MAIN_STATE.MAIN:
                    PressBtn.playAnime("MIS_UI_BTN_touch_ssa",1,true);
					break;
                default:
                    break;
            }
        }
        if (Input.GetButtonUp("Fire1"))
        {
            switch ((MAIN_STATE)state)
            {
                case MAIN_STATE.MAIN:
                    // Releasing the tap hides both start buttons and starts the step loop.
                    PressBtn.setActiveFlg(false);
                    GameObject.Find("MIS_UI_BTN_ssa").SetActive(false);
                    state = MAIN_STATE.LOOP;
                    break;
                case MAIN_STATE.WAIT:
                    // In WAIT, a release opens the URI from the launch parameters.
                    CGameMain.getUrl(URI);
                    break;
                default:
                    break;
            }
        }
    }
    //ベースゲーム部分
    public void Loop(){
        switch (frame){
            case 1:
                gagenum[1].adsub(ADV_CNT);

                BackGround.playAnime("MIS_BG_move_ssa",1,true);
                BackGround.setAnimeNext("MIS_BG_ssa");
                // For example, t_eff = 2 plays the player's "OUT2_ssa" with its character prefix
                // and the enemy's "MIS_ENE_DAMAGE2_ssa", with sound 32 after 0.1 s. Values other
                // than 1 to 3 play no sound.
                Player.playAnime("OUT"+ t_eff[ADV_CNT] +"_ssa",1,true);
                // When the exit animation ends, nextLoop resets frame to 0, restarting the step
                // count.
                Player.ssSprite.AnimationFinished = nextLoop;
                switch(t_eff[ADV_CNT]){
                    case 1:     SoundManage.playSeDelay(27,0.2f);   break;
                    case 2:     SoundManage.playSeDelay(32,0.1f);   break;
                    case 3:     SoundManage.playSeDelay(31,0.2f);   break;
                    default:                break;
                }

                Enemy.playAnime("MIS_ENE_DAMAGE"+ t_eff[ADV_CNT] +"_ssa",1,true);
                break;
            case 10:
                // The loop visits i = 0 and 2 only, the first and third gauges; the level gauge is
                // not stepped.
                for (int i = 0; i < gagenum.Length-1; i+=2 )
                {
                    gagenum[i].adsub(ADV_CNT);
                }

                money.moneySetNum(t_mny[ADV_CNT]);
                SoundManage.playSeDelay(17, 0.1f);

                ADV_CNT++;
                // For example, with t_evt[0] = 3 the third step raises ADV_CNT to 3 and moves to
                // EVENT; otherwise the next enemy's texture is chosen.
                if (t_evt[0] <= ADV_CNT)
                {
                    Enemy.setAnimeNext(null);
                    state = MAIN_STATE.EVENT;
                }
                else
                {
                    Enemy.setTexIndex(t_eid[ADV_CNT] - 1);
                }
                break;
            case 35:
                // Frame 35 also restarts the count, whichever of this and nextLoop comes first.
                frame = 0;
                break;
            default:
                break;
        }

    }
    public void nextLoop(SsSprite sprite){
        frame = 0;
    }
	//イベント発生チェック
	public void Event(){
        // Types 1 and 4 show balloon 1 and types 2, 3 and 7 show balloon 2, both then waiting for
        // a tap. Type 5 plays the key animation numbered by KEYNUM and enters FIND. Type 6 plays
        // the item pickup. Other values leave the scene in EVENT.
        switch(t_evt[1]){
			case 1:
			case 4:
				Player.SetHukidasi(1);
				state = MAIN_STATE.WAIT;
				Enemy.playAnime("MIS_EVENT_loop_ssa",0,true);
                SoundManage.playSe(63);
                break;
			case 2:
			case 3:
			case 7:
				Player.SetHukidasi(2);
				state = MAIN_STATE.WAIT;
				Enemy.playAnime("MIS_EVENT_loop_ssa",0,true);
                SoundManage.playSe(64);
                break;
			case 5:
                Player.playAnime("keyget"+ KEYNUM +"_ssa",1,true);
                state = MAIN_STATE.FIND;
				break;
			case 6:
				state = MAIN_STATE.ITEMGET;
                Player.playAnime("itemget_ssa",1,true);
                SoundManage.playSe(18);
                break;
			default:
				break;
		}
	}
    public int[] getParam(string _s, char _d, int _p)
    {
        // For example, "1,2,3" with ',' gives {1, 2, 3}. Any _p other than 1 gives an all-zero
        // array of the same length. An empty or non-numeric entry makes int.Parse throw.
        string[] strArr = _s.Split(_d);
        int[] p = new int[strArr.Length];
        if (_p == 1)
        {
            for (int i = 0; i < strArr.Length; i++)
            {
                p[i] = int.Parse(strArr[i]);
            }
        }
        
        return p;
    }
    
    private void setParam()
    {
        URI = CJsonParam.getParamString(MISSION_gameMain.jsonData, "URI");
        gagenum[0].Init(getParam(CJsonParam.getParamString(MISSION_gameMain.jsonData, "PRGCSV"),',',1));
        gagenum[1].Init(getParam(CJsonParam.getParamString(MISSION_gameMain.jsonData, "MSPCSV"),',',1));
        gagenum[2].Init(getParam(CJsonParam.getParamString(MISSION_gameMain.jsonData, "EXPCSV"),',',1));
        // The level gauge is initialised without a table.
        gagenum[3].Init(null);
		// KEY picks which "keyget" player animation Event plays for type 5.
		KEYNUM = CJsonParam.getParamInt(MISSION_gameMain.jsonData, "KEY");
        t_evt =  getParam(CJsonParam.getParamString(MISSION_gameMain.jsonData,"EVT"),',',1);
        t_eid =  getParam(CJsonParam.getParamString(MISSION_gameMain.jsonData,"ZAKCSV"),',',1);
        t_eff =  getParam(CJsonParam.getParamString(MISSION_gameMain.jsonData,"EFFCSV"),',',1);
        t_mny =  getParam(CJsonParam.getParamString(MISSION_gameMain.jsonData,"MNYCSV"),',',1);
    }

    public void changeState_FIND()
    {
        // Runs when the fade-out ends, so the title disappears while the screen is covered, just
        // before the state switches to FIND.
        UnityEngine.Object.Destroy(TitleText.gameObject);
        setGameState(MISSION_gameMain.GAME_STATE.FIND);
    }

    /// <summary>
    /// Returns the first enemy id minus one; setChangeTexture uses mc_enemy1 when this is 0, that
    /// is, when the first id is 1.
    /// </summary>
    public int getEnemyTexidx()
    {
        return t_eid[0]-1;
    }
}
