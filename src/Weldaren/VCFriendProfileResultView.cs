/*
 * Shows a fetched profile and, for a user who is already a friend, lets the label name and memo be
 * edited. willAppear copies the profile and friend data into fields, and renderCore draws them.
 * The edit flow goes onEdit → onEditOk (request sent, buttons paused) → checkStatusSuccess or
 * checkStatusError, which either ends edit mode, returns to editing, or restores the stored
 * values. Buttons for chat, timeline, played content, attribute and tags write their target into
 * _navigation before pushing the next view.
 */
namespace Weldaren
{
    using System.Collections.Generic;
    using UnityEngine;
    using WebSocket4Net;

    internal class VCFriendProfileResultView : VCViewBase
    {
        /// <summary>
        /// When this is zero, the skin, the unique_id, the comment and the played-content button
        /// are all left out.
        /// </summary>
        private long _profile_privacy;

        /// <summary>
        /// Set in willAppear: true when the profile's id is a key in the friend dictionary. Only
        /// friends get the editable label and memo sections and the group settings.
        /// </summary>
        private bool _friend;
        private string _labelname = string.Empty;
        private string _nickname = string.Empty;
        private string _unique_id = string.Empty;
        private string _comment = string.Empty;
        private string _memo = string.Empty;

        private string _icon = string.Empty;

        private string _profile_skin_url = string.Empty;

        public VCFriendProfileResultView()
        {
            register(WeldarenViewType.kFriendProfileResult);

            _title = "フレンドプロフィール";

            _back_button = true;
            _edit_button = true;
            _cancel_button = false;
        }

        public override void willAppear()
        {
            base.willAppear();

            Dictionary<string, CCFriendData> friends = _weldaren._friend_info.friends;

            string unique_id = _navigation._friend_profile_unique_id;

            // The profile is looked up by the id that the loading view has just refreshed.
            CCProfileData pdata = _weldarenManager.GetProfileData(unique_id);

            _icon = pdata.icon;
            _nickname = pdata.nickname;
            _unique_id = pdata.unique_id;
            _comment = pdata.comment;

			_profile_privacy = pdata.profile_privacy;

            _profile_skin_url = pdata.profile_skin_url;

            // A non-friend gets empty label and memo, so getShowName below has only the nickname
            // and id to choose from.
            if (friends.ContainsKey(unique_id))
            {
                _friend = true;
                _labelname = friends[unique_id].labelname;
                _memo = friends[unique_id].memo;
            }
            else
            {
                _friend = false;
                _labelname = string.Empty;
                _memo = string.Empty;
            }

            _title = getShowName(_labelname, _nickname, _unique_id);
        }

        public override void didAppear()
        {
            base.didAppear();

            // Called once this view is on screen, so the parent is discarded only after the switch
            // has happened.
            _navigation.discardParentView();
        }

        public void onEditMode()
        {
            _back_button = false;
            _cancel_button = true;
            _edit_button = true;
            _edit_mode = true;
        }

        /// <summary>
        /// Used while the modify request is pending. Every header button is hidden, but _edit_mode
        /// stays true so the text fields keep their current values.
        /// </summary>
        public void pauseEditMode()
        {
            _back_button = false;
            _cancel_button = false;
            _edit_button = false;
            _edit_mode = true;
        }

        public void exitEditMode()
        {
            _back_button = true;
            _cancel_button = false;
            _edit_button = true;
            _edit_mode = false;
        }

        public override void checkStatusSuccess(UICCState uiccs)
        {
            // Shows a confirmation and ends edit mode. The title is rebuilt because the saved
            // label name may have changed the display name.
            _navigation._message = "更新しました。";
            _navigation.pushView(_navigation.getView(WeldarenViewType.kMessage));
            exitEditMode();
            _title = getShowName(_labelname, _nickname, _unique_id);
        }

