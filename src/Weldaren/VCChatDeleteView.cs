/*
 * Asks for confirmation and, on yes, sends a removal of the navigator's current chat using its
 * stored type and id, then pushes the chat view.
 */
using UnityEngine;

namespace Weldaren
{
	public class VCChatDeleteView : VCViewBase
	{
		public VCChatDeleteView() : base()
		{
			register(WeldarenViewType.kChatDelete);
			
			_title = "チャットの削除";
			_back_button = true;
		}
		
		public override void renderCore()
		{
			drawSectionTitle("削除しますか？");
			
			Rect rect;
			rect = getAreaH(300);
			drawImage (rect, _resource._texture_bg);
			
			rect = getRect( 260, 100, 200, 80 );
			if(drawRoundButton(rect, "はい", 1f))
			{
				_weldarenManager.ChatGroupRemove(_navigation._chat_type, _navigation._chat_unique_id);
				_navigation.pushView(_navigation.getView(WeldarenViewType.kChat));
			}
			
			drawSectionSeparator();
		}
	}
}
