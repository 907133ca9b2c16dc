/*
 * Report screen for the partner of a one-to-one chat. It looks up the friend entry keyed by the
 * current chat id and shows that friend's row. Its button reports that friend and ascends the
 * navigation.
 */
using UnityEngine;

namespace Weldaren
{
	public class VCChatReport1View : VCViewBase
	{
		public VCChatReport1View()
		{
			register(WeldarenViewType.kChatReport1);
			_title = "問題のあるユーザーを報告";
			_back_button = true;
		}
		
		public override void willAppear()
		{
			base.willAppear();
		}

		public override void renderCore()
		{
			Rect rect;
			rect = new Rect();

			// The current chat id must be a key of the friend list for this lookup to succeed.
			CCFriendData friend_data = _weldaren._friend_info.friends[_navigation._chat_unique_id];
			string friend_unique_id = friend_data.unique_id;
			string icon = friend_data.icon;
			string name = friend_data.nickname;
			string comment = friend_data.comment;
			
			drawItemBase(0, icon, name, comment);

			float Lwidth = getLayoutWidth();
			rect = getRect(Lwidth - 120, 32, 100, 80);
			if (drawRoundButton(rect, "通報")) {
				reportUser(friend_unique_id);
				_navigation.ascend();
			}

			drawSectionSeparator();
		}
	}
}
