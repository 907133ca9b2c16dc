/*
 * Play directions for an animation, numbered from 0: forward, reverse and two round-trip orders.
 */
using UnityEngine;

public enum SsAnimePlayDirection
{
	Forward = 0,
		Reverse,
		RoundTrip,
		ReverseRoundTrip,
};
