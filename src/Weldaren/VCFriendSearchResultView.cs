/*
 * Shows the results of a user search held in _weldaren._user_search and offers a request button
 * for each user who has not already been sent a request. Pressing it stores the user's id in
 * navigation and opens the request message view.
 */
namespace Weldaren
{
    using System.Collections.Generic;
    using UnityEngine;
    using WebSocket4Net;

    public class VCFriendSearchResultView : VCViewBase
    {
        public string _search_name = string.Empty;

        public VCFriendSearchResultView()
        {
            register(WeldarenViewType.kFriendSearchResult);

            _title = "カプトモ追加";
            _back_button = true;
        }

        public override void renderCore()
        {
            Rect rect;

            long count = _navigation._weldaren._user_search.count;

            // The loop below trusts this count as the number of entries in users.
            if (count == 0)
            {
                drawMessage("条件に一致するカプトモはいません。\n条件を変えて再度検索をおこなってください。", TextAnchor.MiddleCenter);
                drawSectionSeparator();
                return;
            }

            CCUserSearch user_search = _navigation._weldaren._user_search;

            int icount = 0;

            setStartItemSeparator();

            for (int i = 0; i < count; i++)
            {
                // The sent-requests dictionary is read on every iteration, so users who already
                // have a sent request are hidden.
                Dictionary<string, CCFriendRequestSendData> sends = _navigation._weldaren._friend_request_send.friend_request_sends;

                if (sends.ContainsKey(user_search.users[i].unique_id))
                {
                    continue;
                }

                icount++;

                drawItemSeparator();

                drawItemBase(0.0f, user_search.users[i].icon, user_search.users[i].nickname, string.Empty, 0.0f, user_search.users[i].unique_id);

                float width = getLayoutWidth();
                rect = getRect(width - 120.0f, 32.0f, 100.0f, 80.0f);
                if (drawRoundButton(rect, "申請", 1.0f))
                {
                    // The id has to be set before the push, because the request-send view reads it
                    // when it sends the request.
                    _navigation._request_friend_id = user_search.users[i].unique_id;
                    _navigation.pushView(_navigation.getView(WeldarenViewType.kFriendRequestSend));
                }
            }

            // Shown when every result was filtered out. Example: 3 hits, all already requested,
            // give icount 0.
            if (icount == 0)
            {
                drawMessage("条件に一致するカプトモはいません。\n条件を変えて再度検索をおこなってください。", TextAnchor.MiddleCenter);
                drawSectionSeparator();
                return;
            }

            drawSectionSeparator();
        }
    }
}