        public override void checkStatusError(UICCState uiccs)
        {
            // A NOT_CHANGE result just ends edit mode with no error view.
            if (uiccs.getErrorCode() == NetworkCode.NOT_CHANGE)
            {
                exitEditMode();
            }
            else
            {
                // For the nickname or comment errors, the error is shown and edit mode is entered
                // again, so the text the user typed is kept for correction.
                if (uiccs._ccs.result.code == (long)ApiErrorCode.kErrCommonNickname || uiccs._ccs.result.code == (long)ApiErrorCode.kErrCommonComment)
                {
                    _navigation._error_code = uiccs._ccs.result.code;
                    _navigation._error_message = uiccs._ccs.result.detail_message;
                    _navigation.pushView(_navigation.getView(WeldarenViewType.kError));
                    onEditMode();
                }
                else
                {
                    _navigation._error_code = uiccs._ccs.result.code;
                    _navigation._error_message = uiccs._ccs.result.detail_message;
                    _navigation.pushView(_navigation.getView(WeldarenViewType.kError));
                    // Any other error discards the edits by reloading the stored values.
                    onCancel();
                }
            }
        }

        /// <summary>
        /// Restores the label and memo from the friend dictionary. It indexes that dictionary
        /// directly, so the current profile id must be a friend's key, or the lookup throws.
        /// </summary>
        public override void onCancel()
        {
            _labelname = _weldaren._friend_info.friends[_navigation._friend_profile_unique_id].labelname;
            _memo = _weldaren._friend_info.friends[_navigation._friend_profile_unique_id].memo;
            exitEditMode();
        }

        public override void onEdit()
        {
            onEditMode();
        }

        public override void onEditOk()
        {
            // The request state is registered so its result comes back through checkStatusSuccess
            // or checkStatusError.
            addCCState(_weldarenManager.FriendModify(_navigation._friend_profile_unique_id, _labelname, _memo));
            pauseEditMode();
        }

