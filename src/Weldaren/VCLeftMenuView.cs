/*
 * Slide-out left menu: a profile header button followed by navigation buttons, drawn over a
 * three-part background with a shadow along its edge. Three parallel arrays hold each entry's
 * label, target view and icon, all read with the same index i, so any new entry must go into all
 * three at the same position. Most buttons replace the top view and close the menu, while help and
 * about open external pages. The timeline entry is hidden when the navigation disables it, and the
 * home icon becomes a badge while new notifications are pending.
 */
using System;
using UnityEngine;

namespace Weldaren
{
	//
	//	VCLeftMenuView.cs
	//	左メニュー
	
	public class VCLeftMenuView : VCViewBase
	{
		public VCLeftMenuView()
		{
			register( WeldarenViewType.kLeftMenu );
			_navigation_bar = false;
		}
		
		//
		//	drawBG
		public override void drawBG( float y, float height )
		{
			Rect rect;

			// Columns: left fill up to width-230, then an 8-wide line, then the right part
			// starting at width-222.
			rect = new Rect( 0, y, _layout_width-8-222, height );
			drawImage( rect, _resource._texture_bg_left_menu_l );
			rect = new Rect( _layout_width-8-222, y, 8, height );
			drawImage( rect, _resource._texture_bg_left_menu_line );
			rect = new Rect( _layout_width-222, y, 238, height );
			drawImage( rect, _resource._texture_bg_left_menu_r );
			
			if ( _navigation._show_system_info )
			{
				drawSystemInfo( 0, 20 );
			}
		}
		
