/*
 * These are the profile, right-menu, icon and stamp pickers, and settings views, all driven by
 * shared _navigation fields. A list view reads current values from _weldaren._profile_data or the
 * manager on every render and shows them as buttons. Tapping one copies the value into a
 * _navigation field and pushes a picker. Each picker seeds _selection_state from that field in
 * willAppear and draws a selection grid after resetting GUI.changed. On a change it writes the
 * choice back, sends an updated copy of the data through _weldarenManager, and ascends. The
 * profile view also keeps an edit-mode state that toggles the navigation-bar buttons around a
 * profile update.
 */
using UnityEngine;
using System.Collections.Generic;
using Weldaren.PfLib.Utility;

namespace Weldaren
{
	// メニュービュー
	public class VCProfileView : VCViewBase
	{
		/// <summary>
		/// Refreshed from profile data on every render and then used as an index into the label
		/// arrays.
		/// </summary>
		long _profile_privacy;	// プロフィール公開設定
		long _find_search;		// カプトモ検索
		string _nickname = string.Empty;	// カプネーム
		string _unique_id = string.Empty;	// ユニークID
		string _comment = string.Empty;		// コメント
		//-------------------------------------------------------------
		// コンストラクタ
		public VCProfileView()
		{
			register( WeldarenViewType.kProfile);
			_title = "プロフィール";
			_left_menu_button = true;
			_edit_button = true;
			_cancel_button = false;
		}
		//---------------------------------------------------------------------
		//
		//
		public override void willAppear()
		{
			base.willAppear();

			// The editable fields are copied into locals so typing does not touch the stored
			// profile until an edit is confirmed. Cancel restores them from the stored profile.
			CCProfileData profile = _weldaren._profile_data;
			_nickname = profile.nickname;
			_unique_id = profile.unique_id;
			_comment = profile.comment;
			_profile_privacy = profile.profile_privacy;
			_find_search = profile.find_search;
		}
		//---------------------------------------------------------------------
		//
		//
		public void onEditMode()
		{
			// Edit mode shows cancel and keeps the edit button, which now serves as the confirm
			// button, instead of the left menu button.
			_left_menu_button = false;
			_cancel_button = true;
			_edit_button = true;		// 確定用弊ボタン
			_edit_mode = true;
		}
		//---------------------------------------------------------------------
		//
		//
		public void pauseEditMode()
		{
			// Used while an update request is pending: all buttons are hidden, but _edit_mode
			// stays true so the text fields remain editable controls.
			_left_menu_button = false;
			_cancel_button = false;
			_edit_button = false;
			_edit_mode = true;
		}
		//---------------------------------------------------------------------
		//
		//
		public void exitEditMode()
		{
			// This restores the normal, non-editing button layout.
			_left_menu_button = true;
			_cancel_button = false;
			_edit_button = true;
			_edit_mode = false;
		}
		//-------------------------------------------------------------
		//
		//
		public override void checkStatusSuccess( UICCState uiccs)
		{
			// On success the navigation message is set before pushing, so VCMessageView.willAppear
			// shows this text.
			_navigation._message = "プロフィールを更新しました。";
			_navigation.pushView( _navigation.getView( WeldarenViewType.kMessage));
			exitEditMode();
		}
		//-------------------------------------------------------------
		//
		//
		public override void checkStatusError( UICCState uiccs)
		{
			// A kNotify error just leaves edit mode without showing an error view.
			if( uiccs.getErrorCode() == (long)WeldarenError.kNotify)
			{
				exitEditMode();
				return;
			}
			// Nickname or comment errors keep the user in edit mode with their text intact so it
			// can be corrected. Any other error also discards the edits through onCancel.
			if( uiccs._ccs.result.code == (long)ApiErrorCode.kErrCommonNickname ||
			   uiccs._ccs.result.code == (long)ApiErrorCode.kErrCommonComment)
			{
				_navigation._error_code = uiccs._ccs.result.code;
				_navigation._error_message = uiccs._ccs.result.detail_message;
				_navigation.pushView( _navigation.getView( WeldarenViewType.kError));
				onEditMode();
			}
			else
			{
				_navigation._error_code = uiccs._ccs.result.code;
				_navigation._error_message = uiccs._ccs.result.detail_message;
				_navigation.pushView( _navigation.getView( WeldarenViewType.kError));
				onCancel();
			}
		}
		//-------------------------------------------------------------
		// 編集中のキャンセル
		public override void onCancel()
		{
			// Only nickname and comment are editable here, so only those two are rolled back.
			_nickname = _weldaren._profile_data.nickname;
			_comment = _weldaren._profile_data.comment;
			exitEditMode();
		}
		//-------------------------------------------------------------
		//
		//
		public override void onEdit()
		{
			onEditMode();
		}
		//-------------------------------------------------------------
		// 編集モードの終了
		public override void onEditOk()
		{
			// An empty nickname is rejected locally, before any request is sent. The stored
			// nickname is put back and edit mode stays on.
			if( _nickname == string.Empty)
			{
				_navigation._error_code = (long)WeldarenError.kNickName;
				_navigation._error_message = "カプネームを空欄にすることはできません。";
				_navigation.pushView( _navigation.getView( WeldarenViewType.kError));
				_nickname = _weldaren._profile_data.nickname;
				onEditMode();
				return;
			}
				
			// The full current profile is copied first and then only nickname and comment are
			// overwritten, so every other field is sent unchanged. The state returned by
			// UpdateProfileData is handed to addCCState, and pauseEditMode hides the buttons while
			// it is outstanding.
			CCProfileData profile = new CCProfileData();
			Weldaren.PfLib.Utility.Generator.replicate( profile, _weldaren._profile_data);
			profile.nickname = _nickname;
			profile.comment = _comment;
			addCCState( _navigation._weldaren._weldarenManager.UpdateProfileData( profile));
			pauseEditMode();
		}
		//-------------------------------------------------------------
		// 描画
		public override void renderCore()
		{
			// This is re-derived every frame so the left menu button always matches the edit mode,
			// whichever path changed it.
			if( _edit_mode)
				_left_menu_button = false;
			else
				_left_menu_button = true;
			string[] hints = {"「編集」でカプネームとステータスの編集ができます。",
				"アイコン画像をタップすると、アイコンの選択ができます。"};
			drawContentHint( hints);

			// The skin banner is shown only when navigation enables it, and it adds a 405-high
			// block above the profile area.
			if( _navigation._enable_skin)
			{
				drawSectionSeparator();
				Rect sk_area = getAreaH( 405);
				drawImage( sk_area, getImage( _weldaren._profile_data.profile_skin_url));
				drawSectionSeparator();
			}

			Rect area = getAreaH( 560);
			drawImage( area, _resource._texture_bg);

			Rect text_area = getRect( 300, 40, _profile_nickname_width, 66);
			// In edit mode the nickname is an input field whose result is written back every
			// frame. Otherwise it is a plain label.
			if( _edit_mode)
				_nickname = textField2( text_area, _nickname, 36, 20);
			else
				drawLabel( text_area, _nickname, 40, TextAnchor.UpperLeft, _text_area_font_color);

			text_area = getRect( 300, 200, _profile_nickname_width, 30);
			drawLabel( text_area, "カプトモパス", 24, TextAnchor.MiddleLeft, Color.gray);
			text_area = getRect( 300, 240, _profile_nickname_width, 40);
			drawLabel( text_area, _unique_id, 30, TextAnchor.MiddleLeft, new Color( 0.25f, 0.25f, 0.25f));

			// プロフィールステータス
			text_area = getRect( 20, 320, 200, 30);
			drawLabel( text_area, "ステータス", 24, TextAnchor.MiddleLeft, Color.gray);
			text_area = getRect( 20, 350, 680, 100);
			// The comment follows the same pattern, with a multi-line text area while editing.
			if( _edit_mode)
				_comment = drawTextArea( text_area, _comment, 36);
			else
				drawLabel( text_area, _comment, 36, TextAnchor.UpperLeft, _text_area_font_color);

			// コメント欄とselectionGridがタイミングによっては被るのでコメント欄を押しておく
			if( _edit_mode)
			{
				// Everything drawn after this point in edit mode is drawn with GUI.enabled false,
				// so the icon, buttons and menu rows below do not react while editing.
				GUI.enabled = false;
				GUI.color= new Color(1f, 1f, 1f, 2f);
			}
			// プロフィール画像
			area = getRect( 20, 30, _profile_image_size, _profile_image_size);
			drawRoundImageProfile( area, getProfileImage( _weldaren._profile_data.icon));
			// Tapping the icon opens the icon picker, which updates the profile icon directly.
			if( drawInvisibleButton( area))
				_navigation.pushView( _navigation.getView( WeldarenViewType.kSelectIcon));

			// カプトモ
			area = getRect( 20, 470, 320, 54);
			drawImageButtonBlue( area);
			if( drawTextButton( area, "カプトモ", 32, TextAnchor.MiddleCenter, new Color(1f, 1f, 1f, 1f)))
				_navigation.pushView( _navigation.getView( WeldarenViewType.kFriend));

			if( _navigation._enable_timeline)
			{
				// タイムライン
				area.x = _layout_width - area.width - 20f;
				drawImageButtonBlue( area);
				if( drawTextButton( area, "タイムライン", 32, TextAnchor.MiddleCenter, new Color(1f, 1f, 1f, 1f)))
				{
					// An empty unique id is stored before opening the timeline view.
					_navigation._timeline_unique_id = string.Empty;
					_navigation.pushView( _navigation.getView( WeldarenViewType.kTimeline));
				}
			}

			drawSectionSeparator();
			float menu_width = getLayoutWidth();

			area = getAreaH( 112);
			if( drawButtonN( area, "カプトーク"))
				_navigation.pushView( _navigation.getView( WeldarenViewType.kChat));
			drawMenuSeparator( menu_width);

			area = getAreaH( 112);
			if( drawButtonN( area, "プレイ中ゲーム"))
				_navigation.pushView( _navigation.getView( WeldarenViewType.kContent));
			drawMenuSeparator( menu_width);
			
			// The privacy value is re-read from the stored profile every frame and indexes the
			// four labels, so it must be 0 to 3.
			_profile_privacy = _weldaren._profile_data.profile_privacy;
				string[] names_pp = { "非公開", "カプトモのみ", "カプトモのカプトモまで", "全公開"};
			area = getAreaH( 112);
			if( drawButtonN2( area, "プロフィール公開", names_pp[ _profile_privacy]))
			{
				// _publicity_from tells VCSettingsPublicityView which setting it is editing. The
				// current value travels in _navigation._profile_privacy.
				_navigation._publicity_from = WeldarenViewType.kProfile;
				_navigation._profile_privacy = _profile_privacy;
				_navigation.pushView( _navigation.getView( WeldarenViewType.kSettingsPublicity));
			}
			drawMenuSeparator( menu_width);

			string[] names7 = { "検索で表示しない", "検索で表示する"};
			// find_search indexes the two labels, so it is expected to be 0 or 1.
			_find_search = _weldaren._profile_data.find_search;
			area = getAreaH( 112);
			if( drawButtonN2( area, "カプトモ検索を許可", names7[ _find_search]))
			{
				_navigation._profile_find_search = _find_search;
				_navigation.pushView( _navigation.getView( WeldarenViewType.kSettingsFindSearch));
			}
			// last separator
			 drawSectionSeparator();
		}
	}

