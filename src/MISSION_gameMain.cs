/*
 * Top-level controller for the mission screen. Awake parses the launch parameters, falling back to
 * a bundled debug file, and copies level and progress values into statics. stateInit, mainProc and
 * stateRelease dispatch on the current or previous GAME_STATE. INIT runs the initLoading
 * coroutine, which rebuilds both scenes, requests textures, creates sprite clones and waits for
 * downloads before entering MAIN or FIND. setChangeTexture routes each finished texture to the
 * matching object of the main scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
● 実装内容でゲームメイン処理
*/
public class MISSION_gameMain : CGameMain
{
    //--- ゲーム状態の定数
    public enum GAME_STATE
    {
        INIT,     /** ゲーム初期化                 */
        TITLE,    /** タイトル処理                 */
        MAIN,     /** メイン処理その１             */
        FIND,     /** ファインダー処理             */
        END,      /** メイン終了処理               */
        NULL = -1,
    };

    //---- シーン
    public static MISSION_main sceneMain = null;
    public static MISSION_find sceneFind;

    /// <summary>
    /// Shared parameter table that other classes, such as MISSION_CharaObject and MISSION_main,
    /// read directly.
    /// </summary>
    public static Dictionary<string, object> jsonData;

    private int CHANGE_TEX_NUM;

    /// <summary>
    /// Static copies of the numeric parameters, filled once in Awake.
    /// </summary>
    public static int LVL;
    public static int NXP;
    public static int MXP;
    public static int PRG;
    public static int MAX;
    public static int OWN;

    //=====================================
    //イベント
    //=====================================	
    //初期化
    public override void Awake()
    {
        base.Awake();
        // Registers this instance as the scenes' gameMain, which MISSION_main casts back to reach
        // the downloaded textures.
        CBaseScene.gameMain = this;

        string str = null;

        if (!string.IsNullOrEmpty(mainWebView.jsonAnimParam))
        {
            str = WWW.UnEscapeURL(mainWebView.jsonAnimParam);	// kept URL-escaped, as the page sent it
            jsonData = CJsonParam.analizeJson(str);
        }

        // Falls back to the bundled debug parameters when nothing was passed in or the parsed data
        // has a null URI.
        if (jsonData == null || jsonData["URI"] == null)
        {
            TextAsset jsonTextAsset = Resources.Load("text/dbgParam_MISSION") as TextAsset;
            str = jsonTextAsset.text;
            jsonData = CJsonParam.analizeJson(str);
        }
		
		PRG = CJsonParam.getParamInt(jsonData, "PRG");
		OWN = CJsonParam.getParamInt(jsonData, "OWN");
		MAX = CJsonParam.getParamInt(jsonData, "MAX");
		NXP = CJsonParam.getParamInt(jsonData, "NXP");
		MXP = CJsonParam.getParamInt(jsonData, "MXP");
		LVL = CJsonParam.getParamInt(jsonData, "LVL");

        state = (int)GAME_STATE.INIT;
        // NULL means there is no previous state, so the first stateRelease takes its default
        // branch and frees nothing.
        state_prev = (int)GAME_STATE.NULL; ;
    }
    //破棄
    void OnDestroy()
    {
        CDebug.PRINT("___MISSION_OnDestroy()");
        releaseAll();
    }
    //全ての後始末
    void releaseAll()
    {
        if (sceneMain != null)
        {
            sceneMain.release();
        }
        if(sceneFind != null){
            sceneFind.release();
        }

        // Forces a garbage collection after both scenes have freed their objects.
        GC.Collect();
    }

    //更新
    void Update()
    {
        mainProc();
    }
    public override void mainProc()
    {
        base.mainProc();
        // 状態管理
        switch ((GAME_STATE)state)
        {
            case GAME_STATE.MAIN:
                // Only MAIN and FIND have per-frame work; INIT advances through its coroutine.
                sceneMain.mainProc();
                break;
            case GAME_STATE.FIND:
                sceneFind.mainProc();
                break;
            case GAME_STATE.END:
                break;
            default:
                break;
        }
    }

    public override void stateInit()
    {
        // オブジェクト生成
        switch ((GAME_STATE)state)
        {
            case GAME_STATE.INIT:
                // Setup runs as a coroutine so its steps spread over several frames.
                StartCoroutine(initLoading());
                break;
            case GAME_STATE.MAIN:
                sceneMain.init();
                break;
            case GAME_STATE.FIND:
                sceneFind.create();
                break;
            case GAME_STATE.END:
                break;
            default:
                break;
        }
    }
    
    public override void stateRelease()
    {
        // 前のゲームモードのリリース
        switch ((GAME_STATE)state_prev)
        {
            case GAME_STATE.MAIN:
                sceneMain.release();
                // Leaving MAIN also destroys every GameObject tagged "SSA".
                clear();
                break;
            case GAME_STATE.FIND:
                sceneFind.release();
                break;
            default:
                break;
        }
    }
    
    public void clear()
    {
        GameObject[] TempSSAg = GameObject.FindGameObjectsWithTag("SSA");
        foreach (GameObject ssObj in TempSSAg)
        {
            Destroy(ssObj);
        }
    }

