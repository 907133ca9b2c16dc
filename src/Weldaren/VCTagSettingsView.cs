/*
 * Lists tags in two checkbox sections, one for game tags tied to the user's contents and one for
 * free tags sorted by id, and lets the user toggle each tag's visibility and rename free tags.
 * willAppear copies each tag's visibility flag into _tag_selected, clones every tag into _tags and
 * copies each name into _free_tag_name. renderCore sends each checkbox click to TagVisibleModify
 * straight away. In edit mode the free tag names become text fields that write to _free_tag_name,
 * and onEditOk copies those names into the clones and sends them all through TagModify.
 */
namespace Weldaren {
  using System.Collections.Generic;
  using UnityEngine;

  public class VCTagSettingsView : VCViewBase {
    /// <summary>
    /// Clones keyed by tag id, so onEditOk writes new names into these copies and not into the
    /// entries of _weldaren._tag_info.
    /// </summary>
    private Dictionary<long, CCTagData> _tags;
    /// <summary>
    /// Filled in the same loop as _tags, so every key here also exists in _tags, which onEditOk
    /// relies on when it indexes _tags[p.Key].
    /// </summary>
    private Dictionary<long, string>    _free_tag_name;
    /// <summary>
    /// Visibility flag per tag id, taken from own_visible. Only tags present here get a row.
    /// willAppear overwrites entries but never clears the dictionary, so ids from earlier
    /// appearances stay.
    /// </summary>
    private Dictionary<long, long> _tag_selected = new Dictionary<long, long>();

    public VCTagSettingsView() {
      register(WeldarenViewType.kTagSettings);
      _title       = "表示タグの設定";
      _back_button = true;
      _edit_button = true;
    }

    public override void willAppear() {
      base.willAppear();

      CCVisibleTagInfo vti = _weldarenManager.GetVisibleTagInfo();
      foreach( KeyValuePair<long, CCVisibleTagData> pair in vti.tags ){
	_tag_selected[pair.Value.tag_id] = pair.Value.own_visible;
      }


      // Rebuilt on every appearance, which drops any names edited but not confirmed with onEditOk.
      _tags       = new Dictionary<long, CCTagData>();
      _free_tag_name = new Dictionary<long, string>();
      foreach (CCTagData tag in _weldaren._tag_info.tags) {
	_tags[tag.tag_id] = (CCTagData)tag.Clone();
	_free_tag_name[tag.tag_id] = tag.tag_name;
      }
    }

    public override void didAppear() {
      base.didAppear();
      _navigation.setTopView(_navigation.getView(WeldarenViewType.kFriend));
      _navigation.addView(this);
    }


    public override void onEditOk() {
      List<CCTagData> tags = new List<CCTagData>();
      // Sends every tag, changed or not, with its working name.
      foreach( KeyValuePair<long, string> p in _free_tag_name ){
	_tags[p.Key].tag_name = p.Value;
	tags.Add(_tags[p.Key]);
      }
      _weldaren._weldarenManager.TagModify(tags);
      _edit_mode = false;
    }

    public override void renderCore() {
      // The back button is shown only outside edit mode.
      if (_edit_mode) {
	_back_button = false;
      }
      else {
	_back_button = true;
      }

      {
	string[] hints = {
	  "表示するタグをチェックしてください。",
	  "「編集」で自由タグの編集ができます。",
	};
	drawContentHint(hints);
      }

      Rect rect;
      float width = getLayoutWidth();

      drawSectionTitle("ゲームタグ");
      setStartItemSeparator();

      foreach (KeyValuePair<string, CCUserContentsData> pair in _weldaren._user_contents) {
        string content_id = pair.Value.content_id;
	// Each content_id must be a key of _content_info.contents, or the indexer throws.
	string tag_name   = _weldaren._content_info.contents[content_id].tag_name;
	long tag_id       = _weldaren._content_info.contents[content_id].tag_id;

 	if( ! _tag_selected.ContainsKey(tag_id) ){
 	  continue;
 	}

	drawItemSeparator();

	{
	  float left   = 104;

	  rect = getAreaH(112);
	  drawImage(rect, _resource._texture_bg);

	  rect = getRect(left + 20, 0, width - left, 112);
	  drawLabel(rect, tag_name, 32, TextAnchor.MiddleLeft, _menu_button_font_color);

	  rect = getRect(20, 14, 84, 84);
	  // Value 1 draws a checked box and a click sets it to 0. Any other value draws an unchecked
	  // box and a click sets it to 1. Each click goes to the server at once.
	  if( _tag_selected[tag_id] == 1 ){
	    if( drawImageButton(rect, _resource._texture_checkbox_on) ){
	      _tag_selected[tag_id] = 0;
	      _weldarenManager.TagVisibleModify(tag_id, _tag_selected[tag_id]);
	    }
	  }
	  else {
	    if( drawImageButton(rect, _resource._texture_checkbox_off) ){
	      _tag_selected[tag_id] = 1;
	      _weldarenManager.TagVisibleModify(tag_id, _tag_selected[tag_id]);
	    }
	  }
	}
      }

      drawSectionSeparator();
      drawSectionTitle("自由タグ");

      // Sorts by tag id in ascending order. Labels come from _weldaren._tag_info, not from the
      // edited working names.
      SortedDictionary<long, CCTagData> sorted_tags = new SortedDictionary<long, CCTagData>();
      
      foreach( CCTagData td in _weldaren._tag_info.tags ){
	sorted_tags[td.tag_id] = td;
      }

      setStartItemSeparator();

      foreach( KeyValuePair < long, CCTagData > pair in sorted_tags ){
	CCTagData td      = pair.Value;

	string tag_name   = td.tag_name;
	long   tag_id     = td.tag_id;

	if( ! _tag_selected.ContainsKey(tag_id) ){
	  continue;
	}

	drawItemSeparator();

	{
	  float left = 104;

	  rect = getAreaH(112);
	  drawImage(rect, _resource._texture_bg);

	  rect = getRect(left + 20, 0, width - left, 112);
	  if( _edit_mode ){
	    // Reads and writes the working name every frame. tag_id must be in _free_tag_name, which
	    // holds while _tag_info is unchanged since willAppear.
	    _free_tag_name[tag_id] = textField(rect, _free_tag_name[tag_id]);
	  }
	  else {
	    drawLabel(rect, tag_name, 32, TextAnchor.MiddleLeft, _menu_button_font_color);
	  }

	  rect = getRect(20, 14, 84, 84);
	  if( _tag_selected[tag_id] == 1 ){
	    if( drawImageButton(rect, _resource._texture_checkbox_on) ){
	      _tag_selected[tag_id] = 0;
	      _weldarenManager.TagVisibleModify(tag_id, _tag_selected[tag_id]);
	    }
	  }
	  else {
	    if( drawImageButton(rect, _resource._texture_checkbox_off) ){
	      _tag_selected[tag_id] = 1;
	      _weldarenManager.TagVisibleModify(tag_id, _tag_selected[tag_id]);
	    }
	  }
	}
      }

      drawSectionSeparator();
    }
  }
} // namespace Weldaren
