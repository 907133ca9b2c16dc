/*
 * Plays one attack as a timed sequence of tweens and one-shot events, driven by a keyframe table
 * picked from the attack's move type. setAtkMove sets up the scene for one hit and hands an
 * ATK_TWEENDATA cursor to setITweenMove. setITweenMove schedules every non-move entry up to the
 * next move entry on CEventTimer, then tweens or waits for that move entry. Each timer fires
 * setAtkNext, which either runs a one-shot event through runSingleEvent or moves the cursor past
 * the move entry and starts the next segment. At the end of the table the code goes on to the next
 * target of a multi-attack, starts a counter attack through BATTLE_sklInfo, or resets the cards
 * and raises onFinished.
 */
using System;
using UnityEngine;
using System.Collections;

public class BATTLE_atkInfo : MonoBehaviour
{
    #region INTERFACE


    public delegate void eventCallback();
    /// <summary>
    /// Raised once at the end of an attack, after the attacker goes back to "Taiki" and the cards
    /// are reset, and only if it has a subscriber. The counter-attack path returns without raising
    /// it.
    /// </summary>
    public event eventCallback onFinished;
    /// <summary>
    /// Unity calls this once, so the counter and flash sprites exist before the first setAtkMove.
    /// </summary>
    void Start()
    {
        //! 初期化
        init();
    }

    /// <summary>
    /// Vertical shift for boss targets. setAtkObjectData subtracts it from targetPos, and
    /// setAtkMove adds it back when it places the boss card.
    /// </summary>
    const int BOSS_Y_OFF = 100;

    /// <summary>
    /// Selects the keyframe table in setAtkMove. Any value above MOVETYPE_NORMAL other than
    /// MOVETYPE_COUNTER counts as a skill move, which darkens the screen and lowers the Z of the
    /// cards.
    /// </summary>
    public const int MOVETYPE_NONE          = 0;
    public const int MOVETYPE_NORMAL        = 1;
    public const int MOVETYPE_JUMP          = 2;
    public const int MOVETYPE_UPPER         = 3;
    public const int MOVETYPE_THROUGH       = 4;
    public const int MOVETYPE_SLASH         = 5;
    public const int MOVETYPE_RUSH          = 6;
    public const int MOVETYPE_SPHERE_B      = 7;
    public const int MOVETYPE_SHOT          = 8;
    public const int MOVETYPE_ALLATK        = 9;
    public const int MOVETYPE_COUNTER       = 13; //反撃専用
    public const int MOVETYPE_SPHERE_R      = 14;

    /// <summary>
    /// Aura effect on the attacker for the first hit. Values 2 to 6 index effAnimeName. NORMAL and
    /// values outside that range show nothing.
    /// </summary>
    public const int EFFTYPE_NONE = 0;
    public const int EFFTYPE_NORMAL = 1;
    public const int EFFTYPE_FRAME = 2;
    public const int EFFTYPE_VOLT = 3;
    public const int EFFTYPE_LIGHT = 4;
    public const int EFFTYPE_DARK = 5;
    public const int EFFTYPE_HITUP = 6;
    public const int EFFTYPE_CRITICAL = 7;

    /// <summary>
    /// Special-case ids read from ATKDATA.exceId. They control how the targets, damage values,
    /// fades and the end of the sequence are handled.
    /// </summary>
    public const int EXCEID_NORMAL = 0;
    public const int EXCEID_REPLACE = 1;
    public const int EXCEID_PENETRATE = 2;
    public const int EXCEID_COUNTERATK = 3;
    public const int EXCEID_NOACT = 4;
    public const int EXCEID_MULTIATK = 6;
    public const int EXCEID_OVERKILL = 7;
    public const int EXCEID_COUNTERDATA = 8;
    public const int EXCEID_CHANGESTATUS = 9;

    #endregion INTERFACE
    #region PRIVATE ==========================================================
    /// <summary>
    /// Cursor through an attack: idx is the current row of atktbl. It is a struct, so each timer
    /// gets its own copy through boxing, and later idx increments don't change copies that are
    /// already scheduled.
    /// </summary>
    public struct ATK_TWEENDATA
    {
        public int idx;
        public _BATTLE.ATKMOVE_TBL[] atktbl;
        public _BATTLE.ATKDATA atkdata;
    }

    /// <summary>
    /// Default positions of the current attacker and target, shifted for skill Z and boss Y.
    /// setAtkObjectData recomputes them before each step.
    /// </summary>
    Vector3 targetPos;
    Vector3 atkerPos;

    BATTLE_CardObject targetCard;
    BATTLE_CardObject atkerCard;

    /// <summary>
    /// Set only for column attacks (atkClm != 0): tgtLength is the X span between the lowest and
    /// highest target id, and tgtCenterPos is its midpoint. Otherwise tgtCenterPos equals targetPos
    /// and tgtLength is 0.
    /// </summary>
    float tgtLength;
    Vector3 tgtCenterPos;

    /// <summary>
    /// Created once in init and reused for every attack. counterEff marks a counter attack, and
    /// flashSprite shows the flash and critical overlays.
    /// </summary>
    CSsaPartsChildObject counterEff;
    CBaseObject flashSprite;

    /// <summary>
    /// Base anime names indexed by EFFTYPE. setAtkMove appends "Start_ssa" or "Still_ssa", so
    /// EFFTYPE_FRAME (2) plays "BAT_CARD_EFF00Start_ssa" and then loops "BAT_CARD_EFF00Still_ssa".
    /// </summary>
    string[] effAnimeName = new string[] {
        String.Empty,               //0
        String.Empty,               //1
        "BAT_CARD_EFF00",           //2
        "BAT_CARD_EFF01",           //3
        "BAT_CARD_EFF02",           //4
        "BAT_CARD_EFF03",           //5
        "BAT_CARD_EFF04",           //6
        String.Empty                //7
    };