		//
		//	renderCore
		public override void renderCore()
		{
			Rect rect;
			rect = new Rect();
			
			// メニューボタンの名前定義
			string[] button_text = {
										"プロフィール",
										"ホーム",
										"カプトモ",
										"カプトーク",
										"タイムライン",
										"設定",
										"ゲームに戻る",
										"ヘルプ",
										"WELDARENについて"
									};
									
			// メニューボタンの対応画面
			WeldarenViewType[] view_type =	{
											WeldarenViewType.kProfile,
											WeldarenViewType.kHome,
											WeldarenViewType.kFriend,
											WeldarenViewType.kChat,
											WeldarenViewType.kTimeline,
											WeldarenViewType.kSettings,
											WeldarenViewType.kExit,
											WeldarenViewType.kHelp,
											WeldarenViewType.kAbout
										};
			
			// メニューボタンのアイコン
			Texture2D[] icon_image = 	{
										_resource._texture_icon_home_new,
										_resource._texture_icon_home,
										_resource._texture_icon_friend,
										_resource._texture_icon_chat,
										_resource._texture_icon_timeline,
										_resource._texture_icon_settings,
										_resource._texture_icon_exit,
										_resource._texture_icon_help,
										_resource._texture_icon_about
									};
			
			//
			//	プロフィールを含めた上の部分
			
			// 上余白
			rect = getAreaH( 20 );
			// Menu buttons stop 104 units short of the full layout width.
			float x = getLayoutWidth()-104;
			
			// メニューボタンを表示する。
			for ( int i=0; i<button_text.Length; i++ )
			{
				// プロフィールボタン
				if ( i == 0 )
				{
					// プロフィールボタンは高さ 160 pixel
					rect = getAreaWH( x, 160 );
					
					// プロフィールボタンを表示する
					if ( drawImageButton( rect, _resource._texture_left_menu_profile_bg ) )
					{
						// プロフィールボタンが押された時の挙動
						_navigation.setTopView( _navigation.getView( view_type[i] ) );
						_navigation.closeLeftMenu();
					}
					
					// プロフィール画像
					
					Rect image_rect = new Rect( rect );
					// The icon is a 108 square inset 26 from the header's corner; the nickname
					// starts 134 further right (160 from the header edge), and the comment sits
					// directly below the 48-high nickname.
					image_rect.x += 26;
					image_rect.y += 26;
					image_rect.width = 108;
					image_rect.height = 108;
					drawRoundIconProfile( image_rect, getProfileImage( _weldaren._profile_data.icon ) );
					
					// プロフィールのニックネーム
					Rect nickname_rect = new Rect( image_rect );
					nickname_rect.x += 134;
					nickname_rect.width = x-nickname_rect.x - 24;
					nickname_rect.height = 48;
					drawLabel( nickname_rect, _weldaren._profile_data.nickname, 32, TextAnchor.UpperLeft, _menu_profile_font_color );
					
					// プロフィールの自己紹介文
					Rect comment_rect = new Rect( image_rect );
					comment_rect.x = nickname_rect.x;
					comment_rect.y = nickname_rect.y + nickname_rect.height;
					comment_rect.width = nickname_rect.width;
					comment_rect.height = 72;
					drawLabel( comment_rect, _weldaren._profile_data.comment, 24, TextAnchor.UpperLeft, _menu_profile_font_color );
				}
				// その他のボタン
				else
				{
					// Skipping before getAreaWH leaves no gap where the timeline button would be.
					if ( ( !_navigation._enable_timeline ) && (view_type[i] == WeldarenViewType.kTimeline) ) { continue; }
					
					// ボタン矩形を得る
					// 高さは112pixel
					rect = getAreaWH( x, 112 );
					
					// ボタンを描画する
					if ( drawIconMenuButton( rect, button_text[i] ) )
					{
						// ヘルプ、WELDARENについてはURLで対応する
						if ( view_type[i] == WeldarenViewType.kHelp )
						{
							Application.OpenURL("http://www.portal.example/pc/r/?id=354");
						}
						if ( view_type[i] == WeldarenViewType.kAbout )
						{
							Application.OpenURL("http://www.portal.example/pc/r/?id=353");
						}
						
						// 対応した画面を表示する
						if ( view_type[i] != WeldarenViewType.kHelp && view_type[i] != WeldarenViewType.kAbout)
						{
							// Clears any timeline id left over from a notification jump before
							// switching screens.
							_navigation._timeline_unique_id = String.Empty;
							_navigation.setTopView( _navigation.getView( view_type[i] ) );
							_navigation.closeLeftMenu();
						}
					}
					
					// ホームボタンの自動更新で本来あるはずの影を描く
					if ( view_type[i] == WeldarenViewType.kHome )
					{
						Rect home_shadow_rect = getRect( 0, 0, x, 16 );
						drawImage( home_shadow_rect, _resource._texture_shadow_down );
					}
					
					// Index 1 is the home entry; while the shared new-notification flag is set,
					// its icon is replaced by a larger badge image. VCHomeView clears the flag
					// when it rebuilds its list.
					if ( i == 1 && _weldaren._new_app_notification )
					{
						Rect icon_rect = getRect( 24, 30, 48, 44 );
						drawImage( icon_rect, _resource._texture_icon_home_new2 );
					}
					else
					{
						// アイコンを描画する
						Rect icon_rect = getRect( 24, 38, 42, 36 );
						drawImage( icon_rect, icon_image[i] );
					}
					
					// 各ボタンの後に dividing_line を描画する
					
					if ( view_type[i] == WeldarenViewType.kExit )
					{
						// Exit and about close a group with a full section separator; the other
						// buttons get the menu separator of width x.
						drawSectionSeparator();
					}
					else if ( view_type[i] == WeldarenViewType.kAbout )
					{
						// Version番号を右下に表示
						var vrect = getRect( x-200-20, 56, 200, 56 );
						string vtext = _navigation.getVersionText();
						drawLabel( vrect, vtext, 26, TextAnchor.MiddleRight, new Color( 0.5f, 0.5f, 0.5f, 1.0f ) );
						
						drawSectionSeparator();
					}
					else
					{
						drawMenuSeparator( x );
					}
				}
			}
		}


		
		//
		//	drawShadow
		//	左メニュー移動にも影をつける
		public override void drawShadow( float offset_x )
		{
			// The vertical view offset is zeroed while the shadow is drawn and then restored, so
			// the shadow ignores the menu's current offset.
			float _old_view_offset_y = _view_offset_y;
			_view_offset_y = 0;
					
			// 左メニューの右側の影を描く
			float height = 16;
			// A 16-wide strip that ends at offset_x runs down from y = 16; the 32-wide corner
			// piece above it covers the top 16 rows.
			Rect sl = new Rect( offset_x-height, height, height, getLayoutHeight() );
			drawImage( sl, _resource._texture_shadow_left );
			
			// 上をちゃんと影にする
			sl = new Rect( offset_x-height, 0, height*2, height );
			drawImage( sl, _resource._texture_shadow_lc );
			
			_view_offset_y = _old_view_offset_y;
		}
	}
}