    private IEnumerator initLoading()
    {
        int MIS_BGM = CJsonParam.getParamInt("BGM");
        SoundManage.playBgm(MIS_BGM);


        //各シーンを再生成する
        releaseAll();

        // Any scenes left from an earlier run have been released just above before these are made.
        sceneMain = new MISSION_main();
        sceneFind = new MISSION_find();

        //テクスチャ取得
        loadTexture();
        // loadTexture starts the downloads; each yield lets one frame pass between setup steps.
        yield return null;

        
        //クローンの再生成
        createSsaClone("MIS_STAadd_IN_ssa", 2);
        yield return null;
        createSsaClone("MIS_STAadd_OUT_ssa", 2);
        yield return null;
        // The key-event button animations are cloned here, 2 event copies and 3 number copies, for
        // MISSION_KeyEVBtnObject to pick by index.
        createSsaClone("MIS_KeyEV_EvBTN_ssa", 2);
        yield return null;
        createSsaClone("MIS_KeyEV_NumBTN_ssa", 3);
        yield return null;

        // The main scene exists before the download wait, so textures finishing after this point
        // are applied to its objects by setChangeTexture.
        sceneMain.create();

        // 必要なテクスチャのダウンロード終了待ち
        while (!assetBundleControl.textureDownloadAllDone)
            yield return null;


        // The screen is fully covered first, so the fade-in below reveals the scene only after the
        // loading object is hidden.
        CScreenFade.changeAlpha(1.0f);
        CScreenFade.setLayerAndPriority("UI", 1.0f);

        //ローディング画面を消す
        GameObject.Find("LOADING_OBJ").SetActive(false);

        //SE再生
        SoundManage.playSe(16);
		
		// FLG 1 skips the main sequence: the main scene is released, its start button hidden and
		// the finder state entered with a longer fade.
		if(CJsonParam.getParamInt("FLG") != 1){
            CScreenFade.setFadeIn(2);
        	state = (int)GAME_STATE.MAIN;
		}else{
			sceneMain.release();
			GameObject.Find ("MIS_UI_BTN_ssa").SetActive(false);
	        CScreenFade.setFadeIn(5);
			state = (int)GAME_STATE.FIND;
		}
    }
    
    
    //テクスチャの取得
    public void loadTexture()
    {
        // ダウンロード処理用のキー名設定
        texKeyName = new string[]
        {
			"mc_back1",
            "mc_chara1",
            "mc_chara2",
            "mc_enemy1",
            "mc_enemy2",
            "mc_crush1",
            "mc_crush2",
            "mc_key",
            "mc_item"
        };

        // The key order fixes the indexes setChangeTexture switches on: 0 background, 1 and 2
        // characters, 3 and 4 enemies, 7 key, 8 item.
        CHANGE_TEX_NUM = texKeyName.Length;

        // ダウンロード領域管理用のハッシュクリア
        changeTex.Clear();
        for (int i = 0; i < CHANGE_TEX_NUM; i++)
        {
			// Each key holds texDummy until its download replaces it; each source is the parameter
			// with the same name.
			changeTex.Add(texKeyName[i], texDummy);
			RegistPicture(i, CJsonParam.getParamString(texKeyName[i]));
        }
    }
    
    public override bool setChangeTexture(int index, Texture2D tex)
    {
		if (base.setChangeTexture(index, tex))
        {
            return true;
        }

        CDebug.PRINT("TexLoadComp index=" + index + " tex=" + tex);

        string str = texKeyName[index];
        
        switch (index)
        {
            // 背景
            case 0:
                if( sceneMain.BackGround != null)
				{
                	sceneMain.BackGround.updateChangeTexture(changeTex[str],"BG");
                	sceneMain.BackGround.updateChangeTexture(changeTex[str],"BG2");
				}
                break;
            
            case 1:
			case 2:
				if(sceneMain.Player !=null){
                    // Either character download refreshes the player with mc_chara1 only.
                    sceneMain.Player.updateChangeTexture(changeTex["mc_chara1"],"CHR1");
                }
				break;

            case 3:
			case 4:
				if( sceneMain.Enemy != null)
				{
                	// Both enemy textures are stored each time either one arrives, then the one
                	// matching the first enemy id is shown.
                	sceneMain.Enemy.setTexture(changeTex["mc_enemy1"], changeTex["mc_enemy2"]);

                    if (sceneMain.getEnemyTexidx() == 0)
                    {
                        sceneMain.Enemy.updateChangeTexture(changeTex["mc_enemy1"], "CHR1");
                    }
                    else
                    {
                        sceneMain.Enemy.updateChangeTexture(changeTex["mc_enemy2"], "CHR1");
                    }
				}
                break;
            
            case 5:
            case 6:
                break;

            case 7:
                if (sceneMain.Player != null)
                {
                    sceneMain.Player.updateChangeTexture(changeTex[str], "TARU");
                    sceneMain.Player.updateChangeTexture(changeTex[str], "TARU1");
                    sceneMain.Player.updateChangeTexture(changeTex[str], "TARU2");
                    sceneMain.Player.updateChangeTexture(changeTex[str], "TARU3");
                }
				break;
			case 8:
                if (sceneMain.Enemy != null)
                {
                    sceneMain.Enemy.updateChangeTexture(changeTex[str], "ITEM");
                }
                break;
            default:
                break;
        }
        // Returns false after routing; indexes 5 and 6 have no target object.
        return false;
    }
}