	//-------------------------------------------------------------
	// 右メニュービュー
	public class VCRightMenu2View : VCViewBase
	{
		//-------------------------------------------------------------
		// コンストラクタ
		public VCRightMenu2View()
		{
			register( WeldarenViewType.kRightMenu2);
			// Without the navigation bar, this view draws only its menu over its own background.
			_navigation_bar = false;		// navigation barは表示させない
		}
		//-------------------------------------------------------------
		// 背景を表示する
		public override void drawBG( float y, float height)
		{
			// The background is split into three strips: a left fill, an 8-wide divider and a
			// 222-wide right panel. With a layout width of 720 they span 0–490, 490–498 and
			// 498–720.
			Rect area = new Rect( 0, y, _layout_width - 8 - 222, height);
			drawImage( area, _resource._texture_bg_right_menu_l);
			area = new Rect( _layout_width - 8 - 222, y, 8, height);
			drawImage( area, _resource._texture_bg_right_menu_line);
			area = new Rect( _layout_width - 222, y, 222, height);
			drawImage( area, _resource._texture_bg_right_menu_r);
		}
		//-------------------------------------------------------------
		// 描画
		public void drawMenu1()
		{
			// names and views are parallel arrays, and index i ties each label to the view it
			// opens.
			string[] names = new string[]{ "カプトークに招待", "履歴保存", "削除", "問題のあるユーザーを報告"};
			WeldarenViewType[] views = new WeldarenViewType[]{ WeldarenViewType.kChatSelectFriend, WeldarenViewType.kChatSave, WeldarenViewType.kChatDelete, WeldarenViewType.kChatReport1};
			
			Rect area = getAreaH( 20);
			float menu_width = getLayoutWidth() - 104;
			for( int i = 0;i < names.Length;i ++)
			{
				area = getAreaWH( menu_width, 112);
				if( drawMenuButton( area, names[ i]))
				{
					// For this menu, the current chat id is copied into _chat_select_unique_id
					// before the chosen view is added.
					_navigation._chat_select_unique_id = _navigation._chat_unique_id;
					_navigation.addView( _navigation.getView( views[ i]));
					_navigation.closeRightMenu2();
				}
				// The last entry gets a section separator. Every other entry gets a menu
				// separator.
				if( views[ i] == WeldarenViewType.kChatReport1)
					drawSectionSeparator();
				else
					drawMenuSeparator( menu_width);
			}
		}
		//-------------------------------------------------------------
		// 描画
		public void drawMenuGO()
		{
			string[] names = new string[]{ "メンバー一覧表示", "カプトークに招待", "ブロックする", "履歴保存", "退室", "カプトークから強制退出", "解散", "削除", "問題のあるユーザーを報告"};
			// This is the owner's menu: compared with the member menu in renderCore, it adds
			// forced removal (kChatKick) and dissolve (kChatDissolve).
			WeldarenViewType[] views = new WeldarenViewType[]{ WeldarenViewType.kChatMember, WeldarenViewType.kChatAddFriend, WeldarenViewType.kChatBlock, WeldarenViewType.kChatSave, WeldarenViewType.kChatLeave, WeldarenViewType.kChatKick, WeldarenViewType.kChatDissolve, WeldarenViewType.kChatDelete, WeldarenViewType.kChatReport};
			
			Rect area = getAreaH( 20);
			float menu_width = getLayoutWidth() - 104;
			for( int i = 0;i < names.Length;i ++)
			{
				area = getAreaWH( menu_width, 112);
				if( drawMenuButton( area, names[ i]))
				{
					_navigation.addView( _navigation.getView( views[ i]));
					_navigation.closeRightMenu2();
				}
				
				if( views[ i] == WeldarenViewType.kChatReport)
					drawSectionSeparator();
				else
					drawMenuSeparator( menu_width);
			}
		}
		//-------------------------------------------------------------
		// 描画
		public override void renderCore()
		{
			// The chat type is checked first. For other chat types, the owner check chooses
			// drawMenuGO. Everyone else gets the member list built below, which has no kick or
			// dissolve entries.
			if( _navigation._chat_type == (long)CCChatRoomData.ChatType.kUnityChat)
			{
				drawMenu1();
				return;
			}
			// Whether the viewer is the owner is decided by comparing the room owner id with the
			// unique id of the profile returned for an empty key.
			if( _navigation._chat_owner_unique_id == _weldarenManager.GetProfileData( string.Empty).unique_id)
			{
				drawMenuGO();
				return;
			}

			string[] names = new string[]{ "メンバー一覧表示", "カプトークに招待", "ブロックする", "履歴保存", "退室", "削除", "問題のあるユーザーを報告"};
			WeldarenViewType[] views = new 
			WeldarenViewType[]{ WeldarenViewType.kChatMember, WeldarenViewType.kChatAddFriend, WeldarenViewType.kChatBlock, WeldarenViewType.kChatSave, WeldarenViewType.kChatLeave, WeldarenViewType.kChatDelete, WeldarenViewType.kChatReport};
			
			Rect area = getAreaH( 20);
			float menu_width = getLayoutWidth() - 104;
			for( int i = 0;i < names.Length;i ++)
			{
				area = getAreaWH( menu_width, 112);
				if( drawMenuButton( area, names[ i]))
				{
					// Unlike VCRightMenuView, the chosen view is added on top of the current one
					// instead of replacing the top view.
					_navigation.addView( _navigation.getView( views[ i]));
					_navigation.closeRightMenu2();
				}
				
				if( views[ i] == WeldarenViewType.kChatReport)
					drawSectionSeparator();
				else
					drawMenuSeparator( menu_width);
			}
		}
		//-------------------------------------------------------------
		// シャドー描画
		public override void drawShadow( float offset_x)
		{
			// The shadow is placed at the menu width from the given offset, which is the same
			// width used for the menu buttons.
			offset_x += getLayoutWidth() - 104; 
			float y = _view_offset_y;

			// _view_offset_y is zeroed so the shadow is drawn from the top of the screen, then
			// restored so later drawing is unaffected.
			_view_offset_y = 0;
			Rect area = new Rect( offset_x, 16, 16, getLayoutHeight());
			drawImage( area, _resource._texture_shadow_right);
			area = new Rect( offset_x - 16, 0, 32, 16);
			drawImage( area, _resource._texture_shadow_rc);
			_view_offset_y = y;
		}	
	}
	
