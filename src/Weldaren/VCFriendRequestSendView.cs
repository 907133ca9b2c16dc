/*
 * Lets the user write a message and send a friend request to _navigation._request_friend_id. The
 * text is prefilled from navigation, the request state is tracked through addCCState, and the
 * result sends the user either to a confirmation message or to the error view.
 */
namespace Weldaren
{
    using UnityEngine;
    using WebSocket4Net;

    public class VCFriendRequestSendView : VCViewBase
    {
        private string _message = string.Empty;

        public VCFriendRequestSendView()
        {
            register(WeldarenViewType.kFriendRequestSend);

            _title = "カプトモ申請メッセージ";
            _back_button = true;
        }

        public override void willAppear()
        {
            base.willAppear();

            // Each appearance replaces any text left over from before with the text stored in
            // navigation.
            _message = _navigation._request_text;
        }

        public override void checkStatusSuccess(UICCState uiccs)
        {
            _message = string.Empty;
            // These flags tell navigation that, after the message, this view should be dropped and
            // control should go to the friend view.
            _navigation._discard_parent_view = true;
            _navigation._message_parent_view = true;
            _navigation._message_parent_view_type = WeldarenViewType.kFriend;
            _navigation._message = "カプトモ申請しました。";
            _navigation.pushView(_navigation.getView(WeldarenViewType.kMessage));
        }

        public override void checkStatusError(UICCState uiccs)
        {
            // One specific server result code is replaced by a local error code and a fixed
            // message about unusable characters. Every other result passes the server's code and
            // detail text through.
            if (uiccs._ccs.result.code == 42027)
            {
                _navigation._error_code = 402;
                _navigation._error_message = "申請メッセージに利用できない文字列が含まれています。\nメッセージ内容をご確認ください。";
                _navigation.pushView(_navigation.getView(WeldarenViewType.kError));
            }
            else
            {
                _navigation._error_code = uiccs._ccs.result.code;
                _navigation._error_message = uiccs._ccs.result.detail_message;
                _navigation.pushView(_navigation.getView(WeldarenViewType.kError));
            }
        }

        public override void renderCore()
        {
            drawSectionTitle("カプトモ申請メッセージ");

            Rect rect;

            Rect bgRect = getAreaH(300.0f);
            drawImage(bgRect, _resource._texture_bg);

            rect = getRect(20.0f, 0.0f, 680.0f, 100.0f);

            _message = drawTextArea(rect, _message, 36);

            // The button is centred horizontally: with a layout width of 720, it starts at (720 -
            // 200) / 2 = 260.
            rect = getRect((_layout_width - 200.0f) / 2.0f, 160.0f, 200.0f, 80.0f);
            if (drawRoundButton(rect, "申請", 1.0f))
            {
                addCCState(_weldarenManager.FriendRequest(_navigation._request_friend_id, _message, 1));
            }

            drawSectionSeparator();
        }
    }
}
