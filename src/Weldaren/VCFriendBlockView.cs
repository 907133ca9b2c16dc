/*
 * Lists the friends whose attribute is kBlock and offers a button that sets each one back to
 * kFriend. renderCore filters _weldaren._friend_info.friends on every GUI pass, so it relies on
 * the manager updating that dictionary after a change.
 */
namespace Weldaren
{
    using System.Collections.Generic;
    using UnityEngine;
    using WebSocket4Net;

    public class VCFriendBlockView : VCViewBase
    {
        public VCFriendBlockView()
        {
            register(WeldarenViewType.kFriendBlock);

            _title = "ブロック中のカプトモ";
            _left_menu_button = true;
            _right_menu_button = true;
        }

        public override void renderCore()
        {
            Dictionary<string, CCFriendData> friends = _weldaren._friend_info.friends;


            int count = 0;
            List<string> keys = new List<string>();

            // The matching keys are gathered first so the rows can be drawn by index, and count
            // always equals keys.Count.
            foreach (KeyValuePair<string, CCFriendData> pair in friends)
            {
                if (pair.Value.attribute == (long)WeldarenAttributeType.kBlock)
                {
                    count++;
                    keys.Add(pair.Key);
                }
            }

            if (count == 0)
            {
                drawMessage("ブロック中のカプトモはいません。", TextAnchor.MiddleCenter);
                drawSectionSeparator();
                return;
            }

            setStartItemSeparator();

            for (int i = 0; i < count; i++)
            {
                drawItemSeparator();
				string icon = friends[keys[i]].icon;
                string nickname = friends[keys[i]].labelname;
				// The display name falls back from labelname to nickname and then to unique_id.
				// For example, a friend with no label and nickname "Aki" is shown as "Aki".
				if (nickname == string.Empty) {
					nickname = friends[keys[i]].nickname;
				}
                if (nickname == string.Empty)
                {
                    nickname = friends[keys[i]].unique_id;
                }

                string comment = friends[keys[i]].comment;

                drawItemBase(0.0f, icon, nickname, comment, 0.0f, friends[keys[i]].unique_id);

                float width = getLayoutWidth();
                // The button starts at width - 120 and is 100 wide, leaving a 20-unit right
                // margin. It sits 32 down inside the row that drawItemBase drew.
                Rect rect = getRect(width - 120.0f, 32.0f, 100.0f, 80.0f);
                if (drawRoundButton(rect, "解除", 1.0f))
                {
                    // Unblocking does not restore any earlier attribute. It always writes kFriend.
                    _weldarenManager.FriendAtrribute(keys[i], (long)WeldarenAttributeType.kFriend);
                    _navigation.pushView(_navigation.getView(WeldarenViewType.kFriend));
                }
            }

            drawSectionSeparator();
        }
    }
}
