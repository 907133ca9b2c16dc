/*
 * Plays background music and sound effects from Resources paths under Sound/. Awake creates two
 * AudioSources for music and one per effect, preloads each effect clip, and marks the object to
 * survive scene loads. PlayBgm loads a track's clips on demand. With an intro, it starts the intro
 * and the loop together and delays the loop; without one, it plays only the loop source. Effects
 * use their enum value as an index into both the effect table and the source array.
 */
using System;
using System.Collections;
using UnityEngine;

public class SoundControl : MonoBehaviour
{
	public enum BGM
	{
		SYS_INIT,
		OPENING,
		MAIN,
		BATTLE,
		BATTLE2,
		TALK,
		TALK2,
		MISSION_LIMIT1,
		MISSION_LIMIT2,
		MISSION,
		MISSION_TOWER,
		MAX
	}

	/// <summary>
	/// MAX is 67, so the effect table and source array each have 67 slots, although only four
	/// values below MAX are named.
	/// </summary>
	public enum SE
	{
		SYS_INIT,
		DECIDE,
		DECIDE2,
		CANCEL,
		MAX = 67
	}

	/// <summary>
	/// For a track with an intro, PlayBgm delays the loop by wait minus 6000 samples, or by the
	/// intro's full length when wait is 0.
	/// </summary>
	public class TblBgm
	{
		public string intro;

		public string loop;

		public ulong wait;
	}

	public class TblSe
	{
		public string seName;
	}

	/// <summary>
	/// The table is indexed by BGM. An empty intro means the track plays as a loop only.
	/// </summary>
	private TblBgm[] tblBgmName = new TblBgm[(int)BGM.MAX]
	{
		new TblBgm
		{
			intro = string.Empty,
			loop = string.Empty
		},
		new TblBgm
		{
			intro = string.Empty,
			loop = "Bgm/mm_0001"
		},
		new TblBgm
		{
			intro = string.Empty,
			loop = "Bgm/mm_0002"
		},
		new TblBgm
		{
			intro = string.Empty,
			loop = "Bgm/mm_0003"
		},
		new TblBgm
		{
			intro = string.Empty,
			loop = "Bgm/mm_0004"
		},
		new TblBgm
		{
			intro = string.Empty,
			loop = "Bgm/mm_0005"
		},
		new TblBgm
		{
			intro = "Bgm/mm_0006_intro",
			loop = "Bgm/mm_0006_loop",
			wait = 61923uL
		},
		new TblBgm
		{
			intro = string.Empty,
			loop = "Bgm/mm_0007"
		},
		new TblBgm
		{
			intro = "Bgm/mm_0008_intro",
			loop = "Bgm/mm_0008_loop",
			wait = 63596uL
		},
		new TblBgm
		{
			intro = string.Empty,
			loop = "Bgm/mm_0009"
		},
		new TblBgm
		{
			intro = string.Empty,
			loop = "Bgm/mm_0010"
		}
	};

