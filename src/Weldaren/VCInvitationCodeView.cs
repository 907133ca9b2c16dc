/*
 * Screen for entering an invitation code. The send button submits the code with the current
 * content id through the manager and registers the resulting state with addCCState. The success
 * override shows a message screen that leads back to the friend list; the error override pushes
 * the error screen with the server's code and detail text.
 */
using UnityEngine;

namespace Weldaren
{
	//
	//	VCInvitationCodeView
	//	友達招待コード入力
	internal class VCInvitationCodeView : VCViewBase
	{
		string _invitation_code = string.Empty;
		
		public VCInvitationCodeView()
		{
			register( WeldarenViewType.kInvitationCode );
			
			_title = "招待コード入力";
			_left_menu_button = true;
			
			_invitation_code = string.Empty;
		}

		public override void checkStatusSuccess( UICCState uiccs )
		{
			// These navigation fields are filled in before the message view is pushed, so they are
			// in place when it is shown.
			_navigation._discard_parent_view = true;
			_navigation._message_parent_view = true;
			_navigation._message_parent_view_type = WeldarenViewType.kFriend;
			_navigation._message = "招待コードを入力しました。";
			_navigation.pushView( _navigation.getView( WeldarenViewType.kMessage ) );
		}
		
		public override void checkStatusError( UICCState uiccs )
		{
			_navigation._error_code = uiccs._ccs.result.code;
			_navigation._error_message = uiccs._ccs.result.detail_message;
			_navigation.pushView( _navigation.getView( WeldarenViewType.kError ) );
		}

		public override void renderCore()
		{
			drawSectionTitle( "招待コードの入力" );
			
			Rect rect;
			Rect parts;
			
			parts = getAreaH( 300 );
			drawImage( parts, _resource._texture_bg );
			
			// 招待コード
			rect = getRect( 20, 0, 680, 100 );
			_invitation_code = textField2( rect, _invitation_code, 36, 128 );
			
			// 送信
			rect = getRect( ( _layout_width - 200 ) / 2, 160, 200, 80 );
			if ( drawRoundButton( rect, "送信", 1 ) )
			{
				// 依頼コードを送信する
				string content_id = _weldaren._content_id;
				addCCState( _weldaren._weldarenManager.ContentInviteUser( _invitation_code, content_id ) );
			}
			drawSectionSeparator();
		}
		
	}
}
