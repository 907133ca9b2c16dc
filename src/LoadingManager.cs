/*
 * Callback for loading stages, given a status, a ref user object and a fade value.
 */
using UnityEngine;

public delegate void LoadingCallback(LoadingCallbackStatus stat, ref object obj, float fade);

public enum LoadingCallbackStatus
{
	INIT,
	FADE_IN,
	FADE_OUT,
	CHANGE,
	DONE,
}
