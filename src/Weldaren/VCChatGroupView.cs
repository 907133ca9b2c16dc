/*
 * Group chat screen on the shared chat base view. renderCore skips messages from blocked users and
 * draws a date label for each remaining one. It then draws a centred system line when the sender
 * id is empty, a right-side bubble for the user's own messages, or a left-side bubble with avatar
 * and nickname for anyone else. renderCore2 draws the input area only while the group status in
 * navigation is below 2, and it scrolls to the bottom once after an update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Weldaren
{
	public class VCChatGroupView : VCChatBaseView
	{
		public VCChatGroupView()
		{
			register(WeldarenViewType.kChatGroup);
			_title = "グループ名(チャット)";
			_left_menu_button = true;
			_right_menu2_button = true;
			_chat_icon_g = true;
			_bottom_area_height = 112;
			_chat_type = WeldarenDefine.CHAT_ID_TYPE_GROUP;
		}

		/// <summary>
		/// Reformats a system message only when "message" starts at index 2; any other text is
		/// returned unchanged. It drops the first 12 characters, splits the rest on commas and
		/// trims one character off each end of the first part to get the template. If a second part
		/// exists, it loses a trailing "]" and its outer characters and replaces each "%s". For
		/// example, when the text left after the 12 characters is "%s left","Bob"] the result is
		/// Bob left.
		/// </summary>
		public string getSystemMessage(string message)
		{
			if ( message.IndexOf("message") == 2 ) {
				message = message.Substring(12);
				string[] first_param = message.Split(',');
				if ( first_param.Length > 0 ) {
					first_param[0] = first_param[0].Substring(1, first_param[0].Length - 2);
					message = first_param[0];
				}
				if ( first_param.Length >= 2 ) {
					if ( first_param[1].Substring(first_param[1].Length - 1, 1) == "]" ) {
						first_param[1] = first_param[1].Substring(0, first_param[1].Length - 1);
					}
					first_param[1] = first_param[1].Substring(1, first_param[1].Length - 2);
					if ( message.IndexOf("%s") >= 0 ) {
						message = message.Replace("%s", first_param[1]);
					}
				}
			}
			return message;
		}

		public void drawSystemVoice(CCChatData data)
		{
			// This first 20-unit area only leaves a gap above the 100-unit system row; its rect is
			// thrown away.
			Rect rect = getAreaH(20);
			
			rect = getAreaH(100);

			// 要素を描画
			drawImage(rect, _resource._texture_bg);
			string message = string.Empty;
			if ( data.unique_id == null || data.unique_id == string.Empty ) {
				message = getSystemMessage(data.message);
			}
			else {
				message = data.message;
			}
			drawLabel(rect, message, 26, TextAnchor.MiddleCenter, _chat_system_font_color);

			drawSectionSeparator();
		}

		public void drawVoice(CCChatData data, bool left_side)
		{
			string message = data.message;
			float width_voice = 0;
			float height_voice = 0;
			Vector2 voice_size;
			Rect rect;

			float layout_width = getLayoutWidth();

			width_voice = layout_width - 216 - 80;
			voice_size = calcBubbleSize(width_voice, message);

			height_voice = 50;
			if ( left_side ) {
				// Left-side rows add 20 because their bubble starts at y 30, below the nickname
				// label, rather than at y 10. A 60-high bubble gives 50 + 108 = 158, because 80 is
				// under the minimum.
				height_voice += voice_size.y + 20 < 108 ? 108 : voice_size.y + 20;
			}
			else {
				height_voice += voice_size.y < 108 ? 108 : voice_size.y;
			}
			
			rect = getAreaH(height_voice);
			
			float y_offset_all = 30.0f;

			if ( isOutOfRange(rect) ) {
				return;
			}

			if ( left_side )
			{
				rect = getRect(20, 0 + y_offset_all, 108, 108);
				drawRoundIconChat(rect, getProfileImage(data.icon));
				if ( drawInvisibleButton(rect) ) {
					if ( data.unique_id != string.Empty ) {
						_navigation._friend_profile_unique_id = data.unique_id;
						_navigation.pushView(_navigation.getView(WeldarenViewType.kFriendProfile));
					}
				}
			}

			string nickname = data.nickname;
			string time_text = getTimeText(data.created_at);
			
			if ( left_side )
			{
				rect = getRect(128 + 30, 0 + y_offset_all, width_voice, 30);
				drawLabel(rect, nickname, 20, TextAnchor.MiddleLeft, _chat_name_font_color);
				rect = getRect(128, 30 + y_offset_all, voice_size.x, voice_size.y);
				drawBubbleL(rect, message, _resource._texture_bubble_left_cmp);
				rect = getRect(128 + voice_size.x + 30, 30 + y_offset_all, 200, voice_size.y);
				drawLabel(rect, time_text, 22, TextAnchor.MiddleLeft, _chat_datetime_color);
			}
			else
			{
				rect = getRect(layout_width - voice_size.x, 10 + y_offset_all, voice_size.x, voice_size.y);
				drawBubbleR(rect, message, _resource._texture_bubble_right_cmp);
				rect = getRect(layout_width - 20 - voice_size.x - 200 - 10, 10 + y_offset_all, 200, voice_size.y);
				drawLabel(rect, time_text, 22, TextAnchor.MiddleRight, _chat_datetime_color);
			}
		}

		public override void renderCore()
		{
			if ( _chat_data ) {
				_previous_date = string.Empty;
				foreach (KeyValuePair<long, CCChatData> item in _chat_dic) {
					if ( isBlockFriend(item.Value.unique_id) ) { // ブロック機能
						continue;
					}
					drawDateLabel(item.Value.created_at);
					if ( item.Value.unique_id == string.Empty ) {
						drawSystemVoice(item.Value);
					}
					else if ( item.Value.unique_id == _weldaren._profile_data.unique_id ) {
						drawVoice(item.Value, false);
					}
					else {
						drawVoice(item.Value, true);
					}
				}
			}
		}

		public override void renderCore2()
		{
			if ( _navigation._chat_group_status >= 2 ) {
				// 会話可能な状態ではないので何もしない
			}
			else {
				drawChatInput();
			}
			if (_update) {
				setScrollToBottom();
				_update = false;
			}
		}

	}
}
