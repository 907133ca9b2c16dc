/*
 * Lets the user pick the attribute stored for one friend from a single-column grid. It reads the
 * current attribute from _navigation when it appears, sends the new value to the manager when the
 * grid changes, and then returns to the previous view.
 */
namespace Weldaren
{
    using UnityEngine;
    using WebSocket4Net;

    internal class VCFriendAttributeView : VCViewBase
    {
        public int _selection_state;

        public VCFriendAttributeView()
        {
            register(WeldarenViewType.kFriendAttribute);

            _title = "カプトモ属性設定";

            _left_menu_button = false;
            _right_menu_button = false;
            _back_button = true;
        }

        public override void willAppear()
        {
            base.willAppear();

            // The attribute value is used directly as the grid index, so the order of sltItems
            // must match the numeric attribute values.
            _selection_state = (int)_navigation._friend_attribute;
        }

        public override void renderCore()
        {
            Rect bgRect = getAreaH(380.0f);
            drawImage(bgRect, _resource._texture_bg);

            Rect sltRect = getRect(20.0f, 30.0f, getLayoutWidth() - 40.0f, 320.0f);
            string[] sltItems = new string[] { "非表示", "カプトモ", "仲良しカプトモ", "ブロック" };

            // Unity sets GUI.changed when any control changes. Clearing it first means the check
            // below reacts only to the selection grid.
            GUI.changed = false;

            _selection_state = drawSelectionGrid(sltRect, _selection_state, sltItems, 1);

            if (GUI.changed)
            {
                _navigation._friend_attribute = _selection_state;
                _weldarenManager.FriendAtrribute(_navigation._friend_profile_unique_id, _navigation._friend_attribute);
                // Any change, even a click on the already selected entry if the grid reports it,
                // saves the value and leaves at once.
                _navigation.ascend();
            }

            drawSectionSeparator();
        }
    }
}
