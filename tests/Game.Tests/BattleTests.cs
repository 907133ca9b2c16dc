using System;
using UnityEngine;
using Xunit;

// The battle scene, entered from the page's BATTLE_START after login and played out to the result.
public class BattleTests
{
	// Own cards 1-3 against the partner's 11-13 (13 at 20 HP): a support skill (ATK up on 1 and 2) and card 2's counter
	// skill; round 1: 1 hits 11 critically for 30, 11 jumps on 2 for 25 and 2 counters for 15; round 2: 3 rushes 12 and 13
	// for 20 each (13 dies), 12 shoots 1 for 10 and stuns it.
	const string Pvp = "{\"cmd\":\"BATTLE_START\",\"APPLI_VER\":\"1.0.0\",\"URI\":\"{top}\",\"SPT\":\"2\",\"HLP\":\"0\",\"APL\":\"1\",\"NUM\":\"2\",\"ATKCSV\":\"2,2\",\"ACTCSV1\":\"1,11\",\"ACTCSV2\":\"3,12\",\"RLT\":\"1\","
		+ "\"MYH\":\"100,100,100,0,0,0,0,0,0,0\",\"MYHMAX\":\"100,100,100,0,0,0,0,0,0,0\",\"PTH\":\"100,100,20,0,0,0,0,0,0,0\",\"PTHMAX\":\"100,100,100,0,0,0,0,0,0,0\","
		+ "\"MOVCSV1\":\"1,0,Power Up,3,0,0,1,2,1,2,1,30\",\"MOVCSV2\":\"2,8,Counter Guard,0,0,0,0,1,2,0\",\"MOVCSV3\":\"1,0,,0,1,7,0,1,11,1,30\",\"MOVCSV4\":\"11,3,,0,2,1,0,1,2,1,25,15,2\","
		+ "\"MOVCSV5\":\"3,6,Twin Strike,3,6,2,0,2,12,13,1,20\",\"MOVCSV6\":\"12,4,Stun Shot,0,8,1,0,1,1,1,10,1\","
		+ "\"mc_own_card1\":\"chara01.png\",\"mc_own_card2\":\"chara02.png\",\"mc_own_card3\":\"chara01.png\",\"mc_partner_card1\":\"enemy01.png\",\"mc_partner_card2\":\"enemy02.png\",\"mc_partner_card3\":\"enemy01.png\",\"mc_own_cutin\":\"chara02.png\",\"mc_partner_cutin\":\"enemy02.png\"}";

	// Own cards 1-2 against the boss (11, 1000 HP): the helper hits it for 200; a DEF down on the boss; the boss hits both
	// cards for 15, 1 hits it for 300, 2 finishes it (overkill) and it explodes.
	const string Boss = "{\"cmd\":\"BATTLE_START\",\"APPLI_VER\":\"1.0.0\",\"URI\":\"{top}\",\"SPT\":\"1\",\"HLP\":\"1\",\"ODMCSV\":\"200\",\"RAN\":\"3\",\"HLN\":\"Rin\",\"HAK\":\"2\",\"APL\":\"0\",\"NUM\":\"1\",\"ATKCSV\":\"3\",\"ACTCSV1\":\"11,1,2\",\"RLT\":\"1\","
		+ "\"MYH\":\"100,100,0,0,0,0,0,0,0,0\",\"MYHMAX\":\"100,100,0,0,0,0,0,0,0,0\",\"PTH\":\"1000\",\"PTHMAX\":\"1000\","
		+ "\"MOVCSV1\":\"2,0,Armor Break,4,0,0,5,1,11,1,20\",\"MOVCSV2\":\"11,0,Quake,0,9,1,0,2,1,2,1,15\",\"MOVCSV3\":\"1,0,,0,1,1,0,1,11,1,300\",\"MOVCSV4\":\"2,7,Finisher,3,5,3,0,1,11,1,500\","
		+ "\"mc_back\":\"back01.png\",\"mc_help_card_l\":\"chara02.png\",\"mc_help_word\":\"item01.png\",\"mc_help_iplogo\":\"key01.png\",\"mc_help_card_m\":\"chara02.png\",\"mc_boss\":\"enemy02.png\","
		+ "\"mc_own_card1\":\"chara01.png\",\"mc_own_card2\":\"chara02.png\",\"mc_own_cutin\":\"chara02.png\"}";

