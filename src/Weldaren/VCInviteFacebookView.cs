/*
 * Placeholder screen for inviting through Facebook; it shows only its title text in one row whose
 * height is the nickname width setting.
 */
using UnityEngine;

namespace Weldaren
{
	public class VCInviteFacebookView : VCViewBase
	{
		public VCInviteFacebookView()
		{
			register( WeldarenViewType.kInviteFacebook );
			
			_title = "Facebookで招待";
			_back_button = true;
			_exit_button = true;
		}

		public override void renderCore()
		{
			Rect rect;

			rect = getAreaH( _profile_nickname_width );
			label( rect, "Facebookで招待" );
		}
		
	}
}