    /// <summary>
    /// Can be called again. Existing sprites are kept and only rewound and hidden.
    /// </summary>
    public void init()
    {
        if (counterEff == null) {
            counterEff = CSsaPartsChildObject.create("_counter_Eff");
        }
        counterEff.spriteObject.playReset();
        counterEff.setActiveFlg(false);

        if (flashSprite == null) {
            flashSprite= CBaseObject.createObject("_flash");
        }
        // Puts the flash at the origin with z 2, so it doesn't depend on any card position.
        flashSprite.setXYZ(0f, 0f, 2f);
        flashSprite.playReset();
        flashSprite.setActiveFlg(false);
    }

    //! 明示的に移動処理を開始させる関数
    public void setAtkMove(object obj)
    {
        // CEventTimer passes its argument as object, so the multi-attack re-entry and
        // setCounterMove both come in through this cast.
        _BATTLE.ATKDATA atkdata = (_BATTLE.ATKDATA)obj;     //! 汎用型からATKDATAにキャスト
        int efftype = atkdata.atkEff;
        // Resolves atkerCard, targetCard, atkerPos and targetPos for tgtId[continueCnt]. The code
        // below needs these fields.
        setAtkObjectData(atkdata);
        /////////////////////最初の攻撃動作の場合
        ATK_TWEENDATA data = new ATK_TWEENDATA();
        data.idx = 0;
        data.atkdata = atkdata;
        // continueCnt is 0 only on the first hit, so the aura and its sound start once per attack,
        // not once per multi-attack hit.
        if (data.atkdata.continueCnt == 0) {
            switch (efftype) {
                case EFFTYPE_NORMAL:    //通常

                    break;
                case EFFTYPE_FRAME:
                case EFFTYPE_VOLT:
                case EFFTYPE_LIGHT:
                case EFFTYPE_DARK:
                case EFFTYPE_HITUP:
                    atkerCard.cardEff.setActiveFlg(true);
                    atkerCard.cardEff.spriteObject.playAnime(effAnimeName[efftype] + "Start_ssa", 1, true);
                    atkerCard.cardEff.spriteObject.setAnimeNext(effAnimeName[efftype] + "Still_ssa");
                    SoundManage.playSe(53);
                    break;
            }
        }

        // A boss attacker always uses the all-target table, whatever move type was requested.
        if (atkerCard.isBoss()) {
            data.atkdata.atkType = MOVETYPE_ALLATK;
        }
        ///////////////////ATK_TWEENDATA値の読み込み
        switch (data.atkdata.atkType) {
            case MOVETYPE_NORMAL:
                data.atktbl = _BATTLE.atk1_keyframe;
                break;
            case MOVETYPE_JUMP:
                data.atktbl = _BATTLE.atk2_keyframe;
                break;
            case MOVETYPE_UPPER:
                data.atktbl = _BATTLE.atk3_keyframe;
                break;
            case MOVETYPE_THROUGH:
                data.atktbl = _BATTLE.atk4_keyframe;
                break;
            case MOVETYPE_SLASH:
                data.atktbl = _BATTLE.atk5_keyframe;
                break;
            case MOVETYPE_RUSH:
                data.atktbl = _BATTLE.atk6_keyframe;
                break;
            case MOVETYPE_SPHERE_B:
                data.atktbl = _BATTLE.atk7_keyframe;
                break;
            case MOVETYPE_SHOT:
                data.atktbl = _BATTLE.atk8_keyframe;
                break;
            case MOVETYPE_ALLATK:
                data.atktbl = _BATTLE.atk9_keyframe;
                break;
            case MOVETYPE_COUNTER:
                data.atktbl = _BATTLE.atk13_keyframe;
                break;
            // The red sphere shares the blue sphere's keyframes. Only the ball anime chosen in
            // runSingleEvent differs.
            case MOVETYPE_SPHERE_R:
                data.atktbl = _BATTLE.atk7_keyframe;
                break;
            // Unknown move types fall back to the normal attack table.
            default:
                data.atktbl = _BATTLE.atk1_keyframe;
                break;
        }
        // Skill moves by a non-boss hide the attacker's HP gauge and darken the screen to 0.6
        // alpha. For a 3-target multi-attack, hit 0 fades in the dark, hit 1 keeps the range at
        // 0.6 to 0.6 so the screen stays dark, and hit 2 is given the 0 to 0.6 range again so the
        // FADEOFF event can lift it.
        if (data.atkdata.atkType > MOVETYPE_NORMAL && data.atkdata.atkType != MOVETYPE_COUNTER && !atkerCard.isBoss()) {
            atkerCard.hpGauge.setViewFlg(false);
            if (data.atkdata.continueCnt == 0) {
                //画面暗転
                CScreenFade.setLayerAndPriority("Default", 750);
                CScreenFade.setAlphaRange(0.0f, 0.6f);
                CScreenFade.setFadeOut(8);
            } else if (
                data.atkdata.continueCnt < data.atkdata.tgtId.Length - 1
                && data.atkdata.exceId == EXCEID_MULTIATK
            ) {
                CScreenFade.setAlphaRange(0.6f, 0.6f);
            } else {
                CScreenFade.setAlphaRange(0.0f, 0.6f);
            }
        } else {
            // An alpha range of 0 to 0 keeps any later fade invisible for normal, counter and boss
            // attacks.
            CScreenFade.setAlphaRange(0.0f, 0.0f);
        }
        ///////////////////初期化情報
        targetCard._x = targetPos.x;
        targetCard._y = targetPos.y;
        targetCard._z = targetPos.z;
        // Cancels the BOSS_Y_OFF that setAtkObjectData took off targetPos. The boss card sits at
        // its default Y while tweens aim at the lowered targetPos.
        if (targetCard.isBoss()) {
            targetCard._y += BOSS_Y_OFF;
        }
        atkerCard._x = atkerPos.x;
        atkerCard._y = atkerPos.y;
        atkerCard._z = atkerPos.z;
        //アクティブ状態にする
        if (data.atkdata.tgtId.Length > 1 && !atkerCard.isBoss() && data.atkdata.exceId != EXCEID_MULTIATK) {
            // Skill effects on several targets need every target back at its default position and
            // pulled forward by SKILL_Z_OFF. Multi-attacks skip this because they handle one
            // target per hit.
            for (int i = 0; i < data.atkdata.tgtId.Length; i++) {
                BATTLE_CardObject card = getCard(data.atkdata.tgtId[i]);
                card.resetPosition();
                card._z -= _BATTLE.SKILL_Z_OFF;
            }
        }

        ///////////////  MAP攻撃のときに中点を探すやつ  ////////////////
        {
            tgtCenterPos = targetPos;
            tgtLength = 0;
            if (data.atkdata.atkClm != 0) {
                // The search uses 0 and 20 as starting bounds for the largest and smallest target
                // id.
                int atkMaxId = 0;
                int atkMinId = 20;
                for (int i = 0; i < data.atkdata.tgtId.Length; i++) {
                    if (atkMaxId < data.atkdata.tgtId[i]) {
                        atkMaxId = data.atkdata.tgtId[i];
                    }
                    if (atkMinId > data.atkdata.tgtId[i]) {
                        atkMinId = data.atkdata.tgtId[i];
                    }
                }
                Vector3 atkMaxPos = getCard(atkMaxId).transform.position;
                Vector3 atkMinPos = getCard(atkMinId).transform.position;
                // For example, if the lowest id sits at x -100 and the highest at x 100, tgtLength
                // is 200 and the centre's x is 0, with y and z taken from the lowest-id card.
                tgtLength = atkMaxPos.x - atkMinPos.x;
                tgtCenterPos = atkMinPos;
                tgtCenterPos.x += tgtLength / 2;
            }
        }
        // The cursor starts at row 0 with no previous keyframe.
        setITweenMove(data);

    }