	//-------------------------------------------------------------
	// 右メニュービュー
	public class VCRightMenuView : VCViewBase
	{
		//-------------------------------------------------------------
		// コンストラクタ
		public VCRightMenuView()
		{
			register( WeldarenViewType.kRightMenu);
			_navigation_bar = false;		// navigation barは表示させない
		}
		//-------------------------------------------------------------
		// 背景を表示する
		public override void drawBG( float y, float height)
		{
			Rect area = new Rect( 0, y, _layout_width - 8 - 222, height);
			drawImage( area, _resource._texture_bg_right_menu_l);
			area = new Rect( _layout_width - 8 - 222, y, 8, height);
			drawImage( area, _resource._texture_bg_right_menu_line);
			area = new Rect( _layout_width - 222, y, 222, height);
			drawImage( area, _resource._texture_bg_right_menu_r);
		}
		//-------------------------------------------------------------
		// 描画
		public override void renderCore()
		{
			string[] names = new string[]{ "カプトモ検索", "カプトモ招待", "表示タグの設定", "非表示中のカプトモ", "ブロック中のカプトモ", "申請中のカプトモ候補", "保留中のカプトモ候補", "あとでユーザーリスト", "招待受け取り情報"};
			WeldarenViewType[] views = new WeldarenViewType[]{ WeldarenViewType.kFriendSearch, WeldarenViewType.kInviteGame, WeldarenViewType.kTagSettings, WeldarenViewType.kFriendHidden, WeldarenViewType.kFriendBlock, WeldarenViewType.kFriendRequest, WeldarenViewType.kFriendReserve, WeldarenViewType.kFriendIgnore, WeldarenViewType.kFriendAccept};
			Rect area;
			area = getAreaH( 20);
			float menu_width = getLayoutWidth() - 104;
			for( int i = 0;i < names.Length;i ++)
			{
				area = getAreaWH( menu_width, 112);
				if( drawMenuButton( area, names[ i]))
				{
					// setTopView puts the chosen list in place of the top view, and the menu then
					// closes.
					_navigation.setTopView( _navigation.getView( views[ i]));
					_navigation.closeRightMenu();
				}
				
				if( views[ i] == WeldarenViewType.kFriendAccept)
					drawSectionSeparator();
				else
					drawMenuSeparator( menu_width);
			}
		}
		//-------------------------------------------------------------
		// シャドー描画
		public override void drawShadow( float offset_x)
		{
			offset_x += getLayoutWidth() - 104; 
			float y = _view_offset_y;
			
			_view_offset_y = 0;
			Rect area = new Rect( offset_x, 16, 16, getLayoutHeight());
			drawImage( area, _resource._texture_shadow_right);
			area = new Rect( offset_x - 16, 0, 32, 16);
			drawImage( area, _resource._texture_shadow_rc);
			_view_offset_y = y;
		}
	}
	
