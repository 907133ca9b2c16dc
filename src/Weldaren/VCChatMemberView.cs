/*
 * Lists every member of the current chat group, including the user. willAppear requests the member
 * list, and renderCore draws nothing until the manager's member info has an entry for the current
 * group id. Tapping a row opens the user's own profile view when the id matches the user's;
 * otherwise it stores the id and opens that member's friend profile.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Weldaren
{
	public class VCChatMemberView : VCViewBase
	{
		public VCChatMemberView()
		{
			register(WeldarenViewType.kChatMember);
			_title = "メンバー一覧";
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

			// メニューを描画
			setStartItemSeparator();
			foreach (KeyValuePair<string, CCGroupMemberData> item in group_members) {
				drawItemSeparator();
				string unique_id = item.Value.unique_id;
				string icon = item.Value.icon;
				string name = item.Value.nickname;
				drawItemBase(0, icon, name, unique_id);

				// The invisible button spans the full layout width and 142 units from the row's
				// top, so most of the row is tappable.
				rect = getRect(0, 0, getLayoutWidth(), 142);
				if ( drawInvisibleButton(rect) ) {
					if ( unique_id == _weldaren._profile_data.unique_id ) {
						_navigation.pushView(_navigation.getView(WeldarenViewType.kProfile));
					}
					else {
						_navigation._friend_profile_unique_id = unique_id;
						_navigation.pushView(_navigation.getView(WeldarenViewType.kFriendProfile));
					}
				}
			}
			drawSectionSeparator();

		}

	}
}
