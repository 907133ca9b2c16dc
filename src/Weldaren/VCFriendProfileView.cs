/*
 * A placeholder view that starts a profile fetch for _navigation._friend_profile_unique_id when it
 * appears and shows a "loading" message in the meantime. On success it pushes the profile result
 * view. On failure it marks itself for discarding and pushes the error view.
 */
namespace Weldaren
{
    using UnityEngine;
    using WebSocket4Net;

    internal class VCFriendProfileView : VCViewBase
    {
        public VCFriendProfileView()
        {
            register(WeldarenViewType.kFriendProfile);

            _title = "プロフィール取得中";
        }

        public override void willAppear()
        {
            base.willAppear();

            string unique_id = _navigation._friend_profile_unique_id;

            // The returned state is tracked so its completion comes back through
            // checkStatusSuccess or checkStatusError.
            addCCState(_weldarenManager.RefreshProfile(unique_id));
        }

        public override void checkStatusSuccess(UICCState uiccs)
        {
            _navigation.pushView(_navigation.getView(WeldarenViewType.kFriendProfileResult));
        }

        public override void checkStatusError(UICCState uiccs)
        {
            // Set before pushing the error view so that this loading view is flagged for
            // discarding rather than being returned to.
            _navigation._discard_parent_view = true;
            _navigation._error_code = 301;
            _navigation._error_message = "プロフィールの取得に失敗しました。\n時間をおいて、再度お試しください。";
            _navigation.pushView(_navigation.getView(WeldarenViewType.kError));
        }

        public override void renderCore()
        {
            getAreaH(20.0f);

            drawMessage("プロフィール取得中です。", TextAnchor.MiddleCenter);
            drawSectionSeparator();
        }
    }
}
