/*
 * Shows every tag as a checkbox row for the friend in _navigation._friend_unique_id and sends a
 * one-item update when a box is toggled. willAppear builds a map of the tags that have names.
 * renderCore reads each box's state from _weldaren._friend_tag_free on every GUI pass, so a toggle
 * appears only after that data is updated.
 */
namespace Weldaren
{
    using System.Collections.Generic;
    using UnityEngine;
    using WebSocket4Net;

    public class VCFriendTagView : VCViewBase
    {
        /// <summary>
        /// Maps tag_id to a non-empty tag_name and is rebuilt on each appearance. Here it is used
        /// only for its count, to decide whether the empty message is shown.
        /// </summary>
        private Dictionary<long, string> _free_tag_name;

        public VCFriendTagView()
        {
            register(WeldarenViewType.kFriendTag);

            _title = "自由タグ関連付け";
            _back_button = true;
        }

        public override void willAppear()
        {
            base.willAppear();

            _free_tag_name = new Dictionary<long, string>();

            int count = _weldaren._tag_info.tags.Count;
            for (int i = 0; i < count; i++)
            {
                // Tags with an empty name are left out of the map. When every tag is unnamed, the
                // count is zero and the empty message is shown.
                if (_weldaren._tag_info.tags[i].tag_name != string.Empty)
                {
                    _free_tag_name[_weldaren._tag_info.tags[i].tag_id] = _weldaren._tag_info.tags[i].tag_name;
                }
            }
        }

        public override void renderCore()
        {
            Rect rect;

            string[] hintmessage = new string[] {"関連付ける自由タグをチェックしてください。"};
            drawContentHint(hintmessage);

            int count = _free_tag_name.Count;

            if (count == 0)
            {
                drawMessage("自由タグはありません。", TextAnchor.MiddleCenter);
                drawSectionSeparator();
                return;
            }

            // The tags are re-keyed by tag_id in a SortedDictionary so the rows always appear in
            // ascending id order. A duplicate id keeps only the last tag.
            SortedDictionary<long, CCTagData> tags = new SortedDictionary<long, CCTagData>();

            foreach (CCTagData tag in _weldaren._tag_info.tags) {
                tags[tag.tag_id] = tag;
            }

            setStartItemSeparator();

            foreach (KeyValuePair<long, CCTagData> tag in tags)
            {
                drawItemSeparator();

                CCTagData data = tag.Value;
                long key = data.tag_id;
                long check = 0;

                // A box counts as checked only when the friend has an entry for this tag and its
                // alive value is kSet. A missing friend or tag means unchecked.
                if (_weldaren._friend_tag_free.friend_tag_frees.ContainsKey(_navigation._friend_unique_id) &&
                    _weldaren._friend_tag_free.friend_tag_frees[_navigation._friend_unique_id].ContainsKey(key) &&
                    _weldaren._friend_tag_free.friend_tag_frees[_navigation._friend_unique_id][key].alive == (long)WeldarenTagAliveType.kSet)
                {
                    check = (long)WeldarenTagAliveType.kSet;
                }

                rect = getAreaH(142.0f);
                drawImage(rect, _resource._texture_item_bg);

                rect = getRect(20.0f, 30.0f, 84.0f, 84.0f);

                // Exactly one of the two image buttons is drawn, and pressing it flips the state:
                // kSet becomes kRelease, and anything else becomes kSet.
                bool pushed = false;
                if (check == (long)WeldarenTagAliveType.kSet)
                {
                    if (drawImageButton(rect, _resource._texture_checkbox_on))
                    {
                        check = (long)WeldarenTagAliveType.kRelease;
                        pushed = true;
                    }
                }
                else
                {
                    if (drawImageButton(rect, _resource._texture_checkbox_off))
                    {
                        check = (long)WeldarenTagAliveType.kSet;
                        pushed = true;
                    }
                }

                if (pushed)
                {
                    CCTagAliveData tmpData = new CCTagAliveData();
                    tmpData.alive = check;
                    tmpData.tag_id = key;
                    // The manager takes a list, but each press sends only the single changed tag.
                    List<CCTagAliveData> bundle = new List<CCTagAliveData>();
                    bundle.Add(tmpData);
                    _weldarenManager.FriendTag(_navigation._friend_unique_id, bundle);
                }


                rect = getRect(124.0f, 31.0f, getLayoutWidth() - 144.0f, 80.0f);
                drawLabel(rect, data.tag_name, 36.0f, TextAnchor.MiddleLeft, _button_font_color);
            }

            drawSectionSeparator();
        }
    }
}
