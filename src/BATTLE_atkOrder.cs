/*
 * Shows the turn order as a row of card sprites behind an animated shutter. create must run first:
 * it builds the shutter and one hidden card per combatant, then closes the shutter. The order
 * array holds 1-based card numbers, one per display slot. updateOrderView lays the cards out from
 * that array, and the delete methods drop a card out of the row and shift the array.
 * setNextTurnOrder closes the shutter, stores a new order and reopens it 1.5 seconds later with a
 * fresh layout.
 */
using UnityEngine;
using System.Collections;

public class BATTLE_atkOrder{
	private const int ORDER_MAIN_Y		= -869;
	private const int ORDER_SUB_Y		= -874;
	private const int ORDER_DEFAULT_Y	= -450;

	private CBaseObject shutSprite;

	private GameObject	atkOrder;
	private BATTLE_CardAtkOrder[]	card;

	private int[]	order;
	private int		CARD_NUM;

	/// <summary>
	/// X position for each of the 20 display slots; slot 0 is the main card and sits 42 units from
	/// slot 1, while later slots step by 29.
	/// </summary>
	private readonly int[] tbl_orderCardPosX = {
		45,	87,	116,	145,	174,
		203,	232,	261,	290,	319,
		
		348,	377,	406,	435,	464,
		493,	522,	551,	580,	609,
	};

	public void create(int num){
		createShutter();

		// Card i stands for 1-based card number i+1 in order; indexes below _BATTLE.PLAYER_MAX get
		// player art, the rest enemy art.
		CARD_NUM = num;
		card	= new BATTLE_CardAtkOrder[CARD_NUM];
		order = new int[CARD_NUM];

		atkOrder = new GameObject("_AttackOrder");
		atkOrder.transform.position = new Vector3(-320f,480f,30f);
		atkOrder.layer	= LayerMask.NameToLayer("UI");

		for(int i=0; i<CARD_NUM; ++i){
			card[i] = new GameObject("order_"+(i+1)).AddComponent<BATTLE_CardAtkOrder>();
			card[i].transform.parent = atkOrder.transform;
			string col;
			if(i < _BATTLE.PLAYER_MAX){
				col = "PLY";
			}else{
				col = "ENE";
			}

			if(i == 0){
				card[i].transform.localPosition = new Vector3(tbl_orderCardPosX[i],ORDER_MAIN_Y,0f);
				card[i].playAnime("BAT_UI_TURN_CARD00_"+col+"_ssa",0,true);
			}else{
				card[i].transform.localPosition = new Vector3(tbl_orderCardPosX[i],ORDER_SUB_Y,0f);
				card[i].playAnime("BAT_UI_TURN_CARD01_"+col+"_ssa",0,true);
			}

			card[i].obj.layer	= LayerMask.NameToLayer("UI");
			// Cards start hidden and appear only when an order view update places them.
			card[i].setActiveFlg(false);
		}

		setShutterClose();
	}

	public void release(){
		order = null;
		releaseShutter();
	}
	public void createShutter(){
		GameObject shut	= new GameObject("UI_SHUTTER");
		shut.transform.position = new Vector3(-320f, 480f, 15f);
		shut.layer	= LayerMask.NameToLayer("UI");
		shutSprite	= shut.AddComponent<CBaseObject>();
		shutSprite.playAnime("BAT_UI_TURN_Shut00_ssa",1,false);
	}

	public void releaseShutter(){
		if(shutSprite != null){
			if(shutSprite.obj != null){
				Object.Destroy(shutSprite.obj);
				shutSprite.obj	= null;
			}
			shutSprite	= null;
		}
	}

	public void setCardTexture(int index,Texture tex){
		if(card.Length > index){
			card[index].updateChangeTexture(tex,"CARD");
		}
	}
	/// <summary>
	/// Stores the order without redrawing; the row changes only on a later updateOrderView, as
	/// setShutterOpen does.
	/// </summary>
	public void setOrder(int[] od){
		order = od;
	}
	public void setOrderAndUpdate(int[] od){
		order = od;
		updateOrderView();
	}
	/// <summary>
	/// Same layout as updateOrderView, but cards snap into place at once with no tween or
	/// setNowIdx; order must be non-null here.
	/// </summary>
	public void updateOrderViewSetPos(){
		Vector3 pos = Vector3.zero;

		for(int i=0; i<order.Length;++i){
			// -1 marks a slot emptied by deleteOrderIndex, and the range check skips it.
			int n = order[i]-1;
			if(-1 < n && n < card.Length){
				pos.x = tbl_orderCardPosX[i];
				pos.y = ORDER_SUB_Y;
				pos.z = 0f;
				string head = "BAT_UI_TURN_CARD01_";
				string col = "ENE";
				if(i == 0){
					pos.y = ORDER_MAIN_Y;
					head = "BAT_UI_TURN_CARD00_";
				}
				if(n < _BATTLE.PLAYER_MAX){
					col = "PLY";
				}
				card[n].setActiveFlg(true);
				card[n].transform.localPosition = pos;
				card[n].playAnime(head+col+"_ssa",0,true);
			}
		}
	}

