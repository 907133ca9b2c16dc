/*
 * Shows the content invites received by the user as a list and lets each one be deleted.
 * willAppear asks the manager to refresh the invite data, and renderCore redraws the list from
 * _weldaren._content_invite_info on every GUI pass. Deleting an invite sends the removal request
 * and then moves to the friend view.
 */
namespace Weldaren
{
    using UnityEngine;
    using WebSocket4Net;

    public class VCFriendAcceptView : VCViewBase
    {
        public VCFriendAcceptView()
        {
            register(WeldarenViewType.kFriendAccept);

            _title = "招待受け取り情報";
            _left_menu_button = true;
            _right_menu_button = true;
        }

        public override void willAppear()
        {
            base.willAppear();
            // The refresh is only started here, so the first frames may still render the invite
            // data held before it.
            _weldarenManager.RefreshContentInvite();
        }

        public override void renderCore()
        {
            // The loop bound comes from the info's count field rather than from the list's length,
            // so the two are expected to agree.
            int count = (int)_weldaren._content_invite_info.count;

            if (count == 0)
            {
                drawMessage("招待が届いているゲームはありません。", TextAnchor.MiddleCenter);
                drawSectionSeparator();
                return;
            }

            setStartItemSeparator();

            for (int i = 0; i < count; i++)
            {
                drawItemSeparator();

                string uniqueId = _weldaren._content_invite_info.content_invites[i].unique_id;
                string contentId = _weldaren._content_invite_info.content_invites[i].content_id;
                string icon = _weldaren._content_invite_info.content_invites[i].icon;

                string nickname = _weldaren._content_invite_info.content_invites[i].nickname;
                // An invite whose sender has no nickname is shown under its unique_id, so the row
                // never has a blank name.
                if (nickname == string.Empty)
                {
                    nickname = uniqueId;
                }

                string message = _weldaren._content_invite_info.content_invites[i].message;

                drawItemBase(0.0f, icon, nickname, message, 120.0f, string.Empty);

                float width = getLayoutWidth();
                float iPos1 = 120.0f;
                // The button sits inside the taller item area. drawItemBase was given 120, and the
                // button is placed 32 below that offset, at x = width - 140 with width 120, which
                // leaves a 20-unit right margin.
                Rect rect = getRect(width - iPos1 - 20.0f, iPos1 + 32.0f, 120.0f, 80.0f);
                if (drawRoundButton(rect, "削除", 1.0f))
                {
                    _weldaren._weldarenManager.ContentInviteRemove(uniqueId, contentId);
                    _navigation.pushView(_navigation.getView(WeldarenViewType.kFriend));
                }
            }

            drawSectionSeparator();
        }
    }
}
