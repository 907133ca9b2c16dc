/*
 * Lists the games a selected friend is playing: each entry of that friend's user contents becomes
 * one row with the content name, the friend's comment and an online or offline label. When there
 * are no entries, a single placeholder row is drawn instead.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Weldaren
{
	public class VCFriendContentView : VCViewBase {
		
		public VCFriendContentView()
		{
			register( WeldarenViewType.kFriendContent );
			
			_title = "プレイ中ゲーム";
			_back_button = true;
		}
		
		public override void renderCore()
		{
			// The friend is whichever profile id the navigation last stored, so that id must be
			// set before this view is shown.
			string friend_id = _navigation._friend_profile_unique_id;
			CCUserContents uc = _weldarenManager.GetUserContents( friend_id );
			
			//友達が遊んでるコンテンツがない時
			if ( uc.user_contents.Count == 0 )
			{
				Rect rect = getAreaH( 160.0f );
				drawImage( rect, _resource._texture_bg );
				label( rect, "プレイ中のゲームはありません。" );
				drawSectionSeparator();
				return;
			}
			
			setStartItemSeparator();
			foreach ( KeyValuePair<string, CCUserContentsData> kv in uc.user_contents )
			{
				drawItemSeparator();
				string content_id = kv.Key;
				// The content id keys both maps: the row's name comes from the app-wide content
				// info, and the comment and online flag come from the friend's own entry.
				string content_name = _weldaren._content_info.contents[content_id].content_name;
				string text = kv.Value.comment;
				long online = kv.Value.online;
				
				Rect rect = getAreaH( 142 );
				drawImage( rect, _resource._texture_bg );
				
				float x = _layout_width;
				// The name ends at x-170, 20 units left of the 150-wide status column that starts
				// at x-150, so the two labels do not overlap.
				rect = getRect( 20, 20, x-150-40, 40 );
				drawLabel( rect, content_name, 24, TextAnchor.MiddleLeft, new Color( 0.0f, 0.0f, 0.0f, 1.0f ) );
				rect = getRect( 20, 60, x, 80 );
				drawLabel( rect, text, 30, TextAnchor.UpperLeft, new Color( 0.0f, 0.0f, 0.0f, 1.0f ) );
				
				// オンラインステータス
				rect = getRect( x-150, 20, 150, 40 );
				if ( online == 1 ) { drawLabel( rect, "オンライン", 24, TextAnchor.MiddleLeft, _item_online_font_color_a ); }
					else { drawLabel( rect, "オフライン", 24, TextAnchor.MiddleLeft, _item_online_font_color ); }
			}
			drawSectionSeparator();
		}
	}
}