	//-------------------------------------------------------------
	// アイコン選択
	// terminal
	public class VCSelectIconView : VCViewBase
	{
		/// <summary>
		/// Maps resource id to image URL for icon-type resources only. It is rebuilt on each
		/// willAppear, and a repeated id keeps the last URL seen.
		/// </summary>
		Dictionary<long, string> _icon_url = null;

		public int _selection_state = -1;
		//-------------------------------------------------------------
		// コンストラクタ
		public VCSelectIconView()
		{
			register( WeldarenViewType.kSelectIcon);
			_title = "アイコンの選択";
			_back_button = true;
			_selection_state = -1;
		}
		//-------------------------------------------------------------
		// 表示前の通知
		public override void willAppear()
		{
			base.willAppear();
			CCResourceInfo rinfo = _weldarenManager.GetResourceInfo();
			_icon_url = new Dictionary<long, string>();
			foreach( KeyValuePair< long, CCResourceData> pair in rinfo.resources)
			{
				if( pair.Value.resource_type == (long)CCResourceData.ResourceType.kIcon)
					_icon_url[ pair.Value.resource_id] = pair.Value.resource_url;
			}
			_selection_state = -1;
		}
		//-------------------------------------------------------------
		// 描画
		public override void renderCore()
		{
			// Icons are laid out two per row. An even index starts a new 376-high row with its
			// background at the left position. An odd index goes on the right, at layout width -
			// 60 - icon size.
			int index = 0;
			foreach( KeyValuePair< long, string> pair in _icon_url)
			{
				if(( index & 1) == 0)
				{
					Rect area = getAreaH( 376);
					drawImage( area, _resource._texture_bg);
				}

				Rect image_area;
				if(( index & 1) == 0)
					image_area = getRect( 60, 60, _profile_image_size, _profile_image_size);
				else
					image_area = getRect( _layout_width - 60 - _profile_image_size, 60, _profile_image_size, _profile_image_size);
				// The index is advanced before the range check, so icons skipped as off-screen
				// still keep the left/right alternation for the ones that follow.
				++index;
				if( isOutOfRange( image_area))
					continue;

				drawRoundImageProfile( image_area, getProfileImage( pair.Value));
				if( drawInvisibleButton( image_area))
				{
					// A copy of the whole profile is sent with only icon_id changed, and the view
					// returns to its parent right away.
					CCProfileData profile = new CCProfileData();
					Generator.replicate( profile, _weldaren._profile_data);
					profile.icon_id = ( long)pair.Key;
					_weldarenManager.UpdateProfileData( profile);
					_navigation.ascend();
				}
			}
			
			drawSectionSeparator();
		}
	}

