/*
 * Offers two searches, one by unique_id (the friend pass) and one by nickname, each with its own
 * text field and button. Both call UserSearch with a start of 0 and WeldarenCommon.MAX_COUNT, and
 * the returned state is tracked so that success pushes the result view and failure pushes the
 * error view with the server's code and text.
 */
namespace Weldaren
{
    using UnityEngine;
    using WebSocket4Net;

    public class VCFriendSearchView : VCViewBase
    {
        private string _nickname = string.Empty;
        private string _unique_id = string.Empty;

        public VCFriendSearchView()
        {
            register(WeldarenViewType.kFriendSearch);

            _title = "カプトモ検索";
            _left_menu_button = true;
            _right_menu_button = true;
        }

        public override void willAppear()
        {
            base.willAppear();

            // The sent requests are loaded here so that the result view can hide users who have
            // already been sent a request.
            _weldarenManager.LoadFriendRequestSend();

            // Navigation can prefill either field. The values are copied here and then cleared so
            // they apply only to this one appearance.
            _unique_id = _navigation._search_unique_id;
            _nickname = _navigation._search_nickname;

            _navigation._search_unique_id = string.Empty;
            _navigation._search_nickname = string.Empty;
        }

        public override void checkStatusSuccess(UICCState uiccs)
        {
            _navigation.pushView(_navigation.getView(WeldarenViewType.kFriendSearchResult));
        }

        public override void checkStatusError(UICCState uiccs)
        {
            _navigation._error_code = uiccs._ccs.result.code;
            _navigation._error_message = uiccs._ccs.result.detail_message;
            _navigation.pushView(_navigation.getView(WeldarenViewType.kError));
        }

        public override void renderCore()
        {
            Rect rect;

            Rect bgRect = getAreaH(500.0f);

            drawImage(bgRect, _resource._texture_bg);

            float width = getLayoutWidth();
            // The search button is 100 wide, placed at width - 120. The text field spans from 20
            // to width - 140, leaving a 20-unit gap between them.
            float ckRight = 100.0f;

            rect = getRect(20.0f, 30.0f, width, 80.0f);
            labelL(rect, "カプトモパスで検索");

            rect = getRect(20.0f, 130.0f, width - ckRight - 60.0f, 80.0f);
            _unique_id = textField(rect, _unique_id);

            rect = getRect(width - ckRight - 20.0f, 130.0f, ckRight, 80.0f);
            if (drawRoundButton(rect, "検索", 1.0f))
            {
                // The search term is sent as typed, with no check on an empty value.
                addCCState(_navigation._weldaren._weldarenManager.UserSearch((long)WeldarenFriendSearchType.kUniqueId, _unique_id, 0, WeldarenCommon.MAX_COUNT));
            }

            // The nickname block repeats the same layout 220 units lower.
            float height2 = 220.0f;

            rect = getRect(20.0f, height2 + 30.0f, width, 80.0f);
            labelL(rect, "カプネームで検索");

            rect = getRect(20.0f, height2 + 130.0f, width - ckRight - 60.0f, 80.0f);
            _nickname = textField(rect, _nickname);

            rect = getRect(width - ckRight - 20.0f, height2 + 130.0f, ckRight, 80.0f);
            if (drawRoundButton(rect, "検索", 1.0f))
            {
                addCCState(_navigation._weldaren._weldarenManager.UserSearch((long)WeldarenFriendSearchType.kNickname, _nickname, 0, WeldarenCommon.MAX_COUNT));
            }

            drawSectionSeparator();
        }
    }
}
