/*
 * Provides the shared behaviour of chat screens. On appear it picks up the chat id, title and
 * draft text from the navigator and connects to the room. Each data refresh copies the messages
 * whose ids fall in a window of 21 ids into a sorted dictionary. The scroll handlers shift that
 * window by two ids, calling for older messages when it passes the earliest one loaded, and the
 * drawing helpers lay out the background, date labels and the bottom input panel.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Weldaren {
		
	public class VCChatBaseView : VCViewBase {
		public bool _chat_data;
		public string _text=string.Empty;
		public bool _update;
		public SortedDictionary<long, CCChatData> _chat_dic;
		public long _chat_type;
		public string _chat_unique_id=string.Empty;
		
		public string _previous_date=string.Empty;
		
		public bool _reload;
		
		public long _min_chat_id;
		public long _max_chat_id;
		public long _last_chat_id;
		public long _min_show;
		public long _max_show;
		
		public bool _change_show;
		
		public VCChatBaseView():base() {
		}
		
		public override void updateDataCore ()
		{
			// If the chat is not in the cached info, _chat_data stays false and _chat_dic keeps
			// its previous contents.
			_chat_data = false;
			_weldarenManager.UpdateChatInfo();
			if(_weldaren._chat_info.chats.ContainsKey(_chat_type) &&	_weldaren._chat_info.chats[_chat_type].ContainsKey(_chat_unique_id))
			{
				_chat_data = true;
				Dictionary<long, CCChatData> dic = _weldaren._chat_info.chats[_chat_type][_chat_unique_id];
				if(dic.Count > 0)
				{
					long min_id = 0;
					long max_id = 0;
					bool initial = true;
					foreach(KeyValuePair<long, CCChatData> pair in dic)
					{
						if(initial)
						{
							min_id = pair.Value.chat_id;
							max_id = pair.Value.chat_id;
							initial = false;
						}
						else
						{
							if(pair.Value.chat_id > max_id) { max_id = pair.Value.chat_id; }
							if(pair.Value.chat_id < min_id) { min_id = pair.Value.chat_id; }
						}
					}
					
					_min_chat_id = min_id;
					_max_chat_id = max_id;
					// The window jumps to the latest ids only when a newer message arrives: with
					// ids 5 to 50 and nothing seen before, it becomes 30 to 50 and _update is set.
					if ( _max_chat_id > _last_chat_id ) {
						_last_chat_id=_max_chat_id;
						_max_show = _max_chat_id;
						_min_show = _max_chat_id-20;
						_update = true;
					}
					// The lower bound is raised to the oldest loaded id; with ids 1 to 5 the
					// window would start at -15 and is raised to 1.
					if ( _min_show <= _min_chat_id ) {
						_min_show=_min_chat_id;
					}
					// Clearing _change_show lets onOverTop or onUnderBottom shift the window
					// again, once per refresh.
					_change_show=false;
				}
				_chat_dic=new SortedDictionary<long, CCChatData>();
				foreach(KeyValuePair<long, CCChatData> pair in dic)
				{
					if ( pair.Value.chat_id == 0 ) {			// カプトのシステムIDの0のコメントを表示しない.
					} else {
						// Messages outside the window are left out; entries keep the source
						// dictionary's key, so the sorted order follows that key.
						if ( pair.Value.chat_id < _min_show ) { continue; }
						if ( pair.Value.chat_id > _max_show ) { continue; }
						_chat_dic[pair.Key] = pair.Value;
					}
				}
			}
		}
		
		public override void willAppear()
		{
			base.willAppear();

			//取得した値を再設定する
			_reload=false;
			
			// Resetting the ids to 0 makes the next refresh treat every loaded message as new and
			// show the latest window.
			_min_chat_id=0;
			_max_chat_id=0;
			_last_chat_id=0;
			_min_show=0;
			_max_show=0;
			
			_change_show=false;
			
			_chat_dic=new SortedDictionary<long, CCChatData>();
			
			if(_navigation._chat_unique_id != string.Empty)
			{
				_chat_unique_id = _navigation._chat_unique_id;
				_title = _navigation._chat_name;
				if(_title == string.Empty)
				{
					// get from uniqueID of chat.
					if(_chat_type == WeldarenDefine.CHAT_ID_TYPE_P)
					{
						// フレンドから名前を取る
						_title = getFriendName(_chat_unique_id);
					}
					if(_chat_type == WeldarenDefine.CHAT_ID_TYPE_GROUP)
					{
						// This throws if that chat is not present in the cached group list.
						_title = _weldarenManager.GetChatGroup().groups[WeldarenDefine.CHAT_ID_TYPE_GROUP][_chat_unique_id].group_name;
						// グループのオーナーを記録する
						_navigation._chat_owner_unique_id = _weldarenManager.GetChatGroup().groups[WeldarenDefine.CHAT_ID_TYPE_GROUP][_chat_unique_id].owner_unique_id;

						_weldarenManager.ChatGroupMemberList(_navigation._chat_unique_id);
					}
				}
			}
			// The draft text is taken once: it is cleared on the navigator, so a later appearance
			// starts empty unless something sets it again.
			_text = _navigation._chat_text;
			_navigation._chat_text = string.Empty;
			
			_weldaren._weldarenManager.ConnectChatRoom(_chat_type, _chat_unique_id);
			// The chat type is recorded so views opened from here, such as the delete view, act on
			// this chat's type.
			_navigation._chat_type = _chat_type;
		}
		
		public override void checkStatusSuccess (UICCState uiccs)
		{
		}
		
		public override void checkStatusError (UICCState uiccs)
		{
			// The error view reads these navigator fields, so they are set before it is pushed.
			_navigation._error_code = uiccs._ccs.result.code;
			_navigation._error_message = uiccs._ccs.result.detail_message;
			_navigation.pushView(_navigation.getView(WeldarenViewType.kError));
		}
		
		public override void onOverTop ()
		{
			if ( _change_show == true ) {
				return;
			}
			_change_show=true;
			// Moves the window two ids older, so 30–50 becomes 28–48. When the new start passes
			// below the oldest loaded id, ChatList is called with that id and a count of 2.
			_min_show-=2;
			if ( _min_show < _min_chat_id ) {
				_weldarenManager.ChatList(_chat_type, _chat_unique_id, _min_chat_id, 2);
			}
			_max_show=_min_show+20;
			if ( _max_show > _max_chat_id ) {
				_max_show=_max_chat_id;
			}
		}
		
		public override void onUnderBottom ()
		{
			if ( _change_show == true ) {
				return;
			}
			_change_show=true;
			// Moves two ids newer, capped at the newest id, then keeps a 20-id span clamped to the
			// oldest id.
			_max_show+=2;
			if ( _max_show > _max_chat_id ) {
				_max_show=_max_chat_id;
			}
			_min_show=_max_show-20;
			if ( _min_show < _min_chat_id ) {
				_min_show=_min_chat_id;
			}
		}
		public override void drawBG (float y, float height)
		{
			// Splits the area into a chat column, an 8-wide divider and a 112-wide right column;
			// with a width of 640 these are 0–520, 520–528 and 528–640.
			Rect act_rect=new Rect(0,y,_layout_width-8-112,height);
			drawImage(act_rect, _resource._texture_bg_chat_l);
			act_rect=new Rect(_layout_width-8-112,y,8,height);
			drawImage(act_rect, _resource._texture_bg_chat_line);
			act_rect=new Rect(_layout_width-112,y,112,height);
			drawImage(act_rect, _resource._texture_bg_chat_r);
		}
		
		public void drawDateLabel(DateTime datetime)
		{
			string text = getDateText(datetime);
			// Draws only when the date text changes, so each run of messages on the same date gets
			// one label.
			if (text == _previous_date) { return; }
			_previous_date = text;
			
			Rect rect;
			// This first call only reserves a 20-high gap above the label; the rect is overwritten
			// next.
			rect = getAreaH(20);

			rect = getAreaH(36);
			rect.width = 248;
			drawImage(rect, _resource._texture_chat_date_label_m);
			
			rect.x = 248;
			rect.width = 32;
			drawImage(rect, _resource._texture_chat_date_label_r);
			
			rect.x = 20;
			rect.width = 240;
			rect.height = 36;
			drawLabel(rect, text, 24, TextAnchor.UpperLeft, _chat_date_label_color);
		}
		
		public void drawChatInput() 
		{
			Rect rect;
			// The 112-high panel is pinned to the bottom of the layout, and the controls below use
			// coordinates relative to it.
			rect = new Rect(0,_layout_height-112,_layout_width,112);
			setAreaRect(rect);
			rect = getRect(0,0,_layout_width,112);
			drawImage(rect, _resource._texture_input_panel_base);
			float ipy = 16;
			
			// テキストの入力.
			rect = getRect(20,ipy,getLayoutWidth()-100-60,80);
			_text = textField(rect, _text);
			
			if (_text == string.Empty) {
				labelLTr(rect, "メッセージ"); }
			
			// ボタン.
			rect = getRect(getLayoutWidth()-100-20, ipy, 100, 80);
			if(drawRoundButton(rect, "送信", 1f))
			{
				// An empty message is not sent. After sending, the field is cleared and the
				// request state goes to addCCState.
				if(_text != string.Empty)
				{
					addCCState(_weldaren._weldarenManager.ChatSend(_chat_type, _chat_unique_id, _text, 0, string.Empty, string.Empty));
					_text = string.Empty;
				}
			}
			
			// 上の影.
			rect = getRect(0,-16,_layout_width,16);
			drawImage(rect, _resource._texture_shadow_up);
		}
		public override void free ()
		{
		}
		
	}
}
