/*
 * Plays a card's animations by combining a base name, set with setAnimeName before playing, with
 * the short name passed in: base BAT_CARD and name Still give BAT_CARD_Still_ssa. After each
 * successful play it clears AnimationFinished, so any callback must be assigned afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

//カードのユーザ画像を表示
public class BATTLE_CardSpriteObject : CBaseObject {
	
	private string animeBaseName;
	
	public override bool playAnime( string name, int loop, bool restart ){
		
		string animName = this.animeBaseName + "_" + name + "_ssa";
		
		if( base.playAnime( animName, loop, restart ) == false )
		{
			return false;
		}
		
		switch( name )
		{
		default:
			this.ssSprite.AnimationFinished = null;
			break;
		}
		
		return true;
	}
	
	public override bool playAnimeClone( string name, int idx, int loop, bool restart ){
		
		string animName = this.animeBaseName + "_" + name + "_ssa";
		
		if( base.playAnimeClone( animName, idx, loop, restart ) == false )
		{
			return false;
		}
		
		switch( name )
		{
		default:
			this.ssSprite.AnimationFinished = null;
			break;
		}
		
		return true;
	}
	
	public void setAnimeName( string name )
	{
		this.animeBaseName = name;
	}
}
