/*
 * Lists the friends whose attribute is kHidden and lets each one be shown again by setting the
 * attribute to kFriend. Like the block list, it filters the friend dictionary on every render and
 * moves to the friend view after a change.
 */
namespace Weldaren
{
    using System.Collections.Generic;
    using UnityEngine;
    using WebSocket4Net;

    public class VCFriendHiddenView : VCViewBase
    {
        public VCFriendHiddenView()
        {
            register(WeldarenViewType.kFriendHidden);

            _title = "非表示中のカプトモ";
            _left_menu_button = true;
            _right_menu_button = true;
        }

        public override void renderCore()
        {
            Dictionary<string, CCFriendData> friends = _weldaren._friend_info.friends;

            int count = 0;
            List<string> keys = new List<string>();

            foreach (KeyValuePair<string, CCFriendData> pair in friends)
            {
                // Only friends whose attribute is exactly kHidden are included. Blocked and normal
                // friends are left out.
                if (pair.Value.attribute == (long)WeldarenAttributeType.kHidden)
                {
                    count++;
                    keys.Add(pair.Key);
                }
            }

            if (count == 0)
            {
                drawMessage("非表示中のカプトモはいません。", TextAnchor.MiddleCenter);
                drawSectionSeparator();
                return;
            }

            setStartItemSeparator();

            for (int i = 0; i < count; i++)
            {
                drawItemSeparator();
                // The name falls back from labelname to nickname and then to unique_id. No comment
                // is shown for hidden friends.
                string nickname = friends[keys[i]].labelname;
				if (nickname == string.Empty) {
					nickname = friends[keys[i]].nickname;
				}
                if (nickname == string.Empty)
                {
                    nickname = friends[keys[i]].unique_id;
                }
                drawItemBase(0.0f, friends[keys[i]].icon, nickname, string.Empty, 0.0f, friends[keys[i]].unique_id);

                float width = getLayoutWidth();
                // This button is wider (150) than the block list's, so it starts at width - 170 to
                // keep the same 20-unit right margin.
                Rect rect = getRect(width - 170.0f, 32.0f, 150.0f, 80.0f);
                if (drawRoundButton(rect, "再表示", 1.0f))
                {
                    _weldarenManager.FriendAtrribute(keys[i], (long)WeldarenAttributeType.kFriend);
                    _navigation.pushView(_navigation.getView(WeldarenViewType.kFriend));
                }
            }

            drawSectionSeparator();
        }
    }
}
