/*
 * Shows one post, its comments and a comment input bar pinned to the bottom. willAppear reads the
 * owner id and post id that _navigation holds, requests that post's comment list, sets the title
 * from the owner's name and reloads _comment_dic. renderCore draws the post with comment
 * navigation off, a publicity button when the post is the user's own, and then the comments in
 * comment_id order. renderCore2 draws the input panel in the 112 px bottom area set in the
 * constructor. Send and delete results are tagged "send" and "delete" and handled in
 * checkStatusSuccess.
 */
namespace Weldaren {
  using System.Collections.Generic;
  using UnityEngine;

  class VCTimelineCommentView : VCTimelineBaseView {
    private string  _unique_id = string.Empty;
    private long    _post_id;

    private string _text = string.Empty;

    private long _publicity = 0;

    /// <summary>
    /// Keyed by comment_id in ascending order. updateDataCore only adds or replaces entries, and
    /// willAppear clears it.
    /// </summary>
    private SortedDictionary<long, CCPostCommentData> _comment_dic;

    public VCTimelineCommentView() {
      register(WeldarenViewType.kTimelineComment);
      _title             = "タイムライン詳細";
      _back_button       = true;
      _bottom_area_height = 112;
      _comment_dic = new SortedDictionary<long, CCPostCommentData>();
    }

    public override void willAppear() {
      base.willAppear();

      _unique_id   = _navigation._timeline_unique_id;
      _post_id     = _navigation._timeline_post_id;

      // Asks the manager for a fresh list. updateDataCore reads the stored result through
      // GetPostCommentInfo.
      _weldarenManager.NewTimelineCommentLikeList(_unique_id, _post_id);

      if( _unique_id == string.Empty || _unique_id == _weldaren._profile_data.unique_id){
	_title = "タイムライン詳細";
      }
      else {
	// Falls back to the profile nickname when there is no friend name. If both are missing, the
	// title is just the suffix.
	string name = getFriendName(_unique_id);
	if( name == string.Empty ){
	  CCProfileData pd = _weldarenManager.GetProfileData(_unique_id);
	  if( pd != null ){
	    name = pd.nickname;
	  }
	}

	_title  = name + "詳細";
      }

      _comment_dic.Clear();
      updateDataCore();
    }

    public override void updateDataCore(){
      CCPostCommentInfo post_comment_info = _weldarenManager.GetPostCommentInfo();
      if( post_comment_info.comments.ContainsKey(_unique_id)
	  && post_comment_info.comments[_unique_id].ContainsKey(_post_id) ){

	foreach( KeyValuePair < long, CCPostCommentData > pair2 in
                 post_comment_info.comments[_unique_id][_post_id] ) {
	  // Entries with comment_id 0 are skipped.
	  if( pair2.Value.comment_id == 0 ){
	    continue;
	  }
	  
	  _comment_dic[pair2.Value.comment_id] = pair2.Value;
	}
      }
    }

    public override void checkStatusSuccess(UICCState uiccs){
      if( uiccs._type == "send" ){
	// A successful send clears the input field, so the text stays there if sending fails.
	_text = string.Empty;
      }
      else if( uiccs._type == "delete" ){
	_navigation._message = "コメントを削除しました。";
	_navigation.pushView(_navigation.getView(WeldarenViewType.kMessage));
      }
      else {
	base.checkStatusSuccess(uiccs);
      }
    }

    public override void checkStatusError(UICCState uiccs){
      base.checkStatusError(uiccs);
    }
    
