using UnityEngine;

/// <summary>
/// Makes sure one object named "Singleton" exists, then removes this component.
/// </summary>
public class LoadObject : MonoBehaviour {
		/// <summary>
		/// Remove this script after it gets enabled.
		/// </summary>
	
		void Awake () {
				// Load SingleGameObject
				GameObject mainObject = GameObject.Find ("Singleton");
				if (mainObject == null) {
						GameObject singleton = Resources.Load ("Prefab/Singleton") as GameObject;
						var obj = GameObject.Instantiate (singleton);
						obj.name = "Singleton";
				}
				// Removes only this script; the game object stays.
				Destroy (this);
		}
}
