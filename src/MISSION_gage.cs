/*
 * Scales a bar horizontally to value over maximum of its starting width; for example, 30 of 120
 * with width 2 gives an x scale of 0.5.
 */
using UnityEngine;

public class MISSION_gage : MonoBehaviour {
    
    Vector3 scal;
    Vector3 pos;
    float width;

	// Use this for initialization
	void Start () {
        width= gameObject.transform.localScale.x;
        scal = gameObject.transform.localScale;
        pos = gameObject.transform.localPosition;

	}
	public void SetSize (float _val,float _max)
    {
        gameObject.transform.localScale = new Vector3 (_val / _max * width, scal.y, scal.z);
	}
}
