/*
 * Lists the friend requests the user has sent and lets each one be cancelled. willAppear starts
 * loading the sent requests, and renderCore draws every entry in that dictionary whose key is not
 * already a friend.
 */
namespace Weldaren
{
    using System.Collections.Generic;
    using UnityEngine;
    using WebSocket4Net;

    public class VCFriendRequestView : VCViewBase
    {
        /// <summary>
        /// This field is not read anywhere in the shown code.
        /// </summary>
        public string _search_name = string.Empty;

        public VCFriendRequestView()
        {
            register(WeldarenViewType.kFriendRequest);

            _title = "申請中のカプトモ候補";
            _left_menu_button = true;
            _right_menu_button = true;
        }

        public override void willAppear()
        {
            base.willAppear();
            _weldarenManager.LoadFriendRequestSend();
        }

        public override void renderCore()
        {
            Rect rect;

            Dictionary<string, CCFriendRequestSendData> sends = _navigation._weldaren._friend_request_send.friend_request_sends;


            int count = sends.Count;

            if (count == 0)
            {
                drawMessage("申請中のカプトモ候補はいません。", TextAnchor.MiddleCenter);
                drawSectionSeparator();
                return;
            }

            string[] keys = new string[count];
            sends.Keys.CopyTo(keys, 0);
            // Counts only the rows actually drawn, since entries for users who are already friends
            // are skipped.
            int icount = 0;

            setStartItemSeparator();

            for (int i = 0; i < count; i++)
            {
                // A request to someone who is already a friend is left out, because the request
                // has in effect been accepted.
                if (_weldaren._friend_info.friends.ContainsKey(keys[i]))
                {
                    continue;
                }

                icount++;

                drawItemSeparator();

                string icon = sends[keys[i]].icon;
                string nickname = sends[keys[i]].nickname;

                if (nickname == string.Empty)
                {
                    nickname = sends[keys[i]].unique_id;
                }

                string message = sends[keys[i]].message;
                drawItemBase(0.0f, icon, nickname, message, 0.0f, sends[keys[i]].unique_id);

                float width = getLayoutWidth();
                rect = getRect(width - 120.0f, 32.0f, 100.0f, 80.0f);
                if (drawRoundButton(rect, "取消", 1.0f))
                {
                    // The cancellation is keyed by the entry's unique_id field, not by the
                    // dictionary key, so the two must match.
                    _weldarenManager.FriendRequestCancel(sends[keys[i]].unique_id);
                    _navigation.pushView(_navigation.getView(WeldarenViewType.kFriend));
                }
            }

            // This second empty check covers the case where every entry was skipped. Example: 2
            // sent requests, both now friends, give count 2 and icount 0, so the empty message is
            // shown below the start separator.
            if (icount == 0)
            {
                drawMessage("申請中のカプトモ候補はいません。", TextAnchor.MiddleCenter);
                drawSectionSeparator();
                return;
            }

            drawSectionSeparator();
        }
    }
}
