/*
 * Home screen: a banner showing the auth message, followed by the app's notifications, each drawn
 * as a tappable row that navigates to the screen it concerns. willAppear asks the manager to
 * reload notifications. updateDataCore rebuilds the sorted list from the manager's notification
 * info and clears the shared new-notification flag that the left menu reads for its home badge.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Weldaren
{
	public class VCHomeView : VCViewBase
	{
		/// <summary>
		/// Keyed by reversed date text so ascending key order lists notices by date as that
		/// conversion orders them; the notice id appended to the date keeps notices of the same date apart.
		/// </summary>
		SortedDictionary<string, CCAppNotifyData>	_sort_dic = new SortedDictionary<string, CCAppNotifyData>();
		
		public VCHomeView()
		{
			register( WeldarenViewType.kHome );
			_title = "ホーム";
			_left_menu_button = true;
		}
		
		public override void willAppear()
		{
			base.willAppear();
			
			// 事務局からのお知らせリロード
			_weldarenManager.NewNotifyApp();
		}
		
		//
		//	Data
		public override void updateDataCore()
		{
			_sort_dic = new SortedDictionary<string, CCAppNotifyData>();
			
			foreach ( KeyValuePair<long, CCAppNotifyData> kv in _weldarenManager.GetAppNotifyInfo().notifications )
			{
				string rd = getReverseDate( kv.Value.updated_at );
				// For example, reversed date R with notice id 42 gives the key "R42"; ids compare
				// as text, so within one date "42" sorts before "7".
				_sort_dic[rd + kv.Key] = kv.Value;
			}
			
			// The badge flag is cleared when the list is rebuilt, not when a notification is
			// tapped.
			_weldaren._new_app_notification = false;
		}
		
		//
		//	applyNotification
		public void applyNotification( CCAppNotifyData data )
		{
			// Maps notify_type codes to a jump_type: 1 friend profile, 2 chat, 3 timeline, 4
			// friend list after reloading tag contents. Unlisted codes leave 0. Codes 101 and 301
			// are handled by their own checks at the end.
			int type = (int)data.notify_type;
			
			int jump_type = 0;
			if ( type == 201 ) { jump_type = 1; }
			if ( type == 203 ) { jump_type = 1; }
			if ( type == 205 ) { jump_type = 1; }
			if ( type == 302 ) { jump_type = 1; }
			if ( type == 303 ) { jump_type = 4; }
			if ( type == 102 ) { jump_type = 2; }
			if ( type == 401 ) { jump_type = 2; }
			if ( type == 402 ) { jump_type = 2; }
			if ( type == 501 ) { jump_type = 3; }
			if ( type == 502 ) { jump_type = 3; }
			if ( type == 503 ) { jump_type = 3; }
			
			// カプトモ情報
			if ( jump_type == 1 )
			{
				// Both branches open the profile; an id that is not yet a known friend first
				// triggers a reload of all friend info.
				if ( _weldaren._friend_info.friends.ContainsKey( data.unique_id ) )
				{
					_navigation._friend_profile_unique_id = data.unique_id;
					_navigation.pushView( _navigation.getView( WeldarenViewType.kFriendProfile ) );
				}
				else
				{
					_weldarenManager.LoadFriendInfoAll();
					_navigation._friend_profile_unique_id = data.unique_id;
					_navigation.pushView( _navigation.getView( WeldarenViewType.kFriendProfile ) );
					
				}
			}
			
			// カプトーク
			if  ( jump_type == 2 )
			{
				_navigation.pushView( _navigation.getView( WeldarenViewType.kChat ) );
			}
			
			// タイムライン
			if ( jump_type == 3 )
			{
				// 501 opens the timeline of the notification's user; 502 and 503 open the user's
				// own timeline.
				if ( type == 501 ) { _navigation._timeline_unique_id = data.unique_id; }
				if ( type == 502 ) { _navigation._timeline_unique_id = _weldaren._profile_data.unique_id; }
				if ( type == 503 ) { _navigation._timeline_unique_id = _weldaren._profile_data.unique_id; }
				_navigation.pushView( _navigation.getView( WeldarenViewType.kTimeline ) );
			}
			
			// カテゴリ
			if ( jump_type == 4 )
			{
				_weldarenManager.LoadFriendTagContent();
				_navigation.pushView( _navigation.getView( WeldarenViewType.kFriend ) );
			}
			
			// カプトモ依頼受信
			if ( type == 101 )
			{
				_weldarenManager.RefreshContentInvite();
				_navigation.pushView( _navigation.getView( WeldarenViewType.kFriendAccept ) );
			}
			
			// カプトモ申請受付
			if ( type == 301 )
			{
				_weldarenManager.LoadFriendRequestRecieve();
				_navigation.pushView( _navigation.getView( WeldarenViewType.kFriendReserve ) );
			}
		}
		
		//
		//	drawItem
		public void drawItem( CCAppNotifyData data )
		{
			const float 	side_width = 20;
			const float 	image_size = 108;
			const float 	header_height = 30;
			const float 	name_height = 50;		// 余白が含まれている
			const float 	min_text_height = 40;
			const float 	space = 30;
			const float 	bottom_space = 50;
			
			// アイテムの高さを決定する
			float width = getLayoutWidth() - 150 - side_width;	// 文章欄の幅
			// Row height is the bubble height plus fixed text, gap and bottom space, with a
			// minimum of 182. For example, a 40-high bubble gives 40+40+30+50 = 160, which is
			// raised to 182.
			Vector2 ret = calcBubbleSize( width, data.message );
			float h = ret.y + min_text_height + space + bottom_space;
			if ( h < 182 ) { h = 182; }		// min height
			
			// アイテムの座標と高さを決める
			Rect rect = getAreaH( h );
			
			// 画面外のアイテムは描画しない
			if ( isOutOfRange( rect ) ) { return; }
			
			// アイテム背景
			if ( drawImageButton( rect, _resource._texture_bg ) )
			{
				// The whole row background is the tap target for the notification's jump.
				applyNotification( data );
			}
			
			// アイテムアイコン
			float x = 20;
			float y = 20;
			rect = getRect( x, y+10, image_size, image_size );
			drawRoundIcon( rect, getProfileImage( data.icon ) );
			
			// ニックネームと日付を描画する
			x = 150;
			y = 20;
			rect = getRect( x, y, width, header_height );
			string dt = getDateTimeTextOpt( data.updated_at );
			drawLabel( rect, dt, 24, TextAnchor.MiddleRight, _notification_date_font_color );
			
			// 名前
			x = 150;
			y = 20+header_height;
			rect = getRect( x, y, width, name_height );
			drawLabel( rect, data.nickname, 24 + 8, TextAnchor.MiddleLeft, _notification_name_font_color );
			
			// テキスト
			x = 150;
			// The text starts 10 units up inside the name band, whose 50 includes padding.
			y = 20+header_height+name_height-10;
			rect = getRect( x, y, width, ret.y );
			drawLabel( rect, data.message, 24 + 8, TextAnchor.MiddleLeft, _notification_text_font_color );
		}
		
		
		//
		//	renderCore
		public override void renderCore()
		{
			Rect rect;
			
			// This first 20-high area is only a top gap; rect is overwritten right after.
			rect = getAreaH( 20 );
			
			string text = _weldaren._auth_info.message;
			
			rect = getAreaH( 200 );
			drawImage( rect, _resource._texture_left_menu_profile_bg );
			rect = getRect( 20, 20, getLayoutWidth()-40, 160 );
			drawLabel( rect, text, 26 + 10, TextAnchor.MiddleLeft, _menu_button_font_color );
			drawSectionSeparator();
			
			// 通知リスト
			if ( _sort_dic.Count == 0 )
			{
				// With no notifications, only the banner is drawn.
				return;
			}
			
			setStartItemSeparator();
			foreach ( KeyValuePair<string, CCAppNotifyData> kv in _sort_dic )
			{	
				drawItemSeparator();
				drawItem( kv.Value );
			}
			
			drawSectionSeparator();
		}
	}
}