	//-------------------------------------------------------------
	// スタンプ選択
	// terminal
	public class VCSelectStampView : VCViewBase
	{
		public int _selection_state = -1;
		//-------------------------------------------------------------
		// コンストラクタ
		public VCSelectStampView()
		{
			register( WeldarenViewType.kSelectStamp);
			_title = "スタンプの選択";
			_back_button = true;
			_selection_state = -1;
		}
		//-------------------------------------------------------------
		// 表示前の通知
		public override void willAppear()
		{
			base.willAppear();
			_selection_state = -1;
		}
		//-------------------------------------------------------------
		// 描画
		public override void renderCore()
		{
			CCStampInfo sinfo = _weldarenManager.GetStampInfo();

			// All three arrays are sized from sinfo.total. ids is filled from the stamp dictionary
			// keys in that dictionary's enumeration order, and textures[i] matches ids[i].
			long num_stamps = sinfo.total;
			string[] names = new string[ num_stamps];
			long[] ids = new long[ num_stamps];
			Texture2D[] textures = new Texture2D[ num_stamps];

			sinfo.stamps.Keys.CopyTo( ids, 0);

			for( int i = 0;i < num_stamps;++ i)
			{
				names[ i] = (i).ToString();
				textures[ i] = getStampImage(ids[ i]);
			}
			int column = 4;
			int x_size = 640;

			// The row count rounds up and each cell is square. For 10 stamps: (10 + 3) / 4 = 3
			// rows, so y_size = 640 / 4 * 3 = 480.
			int rows = ((int)num_stamps + column - 1) / column;
			int y_size = x_size / column * rows;

			Rect area = getAreaWH( x_size, y_size);
			// GUI.changed is cleared first so that afterwards it reflects only a change made in
			// this grid.
			GUI.changed = false;
			_selection_state = drawSelectionGridImage( area, _selection_state, textures, 4);
			if( GUI.changed)
			{
				// A selection is acted on only when the parent is the timeline post view. It
				// stores the chosen stamp id and returns.
				if( _navigation.getParentViewType() == WeldarenViewType.kTimelinePost)
				{
					_navigation._timeline_stamp_id = ids[ _selection_state];
					_navigation.ascend();
				}
			}
		}
	}