	public void updateOrderView(){
		if(order == null)	return;

		Vector3 pos = Vector3.zero;

		// Slot i decides where card order[i]-1 goes. For example, {3,1,2} puts card index 2 in the
		// main slot at x 45, card 0 at x 87 and card 1 at x 116, each tweened there over 0.4 s.
		for(int i=0; i<order.Length;++i){
			int n = order[i]-1;
			if(-1 < n && n < card.Length){
				card[n].setNowIdx(i);
				pos.x = tbl_orderCardPosX[i];
				pos.y = ORDER_SUB_Y;
				pos.z = 0f;
				string head = "BAT_UI_TURN_CARD01_";
				string col = "ENE";
				if(i == 0){
					pos.y = ORDER_MAIN_Y;
					head = "BAT_UI_TURN_CARD00_";
				}
				if(n < _BATTLE.PLAYER_MAX){
					col = "PLY";
				}
				card[n].setActiveFlg(true);

				card[n].playAnime(head+col+"_ssa",0,true);
				
				Hashtable args = new Hashtable();
				args.Add("x",pos.x);
				args.Add("y",pos.y);
				args.Add("time",0.4f);
				args.Add("islocal",true);

				iTween.MoveTo(card[n].obj,args);
			}
		}
	}
	
	public void deleteOrderCardNo(int[] cardNo){
		for(int i=0; i<cardNo.Length; ++i){
			deleteOrderCardNo( cardNo[i] );
		}
	}

	/// <summary>
	/// Removes only the first slot holding cardNo; a number not in order changes nothing.
	/// </summary>
	public void deleteOrderCardNo(int cardNo){
		if(order == null)	return;

		for(int i=0; i<order.Length; ++i){
			if(order[i] == cardNo){
				deleteOrderIndex( i );
				break;
			}
		}
	}

	public void deleteOrderIndex(int n){
		if(order == null)	return;

		// Slots already emptied to -1 are ignored, so deleting the same slot again moves no card.
		if(order[n] < 1)	return;

		// The card drops to y -450 over 0.7 s, and iTween then calls setViewFlg(false) on it.
		Hashtable args = new Hashtable();
		args.Add("y",ORDER_DEFAULT_Y);
		args.Add("time",0.7f);
		args.Add("oncomplete","setViewFlg");
		args.Add("oncompleteparams",false);
		
		iTween.MoveTo(card[order[n]-1].obj,args);

		// Later entries shift left and the last becomes -1, so deleting index 1 of {3,1,2} gives
		// {3,2,-1}; the remaining cards stay put until updateOrderView runs.
		for(int i=n; i<order.Length; ++i){
			if(i == order.Length-1){
				order[i] = -1;
			}else{
				order[i] = order[i+1];
			}
		}
	}
	public void setNextTurnOrder(int[] od){
		setShutterClose();
		setOrder(od);
		// The named timer lets reset cancel a pending reopen.
		CEventTimer.startTimer(1.5f,setShutterOpen,"setNextTurnOrder");
	}
	public void setShutterClose(){
		// Returns while the shutter still shows the animation started in createShutter.
		if(shutSprite.equalAnime("BAT_UI_TURN_Shut00_ssa")){
			return;
		}
		shutSprite.playAnime("BAT_UI_TURN_Shut02_ssa",1,false);
	}

	public void setShutterOpen(){
		reset();
		updateOrderView();
		// Skips the opening animation while the fixed-open one from setShutterOpenFix is playing.
		if(shutSprite.equalAnime("BAT_UI_TURN_Shut03_ssa")){
			return;
		}
		shutSprite.playAnime("BAT_UI_TURN_Shut01_ssa",1,false);
	}

	public void setShutterOpenFix(){
		reset();
		updateOrderView();
		shutSprite.playAnime("BAT_UI_TURN_Shut03_ssa",1,true);
	}

	/// <summary>
	/// idx arrives boxed; it must hold an int, or the unboxing cast throws.
	/// </summary>
	public void setCardInvisible(object idx){
		iTween.Stop( card[(int)idx].obj );
		card[(int)idx].setActiveFlg(false);
	}

	/// <summary>
	/// Stops every card tween and hides all cards so the next layout starts empty, and cancels any
	/// reopen queued by setNextTurnOrder.
	/// </summary>
	public void reset(){
		for(int i=0; i<card.Length;++i){
			iTween.Stop( card[i].obj );
			card[i].obj.SetActive(false);
		}
		CEventTimer.clearTimer("setNextTurnOrder");
	}
}
