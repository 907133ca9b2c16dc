/*
 * Plain data holder for a URL-loaded resource: identifiers, a counter, a DateTime, a load state
 * that starts at WAIT, and the resulting Texture2D.
 */
using UnityEngine;
using System;

namespace Weldaren {
public class CCResource
{
	public String url;
	public long	stamp_id;
	public ulong count;
	public DateTime regTime;

	public enum STATE { WAIT=0, LOADING, COMPLETE, ERROR };
	public STATE state = STATE.WAIT;
	
	//Memo : URLで読み込んだイメージは、Texture オブジェクトとして返されます。
	public Texture2D texture;
	
	public CCResource() {
	}
}

}