	//-------------------------------------------------------------
	// 共通　表示設定ビュー
	class VCSettingsFindSearchView : VCViewBase
	{
		public int _selection_state;
		//-------------------------------------------------------------
		// コンストラクタ
		public VCSettingsFindSearchView()
		{
			register( WeldarenViewType.kSettingsFindSearch);
			_title = "表示設定";
			_back_button = true;
		}
		//-------------------------------------------------------------
		// 表示前の通知
		public override void willAppear()
		{
			base.willAppear();
			// The current value comes from the field VCProfileView or VCSettingsView set before
			// pushing this view.
			_selection_state = ( int)_navigation._profile_find_search;
		}
		//-------------------------------------------------------------
		// 描画
		public override void renderCore()
		{
			Rect area = getAreaH( 220);
			drawImage( area, _resource._texture_bg);
			area = getRect( 20, 30, getLayoutWidth() - 40, 160);
			string[] names7 = { "検索で表示しない", "検索で表示する"};
			GUI.changed = false;
			_selection_state = drawSelectionGrid( area, _selection_state, names7, 1);
			if( GUI.changed)
			{
				// The new choice is stored back to navigation and sent as a copy of the profile
				// with only find_search changed.
				_navigation._profile_find_search = _selection_state;
				CCProfileData new_profile = new CCProfileData();
				Generator.replicate( new_profile, _weldaren._profile_data);
				new_profile.find_search = _navigation._profile_find_search;
				_weldarenManager.UpdateProfileData( new_profile);
				_navigation.ascend();
			}
			
			drawSectionSeparator();
		}
	}
	
