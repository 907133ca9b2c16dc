/*
 * Exports the current chat's history by mail. Pressing the button refreshes chat info and copies
 * the messages for the chat type and id held in navigation into a SortedDictionary, so they are
 * listed in ascending key order. It builds a body with nickname, date and message for each entry,
 * then opens a mailto URL with the escaped subject and body.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Weldaren
{
	public class VCChatSaveView : VCViewBase
	{
		public VCChatSaveView()
		{
			register(WeldarenViewType.kChatSave);
			_title = "チャット履歴の保存";
			_back_button = true;
		}

		public override void renderCore()
		{
			Rect rect;

			rect = getAreaH(300);
			drawImage(rect, _resource._texture_bg);

			float Lwidth = getLayoutWidth();
			Rect rect1 = getRect((Lwidth - 500)/2, 100, 500, 80);
			if (drawRoundButton(rect1, "履歴をメールで送信"))
			{
				string subject = "件名";
				string body = "履歴内容";
				body += "\n";

				SortedDictionary<long, CCChatData> chat_data = new SortedDictionary<long, CCChatData>(); // 日付順

				_weldarenManager.UpdateChatInfo();
				long chat_type = _navigation._chat_type;
				string unique_id = _navigation._chat_unique_id;
				if ( _weldaren._chat_info.chats.ContainsKey(chat_type) && _weldaren._chat_info.chats[chat_type].ContainsKey(unique_id) ) {
					Dictionary<long, CCChatData> chat_info = _weldaren._chat_info.chats[chat_type][unique_id];
					foreach (KeyValuePair<long, CCChatData> item in chat_info) {
						if ( item.Value.chat_id == 0 ) {
							continue;
						}
						if ( !chat_data.ContainsKey(item.Key) ) {
							chat_data.Add(item.Key, item.Value);
						}
					}
				}
				foreach (KeyValuePair<long, CCChatData> item in chat_data) {
					if ( isBlockFriend(item.Value.unique_id) ) { // ブロック機能
						continue;
					}
					// Messages from blocked senders and entries with an empty sender id, which the
					// group view draws as system lines, are left out of the body.
					if ( item.Value.unique_id != string.Empty ) {
						body += item.Value.nickname;
						body += "\n";
						body += getDateTimeTextOpt(item.Value.created_at);
						body += "\n";
						body += item.Value.message;
						body += "\n";
						body += "\n";
					}
				}

				// EscapeDataString percent-encodes newlines and reserved characters, so the whole
				// body survives as a single mailto query value.
				body = System.Uri.EscapeDataString(body);
				subject = System.Uri.EscapeDataString(subject);
				string mailto = "mailto:?subject=" + subject + "&body=" + body;
				Application.OpenURL(mailto);

			}

			drawSectionSeparator();
		}
	}
}
