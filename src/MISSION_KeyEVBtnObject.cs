/*
 * Shows an event or number button as a numbered clone of a shared animation, picking its face by
 * shifting the image source Y offset.
 */
using UnityEngine;


public class MISSION_KeyEVBtnObject : CBaseObject{

    private CGUIButton btn;

    public override void Awake(){
        base.Awake();
    }
	public void SetBtn(int _type,int _idx){
        playAnimeClone("MIS_KeyEV_EvBTN_ssa", _idx, 1, true);
        CSsaControl.setImgSrcY(ssSprite, "EvBTN", _type * 78);
	}
    public void SetNumBtn(int _num,int _idx)
    {
        playAnimeClone("MIS_KeyEV_NumBTN_ssa", _idx, 1, true);
        CSsaControl.setImgSrcY(ssSprite, "NumBTN", _num * 142);
    } 
}
