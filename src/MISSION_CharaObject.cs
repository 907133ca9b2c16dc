/*
 * Plays the player character's animations under a prefix built from the CT1 JSON value, returns
 * entrance and exit animations to an idle loop, and shows a speech balloon on the TALK object.
 */
using UnityEngine;
using System.Collections.Generic;

public class MISSION_CharaObject : CBaseObject{
    int CT1;
    int CT2;
    int CT3;
    string Cstring;
    CBaseObject Talk;

    public override void Awake(){
        base.Awake();
    }
    // Use this for initialization
    void Start () {
        CT1 = CJsonParam.getParamInt(MISSION_gameMain.jsonData, "CT1");
        // For example, CT1 = 2 gives "MIS_Chr_P2_", so playAnime("IN_ssa") plays
        // "MIS_Chr_P2_IN_ssa".
        Cstring = "MIS_Chr_P" +  CT1 + "_";
        ssSprite.Animation = null;

        GameObject obj;
        obj = GameObject.Find("TALK");
        Talk = obj.GetComponent<CBaseObject>();

        Talk.setActiveFlg(false);


    }
    
    // 破棄
    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    //アニメーションは強制再生
    public override bool playAnime(string name, int loop, bool restart)
    {
        if (!base.playAnime(Cstring + name, loop, true))
        {
            return false;
        }

        switch(name){
            case "IN_ssa":
            case "OUT1_ssa":
            case "OUT2_ssa":
            case "OUT3_ssa":
                // When one of these non-looping animations ends, setAnimeWait starts the looping
                // "taiki_ssa" idle animation.
                ssSprite.AnimationFinished = setAnimeWait;
                break;
            default:
                ssSprite.AnimationFinished = null;
                break;
        }

        return true;
    }
    private void setAnimeWait(SsSprite sprite)
    {
        playAnime("taiki_ssa", 0, true);
    }
	public void SetHukidasi(int _type){
        Talk.setActiveFlg(true);
        if (CT1 == 2)
        {
            // Only character 2 gets this shift, and Translate is relative, so each call raises the
            // balloon another 100 units.
            Talk.transform.Translate(0f, 100f, 0f);
        }
        Talk.ssSprite.enabled = true;
        Talk.playAnime("MIS_TALK_huki" + _type + "_ssa", 1, true);
	}
}
