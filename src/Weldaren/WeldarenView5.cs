/*
 * Three views share state through _navigation. The login-wait view polls the login status on each
 * render once it has appeared. It handles the first ok or error result it sees exactly once,
 * either pushing the next view or setting error fields and pushing the error view. The logout view
 * logs out through the manager when its button is tapped. The message view picks its text from
 * navigation when it appears, and after it appears it acts on one-shot flags that other views have
 * set.
 */
using UnityEngine;
using Weldaren.PfLib.Utility;

namespace Weldaren
{
	// ログイン待ちビュー
	public class VCLoginWaitView : VCViewBase
	{
		/// <summary>
		/// Set once a login outcome has been acted on, so later render passes do not push a second
		/// view. It is cleared on each appearance and on free.
		/// </summary>
		bool _login_result = false;
		//-------------------------------------------------------------
		// コンストラクタ
		public VCLoginWaitView()
		{
			register( WeldarenViewType.kLoginWait);
			_title = "ログイン中";
		}
		//---------------------------------------------------------------------
		//
		//
		public override void willAppear()
		{
			base.willAppear ();
			// Reset so each new appearance waits for and handles a fresh login outcome.
			_login_result = false;
		}
		//---------------------------------------------------------------------
		//
		//
		public override void free()
		{
			_login_result = false;
		}
		//-------------------------------------------------------------
		// 描画
		public override void renderCore()
		{
			Rect area = getAreaH( _profile_nickname_width);
			label( area, "ログイン中です");
			// The label is drawn every frame, but the login status is only acted on after the view
			// has fully appeared.
			if( !_did_appear)
				return;
			if( _login_result)
				return;
			// Only kOk and kError cause a transition. Any other status, or a null status, leaves
			// the view waiting, and the status is checked again on the next render.
			if( _navigation._login_status != null)
			{
				if( _navigation._login_status.getStatus() == WeldarenSyncStatusResult.kOk)
				{
					_navigation.pushView( _navigation.getView( _navigation._login_next_view));
					_login_result = true;
					_navigation._login = true;
				}
				if( _navigation._login_status.getStatus() ==  WeldarenSyncStatusResult.kError)
				{
					// These fields are one-shot requests for views shown later.
					// VCMessageView.didAppear consumes _discard_parent_view and clears it after
					// discarding the parent.
					_navigation._discard_parent_view = true;	// ログインビューを棄却
					_navigation._error_parent_view = true;	// ログインビューを棄却
					_navigation._error_parent_view_type = WeldarenViewType.kLogin;
					_navigation._error_code = (long)WeldarenError.kLoginFailure;
					_navigation._error_message = "ログインに失敗しました。\nCOG IDとパスワードを確認してください。";
					_navigation.pushView( _navigation.getView( WeldarenViewType.kError));
					_login_result = true;
				}
			}
		}
	}

	//-------------------------------------------------------------
	// ログアウトビュー
	public class VCLogoutView : VCViewBase
	{
		//-------------------------------------------------------------
		// コンストラクタ
		public VCLogoutView()
		{
			register( WeldarenViewType.kLogout);
			_title = "ログアウト";
			_back_button = true;
		}
		//-------------------------------------------------------------
		// 描画
		public override void renderCore()
		{
			string[] hints = {"ログアウトする場合は「はい」をタップしてください。"};
			drawContentHint( hints);
			drawSectionTitle( "本当にログアウトしますか？");
			Rect area = getAreaH( 300);
			drawImage( area, _resource._texture_bg);
			Rect button_area = getRect( 260, 100, 200, 80);
			if( drawRoundButton( button_area, "はい", 1.0f))
			{
				// The manager logout happens first, then the local login flag is cleared, then the
				// whole UI is closed.
				_weldaren._weldarenManager.Logout();
				_weldaren._login = false;
				_navigation.closeCogca();
			}
			drawSectionSeparator();
		}
	}

	//-------------------------------------------------------------
	// メッセージビュー
	public class VCMessageView : VCViewBase
	{
		/// <summary>
		/// Default text, used when navigation supplies no message of its own.
		/// </summary>
		public string _message_base = string.Empty;
		public string _message = string.Empty;
		//-------------------------------------------------------------
		// コンストラクタ
		public VCMessageView()
		{
			register( WeldarenViewType.kMessage);
			_title = string.Empty;
			_back_button = true;
		}
		//-------------------------------------------------------------
		// 表示前の通知
		public override void willAppear()
		{
			base.willAppear();

			// A non-empty _navigation._message overrides the default. free clears that field, so
			// an override applies only to the appearance it was set for.
			_message = _message_base;
			if( _navigation._message != string.Empty)
				_message = _navigation._message;
		}
		//-------------------------------------------------------------
		// 表示後の通知
		public override void didAppear()
		{
			base.didAppear();

			// Each flag is cleared right after it is acted on, so it affects only the first
			// message view that appears after it was set.
			if( _navigation._discard_parent_view)
			{
				_navigation.discardParentView();
				_navigation._discard_parent_view = false;
			}
			if( _navigation._message_parent_view)
			{
				_navigation.setParentViewType( _navigation._message_parent_view_type);
				_navigation._message_parent_view = false;
			}
		}
		//-------------------------------------------------------------
		// 解放
		public override void free()
		{
			_navigation._message = string.Empty;
		}
		//-------------------------------------------------------------
		// 描画
		public override void renderCore()
		{
			getAreaH( 20);
			drawMessage( _message, TextAnchor.MiddleCenter);
			drawMessageOkAscend();

			drawSectionSeparator();
		}
	}
}
