/*
 * Lists the received friend requests that are still pending and offers approve, reject and "later"
 * replies for each. willAppear starts loading the received requests. renderCore shows a hint,
 * filters the entries on every GUI pass, and moves to the friend view after any reply.
 */
namespace Weldaren
{
    using System.Collections.Generic;
    using UnityEngine;
    using WebSocket4Net;

    public class VCFriendReserveView : VCViewBase
    {
        public VCFriendReserveView()
        {
            register(WeldarenViewType.kFriendReserve);

            _title = "保留中のカプトモ候補";
            _left_menu_button = true;
            _right_menu_button = true;
        }

        public override void willAppear()
        {
            base.willAppear();
            _weldarenManager.LoadFriendRequestRecieve();
        }

        public override void renderCore()
        {
            Rect rect;

            // The early empty check uses the raw count, before any filtering. Entries filtered out
            // later are handled by icount below.
            int count = _navigation._weldaren._friend_request_recieve.friend_request_receives.Count;

            if (count == 0)
            {
                drawMessage("保留中のカプトモ候補はいません。", TextAnchor.MiddleCenter);
                drawSectionSeparator();
                return;
            }

            string[] hintMessage = new string[]{
			"「承認」を選択するとカプトモリストに入ります。",
			"「拒否」を選択すると今回の申請を拒否します。",
			"「あとで」を選択するとあとでユーザーリストに入ります。"};

            drawContentHint(hintMessage);

            Dictionary<string, CCFriendRequestReceiveData> receives = _navigation._weldaren._friend_request_recieve.friend_request_receives;


            // The keys are copied into an array so the entries can be read by index while the
            // replies are being sent.
            string[] keys = new string[count];
            receives.Keys.CopyTo(keys, 0);

            int icount = 0;

            setStartItemSeparator();

            for (int i = 0; i < count; i++)
            {
                // Only requests whose status is still kRequest are listed. Requests that already
                // have any other status are hidden.
                if (receives[keys[i]].status != (long)WeldarenFriendRequestStatusType.kRequest)
                {
                    continue;
                }

                // A sender who is already a friend is skipped, even if the request is still marked
                // as pending.
                if (_weldaren._friend_info.friends.ContainsKey(keys[i]))
                {
                    continue;
                }

                icount++;

                drawItemSeparator();

                string icon = receives[keys[i]].icon;
                string nickname = receives[keys[i]].nickname;

                if (nickname == string.Empty)
                {
                    nickname = receives[keys[i]].unique_id;
                }

                string message = receives[keys[i]].message;
                // The row is drawn taller by 120, and all three buttons sit 32 below that offset.
                drawItemBase(0.0f, icon, nickname, message, 120.0f, receives[keys[i]].unique_id);

                float width = getLayoutWidth();
                float height1 = 120.0f;

                // The buttons are laid out from the right. With a layout width of 720, approve is
                // at 310, reject at 430 (both 100 wide), and "later" at 550 with width 150, ending
                // 20 from the edge.
                rect = getRect(width - 120.0f - 290.0f, height1 + 32.0f, 100.0f, 80.0f);
                if (drawRoundButton(rect, "承認", 1.0f))
                {
                    _weldarenManager.FriendRequestReply(receives[keys[i]].unique_id, (long)WeldarenFriendRequestReplyType.KAccept);
                    _navigation.pushView(_navigation.getView(WeldarenViewType.kFriend));
                }

                rect = getRect(width - 120.0f - 170.0f, height1 + 32.0f, 100.0f, 80.0f);

                if (drawRoundButton(rect, "拒否", 1.0f))
                {
                    _weldarenManager.FriendRequestReply(receives[keys[i]].unique_id, (long)WeldarenFriendRequestReplyType.kReject);
                    _navigation.pushView(_navigation.getView(WeldarenViewType.kFriend));
                }

                rect = getRect(width - 150.0f - 20.0f, height1 + 32.0f, 150.0f, 80.0f);
                if (drawRoundButton(rect, "あとで", 1.0f))
                {
                    // The "later" reply uses the kBackNumber reply type.
                    _weldarenManager.FriendRequestReply(receives[keys[i]].unique_id, (long)WeldarenFriendRequestReplyType.kBackNumber);
                    _navigation.pushView(_navigation.getView(WeldarenViewType.kFriend));
                }
            }

            // This covers every received entry being filtered out. The message then appears after
            // the hint and the start separator.
            if (icount == 0)
            {
                drawMessage("保留中のカプトモ候補はいません。", TextAnchor.MiddleCenter);
                drawSectionSeparator();
                return;
            }

            drawSectionSeparator();
        }
    }
}
