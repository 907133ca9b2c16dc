/*
 * Lists the friends who can be invited to the current content, each with an invite button that
 * stores the friend id and opens the send screen, followed by an e-mail invite button. willAppear
 * requests the available list from the manager, and drawListPart reads whatever that info holds at
 * draw time. The e-mail path builds a mailto link from the navigation's title and template, with
 * the same %p and %n substitution as the send screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Weldaren
{
	internal class VCInviteGameView : VCViewBase
	{
		public VCInviteGameView()
		{
			register( WeldarenViewType.kInviteGame );
			
			_title = "カプトモ招待";
			_left_menu_button = true;
			_right_menu_button = true;
		}
		
		public override void willAppear()
		{
			base.willAppear();
			_weldarenManager.LoadContentInviteAvailableList();
		}
		
		public void drawListPart()
		{
			CCContentInviteAvailableInfo a = _weldarenManager.GetContentInviteAvailableInfo();
			// A null list draws nothing, not even the empty message or a separator.
			if ( a.content_invites == null ) { return; }
			var content_invites = a.content_invites;
			Rect rect;
			
			float x = getLayoutWidth();
			
			int number_of_items = 0;
			
			setStartItemSeparator();
			foreach ( KeyValuePair<string,CCContentInviteAvailableData> kv in content_invites )
			{	
				number_of_items++;
				drawItemSeparator();
				string thumbnail_image = kv.Value.icon ;
				string friend_name = kv.Value.nickname;
				string text = string.Empty;
				string unique_id = kv.Value.unique_id;
				
				// When the friend has a label name set, it replaces the nickname and the friend's
				// comment is added; otherwise the row has no subtext.
				if ( _weldaren._friend_info.friends.ContainsKey( unique_id ) && _weldaren._friend_info.friends[unique_id].labelname != string.Empty )
				{
					friend_name = _weldaren._friend_info.friends[unique_id].labelname;
					text = _weldaren._friend_info.friends[unique_id].comment;
				}
				
				drawItemBase( 0, thumbnail_image, friend_name, text, 0, unique_id );
				
				// 招待ボタン
				rect = getRect( x-120, 32, 100, 80 );
				if ( drawRoundButton( rect, "招待", 1 ) )
				{
					_navigation._invite_friend_id = unique_id;
					_navigation.pushView( _navigation.getView( WeldarenViewType.kInviteGameSend ) );
				}
			}
			
			if ( number_of_items == 0 )
			{
				drawMessage( "招待できるカプトモはいません", TextAnchor.MiddleCenter );
				drawSectionSeparator();
			}
			else
			{
				drawSectionSeparator();
			}
		}
		
		public override void renderCore()
		{
			if ( _weldaren._friend_info.friends.Count == 0 )
			{
				drawMessage( "カプトモがいません。\nカプトモ検索から、ゲーム内のフレンドを探しましょう。", TextAnchor.MiddleCenter );
				drawSectionSeparator();
			}
			else
			{
				drawListPart();
			}
			
			Rect parts;
			parts = getAreaH( 112 );
			if ( drawButtonN( parts, "E-mailで招待" ) )
			{
				string text = _navigation._invitation_text_for_email ;
				if ( text.IndexOf( "%p" ) >= 0 ) { text = text.Replace( "%p", _weldarenManager.GetProfileData( String.Empty ).unique_id ); }
				if ( text.IndexOf( "%n" ) >= 0 ) { text = text.Replace( "%n", _weldarenManager.GetProfileData( String.Empty ).nickname ); }
				
				string subject = string.Empty;
				string body = string.Empty;
				
				subject += _navigation._invitation_title_for_email;
				
				body += text;
				body += "\n";
				
				// Both parts are percent-encoded so that newlines, & and spaces in the text do not
				// break the mailto query.
				body = Uri.EscapeDataString( body );
				subject = Uri.EscapeDataString( subject );
				
				string mailStr = "mailto:?subject=" + subject + "&body=" + body;
				Application.OpenURL( mailStr );
				
			}
			drawSectionSeparator();
		}
		
	}
}