	//-------------------------------------------------------------
	// 共通　公開設定ビュー
	class VCSettingsPublicityView : VCViewBase
	{
		public int _selection_state;
		//-------------------------------------------------------------
		// コンストラクタ
		public VCSettingsPublicityView()
		{
			register( WeldarenViewType.kSettingsPublicity);
			_title = "公開設定";
			_back_button = true;
		}
		//-------------------------------------------------------------
		// 表示前の通知
		public override void willAppear()
		{
			base.willAppear();
			// Each source view fills its own navigation field before pushing. If _publicity_from
			// matches none of these, _selection_state keeps its previous value.
			if( _navigation._publicity_from == WeldarenViewType.kProfile)
				_selection_state = ( int)_navigation._profile_privacy;
			if( _navigation._publicity_from == WeldarenViewType.kTimeline)
				_selection_state = ( int)_navigation._timeline_privacy;
			if( _navigation._publicity_from == WeldarenViewType.kTimelineComment)
				_selection_state = ( int)_navigation._timeline_comment_publicity;
			if( _navigation._publicity_from == WeldarenViewType.kTimelinePost)
				_selection_state = ( int)_navigation._timeline_post_publicity;
			if( _navigation._publicity_from == WeldarenViewType.kContentSettings)
				_selection_state = ( int)_navigation._online_privacy;
		}
		//-------------------------------------------------------------
		// 描画
		public override void renderCore()
		{
			Rect area = getAreaH( 380);
			drawImage( area, _resource._texture_bg);
			area = getRect( 20, 30, getLayoutWidth() - 40, 320);
			string[] names9 = { "非公開", "カプトモのみ", "カプトモのカプトモまで", "全公開"};
			GUI.changed = false;
			_selection_state = drawSelectionGrid( area, _selection_state, names9, 1);
			if( GUI.changed)
			{
				// Exactly one branch runs, chosen by the same _publicity_from value as willAppear.
				// The choice is written back to that source's navigation field.
				if( _navigation._publicity_from == WeldarenViewType.kProfile)
				{
					_navigation._profile_privacy = _selection_state;
					CCProfileData new_profile = new CCProfileData();
					Generator.replicate( new_profile, _weldaren._profile_data);
					new_profile.profile_privacy = _navigation._profile_privacy;
					_weldarenManager.UpdateProfileData( new_profile);
				}
				if( _navigation._publicity_from == WeldarenViewType.kTimeline)
				{
					// Timeline privacy is also stored on the profile, so it is sent as a full
					// profile copy with only timeline_privacy changed.
					_navigation._timeline_privacy = _selection_state;
					CCProfileData new_profile = new CCProfileData();
					Generator.replicate( new_profile, _weldaren._profile_data);
					new_profile.timeline_privacy = _navigation._timeline_privacy;
					_weldarenManager.UpdateProfileData( new_profile);
				}
				if( _navigation._publicity_from == WeldarenViewType.kTimelineComment)
				{
					_navigation._timeline_comment_publicity = _selection_state;
					// A comment or post privacy change is sent for the post id held in navigation.
					_weldarenManager.TimelinePostPrivacyModify( _navigation._timeline_post_id, _navigation._timeline_comment_publicity);
				}
				if( _navigation._publicity_from == WeldarenViewType.kTimelinePost)
				{
					// For a post still being composed, the choice is only stored in navigation for
					// the post view to use, and no request is sent here.
					_navigation._timeline_post_publicity = _selection_state;
				}
				if( _navigation._publicity_from == WeldarenViewType.kContentSettings)
				{
					_navigation._online_privacy = _selection_state;
					// The user contents are cloned, and only the entry keyed by _show_content_id
					// has its online privacy changed before the whole copy is sent.
					string show_content = _navigation._show_content_id;
                    CCUserContents new_user_contents = (CCUserContents)_weldarenManager.GetUserContents(string.Empty).Clone();
                    new_user_contents.user_contents[show_content].online_privacy = _navigation._online_privacy;
					_weldarenManager.UpdateUserContents( new_user_contents);
				}
					
				// The view returns to the previous one after any change, whichever branch ran.
				_navigation.ascend();
			}
			
			drawSectionSeparator();
		}
	}
	
	//-------------------------------------------------------------
	// COG ID記憶ビュー
	class VCSettingsSaveIdView : VCViewBase
	{
		public int _selection_state;
		//-------------------------------------------------------------
		// コンストラクタ
		public VCSettingsSaveIdView()
		{
			register( WeldarenViewType.kSettingsSaveId);
			_title = "記憶設定";
			_back_button = true;
		}
		//-------------------------------------------------------------
		// 表示前の通知
		public override void willAppear()
		{
			base.willAppear();

			// Seeded from VCSettingsView, which passes 1 when the ID is saved and 0 otherwise.
			_selection_state = ( int)_navigation._save_cog_id;
		}
		//-------------------------------------------------------------
		// 描画
		public override void renderCore()
		{
			Rect area = getAreaH( 220);
			drawImage( area, _resource._texture_bg);
			area = getRect( 20, 30, getLayoutWidth() - 40, 160);
			string[] names7 = { "記憶しない", "記憶する"};
			GUI.changed = false;
			_selection_state = drawSelectionGrid( area, _selection_state, names7, 1);
			if( GUI.changed)
			{
				_navigation._save_cog_id = _selection_state;
				// Grid index 1 ("記憶する") maps to true and index 0 to false.
				bool new_state = (_navigation._save_cog_id == 1)? true : false;
				_weldarenManager.SetSaveCogId( new_state);
				_navigation.ascend();
			}
			
			drawSectionSeparator();
		}
	}
	
