/*
 * Lists the user's contents, one button per entry labelled with the content's name, or shows a
 * single message when there are none. Tapping a row stores its id in navigation and opens the
 * content settings view.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Weldaren
{
	public class VCContentView : VCViewBase
	{
		public VCContentView()
		{
			register(WeldarenViewType.kContent);
			_title = "プレイ中ゲーム";
			_back_button = true;
		}

		public override void renderCore()
		{
			Rect rect;

			if ( _weldaren._user_contents.Count == 0 ) {

				drawMessage("プレイ中のゲームはありません。", TextAnchor.MiddleCenter);
				drawSectionSeparator();
				return;
			}


			setStartItemSeparator();
			foreach (KeyValuePair<string, CCUserContentsData> item in _weldaren._user_contents) {
				drawItemSeparator();

				string content_id = item.Key;
				string label = _weldaren._content_info.contents[content_id].content_name;

				rect = getAreaH(112);
				if ( drawButtonN(rect, label) ) {
					_navigation._show_content_id = content_id;
					_navigation.pushView(_navigation.getView(WeldarenViewType.kContentSettings));
				}
			}
			
			drawSectionSeparator();
		}

	}
}
