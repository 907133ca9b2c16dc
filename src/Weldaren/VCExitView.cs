/*
 * Confirmation screen whose button calls the navigation's close method. willAppear shows a back
 * button instead of the left menu only when the parent view is the login view.
 */
using UnityEngine;

namespace Weldaren
{
	public class VCExitView : VCViewBase
	{
		public VCExitView()
		{
			register(WeldarenViewType.kExit);
			_title = "ゲームに戻る";
			_left_menu_button = true;
		}

		public override void willAppear()
		{
			base.willAppear();
			// Both flags are reset on every appearance, so a previous visit from login does not
			// leave back enabled.
			_back_button = false;
			_left_menu_button = true;
			if ( _navigation.getParentViewType() == WeldarenViewType.kLogin ) {
				_back_button = true;
				_left_menu_button = false;
			}
		}

		public override void renderCore()
		{
			Rect rect;

			string[] hint = new string[1]
			{
				"ゲームに戻る場合は「はい」をタップしてください。",
			};
			drawContentHint(hint);
			drawSectionTitle("本当にゲーム画面に戻りますか？");
			
			rect = getAreaH(300);
			drawImage(rect, _resource._texture_bg);
			Rect rect1 = getRect(260, 100, 200, 80);
			if (drawRoundButton(rect1, "はい")) {
				_navigation.closeCogca();
			}

			drawSectionSeparator();
		}

	}
}
