/*
 * One-to-one chat screen built on the shared chat base view. renderCore walks the loaded messages
 * in dictionary order and draws a date label before each one. It then draws the message through
 * drawVoice, with the user's own messages on the right and the other person's on the left beside a
 * tappable avatar. renderCore2 draws the input area below. When the update flag is set, it scrolls
 * to the bottom once and clears the flag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Weldaren
{
	public class VCChatFriendView : VCChatBaseView
	{
		public VCChatFriendView()
		{
			register(WeldarenViewType.kChatFriend);
			_title = "ニックネーム(チャット)";
			_left_menu_button = true;
			_right_menu2_button = true;
			_chat_icon_p = true;
			_bottom_area_height = 112;
			_chat_type = WeldarenDefine.CHAT_ID_TYPE_P;
		}

		public void drawVoice(CCChatData data, bool left_side)
		{
			float width_voice = 0;
			float height_voice = 0;
			Vector2 voice_size;
			Rect rect;

			float layout_width = _layout_width;

			// The bubble width leaves room for the avatar and the time label. With a layout width
			// of 720, a bubble can grow to 720 - 216 - 80 = 424.
			width_voice = layout_width - 216 - 80;
			voice_size = calcBubbleSize(width_voice, data.message);

			height_voice = 50;
			// The row height is 50 plus the bubble height, and never less than 50 + 108 so the
			// 108-high avatar fits. A 60-high bubble gives 158, and a 150-high bubble gives 200.
			height_voice += voice_size.y < 108 ? 108 : voice_size.y;

			rect = getAreaH(height_voice);
			
			float y_offset_all = 30.0f;

			// The row's height is reserved by getAreaH before this check, so a row outside the
			// visible range still takes up space but draws nothing.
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

			string time_text = getTimeText(data.created_at);

			if ( left_side )
			{
				rect = getRect(128, 10 + y_offset_all, voice_size.x, voice_size.y);
				drawBubbleL(rect, data.message, _resource._texture_bubble_left_cmp);
				rect = getRect(128 + voice_size.x + 30, 10 + y_offset_all, 200, voice_size.y);
				drawLabel(rect, time_text, 22, TextAnchor.MiddleLeft, _chat_datetime_color);
			}
			else
			{
				rect = getRect(getLayoutWidth() - voice_size.x, 10 + y_offset_all, voice_size.x, voice_size.y);
				drawBubbleR(rect, data.message, _resource._texture_bubble_right_cmp);
				rect = getRect(getLayoutWidth() - 20 - voice_size.x - 200 - 10, 10 + y_offset_all, 200, voice_size.y);
				drawLabel(rect, time_text, 22, TextAnchor.MiddleRight, _chat_datetime_color);
			}
		}

		public override void renderCore()
		{
			if ( _chat_data ) {
				_previous_date = string.Empty;
				foreach (KeyValuePair<long, CCChatData> item in _chat_dic) {
					drawDateLabel(item.Value.created_at);
					if ( item.Value.unique_id == _weldaren._profile_data.unique_id ) {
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
			drawChatInput();
			if (_update) {
				setScrollToBottom();
				_update = false;
			}
		}

	}
}
