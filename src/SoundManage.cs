/*
 * Static front end for sound effects and music that forwards numbers to the SoundControl found in
 * the scene. Awake stores this instance in a static field that every static method reads, so Awake
 * must run first. Delayed effects go through CEventTimer under a timer id per number and are
 * recorded in a list, so stopping a number also cancels its pending delayed plays.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// サウンドマネージャ
/// </summary>
public class SoundManage : MonoBehaviour {
	struct DELAY_LIST {
		public int no;
		public string funcid;
		public DELAY_LIST( int n, string fid ) {
			no = n;
			funcid = fid;
		} 
	}
	private SoundControl ctrl;
	private ArrayList delayList = new ArrayList();
	
	private static SoundManage sndMng = null;

	void Awake () {
		sndMng = gameObject.GetComponent< SoundManage >();
		GameObject obj = GameObject.Find( "SoundControl" );
		if( obj != null ) {
			ctrl = obj.GetComponent< SoundControl >();
		}
	}

	/// <summary>
	/// 指定秒数後にSE再生を行う
	/// </summary>
	/// <param name="no"></param>
	/// <param name="time">指定秒数</param>
	static public void playSeDelay( int no, float time ) {
		// The timer id is built from the number alone. For example, 61 gives playSeLater_61, so
		// pending delays of the same number share one id.
		DELAY_LIST info = new DELAY_LIST( no, "playSeLater_"+no );
		CEventTimer.startTimer( time, sndMng.delaySe, info, info.funcid );
		sndMng.delayList.Add( info );
	}

	public void delaySe( object obj ) {
		DELAY_LIST dinfo = (DELAY_LIST)obj;
		playSe( dinfo.no );
		// Boxed struct equality compares no and funcid, so this removes the first entry matching
		// both.
		sndMng.delayList.Remove( dinfo );
	}
	
	/// <summary>
	/// SE再生.
	/// </summary>
	static public void playSe( int no ) {
		// Does nothing when Awake found no SoundControl object.
		if( sndMng.ctrl == null ) return;
		sndMng.ctrl.PlaySe( (SoundControl.SE)no );
	}	

	/// <summary>
	/// Named SE numbers: the battle's support attack, on the table's free numbers after the battle's own.
	/// </summary>
	public enum eSE_LIST {
		BATTLE_SUPPORT_ATK_START = 61,
		BATTLE_SUPPORT_ATK_VOICE = 65,
		BATTLE_SUPPORT_IN = 66,
	}
	static public void playSe( eSE_LIST no ) { playSe( (int)no ); }
	static public void playSeDelay( eSE_LIST no, float time ) { playSeDelay( (int)no, time ); }

	/// <summary>
	/// SE停止
	/// </summary>
	static public void stopSe( int no ) {
		if( sndMng.ctrl == null ) return;
		sndMng.ctrl.StopSe( (SoundControl.SE)no ); 

		for( int n=0; n < sndMng.delayList.Count; ++n ) {
			DELAY_LIST dinfo = (DELAY_LIST)sndMng.delayList[ n ];
			if( dinfo.no == no ) {
				CEventTimer.clearTimer( dinfo.funcid );
				sndMng.delayList.Remove( dinfo );
				// Steps back so the entry that shifted into the removed slot is checked too.
				--n;
			}
		}
	}

	static public void stopSeAll() {
		// Starts at 1 and stops every number below SoundControl.SE.MAX, including their pending
		// delays.
		for( int n=1; n < (int)SoundControl.SE.MAX; ++n ) {
			stopSe( n );
		}
	}
	
	/// <summary>
	/// BGM再生
	/// </summary>
	static public void playBgm( int no ) {
		if( sndMng.ctrl == null ) return;
		sndMng.ctrl.PlayBgm( (SoundControl.BGM)no );
	}
	
	/// <summary>
	/// BGM停止
	/// </summary>
	static public void stopBgm() {
		sndMng.ctrl.StopBgm();
	}

}
