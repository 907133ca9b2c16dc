/*
 * Shows the frame rate of the most recent frame as on-screen text, recomputed on every Update from
 * real time.
 */
using UnityEngine;

public class CFPSCounter : MonoBehaviour {
    private float oldTime;
    private GUIText fpsCounter;
	
    void Start () {
        oldTime = Time.realtimeSinceStartup;
		
        fpsCounter = gameObject.AddComponent< GUIText >();
        fpsCounter.fontSize = 16;
        fpsCounter.anchor = TextAnchor.UpperRight;
		
        // GUIText positions are in viewport units from 0 to 1, so 0.95 places the text near the
        // upper-right corner.
        Vector3 pos = new Vector3( 0.95f, 0.95f, 1 );
        fpsCounter.transform.position = pos;
        gameObject.layer = LayerMask.NameToLayer( "UI" );
		
    }
	
    void Update () {
        float curTime = Time.realtimeSinceStartup;
        float frameTime = curTime - oldTime;
        // The rate is one over the last frame's duration. For example, 0.02 s gives 50.
        float fps = 1f / frameTime;
		
        string text = string.Format( "FPS: {0:F3}", fps );
        fpsCounter.text = text;
        oldTime = Time.realtimeSinceStartup;
    }
}