    //! 移動系のホーミングを行う関数
    private void setITweenMove(ATK_TWEENDATA data)
    {
        // Keyframes are in frames and are converted to seconds at 30 per second, so a difference
        // of 15 becomes 0.5 s.
        const float EFF_FRAME = 30;
        {
            int prevkey = 0;
            setAtkObjectData(data.atkdata);

            //keyframeないのに移動動作系のデータがきちゃってたので移動データを探してそこから開始場所かきかえてみる．
            //簡単にいうと4(移動動作が来る)3(開始場所はここになる)2(非移動動作)1(非移動動作)
            //のような列の時，2-1-３のように１を見る必要がある
            if (data.idx > 0) {      //0はないから
                // Finds the keyframe of the closest earlier move row, stopping before row 0.
                // Delays in this segment are measured from it, because this method runs when that
                // move row's timer fires.
                for (int i = data.idx - 1; i > 0; i--) {       //一つ前から見て行ってどこかにkeyframeがあるかをみる
                    if (isMovesAttr(data.atktbl[i].attr)) {
                        prevkey = data.atktbl[i].keyframe;
                        break;
                    }
                }
            }
            // Every non-move row before the next move row gets its own timer at (keyframe -
            // prevkey)/30. With rows ANMATK@0 then MOVEATK@15, the anime fires at 0 s and the loop
            // stops on row 1.
            for (int i = data.idx; i < data.atktbl.GetLength(0); i++) {       //開始から行動時間に異常がなきゃだめ
                if (isMovesAttr(data.atktbl[data.idx].attr)) {break;}      //移動データがきたらやめる．
                setSingleEvent(data, prevkey);
                data.idx++;
            }
            // The segment length in seconds. It becomes both the tween duration and the delay
            // before setAtkNext handles this move row.
            float time = (data.atktbl[data.idx].keyframe - prevkey) / EFF_FRAME;
       　　 Hashtable tweenargs = new Hashtable();
            if (data.atktbl[data.idx].attr == _BATTLE.ATKTBL_ATTR.MOVEATK) {
                Vector3 tmpVec = Vector3.zero;
                Vector3 tmppos = Vector3.zero;
                Vector3 vec;
                int dist = 0; //距離用
                // LENATK and LENTGT rows carry a distance as data. All other rows carry a Vector3
                // offset.
                if (data.atktbl[data.idx].datatype == _BATTLE.ATKTBL_TYPE.LENATK || data.atktbl[data.idx].datatype == _BATTLE.ATKTBL_TYPE.LENTGT) {
                    dist = (int)data.atktbl[data.idx].data;
                }
                else {  //動き用
                    vec = (Vector3)data.atktbl[data.idx].data;
                    tmppos = new Vector3(vec.x, vec.y, vec.z);
                }
                float offsetrot = 1f;
                // When the attacker's default Y is above the target's, offsets relative to the
                // target are mirrored, so the same table works from both sides of the field.
                if (atkerPos.y > targetPos.y) {          //プレイヤー->敵
                    offsetrot *= -1;                      //敵なら反転
                }
                //tmpの移動先決定
                switch (data.atktbl[data.idx].datatype) { //moveAtkなはず（動き系）
                    case _BATTLE.ATKTBL_TYPE.ATKER:
                        tmpVec = atkerPos + tmppos;
                        break;
                    case _BATTLE.ATKTBL_TYPE.TARGET:
                        tmpVec = targetPos + tmppos * offsetrot;                    //y軸回転
                        break;
                    case _BATTLE.ATKTBL_TYPE.TGTCENTER:
                        // Nonzero X offsets are pushed out by half the span, so with tgtLength 200
                        // an offset of x +10 ends 110 from the centre, past the outermost target.
                        tmpVec = tgtCenterPos + tmppos * offsetrot;                    //y軸回転
                        if (tmppos.x > 0) {
                            tmpVec.x += (tgtLength / 2) * offsetrot;
                        }
                        else if (tmppos.x < 0) {
                            tmpVec.x -= (tgtLength / 2) * offsetrot;
                        }
                        break;
                    case _BATTLE.ATKTBL_TYPE.LENATK:
                    case _BATTLE.ATKTBL_TYPE.LENTGT:
                        // Moves a fixed distance along the attacker-to-target direction. LENATK
                        // measures from the attacker's current pos. LENTGT measures from the
                        // target's pos, or from the column centre.
                        Vector3 tmpdistance = targetPos - atkerPos;
                        Vector3 atkerpos = atkerCard.pos;
                        Vector3 tgtpos = targetCard.pos;
                        if (data.atkdata.atkClm != 0) {     //攻撃タイプが範囲攻撃の場合は中点を使う
                            tgtpos = tgtCenterPos;
                        }
                        tmpdistance = tmpdistance.normalized;
                        tmpdistance *= dist;
        　           if (data.atktbl[data.idx].datatype == _BATTLE.ATKTBL_TYPE.LENATK) {
                            tmpVec = atkerpos + tmpdistance;
                        }
                        else {
                            tmpVec = tgtpos + tmpdistance;
                        }
                        break;
                    default:     //ここには普通は来ない
                        // The fallback uses the attacker's current coordinates and mirrors only Z.
                        tmpVec.x = atkerCard._x + tmppos.x;         //SETを飛ばした時、現状値を再度セットしてしまうので
                        tmpVec.y = atkerCard._y + tmppos.y;
                        tmpVec.z = atkerCard._z + tmppos.z * offsetrot;
                        break;
                }
                tweenargs.Add("x", tmpVec.x);
                tweenargs.Add("y", tmpVec.y);
                tweenargs.Add("z", tmpVec.z);
                tweenargs.Add("time", time);
                tweenargs.Add("easetype", data.atktbl[data.idx].ease);
                // iTween moves the attacker to the computed point over the segment time with the
                // row's easing.
                iTween.MoveTo(atkerCard.gameObject, tweenargs);

                startTimer(data, time);

            }
            else if(
                data.atktbl[data.idx].attr == _BATTLE.ATKTBL_ATTR.WAIT 
                || data.atktbl[data.idx].attr == _BATTLE.ATKTBL_ATTR.SET
            ) {
                // WAIT only delays. SET rows are applied in setAtkNext when this timer fires.
                startTimer(data, time);
            }
        }
    }

