/*
 * Group version of the report screen. willAppear requests the current group's member list. Once
 * the manager holds those members, renderCore lists each member except the user with a report
 * button. That button reports the member and ascends the navigation.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Weldaren
{
	public class VCChatReportView : VCViewBase
	{
		public VCChatReportView()
		{
			register(WeldarenViewType.kChatReport);
			_title = "問題のあるユーザーを報告";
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
				// The user's own id comes from the profile data fetched with an empty key. The
				// user is skipped so they are not offered as a report target.
				if ( unique_id == _weldarenManager.GetProfileData(string.Empty).unique_id ) {
					continue;
				}

				drawItemSeparator();

				string icon = item.Value.icon;
				string name = item.Value.nickname;
				string comment = item.Value.unique_id;
				
				drawItemBase(0, icon, name, comment);
				
				float Lwidth = getLayoutWidth();
				rect = getRect(Lwidth - 120, 32, 100, 80);
				if (drawRoundButton(rect, "通報")) {
					reportUser(unique_id);
					_navigation.ascend();
				}
			}
			
			drawSectionSeparator();
		}
	}
}
