using UnityEngine;
using System.Collections.Generic;

namespace Weldaren
{
	/// <summary>
	/// Lists the members of the current chat group, except the user, each with a button that sends
	/// a removal request for that member and then ascends the navigation. willAppear requests the
	/// member list. renderCore draws nothing until the manager's member info holds an entry for the
	/// current group id.
	/// </summary>
	public class VCChatKickView : VCViewBase
	{
		public VCChatKickView()
		{
			register(WeldarenViewType.kChatKick);
			_title = "強制退出させるメンバーの指定";
			_back_button = true;
		}

		public override void willAppear()
		{
			base.willAppear();
			_weldarenManager.ChatGroupMemberList(_navigation._chat_unique_id);
		}

		public override void renderCore()
		{
			CCGroupMemberInfo info = _weldarenManager.GetGroupMemberInfo();
			if ( info.group_members == null ) {
				return;
			}
			if ( !info.group_members.ContainsKey(_navigation._chat_unique_id) ) {
				return;
			}
			Dictionary<string, CCGroupMemberData> group_members = info.group_members[_navigation._chat_unique_id];

			Rect rect = new Rect();


			setStartItemSeparator();
			foreach (KeyValuePair<string, CCGroupMemberData> item in group_members) {
				string unique_id = item.Value.unique_id;
				if ( unique_id == _weldarenManager.GetProfileData(string.Empty).unique_id ) {
					continue;
				}

				
				drawItemSeparator();

				string icon = item.Value.icon;
				string name = item.Value.nickname;
				// The member's unique id is shown as the row's secondary text.
				string comment = item.Value.unique_id;

				drawItemBase(0, icon, name, comment);

				float Lwidth = getLayoutWidth();
				rect = getRect(Lwidth - 120, 32, 100, 80);
				if (drawRoundButton(rect, "退出")) {
					_weldarenManager.ChatGroupMemberReject(_navigation._chat_unique_id, unique_id);
					_navigation.ascend();
				}
			}
			drawSectionSeparator();
		}
	}
}