    //! 非移動系のイベントを実行しながら移動開始
    public void setAtkNext(object obj)
    {
        // Timers may fire with no argument. Nothing is done in that case.
        if (obj == null) { return; }
        ATK_TWEENDATA data = (ATK_TWEENDATA)obj;    //汎用型からATK_TWEENDATAにキャスト
        _BATTLE.ATKTBL_ATTR attr = data.atktbl[data.idx].attr;
        setAtkObjectData(data.atkdata);

        // Move rows end a segment. Non-move rows only run their event and leave the cursor where
        // it is.
        if (isMovesAttr(data.atktbl[data.idx].attr)) {
            if (attr == _BATTLE.ATKTBL_ATTR.SET) {
                // SET places the attacker when its keyframe is reached, relative to the attacker's
                // or target's default position, or to its current position.
                setAtkerPos(data.atktbl[data.idx].datatype, atkerCard, (Vector3)data.atktbl[data.idx].data);
            }
            // The cursor passes the finished move row. A copy with the next idx starts the
            // following segment.
            data.idx++;                                        //移動動作が来た場合先に次へを進める．
            if (data.idx < data.atktbl.GetLength(0)) {       //進めてMAXでなければ
                setITweenMove(data);
            }
            else {
                // Each multi-attack hit replays the whole table against tgtId[continueCnt]. With 3
                // targets, counts 1 and 2 restart the table, and after count 3 the attack
                // finishes.
                if (data.atkdata.exceId == EXCEID_MULTIATK) {
                    data.atkdata.continueCnt++;
                    if (data.atkdata.tgtId.Length > data.atkdata.continueCnt) {
                        targetCard.resetPosition();
                        // After 0.08 s the attack restarts through setAtkMove with the increased
                        // continueCnt, so the next target, position and fade state are chosen
                        // again.
                        CEventTimer.startTimer(
                            0.08f,
                            new CEventTimer.eventCallbackArg(setAtkMove),
                            data.atkdata,
                            "atkInfo_setMultiAtk"
                        );
                    } else {
                        // The finishing steps run only when there is a subscriber to tell.
                        if (onFinished != null) {
                            atkerCard.playAnime("Taiki", 1, true);
                            atkerCard.hpGauge.setViewFlg(true);
                            reset(obj);
                            onFinished();
                        }
                    }
                }
                //反撃
                else if (data.atkdata.exceId == EXCEID_COUNTERATK) {
                    // The attacker's tween is stopped and the cards are reset before the counter
                    // sequence takes over the same cards.
                    iTween.Stop(atkerCard.gameObject);
                    reset(obj);		//念のためreset
                    CDebug.PRINT("counter set!!");

                    //反撃
                    _BATTLE.ATKDATA tmpatkdata = data.atkdata;
                    // damage[2] is read as a move index, used only to borrow that move's skill
                    // name.
                    _BATTLE.MOVCSV atkcsv = BATTLE_main.getParamMov(tmpatkdata.damage[2]);//技名用に取ってくる．
                    string tmpsklname = atkcsv.sklName;

                    int tmpmovcsvIdx = data.atkdata.movCsvIdx;
                    _BATTLE.MOVCSV tmpmovcsv = BATTLE_main.getParamMov(tmpmovcsvIdx);
                    // The attacker and target are swapped: the first target of the original move
                    // becomes the counter user, and the original user becomes its only target,
                    // with damage[1] as the parameter.
                    int usrid = tmpmovcsv.tgtId[0];          //攻撃側のインデックス
                    //csvちゃんと作ればいらないけど念のため
                    int[] tgtids = new int[] { tmpmovcsv.userId };
                    int[] tgtparam = new int[] { tmpatkdata.damage[1] };
                    tmpmovcsv.sklName = tmpsklname;
                    tmpmovcsv.exceId = EXCEID_COUNTERDATA;
                    tmpmovcsv.tgtEff = 0;
                    tmpmovcsv.tgtId = tgtids;
                    tmpmovcsv.tgtNum = 1;
                    tmpmovcsv.tgtParam = tgtparam;
                    tmpmovcsv.tgtParamFlg = 1;
                    tmpmovcsv.userEff = 1;
                    tmpmovcsv.userId = usrid;
                    tmpmovcsv.userMoveEff = 1;
                    tmpmovcsv.userMoveId = MOVETYPE_COUNTER;
                    // BATTLE_sklInfo must be on the same GameObject. When its skill-use effect
                    // ends it calls setCounterMove, which starts the counter as a new attack.
                    BATTLE_sklInfo sklInfoScript = gameObject.GetComponent<BATTLE_sklInfo>();
                    sklInfoScript.setSklUseEffect(getCard(usrid), tmpmovcsv);
                    sklInfoScript.setSklUseFinishedFunc(setCounterMove);

                    // onFinished is held back here. It is raised at the end of the counter's own
                    // sequence.
                    return; //カウンター時にterminalはよんではならない．
                } else {
                    if (onFinished != null) {
                        atkerCard.playAnime("Taiki", 1, true);
                        atkerCard.hpGauge.setViewFlg(true);
                        reset(obj);
                        onFinished();
                    }
                }
                return;
            }
        }
        else {
            // This timer came from a non-move row, so the cursor still points at that row and its
            // event runs now.
            runSingleEvent(data);
        }
    }

