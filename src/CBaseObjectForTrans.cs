/*
 * Gives a MonoBehaviour short accessors for its Transform's world position and local scale, plus
 * setters that map screen-style coordinates into world space.
 */
using UnityEngine;

public class CBaseObjectForTrans : MonoBehaviour {
	public Vector3 pos {
		get {
			return	transform.position;
		}
		set {
			transform.position = value;
		}
	}
	public float _x {
		get {
			return	pos.x;
		}
		set {
			// Vector3 is a struct, so a copy is changed and written back whole; assigning one
			// component of transform.position directly does not compile.
			Vector3 tmp	= pos;
			tmp.x		= value;
			pos			= tmp;
		}
	}
	public float _y {
		get {
			return	pos.y;
		}
		set {
			Vector3 tmp	= pos;
			tmp.y		= value;
			pos			= tmp;
		}
	}
	public float _z {
		get {
			return	pos.z;
		}
		set {
			Vector3 tmp	= pos;
			tmp.z		= value;
			pos			= tmp;
		}
	}
	
	public void setX(float pos) {
		// Shifts x left by 320: setX(0) gives -320 and setX(640) gives 320.
		_x = pos - 320;
	}
	public void setY(float pos) {
		// Flips y so input grows downward: setY(0) gives appHeight-480 and setY(100) gives
		// appHeight-580.
		_y = CGameMain.appHeight - (pos + 480);
	}
	public void setZ(float pos) {
		_z = pos;
	}
	public void setXYZ(float px, float py, float pz) {
		setX(px);
		setY(py);
		setZ(pz);
	}

	public Vector3 scale {
		get {
			return	transform.localScale;
		}
		set {
			transform.localScale = value;
		}
	}
	public float _xscl {
		get {
			return	scale.x;
		}
		set {
			Vector3 tmp	= scale;
			tmp.x		= value;
			scale		= tmp;
		}
	}
	public float _yscl {
		get {
			return	scale.y;
		}
		set {
			Vector3 tmp	= scale;
			tmp.y		= value;
			scale		= tmp;
		}
	}
	public float _zscl {
		get {
			return	scale.z;
		}
		set {
			Vector3 tmp	= scale;
			tmp.z		= value;
			scale		= tmp;
		}
	}
}
