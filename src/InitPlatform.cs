/*
 * Initializes screen control and starts Partytrack with the configured id and key, then quits if
 * the build is not genuine, or else waits one frame and loads the Title scene.
 */
using UnityEngine;
using System.Collections;

public class InitPlatform : MonoBehaviour {
    
	// Use this for initialization
	IEnumerator Start () {
        ScreenControl.Init();
        Partytrack.start(UserConfig.partyTrackAppId, UserConfig.partyTrackAppKey);
        
        if(!Application.genuine){
            UserConfig.LogError("no genuine");
            Application.Quit(); 
        }else{
            yield return null;
            Application.LoadLevel("Title");
        }
    }
	
	// Update is called once per frame
	void Update () {
	    
	}
}
