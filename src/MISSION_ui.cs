/*
 * Drives one mission readout. Each frame it clamps num into 0..max, sizes the gauge and redraws
 * the digits. After adsub it slides num to the new value over frm frames while the status sprite
 * shows the change.
 */
using UnityEngine;

public class MISSION_ui : MonoBehaviour {
	public	MISSION_number	n;
	public	MISSION_gage	g;
	public	MISSION_sta		s;
	public 	int 			num;
	public 	int 			max;
	private float 			chang;
	private float 			newnum;
	public 	int[]			t_chang;
	public	int				type;

	private int				cnt;
	private bool			flg;
	private int				frm = 6;

	void Start(){
		num = 0;
		max = 1;

		switch(type){
		case 0:
			num = MISSION_gameMain.PRG;
			max = 100;
			break;
		case 1:
			num = MISSION_gameMain.NXP;
			max = MISSION_gameMain.MXP;
			break;
		case 2:
			num = MISSION_gameMain.OWN;
			max = MISSION_gameMain.MAX;
			break;
		case 3:
			num = MISSION_gameMain.LVL;
			max = MISSION_gameMain.LVL;
			break;
		}
	}

	public void	Init(int[] _chang) {
		t_chang = _chang;
		flg = false;
	}

	void	Update() {
		if(max < num){
			num = max;
		}
		if(num < 0){
			num = 0;
		}
		if(g){
			if(type == 1){
				g.SetSize(max - num,max);
			}else{
				g.SetSize(num,max);
			}
		}
		n.SetNum(num,max);

		if(flg){
			cnt++;
			// A linear slide that ends at newnum: from 10 with chang 6, num goes 11, 12, 13, 14,
			// 15, then 16 on frame 6.
			num = (int)((-chang / (float)frm) * (frm - cnt) + newnum);
			if(frm <= cnt){
				flg = false;
				cnt = 0;
				num = (int)newnum;
			}
		}
	}

	public void	adsub(int _advcnt) {
		if(s){
			s.staSetNum(t_chang[_advcnt]);
		}
		flg = true;
		if(type == 2 || type == 1){
			// For types 1 and 2 the change is negated in the array passed to Init, after staSetNum
			// has already shown it unnegated.
			t_chang[_advcnt] *= -1;
		}
		chang = t_chang[_advcnt];
		newnum = num + t_chang[_advcnt];
	}

	public void releaseObject() {
		Destroy(gameObject);
	}
}
