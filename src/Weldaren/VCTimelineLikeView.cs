/*
 * Lists the users who liked one post. willAppear takes the owner id and post id from _navigation
 * and requests the like list, and renderCore draws from the stored result each frame. Nothing is
 * drawn until data for that owner and post exists. An empty list shows a message instead of rows.
 */
namespace Weldaren {
  using System.Collections.Generic;
  using UnityEngine;

  public class VCTimelineLikeView : VCViewBase {
    private string _unique_id = string.Empty;
    private long _post_id;

    public VCTimelineLikeView() {
      register(WeldarenViewType.kTimelineLike);
      _title             = "いいねした人のリスト";
      _back_button       = true;
    }

    public override void willAppear() {
      base.willAppear();

      _unique_id   = _navigation._timeline_unique_id;
      _post_id     = _navigation._timeline_post_id;

      _weldarenManager.NewTimelinePostLikeList(_unique_id, _post_id);
    }

    public override void renderCore() {
      CCPostLikeInfo post_like_info = _weldarenManager.GetPostLikeInfo();
      if( ! post_like_info.likes.ContainsKey(_unique_id) ){
	return;
      }
      if( ! post_like_info.likes[_unique_id].ContainsKey(_post_id) ){
	return;
      }

      Dictionary < long, CCPostLikeData > likes = post_like_info.likes[_unique_id][_post_id];
      if( likes.Count == 0 ){
	drawMessage("いいねした人はいません。",  TextAnchor.MiddleCenter);
	drawSectionSeparator();
	return;
      }

      setStartItemSeparator();

      // Rows follow the dictionary's enumeration order. Each row passes a height of 0 to
      // drawItemBase, so only the base row is drawn.
      foreach( KeyValuePair < long, CCPostLikeData > pair in likes ){
	drawItemSeparator();

	string unique_id   = pair.Value.unique_id;
	string icon       = pair.Value.icon;
	string nickname   = pair.Value.nickname;
	drawItemBase(0, icon, nickname, string.Empty, 0, unique_id);
      }

      drawSectionSeparator();
    }
  }
} // namespace Weldaren
