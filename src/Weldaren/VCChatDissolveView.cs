/*
 * Confirmation screen for dissolving a chat group: its one button sends a resign request for the
 * group id held in navigation state, then pushes the chat list view.
 */
using UnityEngine;

namespace Weldaren
{
	public class VCChatDissolveView : VCViewBase
	{
		public VCChatDissolveView()
		{
			register(WeldarenViewType.kChatDissolve);
			_title = "グループの解散";
			_back_button = true;
		}

		public override void renderCore()
		{
			Rect rect;

			drawSectionTitle("グループを解散しますか？");

			rect = getAreaH(300);
			drawImage(rect, _resource._texture_bg);
			Rect rect1 = getRect(260, 100, 200, 80);
			if (drawRoundButton(rect1, "はい"))
			{
				_weldarenManager.ChatGroupResign(_navigation._chat_unique_id);
				_navigation.pushView(_navigation.getView(WeldarenViewType.kChat));
			}

		}
	}
}