	// Own card 1 against the partner's 12 (its first slot empty): a swap of the partner's side, then 1 hits 12 for 30.
	const string Swap = "{\"cmd\":\"BATTLE_START\",\"APPLI_VER\":\"1.0.0\",\"URI\":\"{top}\",\"SPT\":\"1\",\"HLP\":\"0\",\"APL\":\"1\",\"NUM\":\"1\",\"ATKCSV\":\"1\",\"ACTCSV1\":\"1\",\"RLT\":\"1\","
		+ "\"MYH\":\"100,0,0,0,0,0,0,0,0,0\",\"MYHMAX\":\"100,0,0,0,0,0,0,0,0,0\",\"PTH\":\"0,100,0,0,0,0,0,0,0,0\",\"PTHMAX\":\"0,100,0,0,0,0,0,0,0,0\","
		+ "\"MOVCSV1\":\"1,0,Surprise,3,0,0,8,1,12,0\",\"MOVCSV2\":\"1,0,,0,1,1,0,1,12,1,30\","
		+ "\"mc_own_card1\":\"chara01.png\",\"mc_partner_card2\":\"enemy01.png\",\"mc_own_cutin\":\"chara02.png\",\"mc_partner_cutin\":\"enemy02.png\"}";

	// After login the top page sends BATTLE_START with its own URL as URI.
	static Player Play(string json, out string top)
	{
		Player p = Run.New();
		p.Start("Title");
		TitleTests.Login(p, "aoi", "aoi-pass");
		Assert.True(p.Until("webview load " + Player.GameServer.Url + "Tops/index", 3000));
		top = p.Trace.FindLast(l => l.Contains("webview load ")).Split(' ')[3];
		Assert.True(p.Line("js " + json.Replace("{top}", top)));
		Assert.True(p.Until("scene BATTLE loaded", 300));
		return p;
	}

	// The HP left on each card, the same on screen and in the battle's skip data.
	static void AssertHp(int[] ids, int[] hp)
	{
		for (int i = 0; i < ids.Length; i++)
		{
			Assert.Equal(hp[i], _BATTLE.scene_Main.getCard(ids[i]).getHp());
			Assert.Equal(hp[i], _BATTLE.skipData.hp[ids[i] - 1]);
		}
	}

	// A tap on the settled result goes back to the page.
	static void Back(Player p, string top)
	{
		p.Frames(30);
		p.Tap(320, 480);
		Assert.True(p.Until("scene Game loaded", 300));
		Assert.True(p.Until("webview load " + top, 300));
	}

	[Fact]
	public void PvpBattleOfTwoRoundsEndsInAWin()
	{
		string top;
		Player p = Play(Pvp, out top);
		Assert.True(p.Until("anim play BAT_UI_WIN_ssa", 1500));
		Assert.True(p.Has("sound play se_0055"));
		Assert.True(p.Has("sound play se_0056"));
		AssertHp(new[] { 1, 2, 3, 11, 12, 13 }, new[] { 90, 75, 100, 55, 80, 0 });
		Assert.True(_BATTLE.scene_Main.getCard(13).isDead());
		// The cards come in once.
		Assert.Single(p.Trace.FindAll(l => l.Contains("anim play BAT_CARD_IN_ssa on sprite_player1")));
		Back(p, top);
	}

	[Fact]
	public void BossBattleWithTheHelpAttackEndsWithTheBossDead()
	{
		string top;
		Player p = Play(Boss, out top);
		Assert.True(p.Until("anim play BAT_SUP_ATK02_ssa", 600));
		Assert.True(p.Until("sound play se_0066", 300));
		AssertHp(new[] { 11 }, new[] { 800 });
		Assert.True(p.Until("anim play BAT_UI_WIN_ssa", 1500));
		Assert.True(p.Has("anim play BAT_Boss_BOMB_ssa"));
		AssertHp(new[] { 1, 2, 11 }, new[] { 85, 85, 0 });
		Back(p, top);
	}

	[Fact]
	public void ASwapOfThePartnersSideWithAnEmptyFirstSlotGoesOnToTheRound()
	{
		string top;
		Player p = Play(Swap, out top);
		Assert.True(p.Until("anim play BAT_UI_WIN_ssa", 1500));
		AssertHp(new[] { 12 }, new[] { 70 });
		Assert.False(p.Has("exception"));
	}

	// The boss dies on card 1's hit: card 2's move after it is not played over the explosion.
	[Fact]
	public void ABossKilledBeforeTheLastMoveOfTheRoundExplodesWithNoFurtherMove()
	{
		string top;
		Player p = Play(Boss.Replace("1,11,1,300", "1,11,1,800"), out top);
		Assert.True(p.Until("anim play BAT_Boss_BOMB_ssa", 1500));
		int bomb = p.Trace.Count;
		Assert.True(p.Until("anim play BAT_UI_WIN_ssa", 300));
		Assert.DoesNotContain(p.Trace.GetRange(bomb, p.Trace.Count - bomb), l => l.Contains("on sprite_"));
		AssertHp(new[] { 11 }, new[] { 0 });
	}
}
