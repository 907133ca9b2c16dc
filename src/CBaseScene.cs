/*
 * Base state machine for a scene. Each frame mainProc calls keyCheck, then stateInit if state
 * differs from last frame's, then stateUpdate, and it counts frames spent in the current state.
 * setGameState forwards a state to the shared CGameMain and leaves this object's state untouched.
 */
using UnityEngine;


public class CBaseScene {
	//	ゲームメインクラスの参照.
	public static object		gameMain		= null;
	public	static	MainWebView mainWebView = null;

	//	現在の状態.
	public object	state;
	//	過去の状態.
	public object	statePrev;
	//	経過フレーム.
	public uint		frame;

	//	コンストラクタ.
	public CBaseScene () {
		//	状態変数をゼロ初期化.
		state		= 0;
		// Each assignment boxes 0 separately, and states are compared by reference, so the first
		// mainProc sees a change and calls stateInit.
		statePrev	= 0;
	}

	//-------------------------------------------------------------------------.
	// 作成.
	//-------------------------------------------------------------------------.
	public virtual void create () {
		CDebug.PRINT("baseScene_create");
	}
	
	//-------------------------------------------------------------------------.
	// リリース.
	//-------------------------------------------------------------------------.
	public virtual void release () {
		CDebug.PRINT("baseScene_release");
	}

	//-------------------------------------------------------------------------.
	// 毎フレーム処理.
	//-------------------------------------------------------------------------.
	public void mainProc () {
		//	キー入力チェック.
		keyCheck();
		//	状態変化するかチェック.
		if (isChangedState()) {
			while (stateInit() != state);
			// stateInit is called repeatedly until it returns the very object now in state, so a
			// stateInit that moves to another state gets that state initialised too.
			frame = 0;
		}
		// Any later assignment counts as a change, even of an equal number, because the comparison
		// is by reference.
		statePrev = state;
		//	状態別処理.
		stateUpdate();
		frame++;
	}

	//-------------------------------------------------------------------------.
	// 状態毎の処理.
	//-------------------------------------------------------------------------.
	public virtual void stateUpdate () {
		//	派生クラスにて継承：状態別処理は仮想関数.
	}
	
	//-------------------------------------------------------------------------.
	// 状態確定時に最初に呼び出される.
	//-------------------------------------------------------------------------.
	public virtual object stateInit () {
		//	派生クラスにて継承：状態開始処理は仮想関数.
		return	state;
	}

	//-------------------------------------------------------------------------.
	// キー入力をチェック.
	//-------------------------------------------------------------------------.
	public virtual void keyCheck () {
		//	派生クラスにて継承：キーチェックは仮想関数.
	}

	//-------------------------------------------------------------------------.
	// 状態が変わったか.
	//-------------------------------------------------------------------------.
	public bool isChangedState () {
		return	!(state == statePrev);
	}

	//-------------------------------------------------------------------------.
	// 指定した状態にする.
	//-------------------------------------------------------------------------.
	public void setGameState (object st) {
		CDebug.PRINT("setGameState() = " + st);
		// gameMain must hold a CGameMain and st a boxed int, or these casts throw
		// InvalidCastException.
		CGameMain gameMain = (CGameMain)CBaseScene.gameMain;
		gameMain.setState((int)st);

	}
}
