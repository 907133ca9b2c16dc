/*
 * Composes a new timeline post from text, an optional stamp and a publicity level, and sends it
 * with onPost. The stamp and publicity are kept on _navigation so the stamp selection and
 * publicity views can set them, and renderCore reads them back every frame. willAppear resets
 * both, and a successful post clears the text and stamp, marks the parent view for discard and
 * shows a message. The post button is turned off while a request is pending and turned back on by
 * either result handler.
 */
namespace Weldaren {
  using UnityEngine;

  public class VCTimelinePostView : VCViewBase {
    public long _stamp_id;
    public string _text = string.Empty;
    /// <summary>
    /// Index into the publicity labels, 0 to 3. The default 3 is the last label.
    /// </summary>
    public long _publicity = 3;

    public VCTimelinePostView() {
      register(WeldarenViewType.kTimelinePost);
      _title       = "タイムライン投稿";
      _back_button = true;
      _post_button = true;
    }

    public override void willAppear() {
      base.willAppear();
      _post_button = true;

      _publicity = 3;
      _navigation._timeline_post_publicity = _publicity;

      _stamp_id = 0;
      _navigation._timeline_stamp_id = 0;
    }

    public override void checkStatusSuccess(UICCState uiccs){
      _text = string.Empty;
      _stamp_id = 0;
      _navigation._timeline_stamp_id = 0;

      // Set before pushing the message view, together with the message text.
      _navigation._discard_parent_view = true;
      _navigation._message = "タイムラインに投稿しました。";
      _navigation.pushView(_navigation.getView(WeldarenViewType.kMessage));
      _post_button = true;
    }

    public override void checkStatusError(UICCState uiccs){
      _navigation._error_code    = uiccs._ccs.result.code;
      _navigation._error_message = uiccs._ccs.result.detail_message;
      _navigation.pushView(_navigation.getView(WeldarenViewType.kError));
      _post_button = true;
    }

    public override void onPost() {
      // Turned off while the request is pending and turned back on by checkStatusSuccess or
      // checkStatusError.
      _post_button = false;

      // Passes empty strings for the two string arguments between the stamp and the publicity.
      CCState ccs = _weldarenManager.TimelinePost(_text, _stamp_id, string.Empty, string.Empty, _publicity);
      addCCState(ccs);
    }

    public override void renderCore() {
      float content_height = 500;
      float left           = 0;
      float right          = 20;
      float top            = 20-3 ;
      Rect rect = getAreaH(142+content_height);
      drawImage(rect, _resource._texture_bg);

      {
        rect = getRect(left + 20, top, 108, 108);
        drawRoundIcon(rect, getProfileImage(_weldaren._profile_data.icon));

	string name = _weldaren._profile_data.nickname;
	rect = getRect(left + 150, 20, getLayoutWidth() - 150 - left - right, 50);
	drawLabel(rect, name, 32, TextAnchor.UpperLeft, _item_name_font_color);
      }

      {
	// 時刻
	string datestr = getDateTimeTextOpt(System.DateTime.Now);
	rect = getRect(150, 70, _layout_width - 150 - 20, 36);
	drawLabel(rect, datestr, 24, TextAnchor.UpperLeft, _item_name_font_color);
      }

      {
        rect = getRect(20, 142, _layout_width - 40, 100);
        // The text area is limited to 512 characters.
        _text = drawTextArea(rect, _text, 512);
      }

      // Read each frame, so a stamp chosen in the stamp selection view appears on return. A value
      // of 0 means no stamp.
      _stamp_id = _navigation._timeline_stamp_id;
      if( _stamp_id > 0 ){
	rect = getRect(20, 262, 300, 300);
	drawImage(rect, getStampImage(_stamp_id));
      }

      // Read each frame from _navigation. It must be 0 to 3 to index labels.
      _publicity = _navigation._timeline_post_publicity;
      string[] labels = { "非公開", "カプトモのみ", "カプトモのカプトモまで", "全公開",};

      drawSectionSeparator();
      rect = getAreaH(112);
      if (drawButtonN2(rect, "タイムライン公開", labels[_publicity])) {
	_navigation._publicity_from = WeldarenViewType.kTimelinePost;
	_navigation._timeline_post_publicity = _publicity;
	_navigation.pushView(_navigation.getView(WeldarenViewType.kSettingsPublicity));
      }

      drawSectionSeparator();
      rect = getAreaH(112);
      drawImage(rect, _resource._texture_bg);

      {
	top = 18;

	rect = getRect(20, top, 76, 76);
	// The position and image buttons are drawn but do nothing when tapped.
	if( drawImageButton(rect, _resource._texture_button_position) ){
	}

	rect = getRect(20+ (76+20)*1, top, 76, 76);
	if( drawImageButton(rect, _resource._texture_button_image) ){
	}

	rect = getRect(20+ (76+20)*2, top, 76, 76);
	if( drawImageButton(rect, _resource._texture_button_stamp) ){
	  _navigation.pushView(_navigation.getView(WeldarenViewType.kSelectStamp));
	}
      }

      drawSectionSeparator();
    }
  }
} // namespace Weldaren
