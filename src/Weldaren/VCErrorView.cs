/*
 * Error screen filled from navigation state. willAppear takes the message and code from navigation
 * when a message is set; otherwise it uses the default text. free clears the navigation message.
 * didAppear, when the matching flags are set, discards the parent view or resets its type, then
 * clears each flag.
 */
using UnityEngine;

namespace Weldaren
{
	public class VCErrorView : VCViewBase
	{
		public long _error_code;

		public string _error_message_base = "エラー発生時のメッセージ";

		public string _error_message = string.Empty;

		public VCErrorView()
		{
			register(WeldarenViewType.kError);
			_title = "エラー";
			_back_button = true;
		}

		public override void willAppear()
		{
			base.willAppear();
			_error_message = _error_message_base;
			if ( _navigation._error_message != string.Empty ) {
				_error_message = _navigation._error_message;
				_error_code = _navigation._error_code;
			}
		}

		public override void didAppear()
		{
			base.didAppear();
			if ( _navigation._discard_parent_view ) {
				_navigation.discardParentView();
				_navigation._discard_parent_view = false;
			}
			if ( _navigation._error_parent_view ) {
				_navigation.setParentViewType(_navigation._error_parent_view_type);
				_navigation._error_parent_view = false;
			}
		}

		public override void free()
		{
			_navigation._error_message = string.Empty;
		}

		public override void renderCore()
		{
			if ( _error_message == null ) {
				_error_message = string.Empty;
			}
			string error_msg = _error_message;
			// A nonzero code is shown on its own line above the message. The network error code
			// instead replaces the whole text with a fixed timeout message.
			if ( _error_code != 0 ) {
				error_msg = string.Format("エラー ({0})\n", _error_code) + _error_message;
			}

			if (_error_code == NetworkCode.ERROR) {
				error_msg = "エラー (101)\n" +
					"リクエストがタイムアウトしました。\n" +
					"時間をおいて、再度お試しください。";
			}

			getAreaH(20);
			drawMessageL(error_msg);
			
			drawSectionSeparator();
		}

	}
}