	/// <summary>
	/// Indexed by SE value; entry 0 is empty, so slot 0 gets a source but no clip.
	/// </summary>
	private TblSe[] tblSeName = new TblSe[(int)SE.MAX]
	{
		new TblSe
		{
			seName = string.Empty
		},
		new TblSe
		{
			seName = "Se/se_0001"
		},
		new TblSe
		{
			seName = "Se/se_0002"
		},
		new TblSe
		{
			seName = "Se/se_0003"
		},
		new TblSe
		{
			seName = "Se/se_0004"
		},
		new TblSe
		{
			seName = "Se/se_0005"
		},
		new TblSe
		{
			seName = "Se/se_0006"
		},
		new TblSe
		{
			seName = "Se/se_0007"
		},
		new TblSe
		{
			seName = "Se/se_0008"
		},
		new TblSe
		{
			seName = "Se/se_0009"
		},
		new TblSe
		{
			seName = "Se/se_0010"
		},
		new TblSe
		{
			seName = "Se/se_0011"
		},
		new TblSe
		{
			seName = "Se/se_0012"
		},
		new TblSe
		{
			seName = "Se/se_0013"
		},
		new TblSe
		{
			seName = "Se/se_0014"
		},
		new TblSe
		{
			seName = "Se/se_0015"
		},
		new TblSe
		{
			seName = "Se/se_0016"
		},
		new TblSe
		{
			seName = "Se/se_0017"
		},
		new TblSe
		{
			seName = "Se/se_0018"
		},
		new TblSe
		{
			seName = "Se/se_0019"
		},
		new TblSe
		{
			seName = "Se/se_0020"
		},
		new TblSe
		{
			seName = "Se/se_0021"
		},
		new TblSe
		{
			seName = "Se/se_0022"
		},
		new TblSe
		{
			seName = "Se/se_0023"
		},
		new TblSe
		{
			seName = "Se/se_0024"
		},
		new TblSe
		{
			seName = "Se/se_0025"
		},
		new TblSe
		{
			seName = "Se/se_0026"
		},
		new TblSe
		{
			seName = "Se/se_0027"
		},
		new TblSe
		{
			seName = "Se/se_0028"
		},
		new TblSe
		{
			seName = "Se/se_0029"
		},
		new TblSe
		{
			seName = "Se/se_0030"
		},
		new TblSe
		{
			seName = "Se/se_0031"
		},
		new TblSe
		{
			seName = "Se/se_0032"
		},
		new TblSe
		{
			seName = "Se/se_0033"
		},
		new TblSe
		{
			seName = "Se/se_0034"
		},
		new TblSe
		{
			seName = "Se/se_0035"
		},
		new TblSe
		{
			seName = "Se/se_0036"
		},
		new TblSe
		{
			seName = "Se/se_0037"
		},
		new TblSe
		{
			seName = "Se/se_0038"
		},
		new TblSe
		{
			seName = "Se/se_0039"
		},
		new TblSe
		{
			seName = "Se/se_0040"
		},
		new TblSe
		{
			seName = "Se/se_0041"
		},
		new TblSe
		{
			seName = "Se/se_0042"
		},
		new TblSe
		{
			seName = "Se/se_0043"
		},
		new TblSe
		{
			seName = "Se/se_0044"
		},
		new TblSe
		{
			seName = "Se/se_0045"
		},
		new TblSe
		{
			seName = "Se/se_0046"
		},
		new TblSe
		{
			seName = "Se/se_0047"
		},
		new TblSe
		{
			seName = "Se/se_0048"
		},
		new TblSe
		{
			seName = "Se/se_0049"
		},
		new TblSe
		{
			seName = "Se/se_0050"
		},
		new TblSe
		{
			seName = "Se/se_0051"
		},
		new TblSe
		{
			seName = "Se/se_0052"
		},
		new TblSe
		{
			seName = "Se/se_0053"
		},
		new TblSe
		{
			seName = "Se/se_0054"
		},
		new TblSe
		{
			seName = "Se/se_0055"
		},
		new TblSe
		{
			seName = "Se/se_0056"
		},
		new TblSe
		{
			seName = "Se/se_0057"
		},
		new TblSe
		{
			seName = "Se/se_0058"
		},
		new TblSe
		{
			seName = "Se/se_0059"
		},
		new TblSe
		{
			seName = "Se/se_0060"
		},
		new TblSe
		{
			seName = "Se/se_0061"
		},
		new TblSe
		{
			seName = "Se/se_0062"
		},
		new TblSe
		{
			seName = "Se/se_0063"
		},
		new TblSe
		{
			seName = "Se/se_0064"
		},
		new TblSe
		{
			seName = "Se/se_0065"
		},
		new TblSe
		{
			seName = "Se/se_0066"
		}
	};

	public Hashtable[] tblSe = new Hashtable[(int)SE.MAX];

	/// <summary>
	/// Indexed by SE value, one source per effect, so different effects can sound at the same time.
	/// </summary>
	private AudioSource[] SeBuff = new AudioSource[(int)SE.MAX];

