/*
 * Two views act on the members of the group chat named by the navigator's chat id: one blocks a
 * member and one invites friends. Each requests the member list on appear and draws nothing until
 * the member info for that chat is present. A button press sends one request and pops the view.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Weldaren
{
	public class VCChatBlockView : VCViewBase
	{
		public VCChatBlockView() : base()
		{
			register(WeldarenViewType.kChatBlock);
			
			_title = "ブロックリストに入れるメンバーの指定";
			_back_button = true;
		}
		
		public override void willAppear()
		{
			base.willAppear();

			_weldarenManager.ChatGroupMemberList(_navigation._chat_unique_id);
		}
		
		public override void renderCore()
		{
			CCGroupMemberInfo member_info = _weldarenManager.GetGroupMemberInfo();

			if(member_info.group_members == null)
			{
				return ;
			}
			if(member_info.group_members.ContainsKey(_navigation._chat_unique_id) == false)
			{
				return ;
			}

			Dictionary<string, CCGroupMemberData> group_members = member_info.group_members[_navigation._chat_unique_id];

			// カプトモ分描画する
			Rect rect = new Rect();
			setStartItemSeparator();
			// Only members other than the signed-in user who are also friends get a row, showing
			// nickname and unique id.
			foreach(KeyValuePair<string, CCGroupMemberData> pair in group_members)
			{
				//条件にそぐわないカプトモは処理を飛ばす
				string target_uki = pair.Value.unique_id;
				//・自分
				if (target_uki == _weldarenManager.GetProfileData(string.Empty).unique_id)
				{
					continue;
				}
				//・フレンドでないとき
				if (!_weldaren._friend_info.friends.ContainsKey(target_uki))
				{
					continue;
				}

				drawItemSeparator();

				string icon = pair.Value.icon;
				string name = pair.Value.nickname;	// ニックネームを表示する.
				string comment = pair.Value.unique_id;
				drawItemBase(0, icon, name, comment, 0);

				float width = getLayoutWidth();
				rect = getRect (width - 220, 32, 200, 80);
				if(drawRoundButton(rect, "ブロック", 1f))
				{
					// The view then closes at once, without waiting for the request to finish.
					_weldarenManager.FriendAtrribute(target_uki, (long)WeldarenAttributeType.kBlock);
					_navigation.ascend ();
				}
			}
			drawSectionSeparator();
		}
	}

	public class VCChatAddFriendView : VCViewBase
	{
		public VCChatAddFriendView() : base()
		{
			register(WeldarenViewType.kChatAddFriend);
			
			_title = "カプトークに招待";
			_back_button = true;
		}
		
		public override void willAppear()
		{
			base.willAppear();
			_weldarenManager.ChatGroupMemberList(_navigation._chat_unique_id);

			// _dic refers to the friend dictionary itself, and friend_id takes a snapshot of its
			// keys in enumeration order; with no friends the arrays are left as they were.
			_dic = _weldaren._friend_info.friends;
			int cnt = _dic.Count;
			if (cnt > 0)
			{
				selected = new bool[cnt];
				friend_id = new string[cnt];
				_dic.Keys.CopyTo(friend_id,0);
				for (int i=0; i<cnt; i++)
				{
					selected[i] = false;
				}
			}

		}
		private bool[] selected;
		private string[] friend_id;
		private Dictionary<string, CCFriendData> _dic = new Dictionary<string, CCFriendData>();
		
		public override void renderCore ()
		{
			string[] hint = {"カプトークに招待するカプトモを選択してください。"};
			drawContentHint(hint);

			Rect rect;
			
			int cnt = _dic.Count;
			// With no friends at all, the same empty message is drawn as when every friend is
			// already a member.
			if (cnt == 0)
			{
				rect = getAreaH(160);
				drawImage (rect, _resource._texture_bg);
				label (rect, "招待できるカプトモはいません");
				drawSectionSeparator();
				return ;
			}

			float width = getLayoutWidth ();
			
			int valid_count = 0;


			CCGroupMemberInfo member_info = _weldarenManager.GetGroupMemberInfo();

			if(member_info.group_members == null)
			{
				return ;
			}
			if(member_info.group_members.ContainsKey(_navigation._chat_unique_id) == false)
			{
				return ;
			}

			Dictionary<string, CCGroupMemberData> group_members = member_info.group_members[_navigation._chat_unique_id];



			setStartItemSeparator();
			for(int n = 0; n < cnt; n++)
			{
				string target_uki = friend_id[n];

				//条件にそぐわないカプトモは処理を飛ばす

				//・すでに招待済みカプトモ
				if (group_members.ContainsKey(target_uki))
				{
					// Friends already in the group are skipped and not counted, so valid_count
					// counts only friends who can be invited.
					continue;
				}

				valid_count ++;

				drawItemSeparator();
				
				string icon = _dic[friend_id[n]].icon;
				// The display name falls back from the label name to the nickname and then to the
				// unique id, each time the previous one is empty.
				string name = _dic[friend_id[n]].labelname;
				if (name == string.Empty) { name = _dic[friend_id[n]].nickname; }
				if (name == string.Empty) { name = _dic[friend_id[n]].unique_id; }
				
				string comment = _dic[friend_id[n]].comment;
				drawItemBase(0, icon, name, comment, 0);
				
				rect = getRect(width - 120, 32, 100, 80);
				
				if(drawRoundButton(rect, "招待", 1f))
				{
					// Sends the add request and pops at once, without waiting for the result.
					_weldarenManager.ChatGroupMemberAdd(_navigation._chat_unique_id, _dic[target_uki].unique_id);
					_navigation.ascend ();
				}
			}

			// 該当なしの場合
			if (valid_count == 0)
			{
				rect = getAreaH(160);
				drawImage (rect, _resource._texture_bg);
				label (rect, "招待できるカプトモはいません");
				drawSectionSeparator();
				return ;
			}

			drawSectionSeparator();
		}
	}
}
