/*
 * Plays enemy animations with restart forced on. On every play it swaps the "CHR1" texture to one
 * of two stored textures chosen by setTexIndex, and after a damage animation it returns to the
 * entrance animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class MISSION_EnemyObject : CBaseObject{
    private int index;

    private Texture[] changeTex = new Texture[2];

    public override void Awake(){
        base.Awake();
    }
    public void setTexture(Texture _tex1, Texture _tex2)
    {
        changeTex[0] = _tex1;
        changeTex[1] = _tex2;
    }
    
    // Use this for initialization
    void Start () {
        ssSprite.Animation = null;
    }
    
    // 破棄
    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    //アニメーションは強制再生
    public override bool playAnime(string name, int loop, bool restart)
    {
        if (!base.playAnime(name, loop, true))
        {
            return false;
        }

        // changeTex has two slots, so index must be 0 or 1 here. setTexIndex must be called before
        // playAnime for a new texture to show.
        updateChangeTexture(changeTex[index], "CHR1");
		
        switch(name){
            case "MIS_ENE_DAMAGE1_ssa":
            case "MIS_ENE_DAMAGE2_ssa":
            case "MIS_ENE_DAMAGE3_ssa":
                ssSprite.AnimationFinished = setAnimeIn;
                break;
            default:
                ssSprite.AnimationFinished = null;
                break;
        }

        return true;
    }
    private void setAnimeIn(SsSprite sprite)
    {
        playAnime("MIS_ENE_IN_ssa", 1, true);
    }
    public void setTexIndex(int _idx){
        index = _idx;
    }
}