    //! 時間が変わった時(ハッシュのupdateと同タイミングで動作)
    public void atkTweenUpdate(int param)
    {

    }

    //! 単発命令文をセットする関数
    public void setSingleEvent(ATK_TWEENDATA data, int prevKey)
    {
        setAtkObjectData(data.atkdata);
        float EFF_FRAME = 30;
        // The delay is measured from the segment's starting keyframe, not from the start of the
        // attack.
        float time = (data.atktbl[data.idx].keyframe - prevKey) / EFF_FRAME;

        startTimer(data, time);
    }

    //! 単発命令を実行する関数
    public void runSingleEvent(ATK_TWEENDATA data)
    {
        // Runs the event of one non-move row. Target-side events go to every target for all-target
        // or column attacks, and otherwise only to tgtId[continueCnt].
        _BATTLE.ATKMOVE_TBL atktbl = data.atktbl[data.idx];
        setAtkObjectData(data.atkdata);
        switch (atktbl.attr) {
            case _BATTLE.ATKTBL_ATTR.ANMATK:                //!アニメーション再生(実行者)
            case _BATTLE.ATKTBL_ATTR.ANMTGT:                //!アニメーション再生(対象者)
                {
                    string tmpanmname = (string)atktbl.data;
                    if (atktbl.attr == _BATTLE.ATKTBL_ATTR.ANMATK) {
                        setCardAnimation(atkerCard, tmpanmname);
                    } else {
                        if (data.atkdata.atkType == MOVETYPE_ALLATK || data.atkdata.atkClm != 0) {
                            int[] tgtIdArray = data.atkdata.tgtId;
                            for (int i = 0; i < tgtIdArray.Length; i++) {
                                BATTLE_CardObject card = getCard(tgtIdArray[i]);
                                setCardAnimation(card, tmpanmname);
                            }
                        } else {
                            setCardAnimation(targetCard, tmpanmname);
                        }

                        // Penetrating attacks also animate the second target, so tgtId must hold
                        // at least two ids.
                        if (data.atkdata.exceId == EXCEID_PENETRATE) {
                            BATTLE_CardObject card = getCard(data.atkdata.tgtId[1]);
                            setCardAnimation(card, tmpanmname);
                        }
                    }
                    break;
                }
            case _BATTLE.ATKTBL_ATTR.DMGNUM:                //ダメージ表示
                if (data.atkdata.atkType == MOVETYPE_ALLATK || data.atkdata.atkClm != 0) {
                    int[] tgtIdArray = data.atkdata.tgtId;
                    for (int i = 0; i < tgtIdArray.Length; i++) {
                        BATTLE_CardObject card = getCard(tgtIdArray[i]);
                        setDamageNum(card, data.atkdata.damage[0], data.atkdata.exceId, data.atkdata.critical);
                    }
                } else {
                    setDamageNum(targetCard, data.atkdata.damage[0], data.atkdata.exceId, data.atkdata.critical);
                }

                // A penetrating hit deals damage[1] to tgtId[1]. A stun hit (NOACT) sets the stun
                // count from damage[1] on each target and removes each one from the turn order.
                if (data.atkdata.exceId == EXCEID_PENETRATE) {
                    BATTLE_CardObject card = getCard(data.atkdata.tgtId[1]);
                    setDamageNum(card, data.atkdata.damage[1], data.atkdata.exceId, data.atkdata.critical);
                } else if (data.atkdata.exceId == EXCEID_NOACT) {
                    int[] tgtIdArray = data.atkdata.tgtId;
                    int piyoCnt = data.atkdata.damage[1];
                    for (int i = 0; i < tgtIdArray.Length; i++) {
                        BATTLE_CardObject card = getCard(tgtIdArray[i]);
                        card.setPiyo(piyoCnt);
                        _BATTLE.atkOrder.deleteOrderCardNo(tgtIdArray[i]);
                    }
                }
                break;
            case _BATTLE.ATKTBL_ATTR.DMGEFF:                //ダメージエフェクト表示
                // The row data is stored as an int and converted to DMGEFF_TYPE.
                _BATTLE.DMGEFF_TYPE efftype = (_BATTLE.DMGEFF_TYPE)(int)atktbl.data;
                if (data.atkdata.atkType == MOVETYPE_ALLATK || data.atkdata.atkClm != 0) {
                    int[] tgtIdArray = data.atkdata.tgtId;
                    for (int i = 0; i < tgtIdArray.Length; i++) {
                        BATTLE_CardObject card = getCard(tgtIdArray[i]);
                        setDamageEff(card, efftype, data.atkdata);
                    }
                } else {
                    setDamageEff(targetCard, efftype, data.atkdata);
                }
                // Only the THROUGH move adds a two-layer slash sprite at the column centre: the
                // back layer 10 units behind, the front 1 unit in front.
                if (data.atkdata.atkType == MOVETYPE_THROUGH) {        //つむじかぜの時だけ
                    CBaseObject backsprite = new GameObject("__effBack").AddComponent<CBaseObject>();
                    CBaseObject frontsprite = new GameObject("__effFront").AddComponent<CBaseObject>();
                    string tmpback = "BAT_CARD_DMG01_B_";
                    string tmpfront = "BAT_CARD_DMG01_F_";
                    string plus = "ENE";

                    //座標
                    backsprite._x = tgtCenterPos.x;
                    backsprite._y = tgtCenterPos.y;
                    backsprite._z = tgtCenterPos.z + 10;
                    frontsprite._x = tgtCenterPos.x;
                    frontsprite._y = tgtCenterPos.y;
                    frontsprite._z = tgtCenterPos.z - 1;

                    //回転度
                    Vector2 tmpVec2 = new Vector2(tgtCenterPos.x - atkerPos.x, tgtCenterPos.y - atkerPos.y);    //被対象者から攻撃者へのベクトル
                    // The Y flip plus acos against the up vector gives an angle from 0 to 180,
                    // which is then mirrored to 360 - angle by side. With the attacker at (0,-100)
                    // and the centre at (100,0) the angle is 45. It stays 45 for a player target
                    // and becomes 315 for an enemy target.
                    Vector2 vec = tmpVec2.normalized;
                    if (tgtCenterPos.y < atkerPos.y) {
                        vec.y *= -1;
                    }
                    float rad1 = Mathf.Acos(Vector2.Dot(new Vector2(0, 1), vec));
                    float deg = rad1 * 180 / Mathf.PI;
                    if (targetCard.isPlayer()) {
                        if(tgtCenterPos.x< atkerPos.x) {
                            deg = 360 - deg;
                        }
                    }
                    else
                    {
                        if (tgtCenterPos.x > atkerPos.x) {
                            deg = 360 - deg;
                        }
                    }
                    backsprite.transform.rotation = Quaternion.Euler(0, 0, deg);
                    frontsprite.transform.rotation = Quaternion.Euler(0, 0, deg);

                    //パーツ
                    if (targetCard.isPlayer()) {
                        plus = "PLY";
                    }
                    backsprite.playAnime(tmpback + plus + "_ssa", 1, true);
                    backsprite.setAnimeNext("_DELETE");
                    frontsprite.playAnime(tmpfront + plus + "_ssa", 1, true);
                    frontsprite.setAnimeNext("_DELETE");
                }
                // Critical hits shake the screen at level 2. Other hits shake it at level 0.
                if (data.atkdata.critical) {
                    _BATTLE.shakeScreen.setShakeScreen(2);
                }
                else {
                    _BATTLE.shakeScreen.setShakeScreen(0);
                }
                break;
            case _BATTLE.ATKTBL_ATTR.FADEOFF:
                // The dark overlay is lifted except on a multi-attack hit that is not the last one
                // (continueCnt < tgtId.Length - 1), unless the attack is all-target.
                if (
                    (data.atkdata.continueCnt >= data.atkdata.tgtId.Length - 1
                    && data.atkdata.exceId == EXCEID_MULTIATK)
                    || (data.atkdata.exceId != EXCEID_MULTIATK
                    || data.atkdata.atkType == MOVETYPE_ALLATK)
                ) {
                    CScreenFade.setFadeIn(6);
                }
                break;
            case _BATTLE.ATKTBL_ATTR.DELATKEFF:
                atkerCard.cardEff.setActiveFlg(false);
                break;
            case _BATTLE.ATKTBL_ATTR.FLASH:
                flashSprite.playAnime("BAT_EFF_FLASH_ssa", 1, true);
                flashSprite.setAnimeNext("_INVISIBLE");
                break;
            case _BATTLE.ATKTBL_ATTR.SOUND:                //サウンド再生
                // SENO rows hold a sound id directly. SETYPE rows choose a sound by category and
                // critical flag.
                if (atktbl.datatype == _BATTLE.ATKTBL_TYPE.SENO) {
                    int se = (int)atktbl.data;
                    SoundManage.playSe(se);
                }
                else if (atktbl.datatype == _BATTLE.ATKTBL_TYPE.SETYPE) {
                    _BATTLE.SE_TYPE seType = (_BATTLE.SE_TYPE)(int)atktbl.data;
                    switch (seType) {
                        case _BATTLE.SE_TYPE.ATTACK:
                            int tmpse = 27;  //雑魚ダメージ用SE
                            if (data.atkdata.critical)  //クリティカル用
                            {
                                tmpse = 40;
                            }
                            SoundManage.playSe(tmpse);
                            break;
                    }
                }
                break;
            case _BATTLE.ATKTBL_ATTR.SPHERE:                //球(真ん中にするならオフセット値を追加すべし)
                Vector3 sphereEffPos;
                // Column attacks aim the ball at the column centre. Other attacks aim at the
                // target position, which for a boss includes the BOSS_Y_OFF drop.
                if(data.atkdata.atkClm != 0) {
                    sphereEffPos = tgtCenterPos;
                }
                else {
                    sphereEffPos = targetPos;
                }
                CBaseObject sphere = new GameObject("sphere").AddComponent<CBaseObject>();
                sphere._x = atkerPos.x;
                sphere._y = atkerPos.y;
                sphere._z = atkerPos.z;

                if(data.atkdata.atkType == MOVETYPE_SPHERE_R) {
                    sphere.playAnime("BAT_EFF_ATKBall01_ssa", 1, true);
                } else {
                    sphere.playAnime("BAT_EFF_ATKBall00_ssa", 1, true);
                }
                sphere.setAnimeNext("_DELETE");

                // The ball starts at the attacker's default position and reaches the target in 1/3
                // s with easeInQuad, without waiting for or moving the cursor.
                float sphere_time = 1f / 3f;
                Hashtable tweenargs = new Hashtable();
                tweenargs.Add("x", sphereEffPos.x);
                tweenargs.Add("y", sphereEffPos.y);
                tweenargs.Add("z", sphereEffPos.z);
                tweenargs.Add("time", sphere_time);
                tweenargs.Add("easetype", iTween.EaseType.easeInQuad);
                iTween.MoveTo(sphere.gameObject, tweenargs);
                break;
        }
    }

