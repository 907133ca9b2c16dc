/*
 * Interprets user-data strings on SsSprite animation keys as commands, with the handler attached
 * to a sprite's root part. Commands are separated by ';': next plays a named animation afterwards,
 * loop sets the play count, call spawns a child sprite object from ssDb and parents it, and del
 * destroys such a child. ssDb is static and must be set, as CGameMain's Awake does, before any
 * call command runs.
 */
using UnityEngine;

public class CSsaOnUserDataKey
{
	public static SsAssetDatabase ssDb;
	
	public CSsaOnUserDataKey ()
	{
	}

	// SPの機能が動かないため自作
	public static void onUserDataKey(SsPart part, SsAttrValueInterface val)
	{
		SsUserDataKeyValue uval = val as SsUserDataKeyValue;
		SsSprite mgr = part._mgr;
		
		if (uval.IsString)
		{
			string[] eventsub = uval.String.Split(';');
			
			// イベントはsubごと;でチェンジが入る
			for (int i = 0; i < eventsub.Length; i++)
			{
				// 改行削除
				if (eventsub[i].IndexOf("\r\n") != -1)
				{
					// Only the first "\r\n" loses its '\r' here; the '\n' left behind is removed
					// by the next check.
					eventsub[i] = eventsub[i].Remove(eventsub[i].IndexOf("\r\n"), 1);
				}
				
				// 改行削除
				if (eventsub[i].IndexOf("\n") != -1)
				{
					eventsub[i] = eventsub[i].Remove(eventsub[i].IndexOf("\n"), 1);
				}
				
				// 実行：next
				// 指定したアニメを続けて再生する
				if (eventsub[i].IndexOf("next") != -1)
				{
					// "next=walk" sends setAnimeNext with "walk_ssa" to the sprite's object.
					mgr.gameObject.SendMessage("setAnimeNext", eventsub[i].Split('=')[1] + "_ssa");
				}
				
				// 実行：loop
				if ((eventsub[i].IndexOf("loop") != -1) && (eventsub[i].IndexOf("loop") == 0))
				{
					// Reached only for entries that begin with "loop"; e.g. "loop=3" sets
					// PlayCount to 3.
					string[] str = eventsub[i].Split('=');
					mgr.PlayCount = int.Parse(str[1]);
				}
				
				// 実行：call
				// ゲームオブジェクトそのものは、内部パーツとして仕組まれる
				if ((eventsub[i].IndexOf("call") != -1) && (eventsub[i].IndexOf("del=") == -1))
				{
					bool equalflg = false;
					// "call=effect,12,-4" gives key "call", animation "effect_ssa" and child name
					// "_<sprite name>_call"; if that object already exists the entry is skipped,
					// so one key has at most one child at a time.
					string[] str = eventsub[i].Split('=');
					string[] str2 = str[1].Split(',');
					
					string pname = str2[0] + "_ssa";
					string gname = "_" + mgr.name + "_" + str[0];
					
					// 存在するならこのイベントを抜ける
					GameObject obj = GameObject.Find(gname);
					if (obj != null)
					{
						equalflg = true;
					}
					if (equalflg)
					{
						continue;
					}
					
					// 新しいゲームオブジェクトを作成し、ネーム付け・シーンと連係させる
					CSsaPartsChildObject pcs = CSsaPartsChildObject.create(gname);
					
					// 作成して名前付けして、指定したssaのファイルをセットアップできたとみなす
					CSsaControl.setSsAnime(ssDb.GetAnime(pname), pcs.spriteObject.ssSprite, 1);
					
					// 最後に親子関係を作成する
					if (str2.Length == 2)
					{
						// Two fields, e.g. "call=effect,head", attach the child to the part named
						// in the second field.
						pcs.setParent(mgr.transform, mgr, str2[1]);
					}
					else if (str2.Length == 3)
					{
						// x、ｙをoffsetに
						Vector3 vec = Vector3.zero;
						// Three fields give an x and y offset, e.g. 12 and -4, with no part named.
						vec.x = int.Parse(str2[1]);
						vec.y = int.Parse(str2[2]);
						pcs.setParent(mgr.transform,mgr, string.Empty);
						pcs.setOffset(vec);
					}
				}
				
				// 実行：del
				if (eventsub[i].IndexOf("del") != -1)
				{
					string[] str = eventsub[i].Split('=');
					// The child name is built from the text before '=' in the same way as for
					// call, so a del entry destroys the child spawned under the same key.
					string gname = "_" + mgr.name + "_" + str[0];
					
					GameObject obj = GameObject.Find(gname);
					if (obj != null)
					{
						GameObject.Destroy(obj);
					}
				}
			}
		}
	}
	
	/// <summary>ユーザーパラメータを利用しているか検査</summary>
	/// <param name="sprite">SsSpriteコンポーネント</param>
	/// <returns>利用していればtrue、利用していなければfalse</returns>
	public static bool useUserData(SsSprite sprite)
	{
		// SPのスプライトが利用できそうか検査する
		if (null == sprite)
		{
			return false;
		}
		// Only part 0 is checked for user values, and setOnUserDataKeyFunc attaches the handler to
		// that same part.
		SsPart part = sprite.GetPart(0);
		if (null == part)
		{
			return false;
		}
		// ユーザパラメータを利用しているかどうか
		if (part._res.UserValues.Length > 0)
		{
			return true;
		}
		return false;
	}

	// SP付属プログラムデータキー
	public static void setOnUserDataKeyFunc(SsSprite sprite)
	{
		// ユーザーデータを利用していればイベントを登録する
		if (CSsaOnUserDataKey.useUserData(sprite))
		{
			SsPart part = sprite.GetPart(0);
			part.OnUserDataKey += CSsaOnUserDataKey.onUserDataKey;
		}
	}
}
