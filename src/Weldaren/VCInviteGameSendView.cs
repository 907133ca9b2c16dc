/*
 * Screen for writing and sending an invitation message to one friend. willAppear fills the
 * editable message from the navigation's template, replacing %p with the user's id and %n with the
 * nickname. The send button passes the friend id chosen on the previous screen, the content id and
 * the edited text to the manager. Success clears the text and shows a message screen leading to
 * the friend list; failure shows the error screen.
 */
using System;
using UnityEngine;

namespace Weldaren
{
	public class VCInviteGameSendView : VCViewBase
	{
		string _message = string.Empty;
		
		public VCInviteGameSendView()
		{
			register( WeldarenViewType.kInviteGameSend );
			
			_title = "招待メッセージ送信";
			_back_button = true;
		}
		
		
		public override void willAppear()
		{
			base.willAppear();
			string message = _navigation._invitation_text;
			// Replace swaps every occurrence; the IndexOf checks only skip the profile lookup when
			// a marker is absent.
			if ( message.IndexOf( "%p" ) >= 0 ) { message = message.Replace( "%p", _weldarenManager.GetProfileData( String.Empty ).unique_id ); }
			if ( message.IndexOf( "%n" ) >= 0 ) { message = message.Replace( "%n", _weldarenManager.GetProfileData( String.Empty ).nickname ); }
			_message = message;
		}

		public override void checkStatusSuccess( UICCState uiccs )
		{
			_message = String.Empty;
			_navigation._discard_parent_view = true;
			_navigation._message_parent_view = true;
			_navigation._message_parent_view_type = WeldarenViewType.kFriend;
			_navigation._message = "カプトモ招待しました。";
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
			drawSectionTitle( "招待メッセージ" );
			
			Rect parts, rect;

			parts = getAreaH( 300 );
			drawImage( parts, _resource._texture_bg );

			rect = getRect( 20, 0, _layout_width - 40, 100 );
			_message = drawTextArea( rect, _message, 36 );
			
			rect = getRect( 260, 160, 200, 80 );
			if ( drawRoundButton( rect, "送信", 1 ) )
			{
				string content_id = _weldaren._content_id;
				addCCState( _weldarenManager.ContentInvite( _navigation._invite_friend_id, content_id, _message ) );
			}
			
			drawSectionSeparator();
		}
	}
}