    public void reset(object obj)
    {
        // obj must be a boxed ATK_TWEENDATA. The cards are resolved again from its atkdata, so
        // they are reset even after atkerCard was set to null.
        ATK_TWEENDATA data = (ATK_TWEENDATA)obj;
        setAtkObjectData(data.atkdata);
        if (atkerCard != null) {
            atkerCard.cardEff.setActiveFlg(false);
            atkerCard.resetPosition();
            atkerCard.setUiViewFlg(true);
            // atkerCard stays null until the next setAtkObjectData sets it again.
            atkerCard = null;
        }
        // Every listed target goes back to its default position, including ones lowered by
        // SKILL_Z_OFF.
        for (int i = 0; i < data.atkdata.tgtId.Length; i++) {
            BATTLE_CardObject card = getCard(data.atkdata.tgtId[i]);
            card.resetPosition();
        }
    }
　　
    public void setCounterMove(_BATTLE.MOVCSV mov) {
        // The counter MOVCSV from BATTLE_sklInfo is turned into ATKDATA and played as a normal
        // attack. setAtkMove must run first so atkerCard is the counter user when the mark is
        // attached.
        _BATTLE.ATKDATA tmpatkdata = BATTLE_main_battle.getAtkData(mov);
        setAtkMove(tmpatkdata);
        // The counter mark is placed on the attacker's card sprite 2 units in front. It plays once
        // and then switches to "_INVISIBLE".
        counterEff.gameObject.SetActive(true);
        counterEff.setParent(atkerCard.gameObject.transform, atkerCard.ssSprite, "CARD");
        counterEff.setOffset(0, 0, -2);
        counterEff.spriteObject.playAnime("BAT_CARD_EFF_ANG_ssa", 1, true);
        counterEff.spriteObject.setAnimeNext("_INVISIBLE");
    }
    //! パーツのアニメーションセット
    void setCardAnimation(BATTLE_CardObject card, string anmname)
    {
        // Shared anime names get a side suffix. "DMG" on a normal enemy becomes "DMG_ENE", on a
        // player card it becomes "DMG_PLY", and a boss keeps the plain name.
        switch (anmname) {
            case "ATK03":
            case "ATK04":
            case "ATK05":
            case "AllATK":
            case "DMG":
            case "DMG02":
            case "DMG05":
                if (card.isPlayer()) {
                    anmname += "_PLY";
                } else if(!card.isBoss()) {
                   anmname += "_ENE";
                }
                break;
        }
        card.playAnime(anmname, 1, true);
        // The next anime is checked after the suffix is added. Only a plain "ATK00" keeps playing
        // with nothing queued.
        switch (anmname) {
            case "ATK00":
                //動かない．
                break;
            default:
                // A stun count of 0 or more queues "Still" so a stunned card stays still.
                // Otherwise the card returns to "Taiki".
                if (card.getPiyoCnt() > -1) {
                    card.setAnimeNext("Still");
                } else {
                    card.setAnimeNext("Taiki");
                }
                break;
        }   //次のアニメーションを設定する
    }

