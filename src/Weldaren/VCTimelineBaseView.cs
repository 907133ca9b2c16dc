/*
 * Base for timeline screens: it draws one post row with its header, text bubble, image, stamp and
 * like and comment controls, and reacts to request results. drawPost first adds up the row height
 * from fixed section sizes, then passes it to drawItemBase and draws the sections stacked downward
 * from y 142. Its buttons hand a post's owner id and post id to _navigation before pushing the
 * like list or comment view, which read them back in willAppear. A like request is tagged "like",
 * so its success is routed to checkStatusSuccess, and every error goes to checkStatusError.
 */
namespace Weldaren {
  using UnityEngine;
  using System;

  public class VCTimelineBaseView : VCViewBase {
    public VCTimelineBaseView() {
    }

    public override void willAppear() {
    }

    /// <summary>
    /// Reacts only to the "like" tag. Subclasses fall back to this for tags they don't handle.
    /// </summary>
    public override void checkStatusSuccess(UICCState uiccs){
      if( uiccs._type == "like" ){
	_navigation._message = "いいね！しました。";
	_navigation.pushView(_navigation.getView(WeldarenViewType.kMessage));
      }
    }

    /// <summary>
    /// Every failure opens the error view with the server's result code and detail message.
    /// </summary>
    public override void checkStatusError(UICCState uiccs){
      _navigation._error_code    = uiccs._ccs.result.code;
      _navigation._error_message = uiccs._ccs.result.detail_message;
      _navigation.pushView(_navigation.getView(WeldarenViewType.kError));
    }

    /// <summary>
    /// Three-slice background with fixed 16px caps. For example, width 180 gives a left cap at
    /// 0–16, a right cap at 164–180 and a middle of width 148.
    /// </summary>
    public void drawLikeLabel(Rect position){
      float left   = position.x;
      float top    = position.y;
      float width  = position.width;
      float height = position.height;

      Rect rect = new Rect(left, top, 16, height);
      drawImage(rect, _resource._texture_like_bg_l);

      rect = new Rect(left + width - 16, top, 16, height);
      drawImage(rect, _resource._texture_like_bg_r);

      rect = new Rect(left + 16, top, width - 32, height);
      drawImage(rect, _resource._texture_like_bg_m);
    }

    public void drawPost(CCPostData data, bool move_to_commnet) {
      float image_height = 0;
      Texture2D image_texture = null;
      // A loaded texture's height is replaced by the fixed 420 below whenever an image name is
      // set, so the row reserves 420 even if the texture has not loaded.
      if (data.image != string.Empty) {
        image_texture = getImage(data.image);
        if (image_texture != null) {
          image_height = image_texture.height;
        }
      }
      float stamp_height = 0;
      float post_height = 0;

      float header_height = 52;
      // Content width is the layout width less 20 px margins on both sides.
      float width = _layout_width - 20 - 20;
      if (data.image != string.Empty) {
        image_height = 420;
      }
      if (data.stamp_id > 0) {
        stamp_height = 320;
      }
      if (data.post.Length > 0) {
	Vector2 post_size = calcBubbleSize(width, data.post);
        post_height = post_size.y + 20;
      }
      // Example: a 60 px bubble gives post_height 80, and with an image and no stamp the total is
      // 420+0+80+52 = 552.
      float  item_height = image_height + stamp_height + post_height + header_height;
      {
        string icon       = data.icon;
        string nickname   = data.nickname;
        string unique_id  = data.unique_id;

        // If drawItemBase returns false, the rest of the row is not drawn.
        if(! drawItemBase(0, icon, nickname, string.Empty, item_height, unique_id)) {
          return;
        }
      }

      {
        Rect rect;
        string date_str = getDateTimeTextOpt(data.created_at);
        rect = getRect(150, 70, _layout_width - 150 - 20, 36);
        drawLabel(rect, date_str, 24, TextAnchor.UpperLeft, _item_name_font_color);

	if( data.position != string.Empty ){
          string position = data.position;
	  rect = getRect(150, 106, _layout_width - 150 - 20, 36);
	  drawLabel(rect, position, 24, TextAnchor.UpperLeft, _item_name_font_color);
	}
      }

      {
        float top = 142;
        Rect rect;
        if (data.post.Length > 0) {
	  rect = getRect(20, top, width, post_height);
          drawTextBox(rect, data.post);
          top += post_height;
        }

        if (data.image != string.Empty && image_texture != null && image_texture.width > 0 && image_texture.height > 0) {
          // The image is drawn as a square using the texture's width for both sides, while top
          // still advances by the reserved 420.
          rect = getRect(20, top, image_texture.width, image_texture.width);
          drawImage(rect, getImage(data.image));
          top += image_height;
        }
        if (data.stamp_id > 0) {
          rect = getRect(20, top, 300, 300);
          drawImage(rect, getStampImage(data.stamp_id));
          top += stamp_height;
        }

	{
	  rect = getRect(20, top, 42, 32);
	  drawImage(rect, _resource._texture_timeline_button_like);
	  if( drawInvisibleButton(rect) ){
	    // Sends a like with value 1. The "like" tag makes checkStatusSuccess show the
	    // confirmation.
	    addCCState( _weldarenManager.TimelinePostLike(data.unique_id, data.post_id, 1) , "like");
	  }

	  rect = getRect(72, top, 180, 32);
	  drawLikeLabel(rect);
	  // The number shown is data.last_like_id. The comment label shows last_comment_id in the same
	  // way.
	  string text = String.Format("いいね！ {0}件", data.last_like_id);
	  if( drawTextButton(rect, text, 22, TextAnchor.UpperCenter, new Color(0,0,0,1)) ){
	    _navigation._timeline_unique_id = data.unique_id;
	    _navigation._timeline_post_id   = data.post_id;
	    _navigation.pushView(_navigation.getView(WeldarenViewType.kTimelineLike));
	  }

	  rect = getRect(300, top, 42, 32);
	  drawImage(rect, _resource._texture_timeline_button_comment);
	  // When move_to_commnet is false, as on the comment view itself, the comment icon and label
	  // do not respond to taps.
	  if( move_to_commnet && drawInvisibleButton(rect) ){
	    _navigation._timeline_unique_id = data.unique_id;
	    _navigation._timeline_post_id   = data.post_id;
	    _navigation.pushView(_navigation.getView(WeldarenViewType.kTimelineComment));
	  }

	  rect = getRect(352, top, 180, 32);
	  drawLikeLabel(rect);
	  string str = String.Format("コメント {0}件", data.last_comment_id);
	  drawLabel(rect, str, 22, TextAnchor.UpperCenter, new Color(0,0,0,1));
	  if( move_to_commnet && drawInvisibleButton(rect) ){
	    _navigation._timeline_unique_id = data.unique_id;
	    _navigation._timeline_post_id   = data.post_id;
	    _navigation.pushView(_navigation.getView(WeldarenViewType.kTimelineComment));
	  }
	}

	if( move_to_commnet ){
          // A full-row invisible button of height 142+item_height that also opens the comment
          // view.
          rect = getRect(0, 0, _layout_width, 142+item_height);
          if (drawInvisibleButton(rect)) {
	    _navigation._timeline_unique_id = data.unique_id;
	    _navigation._timeline_post_id   = data.post_id;
	    _navigation.pushView(_navigation.getView(WeldarenViewType.kTimelineComment));
	  }
	}
      }
    }
  }
} // namespace Weldaren
