/*
 * Settings screen for one content the user takes part in. willAppear loads its name, comment,
 * privacy and visibility for the id held in navigation. In edit mode the comment becomes a text
 * area, and onEditOk sends a cloned copy of the user contents carrying the new comment. The status
 * handlers then leave or keep edit mode. The privacy and tag rows re-read their values each frame
 * and open their own settings views.
 */
using UnityEngine;

namespace Weldaren
{
	public class VCContentSettingsView : VCViewBase
	{
		private string _content_id;
		private string _content_name;
		private string _comment;
		private long _online_privacy;
		private long _visible;

		public VCContentSettingsView()
		{
			register(WeldarenViewType.kContentSettings);
			_title = "参加コンテンツ";
			_back_button = true;
			_edit_button = true;
		}

		public override void willAppear()
		{
			base.willAppear();
			_content_id = _navigation._show_content_id;
			_content_name = _weldaren._content_info.contents[_content_id].content_name;
			CCUserContents user_contents = _weldarenManager.GetUserContents(string.Empty);
			_comment = user_contents.user_contents[_content_id].comment;
			_online_privacy = user_contents.user_contents[_content_id].online_privacy;
			_visible = user_contents.user_contents[_content_id].visible;
			_title = _content_name;
		}

		public override void checkStatusSuccess(UICCState uiccs)
		{
			_back_button = true;
			_edit_button = true;
			_edit_mode = false;
			_navigation._message = "ゲームコメントを更新しました。";
			_navigation.pushView(_navigation.getView(WeldarenViewType.kMessage));
		}

		public override void checkStatusError(UICCState uiccs)
		{
			// An unchanged comment just leaves edit mode, with no message.
			if ( uiccs.getErrorCode() == NetworkCode.NOT_CHANGE ) {
				// 編集状態を元に戻す
				_back_button = true;
				_edit_button = true;
				_edit_mode = false;
				return;
			}
			// Code 42027 keeps the typed text and stays in edit mode with back hidden, so the user
			// can correct the text. Other errors restore the stored comment and leave edit mode.
			if ( uiccs._ccs.result.code == 42027 ) {
				_navigation._error_code = 307;
				_navigation._error_message = "ゲームコメントに利用できない文字列が含まれています。\n" +
					"コメント内容をご確認ください。";
				_navigation.pushView(_navigation.getView(WeldarenViewType.kError));
				// テキストはそのままとする 
				_back_button = false;
				_edit_button = true;
				_edit_mode = true;
			}
			else {
				_navigation._error_code = uiccs._ccs.result.code;
				_navigation._error_message = uiccs._ccs.result.detail_message;
				_navigation.pushView(_navigation.getView(WeldarenViewType.kError));
				// 元に戻す
				_comment = _weldaren._user_contents[_content_id].comment;
				// 編集状態を元に戻す
				_back_button = true;
				_edit_button = true;
				_edit_mode = false;
			}
		}
		
		// 編集OK
		public override void onEditOk()
		{
			CCUserContents user_contents = (CCUserContents)_weldarenManager.GetUserContents(string.Empty).Clone();
			user_contents.user_contents[_content_id].comment = _comment;
			addCCState(_weldarenManager.UpdateUserContents(user_contents));

			// While the request is pending, edit mode stays on and the edit button is hidden; the
			// status handlers restore both.
			_edit_button = false;
			_edit_mode = true;
		}

		public override void renderCore()
		{
			// Back is offered only outside edit mode.
			if ( _edit_mode ) {
				_back_button = false;
			}
			else {
				_back_button = true;
			}

			string[] hint = new string[1]
			{
				"「編集」でゲームコメントの編集ができます。",
			};
			drawContentHint(hint);

			Rect rect;

			rect = getAreaH(210);
			drawImage(rect, _resource._texture_bg);
			
			// コメント
			rect = getRect(20, 30, _profile_nickname_width, 30);
			drawLabel(rect, "ゲームコメント", 24, TextAnchor.MiddleLeft, new Color(64.0f/256, 64.0f/256, 64.0f/256, 1.0f));
			// コメント編集
			rect = getRect(20, 60, 680, 100);
			if ( _edit_mode ) {
				_comment = drawTextArea(rect, _comment, 36);
			} 
			else {
				drawLabel(rect, _comment, 36, TextAnchor.UpperLeft, _text_area_font_color);
			} 
			// While editing, GUI is disabled for every control drawn after the text area, so the
			// privacy and tag rows cannot be tapped during this render.
			if ( _edit_mode ) {
				GUI.enabled = false;
				GUI.color = new Color(1.0f, 1.0f, 1.0f, 2.0f);
			}
			
			drawSectionSeparator();
			
			float width = getLayoutWidth();

			// オンライン状態公開
			_online_privacy = _weldaren._user_contents[_content_id].online_privacy;
			string[] container_online_privacy = new string[]
			{
				"非公開", "カプトモのみ", "カプトモのカプトモまで", "全公開"
			};
			rect = getAreaH(112);
			if ( drawButtonN2(rect, "オンライン状態公開", container_online_privacy[_online_privacy]) ) {
				_navigation._publicity_from = WeldarenViewType.kContentSettings;
				_navigation._online_privacy = _online_privacy;
				_navigation.pushView(_navigation.getView(WeldarenViewType.kSettingsPublicity));
			}
			drawMenuSeparator(width);
			
			string[] container_show_tag = new string[]
			{
				"非表示", "表示",
			};
			// Visibility indexes a two-entry array, so it must be 0 or 1.
			_visible = _weldaren._user_contents[_content_id].visible;
			rect = getAreaH(112);
			if ( drawButtonN2(rect, "タグ表示", container_show_tag[_visible]) ) {
				_navigation._show_tag = _visible;
				_navigation.pushView(_navigation.getView(WeldarenViewType.kSettingsShowTag));
			}
			drawSectionSeparator();
		}
	}
}
