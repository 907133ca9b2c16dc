/*
 * Shows a feed of posts, either from everyone or from one user. willAppear reads the user id from
 * _navigation, requests that user's post list, and sets the title and the add button, which is
 * shown only for the all-posts feed or the user's own feed. updateDataCore rebuilds _post_dic from
 * the manager's stored posts. renderCore draws each post with drawPost with comment navigation on,
 * and the add button opens the compose view.
 */
namespace Weldaren {
  using System.Collections.Generic;
  using UnityEngine;

  public class VCTimelineView : VCTimelineBaseView {
    public string _unique_id = string.Empty;
    private SortedDictionary<string, CCPostData> _post_dic;

    public VCTimelineView() {
      register(WeldarenViewType.kTimeline);
      _title       = "タイムライン";
      _left_menu_button = true;
      _add_button = true;
      _post_dic   = new SortedDictionary<string, CCPostData>();
    }

    public override void willAppear() {
      base.willAppear();

      // An empty id means the feed of all posts.
      _unique_id = _navigation._timeline_unique_id;
      _weldarenManager.NewTimelinePostList(_unique_id);

      _add_button = false;

      if( _unique_id == string.Empty || _unique_id == _weldaren._profile_data.unique_id){
	_title = "タイムライン一覧";
	_add_button = true;
      }
      else {
	string name = getFriendName(_unique_id);
	if( name == string.Empty ){
	  CCProfileData pd = _weldarenManager.GetProfileData(_unique_id);
	  if( pd != null ){
	    name = pd.nickname;
	  }
	}

       _title  = name + "一覧";
        _add_button = false;
      }

      _post_dic.Clear();
      updateDataCore();
    }
  
    public override void updateDataCore(){
      CCPostInfo post_info = _weldarenManager.GetPostInfo();
      // Keys come from the reverse of updated_at, so list order follows the sorted key; posts
      // with the same date are kept apart by their own source key.
      _post_dic = new SortedDictionary < string, CCPostData >();
      // The all-posts feed reads all_posts, which is keyed by strings. A user's feed reads that
      // user's posts, which are keyed by post id.
      if( _unique_id == string.Empty ){
	foreach( KeyValuePair < string, CCPostData > pair2 in
		 post_info.all_posts ) {
	  string key = getReverseDate(pair2.Value.updated_at) + "_" + pair2.Key;
	  _post_dic[key] = pair2.Value;
	}
      } 
      else if( post_info.posts.ContainsKey(_unique_id) ){
	foreach( KeyValuePair < long, CCPostData > pair2 in
		 post_info.posts[_unique_id] ) {
	  // Entries with post_id 0 are skipped only in a single user's feed.
	  if( pair2.Value.post_id == 0 ){
	    continue;
	  }

	  string key = getReverseDate(pair2.Value.updated_at) + "_" + pair2.Key;
	  _post_dic[key] = pair2.Value;
	}
      }
    }

    public override void onPlus(){
      _navigation.pushView(_navigation.getView(WeldarenViewType.kTimelinePost));
    }

    public override void renderCore() {
      getAreaH(20);

      // Draws posts in sorted key order, with a section separator after each one.
      foreach( KeyValuePair < string, CCPostData > pair in _post_dic ) {
        drawPost(pair.Value, true);
        drawSectionSeparator();
      }
    }
  }
} // namespace Weldaren
