/*
 * Averages the frame rate over half-second windows and draws it as a GUI label.
 */
using UnityEngine;

public class SsFpsCounter : MonoBehaviour {
	
    private double lastInterval;
    private int frames;
    private float fps;
    private float updateInterval = 0.5f;
	
    public void Start() {
		
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
		
    }
	
    public void OnGUI() {
        
        GUILayout.Label(string.Empty + fps.ToString("f2"));
    }
	
    public void Update() {
		
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        // Once more than 0.5 s has passed, the rate is frames divided by elapsed time. For
        // example, 30 frames in 0.6 s gives 50. Then the window restarts.
        if (timeNow > lastInterval + updateInterval) {
            fps = frames / (float)(timeNow - lastInterval);
            frames = 0;
            lastInterval = timeNow;
        }
    }
}
