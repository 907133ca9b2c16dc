/*
 * Runs one-shot delayed callbacks. Each startTimer adds its own CEventTimer component to one
 * shared GameObject. That component's Update fires the callback once the wait has passed and then
 * removes the component. clearTimer drops every timer with a given id and clearTimerAll drops them
 * all. Every static call creates the shared object if it is missing.
 */
using UnityEngine;

public class CEventTimer : MonoBehaviour {

	public const string	TIMEROBJ_NAME = "__TimerObject";

	public delegate void eventCallback();
	public delegate void eventCallbackArg(object data);

	private float		startTime;
	private float		waitTime;
	private string		timerId;	//タイマーのID
	private object		onFinishedArgData;


	public static GameObject	timerObject = null;

	private event eventCallbackArg onFinishedArg;
	private event eventCallback onFinished;

	private void Update() {
		// realtimeSinceStartup ignores Time.timeScale, so timers keep running when time is scaled
		// to zero. A wait of 0 or less fires on the first Update.
		float passTime = Time.realtimeSinceStartup - startTime;
		if(passTime >= waitTime) {
			// The branch depends on onFinishedArgData, so the argument callback runs only when
			// startTimer got a non-null param.
			if (onFinishedArgData == null) {
			//	引数の無い関数の場合.
				if (onFinished != null) {
					//	設定された関数を呼び出す.
					onFinished();
				}
			}else {
			//	引数のある関数の場合.
				if (onFinishedArg != null) {
					//	設定された関数を呼び出す.
					onFinishedArg(onFinishedArgData);
				}
			}
			deleteTimer();
		}
	}

	//-------------------------------------------------------
	// オブジェクト生成
	//-------------------------------------------------------
	public static void createTimerObject() {
		if (timerObject == null) {
			timerObject			= new GameObject(TIMEROBJ_NAME);
		}
	}

	//-------------------------------------------------------
	// タイマー開始
	//-------------------------------------------------------
	public static void startTimer(float time, eventCallbackArg func,object param , string id) {
		if (timerObject == null) {
			createTimerObject();
		}
		//	タイマー開始
		CEventTimer	work				= timerObject.AddComponent<CEventTimer>();
		work.startTime					= Time.realtimeSinceStartup;
		work.waitTime					= time;
		work.onFinished					= null;
		//	引数を渡すのにDELEGATEの投げ方が不明
		work.onFinishedArg				= func;
		work.onFinishedArgData			= param;
		work.timerId					= id;
	}

	public static void startTimer(float time, CEventTimer.eventCallback func, string id) {
		if (timerObject == null) {
			createTimerObject();
		}
		//	タイマー開始
		CEventTimer	work				= timerObject.AddComponent<CEventTimer>();
		work.startTime					= Time.realtimeSinceStartup;
		work.waitTime					= time;
		work.onFinished					= func;
		work.onFinishedArg				= null;
		work.onFinishedArgData			= null;
		work.timerId					= id;
	}

	//--------------------------------------------------
	//	まだ動いているタイマーをクリア
	//--------------------------------------------------
	public static void clearTimer(string id) {
		if (timerObject == null) {
			createTimerObject();
		}
		//クリアじゃなくはずす
		CEventTimer[] timer = timerObject.GetComponents<CEventTimer>();
		for(int i = 0; i < timer.Length; i++){
			// Ids need not be unique; every matching timer is removed.
			if(timer[i].timerId == id){
				timer[i].deleteTimer();
			}
		}
	}
	//--------------------------------------------------
	//	まだ動いているタイマーを削除
	//--------------------------------------------------
	public static void clearTimerAll() {
		if (timerObject == null) {
			createTimerObject();
		}
		CEventTimer[] timer = timerObject.GetComponents<CEventTimer>();
		for(int i = 0; i < timer.Length; i++){
			timer[i].deleteTimer();
		}
	}
	//--------------------------------------------------
	//	タイマーを削除
	//--------------------------------------------------
	private void deleteTimer() {
		reset();
		// Destroys only this component; the shared GameObject stays for later timers.
		Destroy(this);
	}
	//--------------------------------------------------
	//	リセット
	//--------------------------------------------------
	private void reset() {
		onFinished = null;
		// Destroy takes effect at frame end. Clearing the data and the plain callback here keeps a
		// removed timer from firing if its Update still runs this frame.
		onFinishedArgData = null;
	}


}
