/*
 * Static debug print entry points; both method bodies are empty, so calls do nothing.
 */
using UnityEngine;

/// <summary>
/// デバッグ関連.
/// </summary>
public class CDebug : MonoBehaviour {
	static public void PRINT( object str ) {
	}

	static public void PRINT_PartsMaterial( SsSprite sp ) {
	}
}
