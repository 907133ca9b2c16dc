/*
 * Chat list screen. willAppear requests the group list. renderCore flattens the nested group
 * dictionaries into a SortedDictionary keyed by reverse date, then draws one tappable row per
 * unblocked chat. Each row shows the owner icon, group name, last update time, a type icon and,
 * for groups, a member count. Tapping a row copies the chat's type, id, name, owner and status
 * into navigation and pushes the view that matches the id type. The plus button opens friend
 * selection with no preselected friend.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Weldaren
{
	public class VCChatView : VCViewBase
	{
		public VCChatView()
		{
			register(WeldarenViewType.kChat);
			_title = "カプトーク";
			_left_menu_button = true;
			_add_button = true;
		}

		public override void willAppear()
		{
			base.willAppear();
			_weldarenManager.ChatGroupList();
		}

		public override void onPlus()
		{
			_navigation._chat_select_unique_id = string.Empty; // カプトモ指定チャットを開始しない
			_navigation.pushView(_navigation.getView(WeldarenViewType.kChatSelectFriend));
		}

		public override void renderCore()
		{
			string[] hint = new string[1]
			{
				"「＋」でカプトモを選択して新規カプトークを開始します。",
			};
			drawContentHint(hint);

			Rect rect;

			// チャット一覧を取得

			Dictionary<long, Dictionary<string, CCChatGroupData>> groups = _weldaren._chat_group.groups;
			SortedDictionary<string, CCChatGroupData> groups_sorted = new SortedDictionary<string, CCChatGroupData>(); // 日付順

			foreach (KeyValuePair<long, Dictionary<string, CCChatGroupData>> item in groups) {
				Dictionary<string, CCChatGroupData> d = item.Value;
				foreach (KeyValuePair<string, CCChatGroupData> item1 in d) {
					// Example: a reverse-date text D, outer key 2 and inner key abc give the sort
					// key D_2_abc, so rows are ordered first by the date text.
					string reverse_date = getReverseDate(item1.Value.updated_at);
					// Chats with the same date are kept apart by their id type and id.
					groups_sorted[reverse_date + "_" + item.Key + "_" + item1.Key] = item1.Value;
				}
			}

			// メニューを描画
			setStartItemSeparator();
			foreach (KeyValuePair<string, CCChatGroupData> item in groups_sorted) {
				string unique_id = item.Value.id;
				// ブロック機能
				if ( isBlockFriend(unique_id) ) {
					continue;
				}
				string name;

				drawItemSeparator();

				rect = getAreaH(142);
				// getAreaH reserves the row's height before this check, so rows outside the
				// visible range still take up space but draw nothing.
				if ( isOutOfRange(rect) ) {
					continue;
				}
				// The whole row is a background image button, drawn first so the icon and labels
				// sit on top of it.
				if ( drawImageButton(rect, _resource._texture_bg) ) {
					_navigation._chat_type = item.Value.id_type;
					_navigation._chat_unique_id = unique_id;
					_navigation._chat_name = item.Value.group_name;
					_navigation._chat_owner_unique_id = item.Value.owner_unique_id;
					_navigation._chat_group_status = item.Value.status;

					// An id type that matches neither constant still stores the navigation state
					// but pushes no view.
					if ( item.Value.id_type == WeldarenDefine.CHAT_ID_TYPE_P ) {
						_navigation.pushView(_navigation.getView(WeldarenViewType.kChatFriend));
					}
					if ( item.Value.id_type == WeldarenDefine.CHAT_ID_TYPE_GROUP ) {
						_navigation.pushView(_navigation.getView(WeldarenViewType.kChatGroup));
					}
					
				}

				string icon = item.Value.owner_icon;
				rect = getRect(20, 17, 108, 108);
				drawRoundIcon(rect, getProfileImage(icon));
				
				rect = getRect(128 + 22, 20, getLayoutWidth() - (128 + 22) - 60, 50);
				name = item.Value.group_name;
				drawLabel(rect, name, 32, TextAnchor.UpperLeft, _item_name_font_color);
				
				rect = getRect(128 + 22, 70, getLayoutWidth() - (128 + 22), 70);
				string updated_time_text = "最終更新日時 : " + getDateTimeTextOpt(item.Value.updated_at);
				drawLabel(rect, updated_time_text, 24, TextAnchor.MiddleLeft, _item_name_font_color);
				

				rect = getRect(getLayoutWidth() - 40 - 20, 50, 36, 28);
				if ( item.Value.id_type == WeldarenDefine.CHAT_ID_TYPE_P ) {
					drawImage(rect, _resource._texture_chat_icon_p);
				}
				if ( item.Value.id_type == WeldarenDefine.CHAT_ID_TYPE_GROUP ) {
					drawImage(rect, _resource._texture_chat_icon_g);
				}

				rect = getRect(getLayoutWidth() - 40 - 20, 82, 36, 22);
				if ( item.Value.id_type == WeldarenDefine.CHAT_ID_TYPE_GROUP ) {
					drawImage(rect, _resource._texture_chat_icon_g_box);

					string members_total = item.Value.member_total.ToString();
					drawLabel(rect, members_total, 22, TextAnchor.MiddleCenter, _item_num_menber_font_color);
				}
			}

			drawSectionSeparator();

		}

	}
}