    //指定されたカード情報を取得
    BATTLE_CardObject getCard(int idx)
    {
        return _BATTLE.scene_Main.getCard(idx);
    }

    //! 攻撃者とターゲットの状態を変数に代入しておく(赤本開始時に1度セットが良い，もしくはデータcsvからの差し込み)
    void setAtkObjectData(_BATTLE.ATKDATA atkdata)
    {
        //jump対応用                                                                                                                            //Defaultの値を取得してこなければなりません
        atkerCard = getCard(atkdata.atkerId);
        // The target follows continueCnt, so each multi-attack hit aims at the next id.
        // continueCnt must be smaller than tgtId.Length.
        targetCard = getCard(atkdata.tgtId[atkdata.continueCnt]);               //切り替えてもZが下がらない様に現在のカードからゲット
        targetPos = targetCard.getDefaultPos();
        atkerPos = atkerCard.getDefaultPos();
        // Skill moves lower both positions by SKILL_Z_OFF, matching the Z shift in setAtkMove.
        // tgtCenterPos.z is set to the target card's current Z.
        if (atkdata.atkType > MOVETYPE_NORMAL && atkdata.atkType != MOVETYPE_COUNTER) {          //MOVETYPE_NORMAL以外の時はZ座標を下げておく．
            targetPos.z -= _BATTLE.SKILL_Z_OFF;                                                                        //エフェクトが見えなくならないようZ座標下げる
            atkerPos.z -= _BATTLE.SKILL_Z_OFF;
            tgtCenterPos.z = targetCard._z;
        }
        // A boss is aimed BOSS_Y_OFF lower than its default position.
        if (targetCard.isBoss()) {
            targetPos.y -= BOSS_Y_OFF;
        }
    }

