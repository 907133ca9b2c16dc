/*
 * Chooses friends for a new chat. willAppear builds a selection map of every friend except the
 * preselected one. renderCore shows a group name field and a checkbox for each unblocked friend.
 * onChat collects the checked ids plus the preselected id. Two or more members send a
 * group-creation request, whose success handler opens the new group chat; a single member opens
 * the one-to-one chat directly.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Weldaren
{
	public class VCChatSelectFriendView : VCViewBase
	{
		private string _group_name = string.Empty;

		/// <summary>
		/// Maps a friend's unique id to its checkbox state. The map is rebuilt on each willAppear,
		/// so selections reset every time the view appears.
		/// </summary>
		private Dictionary<string, bool> _member_select = new Dictionary<string, bool>();

		public VCChatSelectFriendView()
		{
			register(WeldarenViewType.kChatSelectFriend);
			_title = "カプトモ選択";
			_back_button = true;
			_chat_button = true;
		}

		public override void willAppear()
		{
			base.willAppear();
			_chat_button = true;

			_member_select = new Dictionary<string, bool>();
			foreach (KeyValuePair<string, CCFriendData> item in _weldaren._friend_info.friends) {
				// The preselected friend is kept out of the map because onChat adds it separately
				// whenever it is non-empty.
				if ( item.Value.unique_id == _navigation._chat_select_unique_id ) {
					continue;
				}
				_member_select[item.Value.unique_id] = false;
			}
		}

		public override void checkStatusSuccess(UICCState uiccs)
		{
			// The returned group id becomes the current chat, and the status is reset to 0 so the
			// group view shows its input area.
			string group_id = uiccs._ccs.responsData["group_id"].ToString();
			_navigation._chat_type = WeldarenDefine.CHAT_ID_TYPE_GROUP;
			_navigation._chat_unique_id = group_id;
			_navigation._chat_name = string.Empty;
			_navigation._chat_group_status = 0;
			_navigation.pushView(_navigation.getView(WeldarenViewType.kChatGroup));
			_chat_button = true;
			_group_name = string.Empty;
		}

		public override void checkStatusError(UICCState uiccs)
		{
			// Code 42027 shows the server's detail message. Any other failure shows a fixed
			// message under code 501. Both paths re-enable the start button.
			if ( uiccs._ccs.result.code == 42027 ) {
				_navigation._error_code = 42027;
				_navigation._error_message = uiccs._ccs.result.detail_message;
				_navigation.pushView(_navigation.getView(WeldarenViewType.kError));
			}
			else {
				_navigation._error_code = 501;
				_navigation._error_message = "カプトークの作成ができません。\n" +
					"時間をおいて、再度お試しください。";
				_navigation.pushView(_navigation.getView(WeldarenViewType.kError));
			}
			_chat_button = true;
		}

		public override void onChat()
		{
			List<string> member_list = new List<string>();

			foreach (KeyValuePair<string, bool> item in _member_select) {
				if ( item.Value ) {
					member_list.Add(item.Key);
				}
			}

			if ( _navigation._chat_select_unique_id != string.Empty ) {
				member_list.Add(_navigation._chat_select_unique_id);
			}
			
			// Example: no checked boxes and an empty preselected id give a count of 0 and a
			// prompt. One checked friend gives 1 and opens that chat. One checked friend plus a
			// preselected id gives 2 and creates a group.
			if ( member_list.Count == 0 ) {
				_navigation._message = "メンバーを指定してください。";
				_navigation.pushView(_navigation.getView(WeldarenViewType.kMessage));
				return;
			}

			if ( member_list.Count >= 2 ) {
				_chat_button = false; // 結果が返ってくるまでボタンを無効にする
				addCCState(_weldarenManager.ChatGroupNew(_group_name, 0, string.Empty, member_list));
			}
			else {
				_navigation._chat_unique_id = member_list[0];
				_navigation._chat_name = string.Empty; // ニックネームを使用する
				_navigation.pushView(_navigation.getView(WeldarenViewType.kChatFriend));
				_group_name = string.Empty;
			}
		}

		public override void renderCore()
		{
			string[] hint = new string[2]
			{
				"カプトークするカプトモを選択してください。",
				"「開始」で選択したカプトモとカプトークを開始します。",
			};
			drawContentHint(hint);

			Rect rect;

			drawSectionTitle("グループ名入力");
			rect = getAreaH(120);
			drawImage(rect, _resource._texture_bg);

			rect = getRect(20, 20, _layout_width - 40, 80);
			_group_name = textField2(rect, _group_name, 36, 18); // グループ名入力
			if ( _group_name == string.Empty ) {
				labelLTr(rect, "  グループ名");
			}

			drawSectionSeparator();


			drawSectionTitle("カプトモリスト");

			// The check uses the selection map, so a friend list that holds only the preselected
			// friend also shows the empty label.
			if ( _member_select.Count == 0 ) {

				rect = getAreaH(80);
				// カプトモがいない場合
				label(rect, "カプトモはいません");
			
			}
			else {
				// カプトモ一覧を取得
				Dictionary<string, CCFriendData> friends = _weldaren._friend_info.friends;
				// メニューを描画
				setStartItemSeparator();
				foreach (KeyValuePair<string, CCFriendData> item in friends) {
					if ( ! _member_select.ContainsKey(item.Key) ) {
						continue;
					}
					
					// ブロック機能
					if ( isBlockFriend(item.Key) ) {
						continue;
					}

					drawItemSeparator();
					
					string item_unique_id = item.Key;
					string icon = friends[item_unique_id].icon;
					// The display name falls back from label name to nickname to unique id, moving
					// on whenever a value is empty.
					string name = friends[item_unique_id].labelname;
					if ( name == string.Empty ) {
						name = friends[item_unique_id].nickname;
					}
					if ( name == string.Empty ) {
						name = friends[item_unique_id].unique_id;
					}
					string comment = friends[item_unique_id].comment;
					drawItemBase(104, icon, name, comment);
					
					rect = getRect(20, 30, 84, 84);
					if ( _member_select[item_unique_id] == true ) {
						if ( drawImageButton(rect, _resource._texture_checkbox_on) ) {
							_member_select[item_unique_id] = false;
						}
					}
					else {
						if ( drawImageButton(rect, _resource._texture_checkbox_off) ) {
							_member_select[item_unique_id] = true;
						}
					}
				}
				drawSectionSeparator();
			}
		}
	}
}
