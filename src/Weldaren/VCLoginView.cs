/*
 * Login screen: an id and password form whose button sends a login request through the core object
 * and pushes the wait screen, plus buttons that open external pages for account creation and
 * recovery. willAppear prefills the id from the manager and clears the password each time the
 * screen appears.
 */
using UnityEngine;

namespace Weldaren
{
	public class VCLoginView : VCViewBase {
		
		public string _weldaren_id = string.Empty;
		public string _password = string.Empty;
		
		public VCLoginView()
		{
			register( WeldarenViewType.kLogin );
			
			_title = "ログイン";
			_exit_button = true;
		}
		
		public override void willAppear()
		{
			base.willAppear();
			_weldaren_id = _weldarenManager.GetCogId();
			_password = string.Empty;
		}
		
		//
		//	renderCore
		public override void renderCore()
		{
			Rect rect;
			Rect parts;
			
			drawSectionTitle( "COG ID でログイン" );
			
			parts = getAreaH( 330 );
			drawImage( parts, _resource._texture_bg );
			
			// COG ID
			rect = getRect( 0, 30, 260, 80 );
			label( rect, "COG ID" );
			rect = getRect( 260, 30, 440, 80 );
			_weldaren_id = textField( rect, _weldaren_id );
			
			// パスワード
			rect = getRect( 0, 120, 260, 80 );
			label( rect, "パスワード" );
			rect = getRect( 260, 120, 440, 80 );
			// The password field's own text is drawn fully transparent, and an asterisk string of
			// the same length is laid over it, so typed characters are not shown. The previous
			// content colour is restored so later controls draw normally.
			Color color = GUI.contentColor;
			GUI.contentColor = new Color( 0, 0, 0, 0 );
			_password = textField( rect, _password );
			GUI.contentColor = color;
			drawPasswordFieldCover( rect, new string( '*', _password.Length ) );
			
			rect = getRect( 260, 220, 200, 80 );
			if ( drawRoundButton( rect, "ログイン", 1 ) )
			{
				// The request result is stored in the navigation before the wait screen is pushed.
				_navigation._login_status = _navigation._weldaren.request( WeldarenRequestCommand.kLogin, new string[] {_weldaren_id, _password } );
				_navigation.pushView( _navigation.getView( WeldarenViewType.kLoginWait ) );
			}
			
			drawSectionSeparator();

			drawSectionTitle( "新規作成" );
			rect = getAreaH( 80 );
			if ( drawButtonN( rect, "新規COGアカウント登録" ) )
			{
				Application.OpenURL("http://www.portal.example/pc/r/?id=351");
			}
			drawSectionSeparator();
			
			rect = getAreaH( 80 );
			if ( drawButtonN( rect, "ID/PWを忘れた方へ" ) )
			{
				Application.OpenURL("http://www.portal.example/pc/r/?id=352");
			}
			drawSectionSeparator();
		}
	}
}
