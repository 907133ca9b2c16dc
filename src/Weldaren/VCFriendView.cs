/*
 * Builds and draws the friend list in sections: favourites, one section per content tag, one per
 * free tag, then ordinary friends. willAppear reloads friend data and calls updateDataCore, which
 * rebuilds every grouping from the shared friend, tag and friend-tag maps; renderCore only reads
 * those lists. Tag sections come from SortedDictionary keys, so they appear in ascending tag id
 * order. Every row passes the name-prefix filter in checkInnerSearch and is drawn by drawItem,
 * which pushes the profile view when tapped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Weldaren
{


	//
	//	VCFriendView
	//	カプトモ
	public class VCFriendView : VCViewBase
	{
		/// <summary>
		/// Counts every entry in the friend map, including hidden or blocked ones; renderCore uses
		/// it only to decide whether to show the empty message.
		/// </summary>
		int											_num_friends;
		/// <summary>
		/// Map tag id to section title, for content tags and free tags respectively.
		/// </summary>
		SortedDictionary<long,string>				_content_tag_name;
		SortedDictionary<long,string>				_free_tag_name;
		/// <summary>
		/// Friend ids in friend-map enumeration order, split by their attribute value.
		/// </summary>
		List<string>								_friend_id_favorite;
		List<string>								_friend_id_normal;
		/// <summary>
		/// Map tag id to the friend ids shown under it; one friend can appear under several tags
		/// and also in the favourite or normal list.
		/// </summary>
		SortedDictionary<long,List<string> >		_friend_id_content;
		SortedDictionary<long,List<string> >		_friend_id_free;

		public VCFriendView()
		{
			register( WeldarenViewType.kFriend );
			
			_title            = "カプトモ";
			_left_menu_button = true;
			_right_menu_button = true;
			_inner_search     = true;
			_num_friends      = 0;

			_content_tag_name        = new SortedDictionary<long,string              >();
			_free_tag_name           = new SortedDictionary<long,string              >();
			_friend_id_favorite      = new List<string>();
			_friend_id_normal        = new List<string>();
			_friend_id_content       = new SortedDictionary<long,List<string> >();
			_friend_id_free          = new SortedDictionary<long,List<string> >();
		}
		
		public override void willAppear()
		{
			base.willAppear();
			_weldarenManager.LoadFriendInfoAll();
			updateDataCore();
		}

		public override void updateDataCore()
		{
			Dictionary<string, CCFriendData> friends = _weldaren._friend_info.friends;
			_num_friends = friends.Count;

			// Fresh collections are built on each call, so a friend removed since the last load
			// does not remain in any section.
			_content_tag_name  = new SortedDictionary<long, string>();
			_free_tag_name     = new SortedDictionary<long, string>();
			_friend_id_favorite = new List<string>();
			_friend_id_normal   = new List<string>();
			_friend_id_content  = new SortedDictionary<long, List<string>>();
			_friend_id_free     = new SortedDictionary<long, List<string>>();

			foreach (KeyValuePair<string, CCContentData> kv in _weldaren._content_info.contents)
			{
				// When several contents share one tag id, the name of the last one enumerated
				// wins.
				_content_tag_name[kv.Value.tag_id  ] = kv.Value.tag_name;
			}
			
			foreach (var d in _weldaren._tag_info.tags)  
			{
				_free_tag_name[d.tag_id] = d.tag_name;
			}
			
			foreach (KeyValuePair<string, CCFriendData> kv in friends)
			{
				// A friend whose attribute matches neither check is in neither the normal nor the
				// favourite list.
				if (kv.Value.attribute == (long)WeldarenAttributeType.kFriend)
				{
					_friend_id_normal.Add(kv.Key);
				}
				
				if (kv.Value.attribute == 2)
				{
					_friend_id_favorite.Add(kv.Key);
				}
			}
			
			// The outer key is a friend id and the inner key a tag id; the code uses the unique_id
			// stored inside each entry.
			var content_map = _weldaren._friend_tag_content.friend_tag_contents;
			foreach (KeyValuePair<string, Dictionary<long, CCFriendTagContentData>> kv1 in content_map)
			{
				foreach (KeyValuePair<long, CCFriendTagContentData> kv2 in kv1.Value)
				{
					var data = kv2.Value;
					string unique_id = data.unique_id;
					
					// Tag entries for ids that are no longer in the friend map are dropped, which
					// also keeps drawItem from looking up a missing friend.
					if (!friends.ContainsKey(unique_id))
					{
						continue;
					}
					
					var friendData = friends[unique_id];
					if (friendData.attribute == (long)WeldarenAttributeType.kHidden)
					{
						continue;
					}
					
					// Blockリストにいる場合は表示しない
					if (friendData.attribute == (long)WeldarenAttributeType.kBlock)
					{
						continue;
					}
					
					// カテゴリ非表示をチェックする
					long tag_id = data.tag_id;
					// A tag that is absent from the visibility info counts as visible; only an
					// explicit own_visible of 0 hides it.
					if (_weldarenManager.GetVisibleTagInfo().tags.ContainsKey(tag_id))
					{
						if (_weldarenManager.GetVisibleTagInfo().tags[tag_id].own_visible == 0)
						{
							continue;
						}
					}
					
					// Lists are created on first use, so only tags with at least one shown friend
					// get a section.
					if ( !_friend_id_content.ContainsKey(tag_id) )
					{
						_friend_id_content[tag_id] = new List<string>();
					}
					
					_friend_id_content[tag_id].Add(unique_id);
				}
			}
			
			var free_map = _weldaren._friend_tag_free.friend_tag_frees;
			foreach (KeyValuePair<string, Dictionary<long, CCFriendTagFreeData>> kv1 in free_map)
			{
				foreach (KeyValuePair<long, CCFriendTagFreeData> kv2 in kv1.Value)
				{
					var data = kv2.Value;
					string unique_id = data.unique_id;
					
					if (!friends.ContainsKey(unique_id))
					{
						continue;
					}
					
					var friendData = friends[unique_id];
					if (friendData.attribute == (long)WeldarenAttributeType.kHidden)
					{
						continue;
					}
					
					// Blockリストにいる場合は表示しない
					if (friendData.attribute == (long)WeldarenAttributeType.kBlock)
					{
						continue;
					}
					
					// Free tags add one filter that content tags lack: entries whose alive value
					// is kRelease are skipped.
					if (data.alive == (long)WeldarenTagAliveType.kRelease)
					{
						continue;
					}
					
					long tag_id = data.tag_id;
					if (_weldarenManager.GetVisibleTagInfo().tags.ContainsKey(tag_id))
					{
						if (_weldarenManager.GetVisibleTagInfo().tags[tag_id].own_visible == 0)
						{
							continue;
						}
					}
					
					if ( !_friend_id_free.ContainsKey(tag_id) )
					{
						_friend_id_free[tag_id] = new List<string>();
					}
					
					_friend_id_free[tag_id].Add(unique_id);
				}
			}
		}

		/// <summary>
		/// An empty search text accepts everyone; otherwise the name must start with the text
		/// (IndexOf returns 0), using the culture-sensitive default comparison. For example, "ab"
		/// matches "abc" but not "cab".
		/// </summary>
		public bool checkInnerSearch( string unique_id )
		{
			string name = getFriendName( unique_id );
			if ( _inner_search_name == string.Empty ) { return true; }
			if ( name.IndexOf( _inner_search_name ) == 0 ) { return true; }
			return false;
		}

		//
		//	アイテム表示
		public void drawItem( string unique_id, long online )
		{
			Rect rect;
			
			Dictionary<string, CCFriendData> friends = _weldaren._friend_info.friends;
			string friend_name = getFriendName( unique_id );
			// The friend map is indexed directly, so callers must pass ids that are present in it.
			string thumbnail_image = friends[unique_id].icon;
			string text = friends[unique_id].comment;
			
			// When drawItemBase returns false the row ends here, and the tap area and status label
			// are not drawn.
			if ( !drawItemBase( 0, thumbnail_image, friend_name, text, 0, unique_id ) ) { return; }
			
			// タップ判定
			rect = getRect( 0, 0, getLayoutWidth(), 142 );
			// The invisible button covers the whole 142-high row; the id is stored in the
			// navigation before the profile view is pushed.
			if ( drawInvisibleButton( rect ) )
			{
				_navigation._friend_profile_unique_id = unique_id;
				_navigation.pushView( _navigation.getView( WeldarenViewType.kFriendProfile ) );
			}
			
			// オンラインステータス
			rect = getRect( getLayoutWidth()-150, 20, 150, 40 );
			// Any value other than 0 or 1 draws no status label.
			if ( online == 1 ) { drawLabel( rect, "オンライン", 24, TextAnchor.MiddleLeft, _item_online_font_color_a ); }
			if ( online == 0 ) { drawLabel( rect, "オフライン", 24, TextAnchor.MiddleLeft, _item_online_font_color ); }
		}

		// オンラインステータス取得
		public long getOnlineStatus( string unique_id )
		{
			// ORs together the friend's per-tag online flags, so with 0/1 values one online entry
			// is enough (0, 1, 0 gives 1). A friend with no tag-content entry stays 0, offline.
			long online = 0;
			
			if ( _weldaren._friend_tag_content.friend_tag_contents.ContainsKey( unique_id ) )
			{
				Dictionary<long,CCFriendTagContentData> cc = _weldaren._friend_tag_content.friend_tag_contents[unique_id];
				foreach ( KeyValuePair<long,CCFriendTagContentData> kv in cc )
				{
					online |= kv.Value.online;
				}
			}
			
			return online;
		}

		public override void renderCore()
		{
			// Zero friends replaces every section with a hint; if there are friends but every list
			// is empty, nothing is drawn.
			if ( _num_friends == 0 )
			{
				drawMessage( "カプトモがいません。\nカプトモ検索から、ゲーム内のフレンドを探しましょう。", TextAnchor.MiddleCenter );
				drawSectionSeparator();
			}
			else
			{
				// 仲良しカプトモ
				if ( _friend_id_favorite.Count > 0 )
				{
					drawSectionTitleEx( "仲良しカプトモ" );
					setStartItemSeparator();
					foreach ( string unique_id in _friend_id_favorite )
					{
						if ( !checkInnerSearch( unique_id ) ) { continue; }
						drawItemSeparator();
						drawItem( unique_id, getOnlineStatus( unique_id ) );
					}
					drawSectionSeparator();
				}
				
				// コンテンツ
				foreach ( KeyValuePair<long,List<string>> kv in _friend_id_content )
				{
					drawSectionTitleEx( _content_tag_name[kv.Key] );
					setStartItemSeparator();
					foreach ( string unique_id in kv.Value )
					{
						if ( !checkInnerSearch( unique_id ) ) { continue; }
						drawItemSeparator();
						// Content sections show the online flag of this exact tag entry, while the
						// other sections combine all of the friend's flags through
						// getOnlineStatus.
						drawItem( unique_id, _weldaren._friend_tag_content.friend_tag_contents[unique_id][kv.Key].online );
					}
					drawSectionSeparator();
				}
				
				// フリー（公式・オリジナル）
				foreach ( KeyValuePair<long,List<string>> kv in _friend_id_free )
				{
					drawSectionTitleEx( _free_tag_name[kv.Key] );
					setStartItemSeparator();
					foreach ( string unique_id in kv.Value )
					{
						if ( !checkInnerSearch( unique_id ) ) { continue; }
						drawItemSeparator();
						drawItem( unique_id, getOnlineStatus( unique_id ) );
					}
					drawSectionSeparator();
				}
				
				// カプトモ
				if ( _friend_id_normal.Count > 0 )
				{
					drawSectionTitleEx( "カプトモ" );
					setStartItemSeparator();
					foreach ( string unique_id in _friend_id_normal )
					{
						if ( !checkInnerSearch( unique_id ) ) { continue; }
						drawItemSeparator();
						drawItem( unique_id, getOnlineStatus( unique_id ) );
					}
					drawSectionSeparator();
				}
			}
		}
	}
}