    public void drawComment(CCPostCommentData data) {
      Rect rect = new Rect();
      string icon       = data.icon;
      string nickname   = data.nickname;
      string comment    = data.comment;
      string uniqueid   = data.unique_id;

      float comment_height = 0;
      // Bubble width is the layout width less the 150 px left offset and a 20 px right margin.
      float width = _layout_width - 150 - 20;
      if (comment.Length > 0) {
        Vector2 comment_size = calcBubbleSize(width, comment);
        comment_height = comment_size.y + 20;
      }

      drawItemBase(0, icon, nickname, string.Empty, comment_height, uniqueid);

      // The delete button appears only on the user's own comments that are still alive. It sends
      // the delete request for this comment_id tagged "delete".
      if( data.alive == 1 && uniqueid == _weldaren._profile_data.unique_id ){
	rect = getRect(_layout_width  - 20 - 52, 20, 52, 48);
	if( drawImageButton(rect, _resource._texture_navigation_button_cancel) ) {
	  CCState ccs = _weldarenManager.TimelinePostCommentDelete(_unique_id, _post_id, data.comment_id);
	  addCCState(ccs, "delete");
	}
      }

      {
        string datestr = getDateTimeTextOpt(data.created_at);
        rect = getRect(150, 70, _layout_width - 150 - 20, 36);
        drawLabel(rect, datestr, 24, TextAnchor.UpperLeft, _item_name_font_color);
      }

      {
        float top = 122;
  
	if( data.alive == 1 ){
	  if (comment.Length > 0) {
	    rect = getRect(150, top, width, comment_height);
	    drawBubbleL(rect, comment, _resource._texture_bubble_left_cmp);
	  }
	}
	else {
	  // Comments that are no longer alive show their text as a grey centred label across the row
	  // instead of a bubble.
	  rect = getRect(20, top, _layout_width - 20, comment_height);
	  drawLabel(rect, comment, 36, TextAnchor.MiddleCenter, new Color(0.75f, 0.75f, 0.75f, 1) );
	}
      }
    }

    public override void renderCore() {
      getAreaH(20);

      CCPostInfo post_info = _weldarenManager.GetPostInfo();
      if (! post_info.posts.ContainsKey(_unique_id)) {
        return;
      }
      if( ! post_info.posts[_unique_id].ContainsKey(_post_id) ){
        return;
      }
      drawPost(post_info.posts[_unique_id][_post_id], false);

      setStartItemSeparator();
      drawItemSeparator();

      if (_unique_id == _weldaren._profile_data.unique_id) {
        drawItemSeparator();
	// privacy must be 0 to 3 to index labels.
	_publicity = post_info.posts[_unique_id][_post_id].privacy;
	Rect rect;
	string[] labels = { "非公開", "カプトモのみ", "カプトモのカプトモまで", "全公開",};
	rect = getAreaH(112);
	if (drawButtonN2(rect, "タイムライン公開", labels[_publicity])) {
	  // Records this view as the source so the publicity settings view knows which value it is
	  // editing.
	  _navigation._publicity_from = WeldarenViewType.kTimelineComment;
	  _navigation._timeline_comment_publicity = _publicity;
	  _navigation.pushView(_navigation.getView(WeldarenViewType.kSettingsPublicity));
	}
      }

      foreach( KeyValuePair < long, CCPostCommentData > pair in _comment_dic) {
        drawItemSeparator();
        drawComment(pair.Value);
      }

      drawSectionSeparator();
    }

    public override void renderCore2() {
      float layout_height = 112;
      // Pinned to the bottom 112 px of the layout, matching _bottom_area_height.
      Rect rect = new Rect(0, _layout_height - layout_height, _layout_width, layout_height);
      setAreaRect(rect);

      rect = getRect(0, 0, _layout_width, 112);
      drawImage(rect, _resource._texture_input_panel_base);
      
      float top = 32-16;

      rect = getRect(20, top, getLayoutWidth() - 100 - 60, 80);
      _text = textField(rect, _text);
      // Placeholder text appears only while the field is empty.
      if( _text == string.Empty ){
	labelLTr(rect, "  コメント");
      }

      rect = getRect(getLayoutWidth() - 100 - 20, top, 100, 80);
      if( drawRoundButton(rect, "送信", 1) ) {
	// Empty text is never sent.
	if( _text != string.Empty ){
	  addCCState( _weldaren._weldarenManager.TimelinePostComment(_unique_id, _post_id, _text), "send" );
	}
      }
      
      // The shadow strip sits just above the panel, at y -16.
      rect = getRect(0, -16, _layout_width, 16);
      drawImage(rect, _resource._texture_shadow_up);
    }
  }
} // namespace Weldaren
