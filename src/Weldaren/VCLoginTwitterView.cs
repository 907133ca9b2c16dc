/*
 * Placeholder screen for logging in with a Twitter ID; rendering shows only its title text in one
 * row whose height is the nickname width setting.
 */
using UnityEngine;

namespace Weldaren
{
	public class VCLoginTwitterView : VCViewBase
	{
		
		public VCLoginTwitterView()
		{
			register( WeldarenViewType.kLoginTwitter );
			
			_title = "Twitter IDでログイン";
			_back_button = true;
			_exit_button = true;
		}
	
		
		public override void renderCore()
		{
			Rect rect;

			rect = getAreaH( _profile_nickname_width );
			label( rect, "Twitter IDでログイン" );
		}
		
	}
}