        public override void renderCore()
        {
            Rect rect;

            // The header buttons are reset on every frame from the friend and edit state, so a
            // non-friend never shows the edit button.
            if (_friend)
            {
                if (_edit_mode)
                {
                    _back_button = false;
                }
                else
                {
                    _back_button = true;
                    _edit_button = true;
                }

                string[] hintMessage = new string[]{
				"「編集」でカプトモの表示カプネームと",
				"カプトモコメントの編集ができます。"};

                drawContentHint(hintMessage);

                // The skin image is shown only when the profile's privacy value is above zero and
                // skins are enabled in navigation.
                if (_profile_privacy > 0 && _navigation._enable_skin)
                {
                    drawSectionSeparator();

                    rect = getAreaH(405.0f);
                    drawImage(rect, getImage(_profile_skin_url));

                    drawSectionSeparator();
                }

                drawSectionTitle("表示カプネーム");

                rect = getAreaH(120.0f);
                drawImage(rect, _resource._texture_bg);

                rect = getRect(20.0f, 20.0f, _layout_width - 40.0f, 80.0f);
                if (_edit_mode)
                {
                    _labelname = textField2(rect, _labelname, 36.0f, 10);
                }
                else
                {
                    drawLabel(rect, _labelname, 36.0f, TextAnchor.UpperLeft, _text_area_font_color);
                }

                drawSectionSeparator();

                drawSectionTitle("カプトモコメント");

                rect = getAreaH(120.0f);
                drawImage(rect, _resource._texture_bg);

                rect = getRect(20.0f, 20.0f, _layout_width - 40.0f, 80.0f);

                if (_edit_mode)
                {
                    _memo = textField2(rect, _memo, 36.0f, 18);
                }
                else
                {
                    drawLabel(rect, _memo, 36.0f, TextAnchor.UpperLeft, _text_area_font_color);
                }

                drawSectionSeparator();

                // Turning GUI.enabled off here disables every control drawn after this point while
                // editing, including the chat, timeline and settings buttons.
                if (_edit_mode)
                {
                    GUI.enabled = false;
                    GUI.color = new Color(1.0f, 1.0f, 1.0f, 2.0f);
                }
            }
            else
            {
                _back_button = true;
                _edit_button = false;

                rect = getAreaH(20.0f);

                if (_profile_privacy > 0 && _navigation._enable_skin)
                {
                    rect = getAreaH(405.0f);
                    drawImage(rect, getImage(_profile_skin_url));

                    drawSectionSeparator();
                }
            }

            float boxHeight = 560.0f;
            // With privacy at zero, the comment is cleared, which also shrinks the box below.
            if (_profile_privacy == 0)
            {
                _comment = string.Empty;
            }

            // The box is 560 tall with a status comment and 430 without one. Example: a
            // comment-less profile puts the chat button at y 340 instead of 470.
            if (_comment == string.Empty)
            {
                boxHeight = 430.0f;
            }

            Rect bgRect = getAreaH(boxHeight);
            drawImage(bgRect, _resource._texture_bg);

            rect = getRect(20.0f, 30.0f, _profile_image_size, _profile_image_size);
            drawRoundImageProfile(rect, getProfileImage(_icon));

            rect = getRect(300.0f, 40.0f, _profile_nickname_width, 66.0f);
            drawLabel(rect, _nickname, 40.0f, TextAnchor.UpperLeft, _text_area_font_color);

			if (_profile_privacy > 0) {
	            rect = getRect(300.0f, 200.0f, _profile_nickname_width, 30.0f);
	            drawLabel(rect, "カプトモパス", 24.0f, TextAnchor.MiddleLeft, new Color(0.5f, 0.5f, 0.5f, 1.0f));

	            rect = getRect(300.0f, 240.0f, _profile_nickname_width, 40.0f);
	            drawLabel(rect, _unique_id, 30.0f, TextAnchor.MiddleLeft, new Color(0.25f, 0.25f, 0.25f, 1.0f));
			}

			if (_comment != string.Empty) {
				rect = getRect(20.0f, 320.0f, 200.0f, 30.0f);
				drawLabel(rect, "ステータス", 24.0f, TextAnchor.MiddleLeft, new Color(0.5f, 0.5f, 0.5f, 1.0f));

				rect = getRect(20.0f, 350.0f, 680.0f, 100.0f);
				drawLabel(rect, _comment, 36.0f, TextAnchor.UpperLeft, _text_area_font_color);
			}

            if (_comment != string.Empty)
            {
                rect = getRect(20.0f, 470.0f, 320.0f, 54.0f);
            }
            else
            {
                rect = getRect(20.0f, 340.0f, 320.0f, 54.0f);
            }

            drawImageButtonBlue(rect);
            if (drawTextButton(rect, "カプトーク", 32.0f, TextAnchor.MiddleCenter, new Color(1.0f, 1.0f, 1.0f, 1.0f)))
            {
                _navigation._chat_type = (long)WeldarenChatType.kFriend;
                _navigation._chat_unique_id = _unique_id;
                // The chat is named after the computed title, so it shows the same label name,
                // nickname or id fallback.
                _navigation._chat_name = _title;
                _navigation.pushView(_navigation.getView(WeldarenViewType.kChatFriend));
            }
            if (_navigation._enable_timeline)
            {
                // The timeline button reuses the chat button's row and size, placed at the
                // mirrored position 20 from the right edge.
                rect.x = _layout_width - 320.0f - 20.0f;
                drawImageButtonBlue(rect);
                if (drawTextButton(rect, "タイムライン", 32.0f, TextAnchor.MiddleCenter, new Color(1.0f, 1.0f, 1.0f, 1.0f)))
                {
                    _navigation._timeline_unique_id = _unique_id;
                    _navigation.pushView(_navigation.getView(WeldarenViewType.kTimeline));
                }
            }

            drawSectionSeparator();

            float width = getLayoutWidth();

			if (_profile_privacy > 0) {
	            rect = getAreaH(112.0f);
	            if (drawButtonN(rect, "プレイ中ゲーム"))
	            {
	                _navigation.pushView(_navigation.getView(WeldarenViewType.kFriendContent));
	            }
				drawSectionSeparator();
			}

            if (_friend)
            {
                drawSectionTitle("カプトモグループ設定");

                rect = getAreaH(112.0f);
                if (drawButtonN(rect, "カプトモ属性設定"))
                {
                    // The current attribute is copied into navigation so the attribute view can
                    // preselect it.
                    _navigation._friend_attribute = _weldaren._friend_info.friends[_unique_id].attribute;
                    _navigation.pushView(_navigation.getView(WeldarenViewType.kFriendAttribute));
                }

                drawMenuSeparator(width);

                rect = getAreaH(112.0f);
                if (drawButtonN(rect, "自由タグ関連付け"))
                {
                    _navigation._friend_unique_id = _unique_id;
                    _navigation.pushView(_navigation.getView(WeldarenViewType.kFriendTag));
                }

                drawSectionSeparator();
            }
        }
    }
}