	private AudioSource BgmIntro;

	private AudioSource BgmLoop;

	private BGM BgmNo;

	/// <summary>
	/// Set at the end of Awake; play and stop calls are ignored until then.
	/// </summary>
	private bool IsStart;

	private void Awake()
	{
		BgmIntro = base.gameObject.AddComponent<AudioSource>();
		BgmLoop = base.gameObject.AddComponent<AudioSource>();
		BgmLoop.loop = true;
		BgmNo = BGM.SYS_INIT;
		for (int i = 0; i < (int)SE.MAX; i++)
		{
			SeBuff[i] = base.gameObject.AddComponent<AudioSource>();
			if (tblSeName[i].seName != string.Empty)
			{
				SeBuff[i].clip = (AudioClip)Resources.Load("Sound/" + tblSeName[i].seName, typeof(AudioClip));
			}
		}
		IsStart = true;
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	/// <summary>
	/// Does nothing for SYS_INIT. The same track restarts only when neither source is playing, so
	/// calling this every frame keeps the current track running without restarting it.
	/// </summary>
	public void PlayBgm(BGM no)
	{
		if (IsStart && no != BGM.SYS_INIT)
		{
			if (BgmNo != no || (!BgmIntro.isPlaying && !BgmLoop.isPlaying))
			{
				BgmNo = no;
				if (tblBgmName[(int)BgmNo].intro != string.Empty)
				{
					BgmIntro.volume = 0f;
					BgmLoop.volume = 0f;
					BgmIntro.clip = (AudioClip)Resources.Load("Sound/" + tblBgmName[(int)BgmNo].intro, typeof(AudioClip));
					BgmLoop.clip = (AudioClip)Resources.Load("Sound/" + tblBgmName[(int)BgmNo].loop, typeof(AudioClip));
					// OPENING plays once; every other track loops.
					BgmLoop.loop = ((BgmNo != BGM.OPENING) ? true : false);
					BgmIntro.volume = 1f;
					BgmLoop.volume = 1f;
					// Delay for the loop source in samples: wait minus 6000 (61923 gives 55923),
					// or the intro clip's full sample count when wait is 0. Because the
					// subtraction is unsigned, wait must be 0 or at least 6000.
					ulong timeSamples = (tblBgmName[(int)BgmNo].wait <= 0) ? ((ulong)BgmIntro.clip.samples) : (tblBgmName[(int)BgmNo].wait - 6000);
					BgmIntro.Play();
					// Play with a ulong argument is Unity's delayed start measured in samples, so
					// both clips are scheduled from this single call.
					BgmLoop.Play(timeSamples);
					UnityEngine.Debug.Log("BGM:" + BgmNo.ToString() + " (intro + loop)");
				}
				else
				{
					BgmIntro.volume = 0f;
					BgmLoop.volume = 1f;
					// Stops any intro still playing from the previous track.
					BgmIntro.Stop();
					BgmLoop.clip = (AudioClip)Resources.Load("Sound/" + tblBgmName[(int)BgmNo].loop, typeof(AudioClip));
					BgmLoop.loop = ((BgmNo != BGM.OPENING) ? true : false);
					BgmLoop.volume = 1f;
					BgmLoop.Play();
					UnityEngine.Debug.Log("BGM:" + BgmNo.ToString() + " (loop)");
				}
			}
		}
	}

	public void StopBgm()
	{
		// Resetting BgmNo makes the next PlayBgm call count as a change, even for the track just
		// stopped.
		BgmNo = BGM.SYS_INIT;
		BgmIntro.Stop();
		BgmLoop.Stop();
	}

	public void PlaySe(SE no)
	{
		if (IsStart && no != SE.SYS_INIT)
		{
			// Each effect has only its own source, so playing an effect that is already sounding
			// restarts it from the beginning.
			SeBuff[(int)no].Play();
		}
	}

	public void StopSe(SE no)
	{
		if (IsStart && no != SE.SYS_INIT)
		{
			SeBuff[(int)no].Stop();
		}
	}
}