	//-------------------------------------------------------------
	// タグの表示設定ビュー
	class VCSettingsShowTagView : VCViewBase
	{
		public int _selection_state;
		//-------------------------------------------------------------
		// コンストラクタ
		public VCSettingsShowTagView()
		{
			register( WeldarenViewType.kSettingsShowTag);
			_title = "タグ表示設定";
			_back_button = true;
		}
		//-------------------------------------------------------------
		// 表示前の通知
		public override void willAppear()
		{
			base.willAppear();
			
			_selection_state = ( int)_navigation._show_tag;
		}
		//-------------------------------------------------------------
		// 描画
		public override void renderCore()
		{
			Rect area = getAreaH( 220);
			drawImage( area, _resource._texture_bg);
			area = getRect( 20, 30, getLayoutWidth() - 40, 160);
			string[] names7 = { "非表示", "表示"};
			GUI.changed = false;
			_selection_state = drawSelectionGrid( area, _selection_state, names7, 1);
			if( GUI.changed)
			{
				_navigation._show_tag = _selection_state;
				// The clone-and-update pattern from the publicity view is used here, changing only
				// the visible field of the entry keyed by _show_content_id.
				string show_content = _navigation._show_content_id;
                CCUserContents new_user_contents = (CCUserContents)_weldarenManager.GetUserContents(string.Empty).Clone();
                new_user_contents.user_contents[show_content].visible = _navigation._show_tag;
				_weldarenManager.UpdateUserContents( new_user_contents);
				
				_navigation.ascend();
			}
			
			drawSectionSeparator();
		}
	}
	
	//-------------------------------------------------------------
	// コンテンツ選択ビュー
	class VCSettingsView : VCViewBase
	{
		long _profile_privacy;	// プロフィール公開設定
		long _timeline_privacy;	// タイムライン公開設定
		long _find_search;		// カプトモ検索
		long _save_cog_id;		// COG IDの保存
		//-------------------------------------------------------------
		// コンストラクタ
		public VCSettingsView()
		{
			register( WeldarenViewType.kSettings);
			_title = "設定";
			_left_menu_button = true;
		}
		//-------------------------------------------------------------
		// 表示前の通知
		public override void willAppear()
		{
			base.willAppear();
		}
		//-------------------------------------------------------------
		// 描画
		public override void renderCore()
		{
			Rect area;
			string[] names9 = { "非公開", "カプトモのみ", "カプトモのカプトモまで", "全公開"};
			// Every row re-reads its value on each render, so a change made in a picker shows as
			// soon as this view is drawn again.
			_profile_privacy = _weldaren._profile_data.profile_privacy;
			area = getAreaH( 112);
			if( drawButtonN2( area, "プロフィール公開", names9[ _profile_privacy]))
			{
				// The current values are passed to the picker through navigation fields, since the
				// picker reads them in its willAppear.
				_navigation._publicity_from = WeldarenViewType.kProfile;
				_navigation._profile_privacy = _profile_privacy;
				_navigation.pushView( _navigation.getView( WeldarenViewType.kSettingsPublicity));
			}
			drawSectionSeparator();
			
			string[] names7 = { "検索で表示しない", "検索で表示する"};
			_find_search = _weldaren._profile_data.find_search;
			area = getAreaH( 112);
			if( drawButtonN2( area, "カプトモ検索を許可", names7[ _find_search]))
			{
				_navigation._profile_find_search = _find_search;
				_navigation.pushView( _navigation.getView( WeldarenViewType.kSettingsFindSearch));
			}
			drawSectionSeparator();
			
			string[] names6 = { "記憶しない", "記憶する"};
			// The boolean setting is turned into 0 or 1 so it can index the label array and seed
			// the picker grid.
			_save_cog_id = _weldarenManager.IsSaveCogId() ? 1 : 0;
			area = getAreaH( 112);
			if( drawButtonN2( area, "ログイン時のCOG ID記憶", names6[ _save_cog_id]))
			{
				_navigation._save_cog_id = _save_cog_id;
				_navigation.pushView( _navigation.getView( WeldarenViewType.kSettingsSaveId));
			}
			drawSectionSeparator();
			
			// The logout row is shown only when navigation enables it, and it opens VCLogoutView
			// for confirmation.
			if( _navigation._show_logout_menu)
			{
				// ログアウト
				area = getAreaH( 112);
				if( drawButtonN( area, "ログアウト"))
					_navigation.pushView( _navigation.getView( WeldarenViewType.kLogout));
				drawSectionSeparator();
			}
		}
	}
}
