/*
 * Looks up debug textures by index and returns null past the array's end.
 */
using UnityEngine;

public class DEBUG_IMAGE : MonoBehaviour {
	public Texture2D[] dbgTexture;

	public Texture2D getDbgTexture( int idx ) {
		if( idx < dbgTexture.Length )
			return dbgTexture[ idx ];
		return null;
	}
}
