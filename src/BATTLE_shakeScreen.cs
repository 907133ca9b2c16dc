/*
 * Shakes the main camera briefly. setShakeScreen picks a pattern and enables the component, and
 * Update moves the camera every second frame. It then snaps the camera back to (0,0,-250) and
 * disables itself.
 */
using UnityEngine;

public class BATTLE_shakeScreen : MonoBehaviour {
	private const int INTERVAL = 2;
	private Camera mainCamera;
	private Transform mainTrans;
	private int frame;
	private int type;

	void Start () {
		GameObject main	= GameObject.Find( "MainCamera" );
		mainCamera		= main.GetComponent<Camera>();
		mainTrans 		= mainCamera.transform;
		gameObject.SetActive( false );
	}
	void Update(){
		// a counts steps. For type 0, frame 0 shifts the camera by (4,2) and frame 2 ends the
		// shake. The default pattern moves by (8,-4), (-16,8) and (8,4), then ends at step 3.
		if(frame % INTERVAL == 0){
			int a = frame/INTERVAL;
			bool flag = false;
			Vector3 vec;
			switch(type){
				case 0:
					if(a == 1){
						flag = true;
					}else{
						vec = new Vector3(4f,2f,0f);
						mainTrans.Translate(vec);
					}
				break;
				case 1:
					if(a == 1){
						flag = true;
					}else{
						vec = new Vector3(4f,-2f,0f);
						mainTrans.Translate(vec);
					}
				break;
				default:
					if(a == 3){
						flag = true;
					}else{
						if(a == 0){
							vec = new Vector3( 8f,-4f,0f);
						}else if(a == 1){
							vec = new Vector3(-16f, 8f,0f);
						}else{
							vec = new Vector3( 8f, 4f,0f);
						}
						mainTrans.Translate(vec);
					}
				break;
			}
			if(flag){
				Vector3 pos = Vector3.zero;
				pos.z -= 250f;
				mainTrans.position = pos;
				gameObject.SetActive( false );
			}
		}

		frame++;
	}

	/**
	* 画面演出、タイプ選択
	*/
	public void setShakeScreen(int t){
		type		= t;
		frame		= 0;
		gameObject.SetActive( true );
	}
}
