/*
 * Lists the users the user put aside as "later" and lets each one be taken off that list.
 * willAppear starts a refresh of _weldaren._user_ignore, and renderCore draws the ignores
 * dictionary on every GUI pass. A removal sends the request and moves to the friend view.
 */
namespace Weldaren
{
    using System.Collections.Generic;
    using UnityEngine;
    using WebSocket4Net;

    public class VCFriendIgnoreView : VCViewBase
    {
        public VCFriendIgnoreView()
        {
            register(WeldarenViewType.kFriendIgnore);

            _title = "あとでユーザーリスト";
            _left_menu_button = true;
            _right_menu_button = true;
        }

        public override void willAppear()
        {
            base.willAppear();
            _weldarenManager.RefreshUserIgnore();
        }

        public override void renderCore()
        {
            Dictionary<string, CCUserIgnoreData> ignores = _weldaren._user_ignore.ignores;

            int count = ignores.Count;

            if (count == 0)
            {
                drawMessage("あとでユーザーはいません。", TextAnchor.MiddleCenter);
                drawSectionSeparator();
                return;
            }

            // The keys are copied into an array so the rows can be indexed by position instead of
            // being enumerated from the dictionary directly.
            string[] keys = new string[count];
            ignores.Keys.CopyTo(keys, 0);

            setStartItemSeparator();

            for (int i = 0; i < count; i++)
            {
                // Any copied key that is no longer in ignores at lookup time is skipped instead of
                // being indexed.
                if (!ignores.ContainsKey(keys[i]))
                {
                    continue;
                }

                drawItemSeparator();

                string icon = ignores[keys[i]].icon;
                string nickname = ignores[keys[i]].nickname;
                string message = ignores[keys[i]].message;
                drawItemBase(0.0f, icon, nickname, message, 120.0f, ignores[keys[i]].unique_id);

                float iPos1 = 120.0f;
                float width = getLayoutWidth();
                // The button is placed 32 below the 120-unit offset given to drawItemBase and
                // starts 420 from the right edge. Its width is taken from _profile_nickname_width.
                Rect rect = getRect(width - 420.0f, iPos1 + 32.0f, _profile_nickname_width, 80.0f);


                if (drawRoundButton(rect, "あとでを解除する", 1.0f))
                {
                    _weldarenManager.UserIgnoreRemove(keys[i]);
                    _navigation.pushView(_navigation.getView(WeldarenViewType.kFriend));
                }
            }

            drawSectionSeparator();
        }
    }
}
