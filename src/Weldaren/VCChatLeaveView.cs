/*
 * Confirmation screen for leaving a chat group: its button sends a leave request for the group id
 * held in navigation state, then pushes the chat list view.
 */
using UnityEngine;

namespace Weldaren
{
	public class VCChatLeaveView : VCViewBase
	{
		public VCChatLeaveView()
		{
			register(WeldarenViewType.kChatLeave);
			_title = "グループから退室";
			_back_button = true;
		}

		public override void renderCore()
		{
			Rect rect;

			drawSectionTitle("グループから退室しますか？");

			rect = getAreaH(300);
			drawImage(rect, _resource._texture_bg);
			Rect rect1 = getRect(260, 100, 200, 80);
			if (drawRoundButton(rect1, "はい"))
			{
				_weldarenManager.ChatGroupMemberLeave(_navigation._chat_unique_id);
				_navigation.pushView(_navigation.getView(WeldarenViewType.kChat));
			}

			drawSectionSeparator();
		}
	}
}
