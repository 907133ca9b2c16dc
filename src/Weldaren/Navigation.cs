/*
 * Runs a stack-based navigator for the views of this UI. The constructor creates every named view
 * and links each registered one back to this object. Callers then push, pop or replace entries in
 * _view_list, whose last element is the view on screen. Each frame, update reads mouse drags and
 * advances the slide animations for push, pop and three side menus by changing one horizontal
 * position; renderView then draws the menus, the top view at that position and, while sliding, the
 * view beneath it. Public fields also carry values between views, such as chat ids, draft text and
 * error details.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Weldaren

{
	/// <summary>
	/// WeldarenUIのビューを管理.
	/// </summary>
	public class Navigation
	{
		/// <summary>
		/// Acts as a stack: the last element is the view shown and receiving input, and the element
		/// before it is the one a pop reveals.
		/// </summary>
		public List<VCViewBase> _view_list = new List<VCViewBase>();
		public WeldarenSdk _weldaren;
		public bool _fullset;
		public bool _enable_timeline;
		public bool _enable_skin;
		public bool _login;
		public bool _show_logout_menu = true;

		public Navigation()
		{
			// Each name becomes the type name Weldaren.VC<name>View, so a name here needs a
			// matching class in the Weldaren namespace; for example Login gives
			// Weldaren.VCLoginView.
			string[] view_names = {
				"Login",
				"Home",
				"Profile",
				"Friend",
				"FriendProfile",
				"FriendProfileResult",
				"FriendSearch",
				"FriendSearchResult",
				"FriendRequestSend",
				"FriendHidden",
				"FriendBlock",
				"FriendRequest",
				"FriendReserve",
				"FriendIgnore",
				"FriendAccept",
				"Timeline",
				"TimelineComment",
				"TimelineLike",
				"TimelinePost",
				"Chat",
				"ChatFriend",
				"ChatGroup",
				"ChatSelectFriend",
				"ChatMember",
				"ChatAddFriend",
				"ChatBlock",
				"ChatSave",
				"ChatKick",
				"ChatLeave",
				"ChatDissolve",
				"ChatDelete",
				"ChatReport",
				"ChatReport1",
				"Settings",
				"SettingsPublicity",
				"SettingsFindSearch",
				"SettingsSaveId",
				"SettingsShowTag",
				"InviteGame",
				"InviteGameSend",
				"InvitationCode",
				"Content",
				"FriendContent",
				"ContentSettings",
				"FriendAttribute",
				"FriendTag",
				"TagSettings",
				"SelectIcon",
				"SelectStamp",
				"LoginFacebook",
				"LoginTwitter",
				"InviteFacebook",
				"InviteTwitter",
				"LeftMenu",
				"RightMenu",
				"RightMenu2",
				"LoginWait",
				"Message",
				"Error",
				"Exit",
				"Logout"
			};

			foreach (string view_name in view_names)
			{
				// The created object is not kept here; a view becomes reachable only by entering
				// VCViewBase._view_dic, as the chat views in this document do by calling register
				// in their constructors.
				System.Type type = System.Type.GetType("Weldaren.VC" + view_name + "View");
				if (type == null) { Debug.Log(view_name); }	// vciew may not exist.
				System.Activator.CreateInstance(type);
			}

			// ビュー間で共有するグローバル変数を設定する.
			foreach (KeyValuePair<WeldarenViewType, VCViewBase> view in VCViewBase._view_dic)
			{
				// This loop runs after the creation loop, so every view registered there,
				// including the menu and error views, gets the link to this navigator's shared
				// fields.
				view.Value._navigation = this;
			}
		}

		/// <summary>
		/// Only records the view; _login_next_view starts as kHome.
		/// </summary>
		public void setLoginNextView(WeldarenViewType login_next_view) { _login_next_view = login_next_view; }

		/// <summary>
		/// viewTypeからインスタンスを取得.
		/// </summary>
		public VCViewBase getView(WeldarenViewType view_type)
		{
			// Uses the dictionary indexer, so a type with no registered view throws
			// KeyNotFoundException instead of returning null.
			return VCViewBase._view_dic[view_type];
		}

		/// <summary>
		/// ナビゲーションビューを入し替え、viewWillAppearとviewWillDisappearを実行する.
		/// </summary>
		public void setTopView(VCViewBase view)
		{
			// Requires a non-empty stack; the old top is freed and dropped before the new view is
			// added, with no slide animation and no didAppear call.
			_view_list[_view_list.Count-1].free();
			_view_list.RemoveAt(_view_list.Count-1);
			_view_list.Add(view);
			view.willAppear();
		}

		/// <summary>
		/// ナビゲーションビューを追加し、viewWillAppearを実行する.
		/// </summary>
		public void addView(VCViewBase view)
		{
			// Unlike pushView, this starts no slide, leaves input enabled and does not call
			// didAppear.
			_view_list.Add(view);
			view.willAppear();
		}

		/// <summary>
		/// 雛型の描画カウンタ.
		/// </summary>
		public const int _move_counter_max = 10;

		/// <summary>
		/// ビューをプッシュし、プッシュアニメーションを開始する.
		/// </summary>
		public void pushView(VCViewBase view)
		{
			_view_list.Add(view);
			view.willAppear();
			_move_descend = true;
			// Input stays off until update sees no animation flag set; GUI.enabled is also cleared
			// now so no control responds in the current frame.
			_gui_enabled = false;
			GUI.enabled = false;
			_num_view = _view_list.Count;
			// The new view starts one full layout width to the right, and update slides it left by
			// a tenth of that width per call; with a width of 640 it moves 64 per frame and
			// reaches 0 after 10 frames, when didAppear runs.
			_current_view_move_x = _view_list[_view_list.Count-1].getLayoutWidth();
		}

		/// <summary>
		/// ビューをポップし、ポップアニメーションを実行する。ポップ中に画面のドラッグを拒否する（フラグを切る）.
		/// </summary>
		public void popView()
		{
			// Only starts the slide; the top view stays in _view_list until update has moved it a
			// full width right, then frees and removes it. This does not check for a running
			// animation; ascend does.
			_move_ascend = true;
			// 雛型を描画している最中にタッチすると挙動がおかしくなるため.
			_drag_move_x = 0;
			_gui_enabled = false;
			GUI.enabled = false;
		}

		/// <summary>
		/// 二つ前のビューを応答する.
		/// </summary>(１つ前のビューはもうポップされるから使わないよ)
		public WeldarenViewType getParentViewType()
		{
			// Returns the view that a pop would reveal, or kError when fewer than two views are
			// stacked; for example a stack of [Home, Chat] gives kHome.
			int count = _view_list.Count;
			if (count < 2) { return WeldarenViewType.kError; }
			return _view_list[count-2]._view_type;
		}

		/// <summary>
		/// 二つ前のビューを変更する.
		/// </summary>
		public void setParentViewType(WeldarenViewType view_type)
		{
			int count = _view_list.Count;
			// Replaces the entry under the top with the registered instance for view_type, without
			// calling free on the replaced view or willAppear on the new one; with fewer than two
			// views it does nothing.
			if (count >= 2) { _view_list[count-2] = getView(view_type); }
		}

		/// <summary>
		/// 二つ前のビューを削除する.
		/// </summary>
		public void discardParentView()
		{
			int count = _view_list.Count;
			// Needs three or more entries, so the bottom view is never removed through this call;
			// [Home, Chat, Error] becomes [Home, Error], with Chat freed.
			if (count >= 3) { _view_list[count-2].free(); _view_list.RemoveAt(count-2); }
		}

		/// <summary>
		/// フルスクリーンサイズ切り替え時に各ビュー座標を再計算するのに使う。
		/// </summary>
		public void updateAllViewCoordinate()
		{
			// Walks every registered view, including ones not on the stack, so views pushed later
			// already have updated coordinates.
			foreach (KeyValuePair<WeldarenViewType, VCViewBase> view in VCViewBase._view_dic)
			{
				view.Value.updateCoordinate();
			}
		}

		/// <summary>
		/// ドラッグの判定.
		/// </summary>
		public void checkDrag()
		{
			// Called from update only while no animation runs; it reads mouse button 0 each frame
			// and returns at once on an empty stack.
			if (_view_list.Count == 0) { return; }		// ビューがないので帰る.
			// Mouse movement is divided by the top view's scale so drag distances are in layout
			// units, the same units as getLayoutWidth.
			float view_scale = _view_list[_view_list.Count-1]._view_scale;
			float layout_width = _view_list[_view_list.Count-1].getLayoutWidth();

			if (Input.GetMouseButtonDown(0))
			{
				// A new press clears the direction lock, so each gesture decides again whether it
				// is horizontal or vertical.
				_drag = false;
				_drag_start_x = Input.mousePosition.x;
				_drag_start_y = Input.mousePosition.y;
				_drag_direction = 0;
			}

			if (Input.GetMouseButton(0))
			{
				_drag_x = Input.mousePosition.x;
				_drag_y = Input.mousePosition.y;

				float dx = (_drag_x - _drag_start_x)/view_scale;
				float dy = (_drag_y - _drag_start_y)/view_scale;
				float dx2 = dx*dx;
				float dy2 = dy*dy;

				// The direction is fixed once per gesture, when the squared distance reaches 64 (8
				// layout units): dx 8, dy 1 gives 65 and locks horizontal, while dx 6, dy 5 gives
				// 61 and still waits. Equal components lock vertical.
				if (_drag_direction == 0 && dx2+dy2 >= _drag_start_range2)
				{
					_drag = true;
					if (dx2 > dy2) { _drag_direction = 1; }
					else { _drag_direction = 2; }
				}

				// Only the locked axis moves; the other is zeroed so a horizontal slide never
				// shifts content vertically.
				if (_drag_direction == 1) { _drag_move_x = dx; _drag_move_y = 0; }
				if (_drag_direction == 2) { _drag_move_x = 0; _drag_move_y = dy; }
			}

			if (Input.GetMouseButtonUp(0))
			{
				// _drag is cleared first because the open and close methods return early while it
				// is set.
				_drag = false;
				// The horizontal drag is added into the resting position, while the vertical drag
				// is assigned, not added, to _current_content_move_y.
				_current_view_move_x += _drag_move_x;
				_current_content_move_y = _drag_move_y;

				if (_current_view_move_x < 0)
				{
					// Past half the width a menu snaps open: for a width of 640, a release at -350
					// opens the right menu, while -200 closes it if it was shown. When the view
					// has both right menu buttons, both open calls run.
					if (_current_view_move_x <= -layout_width/2)
					{
						if (_view_list[_view_list.Count-1]._right_menu_button) { openRightMenu(); }
						if (_view_list[_view_list.Count-1]._right_menu2_button) { openRightMenu2(); }
					}
					else
					{
						if (_view_list[_view_list.Count-1]._right_menu_button && _show_right_menu) { closeRightMenu(); }
						if (_view_list[_view_list.Count-1]._right_menu2_button && _show_right_menu2) { closeRightMenu2(); }
					}
				}

				if (_current_view_move_x > 0)
				{
					// Mirrors the right side: on a width of 640, +320 or more opens the left menu,
					// and less closes a shown left menu.
					if (_current_view_move_x >= layout_width/2)
					{
						if (_view_list[_view_list.Count-1]._left_menu_button) { openLeftMenu(); }
					}
					else
					{
						if (_view_list[_view_list.Count-1]._left_menu_button && _show_left_menu) { closeLeftMenu(); }
					}
				}

				// 雛型の描画中にタッチするとずれるので.
				_drag_move_x = 0;
				_drag_move_y = 0;
			}
		}
		
		/// <summary>
		/// 画面のドラッグ判定の手前の要素を計算する.
		/// </summary>
		public void update()
		{
			// _num_view is refreshed before the empty check so it reads 0 once the stack empties.
			_num_view = _view_list.Count;
			if (_view_list.Count == 0) { return; }

			// ビューの取得.
			VCViewBase view = _view_list[_view_list.Count-1];
			
			// 画面幅とステップの定義.
			float layout_width = view.getLayoutWidth();

			// 次の描画位置を計算する.
			float current_step = layout_width / (float)_move_counter_max;

			// These checks and the flag count below only log when more than one slide is active at
			// once; they change no state.
			if (_move_ascend && _move_descend) { Debug.Log("debug"); }	// ここに来たらおかしい.
			if (_left_menu_open && _left_menu_close) { Debug.Log("debug"); }
			if (_right_menu_open && _right_menu_close) { Debug.Log("debug"); }
			if (_right_menu2_open && _right_menu2_close) { Debug.Log("debug"); }

			int counter = 0;
			if (_move_ascend) counter++;
			if (_move_descend) counter++;
			if (_left_menu_open) counter++;
			if (_left_menu_close) counter++;
			if (_right_menu_open) counter++;
			if (_right_menu_close) counter++;
			if (_right_menu2_open) counter++;
			if (_right_menu2_close) counter++;
			if (counter > 1) {
				Debug.Log("debug");
				Debug.Log("_move_ascend" + _move_ascend); 
				Debug.Log("_move_descend" + _move_descend); 
				Debug.Log("_left_menu_open" + _left_menu_open); 
				Debug.Log("_left_menu_close" + _left_menu_close); 
				Debug.Log("_right_menu_open" + _right_menu_open); 
				Debug.Log("_right_menu_close" + _right_menu_close); 
				Debug.Log("_right_menu2_open" + _right_menu2_open); 
				Debug.Log("_right_menu2_close" + _right_menu2_close); 
			}

			// 入力チェック.
			_gui_enabled = true;
			// Drags, control input and the relogin check below are all blocked for as long as any
			// slide runs.
			if (_move_ascend || _move_descend) { _gui_enabled = false; }
			if (_left_menu_open || _left_menu_close) { _gui_enabled = false; }
			if (_right_menu_open || _right_menu_close) { _gui_enabled = false; }
			if (_right_menu2_open || _right_menu2_close) { _gui_enabled = false; }
			
			if (_gui_enabled)	// 入力可能の時.
			{
				// On release, checkDrag may start a menu open or close, and the animation steps
				// further down this same call already act on the new flag.
				checkDrag();
				if (_drag)	// ドラッグの時.
				{
					_gui_enabled = false;
					// While dragging, the drawn offset adds the live drag to the resting position,
					// and input to controls stays off.
					_current_view_offset_x = _current_view_move_x + _drag_move_x;
				}
				
				// 左メニューの禁止.
				if (!view._left_menu_button && _current_view_offset_x >= 0)
				{
					// A view without a left menu cannot rest or be dragged to the right, so the
					// position is pulled back to 0.
					_current_view_offset_x = 0;
					_current_view_move_x = 0;
				}
				
				// 右メニューの禁止.
				if (!view._right_menu_button && !view._right_menu2_button && _current_view_offset_x <= 0)
				{
					// The same rule on the left side, applied only when the view has neither right
					// menu.
					_current_view_offset_x = 0;
					_current_view_move_x = 0;
				}
			}
			else
			{
				// 入力できない時。ドラッグしない.
				_drag = false;
			}
			
			// 入りと出のエフェクト.
			if (_move_ascend)
			{
				// A pop slides the top view right by width/10 per call; once it has moved a full
				// width it is freed and removed, and the position resets to 0 so the revealed view
				// sits in place.
				_current_view_move_x += current_step;
				if (_current_view_move_x >= layout_width)
				{
					view.free();
					_view_list.RemoveAt(_view_list.Count-1);
					_current_view_move_x = 0;
					_move_ascend = false;
					if (_view_list.Count == 0) { return; }	// ビュー配列がByeByeでカラになった時お払い.
				}
			}
			if (_move_descend)
			{
				// A push ends at exactly 0, where the new top view gets didAppear.
				_current_view_move_x -= current_step;
				if (_current_view_move_x <= 0)
				{
					_current_view_move_x = 0;
					_move_descend = false;
					view.didAppear();
				}
			}
			
			// メニュー関係.
			if (_left_menu_open)
			{
				// Opening stops at width minus the 104 margin, so with a width of 640 the view
				// rests at 536 and a 104-wide strip of it stays visible at the right edge.
				_current_view_move_x += current_step;
				if (_current_view_move_x >= layout_width - _menu_margin)
				{
					_current_view_move_x = layout_width - _menu_margin;
					_left_menu_open = false;
				}
			}

			if (_left_menu_close)
			{
				// Closing hides the menu and calls didAppear on the top view only when the slide
				// reaches 0.
				_current_view_move_x -= current_step;
				if (_current_view_move_x <= 0)
				{
					_current_view_move_x = 0;
					_left_menu_close = false;
					_show_left_menu = false;
					view.didAppear();
				}
			}
			
			if (_right_menu_open)
			{
				// The right menus mirror the left one with negative positions, resting at -(width
				// - 104).
				_current_view_move_x -= current_step;
				if (_current_view_move_x <= -(layout_width - _menu_margin))
				{
					_current_view_move_x = -(layout_width - _menu_margin);
					_right_menu_open = false;
				}
			}
			
			if (_right_menu_close)
			{
				_current_view_move_x += current_step;
				if (_current_view_move_x >= 0)
				{
					_current_view_move_x = 0;
					_right_menu_close = false;
					_show_right_menu = false;
					view.didAppear();
				}
			}
			
			if (_right_menu2_open)
			{
				_current_view_move_x -= current_step;
				if (_current_view_move_x <= -(layout_width - _menu_margin))
				{
					_current_view_move_x = -(layout_width - _menu_margin);
					_right_menu2_open = false;
				}
			}
			
			if (_right_menu2_close)
			{
				_current_view_move_x += current_step;
				if (_current_view_move_x >= 0)
				{
					_current_view_move_x = 0;
					_right_menu2_close = false;
					_show_right_menu2 = false;
					view.didAppear();
				}
			}

			if (!_drag) {
				// During a drag the offset was already set from the live drag above, so it is only
				// overwritten when no drag is in progress.
				_current_view_offset_x = _current_view_move_x;
			}
			
			// プッシュ中は帰る.
			if (_move_descend) { return; }
			
			// メニュー.
			if (view._left_menu_button && _current_view_offset_x > 0)
			{
				// The sign of the offset decides which menu is visible, and the offset is clamped
				// so the view never slides past that menu's resting place.
				_show_right_menu = false;
				_show_right_menu2 = false;
				_show_left_menu = true;
				if (_current_view_offset_x >= layout_width - _menu_margin)
				{
					_current_view_offset_x = layout_width - _menu_margin;
				}
			}
			
			if (view._right_menu_button && _current_view_offset_x < 0)
			{
				_show_left_menu = false;
				_show_right_menu = true;
				_show_right_menu2 = false;
				if (_current_view_offset_x <= -(layout_width - _menu_margin))
				{
					_current_view_offset_x = -(layout_width - _menu_margin);
				}
			}
			
			if (view._right_menu2_button && _current_view_offset_x < 0)
			{
				// The second right menu is checked after the first, so for a view with both right
				// buttons a negative offset leaves only _show_right_menu2 set.
				_show_left_menu = false;
				_show_right_menu = false;
				_show_right_menu2 = true;
				if (_current_view_offset_x <= -(layout_width - _menu_margin))
				{
					_current_view_offset_x = -(layout_width - _menu_margin);
				}
			}

			// 0時，閉める.
			if (_current_view_offset_x == 0)
			{
				// At exactly 0 no menu is visible.
				_show_left_menu = false;
				_show_right_menu = false;
				_show_right_menu2 = false;
			}

			// 重複ログインの解消.
			if(!_drag && _gui_enabled)
			{
				// Runs only while idle; on a relogin it logs out and swaps the top view for the
				// login view through setTopView, which frees the current top.
				if(_login && _weldaren._weldarenManager.IsRelogin())
				{
					// ログアウトしてログイン画面へ.
					_login = false;
					_weldaren._weldarenManager.Logout();
					setTopView(getView(WeldarenViewType.kLogin));
				}
			}

		}
		
		public void onGui()
		{
			// renderView overwrites GUI.enabled, so the caller's value is saved and restored
			// around it.
			bool enabled_record = GUI.enabled;
			renderView();
			GUI.enabled = enabled_record;
		}
		
		/// <summary>
		/// 描画処理.
		/// </summary>
		public void renderView()
		{
			// Every control drawn below follows _gui_enabled unless the top view's own flag
			// narrows it further down.
			GUI.enabled = _gui_enabled;
			
			if (!_gui_enabled) { GUI.color = new Color(1f, 1f, 1f, 2f); }
			
			if (_view_list.Count == 0) { return; }
			
			// ビューの取得.
			VCViewBase view = _view_list[_view_list.Count-1];
			
			// 画面幅.
			float layout_width = view.getLayoutWidth();


			// All three menu views must be registered, since getView throws for a missing type.
			VCViewBase left_menu_view = getView(WeldarenViewType.kLeftMenu);
			VCViewBase right_menu_view = getView(WeldarenViewType.kRightMenu);
			VCViewBase right_menu2_view = getView(WeldarenViewType.kRightMenu2);
			view._gui = true;
			left_menu_view._gui = false;
			right_menu_view._gui = false;
			right_menu2_view._gui = false;
			// Menus are drawn before the top view, so the top view, drawn last, lies over them and
			// they show only in the strip it uncovers.
			if (_show_left_menu) {
				left_menu_view._gui = true;
				left_menu_view._view_offset_x = 0;
				left_menu_view._view_offset_y = 0;
				left_menu_view.render();
			}
			
			if (_show_right_menu) {
				right_menu_view._gui = true;
				// The right menus start at x = 104, the left edge of the area left bare when the
				// view rests at -(width - 104).
				right_menu_view._view_offset_x = _menu_margin;
				right_menu_view._view_offset_y = 0;
				right_menu_view.render();
			}
			
			if (_show_right_menu2) {
				right_menu2_view._gui = true;
				right_menu2_view._view_offset_x = _menu_margin;
				right_menu2_view._view_offset_y = 0;
				right_menu2_view.render();
			}


			// While a menu is visible the top view's controls are turned off, so touches on its
			// visible strip do not reach it.
			if (_show_left_menu || _show_right_menu || _show_right_menu2) {
				view._gui = false;
			}

			
			// 雛型全体を描画する.
			// view.
			view._view_offset_x = _current_view_offset_x;
			view._view_offset_y = 0;
			
			if (_show_left_menu) { left_menu_view.drawShadow(view._view_offset_x); }
			if (_show_right_menu) { right_menu_view.drawShadow(view._view_offset_x); }
			if (_show_right_menu2) { right_menu2_view.drawShadow(view._view_offset_x); }
			
			if (_move_ascend || _move_descend)
			{
				// Old view.
				if (_view_list.Count >= 2) {
					// During a push or pop the view under the top is drawn one width to its left:
					// at the start of a push with width 640 the top sits at 640 and the old view
					// at 0; at the end they sit at 0 and -640.
					VCViewBase old_view = _view_list[_view_list.Count-2];
					
					// ビューの描画.
					old_view._view_offset_x = _current_view_offset_x - layout_width;
					old_view._view_offset_y = 0;
					old_view.render();
				}
			}

			if (_gui_enabled)
			{
					// The top view's flag only narrows input; it applies when the navigator has
					// input on and cannot turn it on otherwise.
					GUI.enabled = view._gui;
				if (!GUI.enabled) { GUI.color = new Color(1f, 1f, 1f, 2f); }
			}
			
			view.render();
		}
		
		public void ascend()
		{
			// Ignores a pop request while a push or pop is still sliding, a check that popView
			// alone does not make.
			if (_move_ascend || _move_descend) { return; }	// 実行中のチェックです.
			popView();
		}
		

		/// <summary>
		/// The width, in layout units, of the top view that stays showing when a menu is open.
		/// </summary>
		public const float _menu_margin = 104;

		public bool _gui_enabled = true;
		public bool _show_system_info;
		public bool _move_ascend;
		public bool _move_descend;
		public bool _left_menu_open;
		public bool _left_menu_close;
		public bool _right_menu_open;
		public bool _right_menu_close;
		public bool _right_menu2_open;
		public bool _right_menu2_close;
		
		/// <summary>
		/// The drawn horizontal position of the top view, including any live drag.
		/// </summary>
		public float _current_view_offset_x;
		/// <summary>
		/// The resting or animated position; drags are added to it on release.
		/// </summary>
		public float _current_view_move_x;
		
		public float _current_content_move_y;
		
		public int _num_view;


		/// <summary>
		/// Each open or close is ignored while a drag is in progress. A close only starts the
		/// slide, and update clears the menu's show flag when the view reaches 0.
		/// </summary>
		public void openLeftMenu() { if (_drag) { return; } _show_left_menu = true; _left_menu_open = true; }
		public void closeLeftMenu() { if (_drag) { return; } _left_menu_close = true; }
		public void openRightMenu() { if (_drag) { return; } _show_right_menu = true; _right_menu_open = true; }
		public void closeRightMenu() { if (_drag) { return; } _right_menu_close = true; }
		public void openRightMenu2() { if (_drag) { return; } _show_right_menu2 = true; _right_menu2_open = true; }
		public void closeRightMenu2() { if (_drag) { return; } _right_menu2_close = true; }
		
		
		/// <summary>
		/// 最上位のビュー以外をすべて破棄し、最上位のビューをポップする.
		/// </summary>
		public void closeCogca()
		{
			// Requires a non-empty stack. The other views are dropped without free, and the pop
			// then leaves the stack empty, after which update and renderView return early.
			VCViewBase view = _view_list[_view_list.Count-1];
			_view_list.RemoveRange(0, _view_list.Count);	// 全ビューを削除.
			_view_list.Add(view);
			
			popView();
		}

		public string getVersionText()
		{
			// Only the _fullset flag selects which of the two fixed strings is returned.
			if (_fullset) { return "00000012SUAF"; }
			return "00000012SUAS";
		}
		
		/// <summary>
		/// A squared distance, compared against dx*dx+dy*dy in layout units.
		/// </summary>
		public const float _drag_start_range2 = 64;
		
		public bool _drag;
		public int _drag_direction;	// 1:x; 2:y.
		public float _drag_start_x;
		public float _drag_start_y;
		public float _drag_x;
		public float _drag_y;
		public float _drag_move_x;
		public float _drag_move_y;

		public WeldarenSyncStatus _login_status;
		public WeldarenViewType _login_next_view=WeldarenViewType.kHome;
		
		public bool _show_left_menu;
		public bool _show_right_menu;
		public bool _show_right_menu2;

		public string _show_content_id=string.Empty;

		public string _friend_profile_unique_id=string.Empty;
		public long _friend_attribute=1;
		public string _friend_unique_id=string.Empty;

		/// <summary>
		/// These fields carry values between views. For example, the chat view reads
		/// _chat_unique_id, _chat_name and _chat_text in willAppear, and clears _chat_text after
		/// reading it so a draft is used once.
		/// </summary>
		public string _chat_unique_id=string.Empty;
		public string _chat_text=string.Empty;
		public string _chat_name=string.Empty;
		public string _chat_owner_unique_id=string.Empty;
		public string _chat_select_unique_id=string.Empty;
		public string _search_unique_id=string.Empty;
		public string _search_nickname=string.Empty;
		public string _request_friend_id=string.Empty;
		public string _request_text="よろしくお願いします。";
		public string _invite_friend_id=string.Empty;
		public string _invitation_text=string.Empty;
		public string _invitation_title_for_email=string.Empty;
		public string _invitation_text_for_email=string.Empty;

		public WeldarenViewType _publicity_from;
		public long _profile_privacy;
		public long _timeline_privacy;
		public long _timeline_post_publicity;
		public long _timeline_comment_publicity;
		public long _timeline_stamp_id;
		public long _online_privacy;
		public long _profile_find_search;
		public long _save_cog_id;
		public long _show_tag;
		
		public long _chat_type;
		public long _chat_group_status;
		
		public string _timeline_unique_id=string.Empty;
		public long _timeline_post_id=0;

		public string _message=string.Empty;
		
		public bool _message_parent_view;
		public WeldarenViewType _message_parent_view_type=WeldarenViewType.kLogin;

		/// <summary>
		/// The chat view's checkStatusError fills the error code and message before pushing the
		/// error view.
		/// </summary>
		public long _error_code;
		public string _error_message=string.Empty;
		public WeldarenViewType _error_parent_view_type=WeldarenViewType.kLogin;

		public bool _discard_parent_view;
		public bool _error_parent_view;
	}
}