    //移動系以外のstartTimer(ATK_WEENDATA を渡す)
    void startTimer(ATK_TWEENDATA data, float time)
    {
        //eventCallbackargを使ってidx渡そう
        //setAtkNextを呼び出す．
        string time_name = "atkInfo_" + data.atktbl[data.idx].attr + data.atktbl[data.idx].keyframe;
        // Schedules setAtkNext with a boxed copy of the cursor. The timer name joins the row's
        // attribute name and keyframe, for example "atkInfo_MOVEATK15".
        CEventTimer.startTimer(
            time,
            new CEventTimer.eventCallbackArg(setAtkNext),
            data,
            time_name
        );
    }



    //! 特定の場所にセットさせる関数
    void setAtkerPos(_BATTLE.ATKTBL_TYPE type, BATTLE_CardObject card, Vector3 vec)
    {
    // ATKER and TARGET are absolute offsets from the default positions. Any other type moves the
    // card relative to where it stands.
    switch (type) {
            case _BATTLE.ATKTBL_TYPE.ATKER:
                card._x = atkerPos.x + vec.x;
                card._y = atkerPos.y + vec.y;
                card._z = atkerPos.z + vec.z;
                break;
            case _BATTLE.ATKTBL_TYPE.TARGET:
                card._x = targetPos.x + vec.x;
                card._y = targetPos.y + vec.y;
                card._z = targetPos.z + vec.z;
                break;
            default:
                card._x += vec.x;
                card._y += vec.y;
                card._z += vec.z;
                break;
        }
    }

    //! 移動系属性かどうか
    bool isMovesAttr(_BATTLE.ATKTBL_ATTR attr)
    {
        // These three attributes end a segment: they are timed from prevkey and advance the
        // cursor, while all others are one-shot events.
        if (attr == _BATTLE.ATKTBL_ATTR.SET || attr == _BATTLE.ATKTBL_ATTR.MOVEATK || attr == _BATTLE.ATKTBL_ATTR.WAIT) {
            return true;
        }
        return false;
    }

    //! ダメージ表示を設置する関数
    void setDamageNum(BATTLE_CardObject card, int dmg, int exceId, bool crit)
    {
        // Dead cards get no damage number, HP change or overkill anime.
        if (card.isDead()) { return; }
        // An overkill kills the card at once: HP 0, gauge hidden and "DEAD2" played, with no
        // number shown.
        if (exceId == EXCEID_OVERKILL) {
            card.setDeadFlg(true);
            card.setHp(0);
            card.hpGauge.setViewFlg(false);
            card.playAnime("DEAD2", 1, true);
        } else {
            int hp = card.getHp();
            int crittype = 0;
            // A counter hit uses display type 1 even if it is critical. A critical hit uses 2, and
            // a normal hit uses 0.
            if (crit) {crittype = 2;}
            if (exceId == EXCEID_COUNTERDATA) {crittype = 1;}
            card.setHp(hp - dmg);
            card.setDamageNum(dmg, crittype);
            // The gauge gets the HP before the hit, so for HP 120 and 30 damage the card stores 90
            // and the gauge animates from 120 by 30.
            card.hpGauge.setHpGauge(hp, dmg, card.getHpMax());
        }
    }

    //! ダメージエフェクトを設置する関数
    void setDamageEff(BATTLE_CardObject card, _BATTLE.DMGEFF_TYPE efftype, _BATTLE.ATKDATA atkdata)
    {
        //属性ダメージ表示
        if (efftype != _BATTLE.DMGEFF_TYPE.NULL) {
            // A normal effect on a critical hit is upgraded to the critical effect. NULL shows no
            // card effect, but the flash below still plays.
            if (efftype == _BATTLE.DMGEFF_TYPE.NORMAL && atkdata.critical) {
                efftype = _BATTLE.DMGEFF_TYPE.CRIT;
            }
            card.setDamageEff(efftype);
        }
        //★投げのクリティカル！エフェクトはデフォ
        if (atkdata.critical) {
            // The critical flash is played on the shared flashSprite. Otherwise a named skill gets
            // the plain white flash, and an unnamed normal hit gets no flash.
            CDebug.PRINT("CRITICAL!");
            flashSprite.playAnime("BAT_EFF_DMG_Critical2_ssa", 1, true);
            flashSprite.setAnimeNext("_INVISIBLE");
        } else if(atkdata.sklName!= String.Empty && atkdata.sklName != null) {
            flashSprite.playAnime("BAT_EFF_FLASH_ssa", 1, true);
            flashSprite.setAnimeNext("_INVISIBLE");
        }
    }
    #endregion PRIVATE
}
