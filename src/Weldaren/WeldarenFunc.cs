using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using VelbeTix;
using System.IO;
using CCResultContentInviteInfo = Weldaren.CCContentInviteInfo;

namespace Weldaren
{
    public class WeldarenFunc
    {
        private const int MAX_ID_TYPE = 3;
        private const int ID_TYPE_USER_GROUP = 2;

        private const int MAX_RESOURCE_PIXEL = 640;
        private const int MAX_ICON_PIXEL = 50;
        private const int MAX_ICON_L_PIXEL = 256;
        private const long MAX_RESOURCE_SIZE = 1000000;

        public string _logString = string.Empty;

        private FrameCoroutine _frameCoroutine;

        public WeldarenAes aesManager;
        public bool _reloginFlag;

        public WeldarenFunc()
        {
            _frameCoroutine = new FrameCoroutine();
            aesManager = new WeldarenAes();
            InitWeldarenFunc();
        }

        public void InitWeldarenFunc()
        {
            InitCryptCommonKey();
            InitAuth();
            InitNotify();
            InitContent();
            InitProfile();
            InitFriend();
            InitNotify();
            InitUserSearch();
            InitUserIgnore();
            InitTag();
            InitChat();
            InitChatGroup();
            InitResource();
            InitContentInvite();
            InitTimeline();
            InitStamp();
            _reloginFlag = false;
        }
        public void ReinitWeldarenFunc()
        {
            InitNotify();
            InitContent();
            InitProfile();
            InitFriend();
            InitNotify();
            InitUserSearch();
            InitUserIgnore();
            InitTag();
            InitChat();
            InitChatGroup();
            InitResource();
            InitContentInvite();
            InitTimeline(); 
            InitStamp();
            _reloginFlag = false;
        }

        public IEnumerator PostCommonKeyWait(string url, System.Collections.Hashtable table, CCState sync, DelegateResultAsync delegateResult, string method_type = "GET")
        {
            string param = string.Empty;
            int count = 0;
            foreach (string k in table.Keys)
            {
                {
                    if (count++ >= 1)
                    {
                        param += "&";
                    }
                    if (table[k] != null)
                    {
                        if (table[k].ToString() != String.Empty)
                        {
                            param += string.Format("{0}={1}", k, Uri.EscapeDataString(table[k].ToString()));
                        }
                    }
                }
            }
            for (int repeat = 0; repeat < 3; repeat++)
            {
                if (url == "https://api-load01.example:443/v1/crypt/commonkey/https" 
                    || url == "https://203.0.113.10:443/v1/crypt/commonkey/https"
                    || url == "https://203.0.113.20:443/v1/crypt/commonkey/https"
                    )
                {
                    WeldarenLog.Debug("ASyncRequest:" + url);
                    NetworkManager.ASyncRequest(url, param, sync, method_type);
                    while (sync.Wait())
                    {
                        yield return 0;
                    }
                    if (sync.state >= CCState.STATE.READ)
                    {
                        if (string.IsNullOrEmpty(sync.reciveData))
                        {
                            sync.result = new CCResult();
                            sync.result.code = NetworkCode.ERROR;
                            sync.state = CCState.STATE.ERROR;
                        }
                        else
                        {
                            sync.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(sync.reciveData);
                            if (sync.result != null && sync.result.code == CCResult.CODE_OK)
                            {
                                if (delegateResult != null)
                                {
                                    delegateResult(sync);
                                }
                                sync.state = CCState.STATE.COMPLETE;
                            }
                        }

                        if (sync.state == CCState.STATE.READ)
                        {
                            sync.state = CCState.STATE.COMPLETE;
                        }
                        break;
                    }
                }
                else
                {
                    string access_url = url + "?" + param;
                    WeldarenLog.Debug(string.Empty + access_url);
                    WWW www = null;
                    try
                    {
                        www = new WWW(access_url);
                        sync.state = CCState.STATE.SEND;
                    }
                    catch (Exception e)
                    {
                        WeldarenLog.Debug(e.Message);
                        if (repeat == 2)
                        {
                            sync.state = CCState.STATE.ERROR;
                            yield break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    while (!www.isDone)
                    {
                        yield return 0;
                    }
                    foreach(KeyValuePair<string, string> kvp in www.responseHeaders)
                    {
                        WeldarenLog.Debug(kvp.Key + " : " + kvp.Value);
                    }

                    if (www.error == null)
                    {
                        sync.reciveData = www.text;
                        WeldarenLog.Debug("commonkey received.");
                        if (!string.IsNullOrEmpty(sync.reciveData))
                        {
                            sync.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(sync.reciveData);
                            if (sync.result != null && sync.result.code == CCResult.CODE_OK)
                            {
                                if (delegateResult != null)
                                {
                                    delegateResult(sync);
                                }
                                sync.state = CCState.STATE.COMPLETE;
                            }
                        }
                        if (sync.state != CCState.STATE.COMPLETE)
                        {
                            sync.state = CCState.STATE.ERROR;
                        }
                        yield break;
                    }
                    else
                    {
                        WeldarenLog.Debug("www.error:" + www.error);
                    }
                }
            }
            if (sync.state < CCState.STATE.COMPLETE)
            {
                sync.state = CCState.STATE.TIMEOUT;
            }
        }

        private bool IsSpecial(string url , string key)
        {
            if (url == WeldarenCommon.WELDAREN_URL + "/profile/modify")
            {
                if (key == "comment")
                {
                    return true;
                }
            }else if (url == WeldarenCommon.WELDAREN_URL + "/friend/modify")
            {
                if (key == "labelname" || key == "memo")
                {
                    return true;
                }
            }else if(url == WeldarenCommon.WELDAREN_URL + "/timeline/post")
            {
                if (key == "unique_id")
                {
                    return true;
                }
            }
            return false;
        }

        public IEnumerator PostAsyncWait(string url, System.Collections.Hashtable table, CCState sync, DelegateResultAsync delegateResult, string method_type = "GET")
        {
            string param = string.Empty;
            string key = string.Empty;
            string enc = string.Empty;
            int count = 0;
            foreach (string k in table.Keys)
            {
                if (IsSpecial(url, k) || (table[k] != null && table[k].ToString() != String.Empty))
                {
                    if (WeldarenCommon.CRYPT)
                    {
                        if (k == "key")
                        {
                            key = "key=" + table[k].ToString();
                        }
                        else if (k == "temp_key")
                        {
                            key = "temp_key=" + table[k].ToString();
                        }
                        else
                        {
                            if (enc.Length > 0)
                            {
                                enc += "&";
                            }
                            enc += string.Format("{0}={1}", k, Uri.EscapeDataString(Convert.ToString(table[k])));
                        }
                    }
                    else
                    {
                        if (count++ >= 1)
                        {
                            param += "&";
                        }
                        param += string.Format("{0}={1}", k, Uri.EscapeDataString(Convert.ToString(table[k])));
                    }
                }
            }
            if (WeldarenCommon.CRYPT)
            {
                enc = aesManager.Encrypt(enc);
                param = key + "&" + "e=" + enc;
            }
            else
            {
                param += "&" + "d=1";
            }
            for (int repeat = 0; repeat < 3; repeat++)
            {
                NetworkManager.ASyncRequest(url, param, sync, method_type);
                while (sync.Wait())
                {
                    yield return 0;
                }
                if (sync.state >= CCState.STATE.READ)
                {
                    if (string.IsNullOrEmpty(sync.reciveData))
                    {
                        sync.result = new CCResult();
                        sync.result.code = NetworkCode.ERROR;
                        sync.state = CCState.STATE.ERROR;
                    }
                    else
                    {
                        if (WeldarenCommon.CRYPT)
                        {
                            string json = aesManager.Decrypt(sync.reciveData);
                            if (string.IsNullOrEmpty(json))
                            {
                                sync.result = new CCResult();
                                sync.result.code = NetworkCode.ERROR;
                                sync.state = CCState.STATE.ERROR;
                            }
                            else
                            {
                                sync.reciveData = json;
                                sync.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(sync.reciveData);
                                if (sync.result == null)
                                {
                                    sync.result = new CCResult();
                                    sync.result.code = NetworkCode.ERROR;
                                    sync.state = CCState.STATE.ERROR;
                                }
                            }
                        }
                        else
                        {
                            WeldarenLog.Debug("json length:" + sync.reciveData.Length);
                            sync.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(sync.reciveData);
                        }
                    }

                    if (delegateResult != null && sync.state == CCState.STATE.READ)
                    {
                        delegateResult(sync);
                    }
                    if (sync.result != null && sync.result.code == CCResult.CODE_EXPIRED_KEY)
                    {
                        WeldarenLog.Debug("ExpiredKey");
                        _reloginFlag = true;
                    }
                    if (sync.state == CCState.STATE.READ)
                    {
                        sync.state = CCState.STATE.COMPLETE;
                    }
                    break;
                }
            }
            if (sync.state < CCState.STATE.COMPLETE)
            {
                sync.state = CCState.STATE.TIMEOUT;
            }
        }
        public enum MULTI_POST_STATE
        {
            WAIT = 1,
            OK,
            ERROR,
        }
        public IEnumerator PostAsyncWaitMulti(
            CCState sync, 
            List<CCState> syncList, 
            DelegateMultiResultAsync delegateMulti)
        {
            WeldarenFunc.MULTI_POST_STATE post_state = WeldarenFunc.MULTI_POST_STATE.WAIT;
            long syncCount = syncList.Count;
            while (true)
            {
                //正常に受信が済んでいるかすべて調べる。
                for (int i = 0; i < syncCount; i++)
                {
                    CCState ss = syncList[i];
                    if (ss.state == CCState.STATE.COMPLETE)
                    {
                        post_state = MULTI_POST_STATE.OK;
                    }
                    else
                    if (ss.state >= CCState.STATE.TIMEOUT)//TIMEOUT ERROR以上の時
                    {
                        post_state = WeldarenFunc.MULTI_POST_STATE.ERROR;
                        //次回判定でエラー終了させる。
                        sync.state = ss.state;
                        break;
                    }
                    else
                    {
                        post_state = WeldarenFunc.MULTI_POST_STATE.WAIT;
                        //１つでも（完了以上、タイムアウト処理以外のとき）は待機。
                        break;
                    }
                }
                if (post_state != MULTI_POST_STATE.WAIT)
                {
                    break;
                }
                yield return 0;
            }
            if (post_state == WeldarenFunc.MULTI_POST_STATE.ERROR)
            {
                WeldarenLog.Debug("PostAsyncWaitMulti:ERROR");
            }
            else
            if(post_state == WeldarenFunc.MULTI_POST_STATE.OK)
            {
                bool success = true;
                for (int i = 0; i < syncCount; i++)
                {
                    CCState ss = syncList[i];
                    CCResult res = VelbeTix.JsonManager.ToObjectExt<CCResult>(ss.reciveData);
                    if (res.code != CCResult.CODE_OK)
                    {
                        success = false;
                        sync.state = ss.state;
                        sync.result = ss.result;
                        break;
                    }
                }

                if (success) 
                {
                    List<string> list_json = new List<string>();
                    for (int i = 0; i < syncCount; i++)
                    {
                        //通信が完了した後のデータを作る。
                        CCState ss = syncList[i];
                        list_json.Add(ss.reciveData);
                    }
                    //通信が完了した後のデータに基づいて
                    //ライブラリ内部のデータを管理する。
                    //メインループでコールバックする前に
                    //代入しておきたい場合。

                    delegateMulti(sync, list_json);
                    sync.state = CCState.STATE.COMPLETE;
                }
            }
        }

        private CCAuthInfo _authorization;
        public CCAuthInfo authorization
        {
            get { return _authorization; }
        }

        /// <summary>
        /// 認証の初期化処理
        /// </summary>
        private void InitAuth()
        {
            _authorization = new CCAuthInfo();
        }

        /// <summary>
        /// 認証処理
        /// </summary>
        /// <param name="login_id">Login id</param>
        /// <param name="password">password</param>
        /// <returns>CCStateリターンで返りますので、CCStateのstateが
        /// CCState.STATE.COMPLETEを返してくればパラメータを正常に取得しています。
        /// 成功時、このクラスのauthorizationに各パラメータをセットします。</returns>
        public CCState Auth(string login_id, string password)
        {
            CCState auth = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/account/auth";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["temp_key"] = _cryptCommonKey.temp_key;
            table["login_id"] = login_id;
            table["password"] = password;
            table["device_id"] = WeldarenUuid.GetUuid();              //Androidは、AndroidID固定にすると、開発者モードだとID数が変わってしまう。
            table["platform_id"] = WeldarenPlatform.GetPlatformId();
            table["content_id"] = WeldarenCommon.CONTENT_ID;
        table["server_version"] = WeldarenCommon.SERVER_VERSION;
        table["client_version"] = WeldarenCommon.CLIENT_VERSION;
        table["content_user_id"] = WeldarenCommon.CONTENT_USER_ID;
            _frameCoroutine.Start(PostAsyncWait(url, table, auth, new DelegateResultAsync(ResultAuth), "GET"));
            return auth;
        }

        private void ResultAuth(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                CCResultAuthInfo cc = VelbeTix.JsonManager.ToObjectExt<CCResultAuthInfo>(state.reciveData);
                _authorization.unique_id = cc.unique_id.ToString();
                _authorization.nickname = cc.nickname.ToString();
                _authorization.ca_key = cc.key.ToString();
                _authorization.cog_key = cc.cog_key.ToString();
                _authorization.message = cc.message.ToString();
            }
        }
        /// <summary>
        /// 再認証処理。
        /// Auth(string login_id, string password)と異なり、
        /// 再ログイン処理のように、login_id、passwordを持っていない場合に呼び出す。(Facebookログインなど)。
        /// _authorization.cog_keyは、Auth、Reauthした時に、取得するので、
        /// Authを実行済みの時に内部データにセットされている。
        /// </summary>
        /// <param name="cog_key"></param>
        /// <returns>CCStateリターンで返りますので、CCStateのstateが
        /// CCState.STATE.COMPLETEを返してくればパラメータを正常に取得しています。
        /// 成功時、このクラスのauthorizationに各パラメータをセットします。</returns>
        public CCState Reauth(string cog_key)
        {
            CCState auth = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/account/reauth";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["temp_key"] = _cryptCommonKey.temp_key;
            table["cog_key"] = cog_key;
            table["device_id"] = WeldarenUuid.GetUuid();
            table["platform_id"] = WeldarenPlatform.GetPlatformId();
            table["content_id"] = WeldarenCommon.CONTENT_ID;
        table["server_version"] = WeldarenCommon.SERVER_VERSION;
        table["client_version"] = WeldarenCommon.CLIENT_VERSION;
            _frameCoroutine.Start(PostAsyncWait(url, table, auth, new DelegateResultAsync(ResultReauth), "GET"));
            return auth;
        }

        private void ResultReauth(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                string cog_key = _authorization.cog_key;
                CCResultAuthInfo cc = VelbeTix.JsonManager.ToObjectExt<CCResultAuthInfo>(state.reciveData);
                _authorization.unique_id = cc.unique_id.ToString();
                _authorization.nickname = cc.nickname.ToString();
                _authorization.ca_key = cc.key.ToString();
                _authorization.cog_key = cog_key;
                _authorization.message = cc.message.ToString();
            }
        }

        /// <summary>
        /// エクスターナルサービスのログイン処理
        /// </summary>
        /// <param name="sp_name"></param>
        /// <param name="guid"></param>
        /// <returns>CCStateリターンで返りますので、CCStateのstateが
        /// CCState.STATE.COMPLETEを返してくればパラメータを正常に取得しています。
        /// 成功時、このクラスのauthorizationに各パラメータをセットします。</returns>
        public CCState Oauth(string sp_name, string guid)
        {
            CCState auth = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/account/oauth";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["temp_key"] = _cryptCommonKey.temp_key;
            table["sp_name"] = sp_name;
            table["guid"] = guid;
            table["device_id"] = WeldarenUuid.GetUuid();              //Androidは、AndroidID固定にすると、開発者モードだとID数が変わってしまう。
            table["platform_id"] = WeldarenPlatform.GetPlatformId();
            table["content_id"] = WeldarenCommon.CONTENT_ID;
        table["server_version"] = WeldarenCommon.SERVER_VERSION;
        table["client_version"] = WeldarenCommon.CLIENT_VERSION;
            _frameCoroutine.Start(PostAsyncWait(url, table, auth, new DelegateResultAsync(ResultAuth), "GET"));
            return auth;
        }
        /// <summary>
        /// ログアウト
        /// </summary>
        public void Logout()
        {
            _authorization.ca_key = null;
            _authorization.cog_key = null;
            _authorization.message = null;
            _authorization.nickname = null;
            _authorization.unique_id = null;
            InitWeldarenFunc();
        }

        //chat　-----------------------------------------------------------------------
        private CCChatInfo _chatInfo;
        public CCChatInfo chatInfo
        {
            get { return _chatInfo; }
        }
        private void InitChat()
        {
            _chatInfo = new CCChatInfo();
        }

        /// <summary>
        /// チャットの送信
        ///         const string API_CHAT_SEND      = $API_CHAT/send;
        /// </summary>
        /// <param name="id_type"></param>
        /// <param name="id"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public CCState ChatSend(long id_type, string id, string message, long stamp_id, string image, string position)
        {
            CCState chat_send = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/chat/send";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["id_type"] = id_type;
            table["id"] = id;
            table["message"] = message;
            if(stamp_id > 0)
            {
                table["stamp_id"] = stamp_id;
            }
            table["image"] = image;
            table["position"] = position;
            _frameCoroutine.Start(PostAsyncWait(url, table, chat_send, new DelegateResultAsync(ResultChatSend), "GET"));
            return chat_send;
        }

        private void ResultChatSend(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                long id_type = System.Convert.ToInt64(state.result.echo["id_type"].ToString());
                string id = state.result.echo["id"].ToString();
                long chat_id = System.Convert.ToInt64(state.result["chat_id"].ToString());
                string message = state.result.echo["message"].ToString();
                long stamp_id = System.Convert.ToInt64(state.result.echo["stamp_id"].ToString());
                string image = state.result.echo["image"].ToString();
                string position = state.result.echo["position"].ToString();
                WeldarenLog.Debug("[" + id_type + "]" + "[" + id + "]" + "[" + chat_id + "]" + ":" + message);
                SetChatInfo(id_type, id, chat_id, message, stamp_id, image, position);
            }
        }

        public void SetChatInfo(long id_type, string id, long chat_id, string message, long stamp_id, string image, string position) 
        {
            //ライブラリ内部のデータを更新する
            if (!_chatInfo.chats.ContainsKey(id_type))
            {
                _chatInfo.chats[id_type] = new Dictionary<string, Dictionary<long, CCChatData>>();
                _chatInfo.chats[id_type][id] = new Dictionary<long, CCChatData>();
            }
            else if (!_chatInfo.chats[id_type].ContainsKey(id))
            {
                _chatInfo.chats[id_type][id] = new Dictionary<long, CCChatData>();
            }
            WeldarenLog.Debug("SetChatInfo:chat_id:" + chat_id);
            _chatInfo.chats[id_type][id][chat_id] = new CCChatData();
            _chatInfo.chats[id_type][id][chat_id].id_type = id_type;
            _chatInfo.chats[id_type][id][chat_id].id = id;
            _chatInfo.chats[id_type][id][chat_id].chat_id = chat_id;
            //送信時に情報を入れる部分
            _chatInfo.chats[id_type][id][chat_id].unique_id = _authorization.unique_id;
            _chatInfo.chats[id_type][id][chat_id].nickname = _myProfile.nickname;
            _chatInfo.chats[id_type][id][chat_id].icon = _myProfile.icon;
            _chatInfo.chats[id_type][id][chat_id].content_id = WeldarenCommon.CONTENT_ID;
            _chatInfo.chats[id_type][id][chat_id].message = message;
            _chatInfo.chats[id_type][id][chat_id].stamp_id = stamp_id;
            _chatInfo.chats[id_type][id][chat_id].image = image;
            _chatInfo.chats[id_type][id][chat_id].position = position;
            _chatInfo.chats[id_type][id][chat_id].created_at = DateTime.Now;

        }

        /// <summary>
        /// チャット最終IDの取得
        ///         const string API_CHAT_LAST_ID   = $API_CHAT/last_id;
        /// </summary>
        /// <param name="id_type"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public CCState ChatLastId(long id_type, string id)
        {
            CCState chat_last_id = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/chat/last_id";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["id_type"] = id_type;
            table["id"] = id;
            _frameCoroutine.Start(PostAsyncWait(url, table, chat_last_id, new DelegateResultAsync(ResultChatLastId), "GET"));
            return chat_last_id;
        }
        private void ResultChatLastId(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                _chatInfo.last_chat_id = System.Convert.ToInt64(state.result["last_chat_id"].ToString());
            }
        }

        /// <summary>
        /// チャット一覧取得
        ///         const string API_CHAT_LIST      = $API_CHAT/list;
        /// </summary>
        /// <param name="id_type"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public CCState ChatList(long id_type, string id, long chat_id, long count)
        {
            //フロントから、メッセージIDを指定して、count件取得しようとしたときに、１件でも前にあると、
            //すでに取得しているメッセージが再取得できてしまっていました。
            //フロントから、指定したメッセージ以下を指定することによって、
            //既に取得した件数と、フロントから直接指定する件数が少なくともかぶることがないように修正しました。
            long offset_id = chat_id - count + 1;
            //調整
            if (offset_id <= 0)
            {
                //無駄な通信をしないように調整
                offset_id = 1;
            }
            CCState chat_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/chat/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["id_type"] = id_type;
            table["id"] = id;
            table["offset_id"] = offset_id;
            table["count"] = count;
            if (!_chatInfo.chats.ContainsKey(id_type))
            {
                _chatInfo.chats[id_type] = new Dictionary<string, Dictionary<long, CCChatData>>();
                _chatInfo.chats[id_type][id] = new Dictionary<long, CCChatData>();
            }
            else if (!_chatInfo.chats[id_type].ContainsKey(id))
            {
                _chatInfo.chats[id_type][id] = new Dictionary<long, CCChatData>();
            }
            for (int i = 0; i < count; i++)
            {
                long tmp = offset_id + i;
                if (!_chatInfo.chats[id_type][id].ContainsKey(tmp))
                {
                    _chatInfo.chats[id_type][id][tmp] = new CCChatData();
                }
            }
            _frameCoroutine.Start(PostAsyncWait(url, table, chat_list, new DelegateResultAsync(ResultChatList), "GET"));
            return chat_list;
        }

        private void ResultChatList(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                long id_type = System.Convert.ToInt64(state.result.echo["id_type"].ToString());
                string id = state.result.echo["id"].ToString();
                WeldarenLog.Debug("id_type:" + id_type + " id:" + id);
                CCResultChatInfo cc = VelbeTix.JsonManager.ToObjectExt<CCResultChatInfo>(state.reciveData);
                _chatInfo.last_chat_id = cc.last_chat_id;
                _chatInfo.count = cc.count;

                if (!_chatInfo.chats.ContainsKey(id_type))
                {
                    _chatInfo.chats[id_type] = new Dictionary<string, Dictionary<long, CCChatData>>();
                    _chatInfo.chats[id_type][id] = new Dictionary<long, CCChatData>();

                }
                else if (!_chatInfo.chats[id_type].ContainsKey(id))
                {
                    _chatInfo.chats[id_type][id] = new Dictionary<long, CCChatData>();
                }
                if (cc.chats != null)
                {
                    foreach (CCChatData data in cc.chats)
                    {
                        long chat_id = data.chat_id;
                        WeldarenLog.Debug("data.chat_id:" + data.chat_id);
                        try
                        {
                            string message = string.Empty;
                            {
                                message = data.message;
                            }
                            WeldarenLog.Debug("[" + id_type + "]" + "[" + id + "]" + "[" + chat_id + "]");
                            _chatInfo.chats[id_type][id][chat_id] = new CCChatData();
                            _chatInfo.chats[id_type][id][chat_id].chat_id = data.chat_id;
                            _chatInfo.chats[id_type][id][chat_id].id_type = data.id_type;
                            _chatInfo.chats[id_type][id][chat_id].id = data.id;
                            _chatInfo.chats[id_type][id][chat_id].unique_id = data.unique_id;
                            _chatInfo.chats[id_type][id][chat_id].nickname = data.nickname;
                            _chatInfo.chats[id_type][id][chat_id].icon = data.icon;
                            _chatInfo.chats[id_type][id][chat_id].chat_type = data.chat_type;
                            _chatInfo.chats[id_type][id][chat_id].message = message;
                            _chatInfo.chats[id_type][id][chat_id].stamp_id = data.stamp_id;
                            _chatInfo.chats[id_type][id][chat_id].stamp = data.stamp;
                            _chatInfo.chats[id_type][id][chat_id].stamp_comment = data.stamp_comment;
                            _chatInfo.chats[id_type][id][chat_id].image = data.image;
                            _chatInfo.chats[id_type][id][chat_id].position = data.position;
                            _chatInfo.chats[id_type][id][chat_id].platform_id = data.platform_id;
                            _chatInfo.chats[id_type][id][chat_id].content_id = data.content_id;
                            _chatInfo.chats[id_type][id][chat_id].created_at = data.created_at;
                        }
                        catch (Exception e)
                        {
                            WeldarenLog.Debug("Exception:" + e.Message);
                            WeldarenLog.Debug("[" + id_type + "]" + "[" + id + "]" + "[" + chat_id + "]");
                        }
                        WeldarenLog.Debug("ChatList end.");
                    }
                }
            }
        }

        /// <summary>
        /// チャット既読
        /// </summary>
        /// <param name="id_type"></param>
        /// <param name="id"></param>
        /// <param name="chat_id"></param>
        /// <returns></returns>
        public CCState ChatRead(long id_type, string id, long chat_id)
        {
            CCState chat_read = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/chat/read";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["id_type"] = id_type;
            table["id"] = id;
            table["chat_id"] = chat_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, chat_read, new DelegateResultAsync(ResultChatRead), "GET"));
            return chat_read;
        }
        private void ResultChatRead(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
            }
        }

        //chat_group -------------------------------------------------
        private CCChatGroup _chatGroup;
        public CCChatGroup chatGroup
        {
            get { return _chatGroup; }
        }
        private CCGroupMemberInfo _groupMember;
        public CCGroupMemberInfo groupMember
        {
            get { return _groupMember; }
        }

        private void InitChatGroup()
        {
            _chatGroup = new CCChatGroup();
            for (int id_type = 1; id_type <= MAX_ID_TYPE; id_type++)
            {
                _chatGroup.groups[id_type] = new Dictionary<string, CCChatGroupData>();
            }
            _groupMember = new CCGroupMemberInfo();
        }
        private void CheckChatGroup(long id_type, string id)
        {
            if (!_chatGroup.groups.ContainsKey(id_type))
            {
                _chatGroup.groups[id_type] = new Dictionary<string, CCChatGroupData>();
            }
            if (!_chatGroup.groups[id_type].ContainsKey(id))
            {
                _chatGroup.groups[id_type][id] = new CCChatGroupData();
            }
        }

        /// <summary>
        /// グループ作成
        ///         const string API_CHAT_GROUP_NEW = $API_CHAT/group/new;
        /// </summary>
        /// <param name="group_name"></param>
        /// <param name="group_skin_id"></param>
        /// <param name="message"></param>
        /// <param name="member_ids"></param>
        /// <returns></returns>
        public CCState ChatGroupNew(string group_name, long group_skin_id, string message, List<string> member_ids)
        {
            CCState chat_new = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/chat/group/new";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["group_name"] = group_name;
            if (group_skin_id > 0)
            {
                table["group_skin_id"] = group_skin_id;
            }
            table["message"] = message;
            int count = 0;
            foreach (string member in member_ids)
            {
                table["id" + (count++)] = member;
            }
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, chat_new, new DelegateResultAsync(ResultChatGroupNew), "GET"));
            return chat_new;
        }

        private void ResultChatGroupNew(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
            }
        }

        /// <summary>
        /// グループ情報変更
        ///         const string API_CHAT_GROUP_MODIFY = $API_CHAT/group/modify;
        /// </summary>
        /// <param name="group_id"></param>
        /// <param name="group_name"></param>
        /// <param name="group_skin_id"></param>
        /// <returns></returns>
        public CCState ChatGroupModify(string group_id, string group_name, long group_skin_id)
        {
            CCState chat_modify = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/chat/group/modify";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["group_id"] = group_id;
            table["group_name"] = group_name;
            if (group_skin_id > 0)
            {
                table["group_skin_id"] = group_skin_id;
            }

            _frameCoroutine.Start(PostAsyncWait(url, table, chat_modify, new DelegateResultAsync(ResultChatGroupNew), "GET"));
            return chat_modify;
        }
        private void ResultChatGroupModify(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                string group_id = state.result.echo["group_id"].ToString();
                if (state.result.echo.ContainsKey("group_name"))
                {
                    _chatGroup.groups[ID_TYPE_USER_GROUP][group_id].group_name
                        = state.result.echo["group_name"].ToString();
                }
                if (state.result.echo.ContainsKey("group_skin_id"))
                {
                    _chatGroup.groups[ID_TYPE_USER_GROUP][group_id].group_skin_id
                        = Convert.ToInt64(state.result.echo["group_skin_id"].ToString());
                }
            }
        }

        /// <summary>
        /// グループメンバー追加
        ///         const string API_CHAT_GROUP_MEMBER_ADD    = $API_CHAT/group/member/add;
        /// </summary>
        /// <param name="group_id"></param>
        /// <param name="unique_id"></param>
        /// <param name="count"></param>
        /// <param name="member_ids"></param>
        /// <returns></returns>
        public CCState ChatGroupMemberAdd(string group_id, string unique_id, long count = 0, List<string> member_ids = null)
        {
            CCState chat_member_add = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/chat/group/member/add";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["group_id"] = group_id;
            if (count <= 1)
            {
                table["unique_id"] = unique_id;
            }
            else if (count >= 2 && member_ids != null)
            {
                if (member_ids.Count >= 2)
                {
                    int i = 0;
                    foreach (string member in member_ids)
                    {
                        table["id" + (i++)] = member;
                    }
                    table["count"] = i;
                }
            }
            _frameCoroutine.Start(PostAsyncWait(url, table, chat_member_add, null, "GET"));
            return chat_member_add;
        }

        /// <summary>
        /// グループメンバー数取得
        ///         const string API_CHAT_GROUP_MEMBER_TOTAL  = $API_CHAT/group/member/total;
        /// </summary>
        /// <param name="group_id"></param>
        /// <returns></returns>
        public CCState ChatGroupMemberTotal(string group_id)
        {
            CCState chat_member_total = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/chat/group/member/total";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["group_id"] = group_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, chat_member_total, new DelegateResultAsync(ResultChatGroupMemberTotal), "GET"));
            return chat_member_total;
        }
        private void ResultChatGroupMemberTotal(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                string group_id = state.result.echo["group_id"].ToString();
                _groupMember.total[group_id] = Convert.ToInt64(state.result["total"].ToString());
            }
        }
        public CCState ChatGroupMemberList(string group_id, long offset, long count)
        {
            CCState chat_member_list = new CCState();
            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = (count / CCResultGroupMemberInfo.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long len_offset = offset + CCResultGroupMemberInfo.MAX_COUNT * split_index;
                long len_count = CCResultGroupMemberInfo.MAX_COUNT;
                list_sync.Add(ChatGroupMemberListSub(group_id, len_offset, len_count));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(chat_member_list, list_sync, new DelegateMultiResultAsync(ResultChatGroupMemberList)));
            return chat_member_list;
        }
        private void ResultChatGroupMemberList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            string group_id = string.Empty;
            foreach (string _json in list_json)
            {
                if (repeat++ == 0)
                {
                    state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                    group_id = state.result.echo["group_id"].ToString();

                    if (_groupMember.group_members.ContainsKey(group_id))
                    {
                        _groupMember.group_members[group_id].Clear();
                    }
                    _groupMember.total[group_id] = 0;
                    _groupMember.count[group_id] = 0;
                }

                if (state.result.code == CCResult.CODE_OK)
                {
                    CCResultGroupMemberInfo rec_info = VelbeTix.JsonManager.ToObjectExt<CCResultGroupMemberInfo>(_json);
                    _groupMember.total[group_id] = rec_info.total;
                    _groupMember.count[group_id] += rec_info.count;
                    if (rec_info.group_members != null)
                    {
                        foreach (CCGroupMemberData data in rec_info.group_members)
                        {
                            if (!_groupMember.group_members.ContainsKey(group_id))
                            {
                                _groupMember.group_members[group_id] = new Dictionary<string, CCGroupMemberData>();
                            }
                            _groupMember.group_members[group_id][data.unique_id] = data;
                            WeldarenLog.Debug(group_id + ", " + data.unique_id);
                        }
                    }
                }
            }
        }
        private CCState ChatGroupMemberListSub(string group_id, long offset, long count)
        {
            CCState chat_member_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/chat/group/member/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["group_id"] = group_id;
            table["offset"] = offset;
            table["count"] = count;

            _frameCoroutine.Start(PostAsyncWait(url, table, chat_member_list, null, "GET"));
            return chat_member_list;
        }

        /// <summary>
        /// グループメンバー拒否
        ///         const string API_CHAT_GROUP_MEMBER_REJECT = $API_CHAT/group/member/reject;
        /// </summary>
        /// <param name="group_id"></param>
        /// <param name="unique_id"></param>
        /// <returns></returns>
        public CCState ChatGroupMemberReject(string group_id, string unique_id)
        {
            CCState chat_member_reject = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/chat/group/member/reject";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["group_id"] = group_id;
            table["unique_id"] = unique_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, chat_member_reject, new DelegateResultAsync(ResultChatGroupMemberReject), "GET"));
            return chat_member_reject;
        }
        private void ResultChatGroupMemberReject(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                string group_id = state.result.echo["group_id"].ToString();
                string unique_id = state.result.echo["unique_id"].ToString();
                if (_groupMember.group_members.ContainsKey(group_id)
                    && _groupMember.group_members[group_id].ContainsKey(unique_id))
                {
                    _groupMember.group_members[group_id].Remove(unique_id);
                }
            }
        }


        /// <summary>
        /// グループメンバー脱退
        ///         const string API_CHAT_GROUP_MEMBER_LEAVE  = $API_CHAT/group/member/leave;
        /// </summary>
        /// <param name="group_id"></param>
        /// <returns></returns>
        public CCState ChatGroupMemberLeave(string group_id)
        {
            CCState chat_group_leave = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/chat/group/member/leave";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["group_id"] = group_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, chat_group_leave, new DelegateResultAsync(ResultChatGroupMemberLeave), "GET"));
            return chat_group_leave;
        }
        private void ResultChatGroupMemberLeave(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                string group_id = state.result.echo["group_id"].ToString();
                if (_groupMember.group_members.ContainsKey(group_id))
                {
                    _groupMember.group_members.Remove(group_id);
                }
            }
        }


        /// <summary>
        /// グループオーナー権限移行
        ///         const string API_CHAT_GROUP_RESIGN = $API_CHAT/group/resign;
        /// </summary>
        /// <param name="group_id"></param>
        /// <returns></returns>
        public CCState ChatGroupResign(string group_id)
        {
            CCState chat_group_resign = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/chat/group/resign";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["group_id"] = group_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, chat_group_resign, new DelegateResultAsync(ResultChatGroupResign), "GET"));
            return chat_group_resign;
        }
        private void ResultChatGroupResign(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                string group_id = state.result.echo["group_id"].ToString();
                if (_groupMember.group_members.ContainsKey(group_id))
                {
                    _groupMember.group_members.Remove(group_id);
                }
            }
        }

        /// <summary>
        /// グループ削除
        ///         const string API_CHAT_GROUP_REMOVE = $API_CHAT/group/remove;
        /// </summary>
        /// <param name="id_type"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public CCState ChatGroupRemove(long id_type, string id)
        {
            CCState chat_group_remove = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/chat/group/remove";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["id_type"] = id_type;
            table["id"] = id;
            _frameCoroutine.Start(PostAsyncWait(url, table, chat_group_remove, new DelegateResultAsync(ResultChatGroupRemove), "GET"));
            return chat_group_remove;
        }
        private void ResultChatGroupRemove(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
            }
        }
        /// <summary>
        /// グループ数取得
        ///         const string API_CHAT_GROUP_TOTAL  = $API_CHAT/group/total;
        /// </summary>
        /// <returns></returns>
        public CCState ChatGroupTotal(DateTime from_datetime)
        {
            CCState group_total = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/chat/group/total";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["from_datetime"] = WeldarenTime.ChangeToWeldarenDate(from_datetime);
            _frameCoroutine.Start(PostAsyncWait(url, table, group_total, new DelegateResultAsync(ResultChatGroupTotal), "GET"));
            return group_total;
        }
        private void ResultChatGroupTotal(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                _chatGroup.total = Convert.ToInt64(state.result["total"].ToString());
            }
        }

        public CCState ChatGroupList(DateTime from_datetime, long offset, long count)
        {
            CCState chat_group_list = new CCState();
            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = (count / CCResultChatGroup.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long len_offset = offset + CCResultChatGroup.MAX_COUNT * split_index;
                long len_count = CCResultChatGroup.MAX_COUNT;
                list_sync.Add(ChatListSub(from_datetime, len_offset, len_count));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(chat_group_list, list_sync, new DelegateMultiResultAsync(ResultChatGroupList)));
            return chat_group_list;
        }
        private void ResultChatGroupList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            foreach (string _json in list_json)
            {
                if (repeat++ == 0)
                {
                    state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                    if(state.result.echo["from_datetime"] == "1970-01-01 00:00:00")
                    {
                        _chatGroup.groups.Clear();
                    }
                    _chatGroup.count = 0;
                }

                if (state.result.code == CCResult.CODE_OK)
                {
                    CCResultChatGroup rec_info = VelbeTix.JsonManager.ToObjectExt<CCResultChatGroup>(_json);
                    _chatGroup.total = rec_info.total;
                    _chatGroup.count += rec_info.count;
                    //受信完了時にライブラリ内部のデータを更新する場合
                    if (rec_info.groups != null)
                    {
                        foreach (CCChatGroupData data in rec_info.groups)
                        {
                            if (!_chatGroup.groups.ContainsKey(data.id_type))
                            {
                                _chatGroup.groups[data.id_type] = new Dictionary<string, CCChatGroupData>();
                            }
                            _chatGroup.groups[data.id_type][data.id] = data;
                        }
                    }
                }
            }
        }
        private CCState ChatListSub(DateTime from_datetime, long offset, long count)
        {
            CCState chat_group_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/chat/group/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["from_datetime"] = WeldarenTime.ChangeToWeldarenDate(from_datetime);
            table["offset"] = offset;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, chat_group_list, null, "GET"));
            return chat_group_list;
        }

        // content -------------------------------------------------
        private CCContentInfo _contentInfo;

        public CCContentInfo contentInfo
        {
            get { return _contentInfo; }
        }

        private void InitContent()
        {
            _contentInfo = new CCContentInfo();
        }

        /// <summary>
        /// コンテンツ登録数取得
        /// </summary>
        /// <returns></returns>
        public CCState ContentTotal()
        {
            CCState content_total = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/content/total";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            _frameCoroutine.Start(PostAsyncWait(url, table, content_total, new DelegateResultAsync(ResultContentTotal), "GET"));
            return content_total;
        }
        private void ResultContentTotal(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                _contentInfo.total = Convert.ToInt64(state.result["total"].ToString());
            }
        }

        /// <summary>
        /// コンテンツ一覧取得
        /// </summary>
        /// <returns></returns>
        public CCState ContentList(long total)
        {
            CCState content_list = new CCState();
            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = (total / CCResultContentInfo.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long offset = CCResultContentInfo.MAX_COUNT * split_index;
                long count = CCResultContentInfo.MAX_COUNT;
                list_sync.Add(ContentListSub(offset, count));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(content_list, list_sync, new DelegateMultiResultAsync(ResultContentList)));
            return content_list;
        }

        private void ResultContentList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            foreach (string _json in list_json)
            {
                if (repeat++ == 0)
                {
                    state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                }

                if (state.result.code == CCResult.CODE_OK)
                {
                    CCResultContentInfo rec_info = VelbeTix.JsonManager.ToObjectExt<CCResultContentInfo>(_json);
                    _contentInfo.total = rec_info.total;
                    _contentInfo.count = rec_info.count;
                    //受信完了時にライブラリ内部のデータを更新する場合
                    if (rec_info.contents != null)
                    {
                        foreach (CCContentData data in rec_info.contents)
                        {
                            _contentInfo.contents[data.content_id] = data;
                        }
                    }
                }
            }
        }
        public CCState ContentListSub(long offset, long count)
        {
            CCState content_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/content/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["offset"] = offset;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, content_list, null, "GET"));
            return content_list;
        }

        //content_invite -------------------------------------------------
        private CCContentInviteInfo _contentInviteInfo;
        private CCContentInviteAvailableInfo _contentInviteAvailableInfo;

        public CCContentInviteInfo contentInviteInfo
        {
            get { return _contentInviteInfo; }
        }
        public CCContentInviteAvailableInfo contentInviteAvailableInfo
        {
            get { return _contentInviteAvailableInfo; }
        }

        private void InitContentInvite()
        {
            _contentInviteInfo = new CCContentInviteInfo();
            _contentInviteAvailableInfo = new CCContentInviteAvailableInfo();
        }

        /// <summary>
        /// 招待可能フレンド一覧取得
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public CCState ContentInviteAvailableList(long offset, long count)
        {
            CCState content_invite_available = new CCState();
            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = ((count - 1) / CCResultContentInviteAvailableInfo.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long len_offset = offset + CCResultContentInviteAvailableInfo.MAX_COUNT * split_index;
                long len_count = CCResultContentInviteAvailableInfo.MAX_COUNT;
                list_sync.Add(ContentInviteAvailableListSub(len_offset, len_count));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(content_invite_available, list_sync, new DelegateMultiResultAsync(ResultContentInviteAvailableList)));
            return content_invite_available;
        }
        private void ResultContentInviteAvailableList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            foreach (string _json in list_json)
            {
                if (repeat++ == 0)
                {
                    state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                    WeldarenLog.Info("state.reciveData:" + state.reciveData);
                    _contentInviteAvailableInfo.total = 0;
                    _contentInviteAvailableInfo.count = 0;
                    _contentInviteAvailableInfo.content_invites.Clear();
                }

                if (state.result.code == CCResult.CODE_OK)
                {
                    CCResultContentInviteAvailableInfo rec_info = VelbeTix.JsonManager.ToObjectExt<CCResultContentInviteAvailableInfo>(_json);
                    _contentInviteAvailableInfo.total = rec_info.total;
                    _contentInviteAvailableInfo.count += rec_info.count;
                    //受信完了時にライブラリ内部のデータを更新する場合
                    if (rec_info.content_invites != null)
                    {
                        foreach (CCContentInviteAvailableData data in rec_info.content_invites)
                        {
                            _contentInviteAvailableInfo.content_invites[data.unique_id] = data;
                        }
                    }
                }
            }
        }
        private CCState ContentInviteAvailableListSub(long offset, long count)
        {
            CCState content_invite_available = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/content/invite/available/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["offset"] = offset;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, content_invite_available, null, "GET"));
            return content_invite_available;
        }

        /// <summary>
        /// フレンド招待
        /// </summary>
        /// <param name="unique_id"></param>
        /// <param name="content_id"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public CCState ContentInvite(string unique_id, string content_id, string message)
        {
            CCState content_invite = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/content/invite";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            table["content_id"] = content_id;
            table["message"] = message;
            _frameCoroutine.Start(PostAsyncWait(url, table, content_invite, null, "GET"));
            return content_invite;
        }

        /// <summary>
        /// フレンド招待総数取得
        /// </summary>
        /// <returns></returns>
        public CCState ContentInviteTotal(DateTime from_datetime)
        {
            CCState content_invite_total = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/content/invite/total";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["from_datetime"] = WeldarenTime.ChangeToWeldarenDate(from_datetime);
            _frameCoroutine.Start(PostAsyncWait(url, table, content_invite_total, new DelegateResultAsync(ResultContentInviteTotal), "GET"));
            return content_invite_total;
        }
        private void ResultContentInviteTotal(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                _contentInviteInfo.total = Convert.ToInt64(state.result["total"].ToString());
            }
        }

        /// <summary>
        /// フレンド招待一覧取得
        /// </summary>
        /// <returns></returns>
        public CCState ContentInviteList(DateTime from_datetime, long offset, long count)
        {
            CCState content_invite_list = new CCState();
            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = (count / CCResultContentInviteInfo.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long len_offset = offset + CCResultContentInviteInfo.MAX_COUNT * split_index;
                long len_count = CCResultContentInviteInfo.MAX_COUNT;
                list_sync.Add(ContentInviteListSub(from_datetime, len_offset, len_count));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(content_invite_list, list_sync, new DelegateMultiResultAsync(ResultContentInviteList)));
            return content_invite_list;
        }
        private void ResultContentInviteList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            foreach (string _json in list_json)
            {
                if (repeat++ == 0)
                {
                    state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                    if(state.result.echo["from_datetime"] == "1970-01-01 00:00:00")
                    {
                        _contentInviteInfo.content_invites.Clear();
                    }
                    _notifyTime.content_invite_from_datetime = state.result.datetime;
                }

                if (state.result.code == CCResult.CODE_OK)
                {
                    CCContentInviteInfo rec_info = VelbeTix.JsonManager.ToObjectExt<CCContentInviteInfo>(_json);
                    _contentInviteInfo.total = rec_info.total;
                    _contentInviteInfo.count = rec_info.count;
                    //受信完了時にライブラリ内部のデータを更新する場合
                    if (rec_info.content_invites != null)
                    {
                        foreach (CCContentInviteData data in rec_info.content_invites)
                        {
                            _contentInviteInfo.content_invites.Add(new CCContentInviteData(data));
                        }
                    }
                }
            }
        }
        public CCState ContentInviteListSub(DateTime from_datetime, long offset, long count)
        {
            CCState content_invite_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/content/invite/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["from_datetime"] = WeldarenTime.ChangeToWeldarenDate(from_datetime);
            table["offset"] = offset;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, content_invite_list, null, "GET"));
            return content_invite_list;
        }

        /// <summary>
        /// フレンド招待取消
        /// </summary>
        /// <param name="unique_id"></param>
        /// <param name="content_id"></param>
        /// <returns></returns>
        public CCState ContentInviteRemove(string unique_id, string content_id)
        {
            CCState content_invite_remove = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/content/invite/remove";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            table["content_id"] = content_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, content_invite_remove, null, "GET"));
            return content_invite_remove;
        }

        /// <summary>
        /// フレンド招待参加
        /// </summary>
        /// <param name="unique_id"></param>
        /// <param name="content_id"></param>
        /// <returns></returns>
        public CCState ContentInviteUser(string unique_id, string content_id)
        {
            CCState content_invite_user = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/content/invite/user";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            table["content_id"] = content_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, content_invite_user, null, "GET"));
            return content_invite_user;
        }

        public CCState ContentAchievement(string content_id)
        {
            CCState content_achievement = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/content/achievement";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["content_id"] = content_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, content_achievement, new DelegateResultAsync(ResultContentAchievement), "GET"));
            return content_achievement;
        }
        private void ResultContentAchievement(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                _contentInviteInfo.achievement = state.result["achievement"].ToString();
            }
        }

        //crypt_commonkey -------------------------------------------------
        private CCCryptCommonKey _cryptCommonKey;
        public CCCryptCommonKey cryptCommonKey
        {
            get { return _cryptCommonKey; }
        }

        private void InitCryptCommonKey()
        {
            _cryptCommonKey = new CCCryptCommonKey();
        }

        /// <summary>
        /// RSAプロトコル経由でCommon Keyの取得
        ///         const string API_CRYPT_COMMONKEY_RSA    = $API_CRYPT/commonkey/rsa;
        /// </summary>
        /// <returns></returns>
        public CCState CryptCommonKeyRsa()
        {
            CCState crypt_commonkey_rsa = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/crypt/commonkey/rsa";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["client_pub_key"] = String.Empty;
            table["device_id"] = WeldarenUuid.GetUuid();
            table["platform_id"] = WeldarenPlatform.GetPlatformId();
            table["content_id"] = WeldarenCommon.CONTENT_ID;
            table["server_version"] = WeldarenCommon.SERVER_VERSION;
            table["client_version"] = WeldarenCommon.CLIENT_VERSION;
            _frameCoroutine.Start(PostCommonKeyWait(url, table, crypt_commonkey_rsa, new DelegateResultAsync(ResultCryptCommonKeyRsa), "GET"));
            return crypt_commonkey_rsa;
        }
        private void ResultCryptCommonKeyRsa(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
            }
        }

        /// <summary>
        /// HTTPSプロトコル経由でCommon Keyの取得
        ///         const string API_CRYPT_COMMONKEY_HTTPS  = $API_CRYPT/commonkey/https;
        /// </summary>
        /// <returns></returns>
        public CCState CryptCommonKeyHttps()
        {
            CCState crypt_commonkey_https = new CCState();
            string url = String.Empty;
            if (WeldarenCommon.crypt_commonkey_is_https)
            {
                url = WeldarenCommon.WELDAREN_HTTPS_URL + "/crypt/commonkey/https";
            }
            else
            {
                url = WeldarenCommon.WELDAREN_URL + "/crypt/commonkey/https";
            }
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["device_id"] = WeldarenUuid.GetUuid();
            table["platform_id"] = WeldarenPlatform.GetPlatformId();
            table["content_id"] = WeldarenCommon.CONTENT_ID;
            table["server_version"] = WeldarenCommon.SERVER_VERSION;
            table["client_version"] = WeldarenCommon.CLIENT_VERSION;
            _frameCoroutine.Start(PostCommonKeyWait(url, table, crypt_commonkey_https, new DelegateResultAsync(ResultCryptCommonKeyHttps), "GET"));
            return crypt_commonkey_https;
        }
        private void ResultCryptCommonKeyHttps(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                _cryptCommonKey.temp_key = state.result["temp_key"].ToString();
                _cryptCommonKey.common_key = state.result["common_key"].ToString();
            }
        }

        //friend -------------------------------------------------
        private CCFriendInfo _friendInfo;
        public CCFriendInfo friendInfo
        {
            get { return _friendInfo; }
        }

        private void InitFriend()
        {
            _friendInfo = new CCFriendInfo();

            InitFriendTagContent();
            InitFriendTagFree();
            InitFriendRequestReceive();
            InitFriendRequestSend();
        }

        /// <summary>
        /// 指定した日時以降に登録されたフレンド登録総数
        /// </summary>
        /// <param name="from_datetime"></param>
        /// <returns></returns>
        public CCState FriendTotal(DateTime from_datetime)
        {
            CCState friend_total = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/friend/total";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["from_datetime"] = WeldarenTime.ChangeToWeldarenDate(from_datetime);
            _frameCoroutine.Start(PostAsyncWait(url, table, friend_total, new DelegateResultAsync(ResultFriendTotal), "GET"));
            return friend_total;
        }
        private void ResultFriendTotal(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                _friendInfo.total = Convert.ToInt64(state.result["total"].ToString());
                _friendInfo.limit = Convert.ToInt64(state.result["limit"].ToString());
            }
        }

        /// <summary>
        /// 指定した日時以降に登録されたフレンド情報リスト取得
        /// </summary>
        /// <param name="from_datetime"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public CCState FriendList(DateTime from_datetime, long offset, long count)
        {
            CCState friend_list = new CCState();
            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = (count / CCResultFriendInfo.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long len_offset = offset + CCResultFriendInfo.MAX_COUNT * split_index;
                long len_count = CCResultFriendInfo.MAX_COUNT;
                list_sync.Add(FriendListSub(from_datetime, len_offset, len_count));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(friend_list, list_sync, new DelegateMultiResultAsync(ResultFriendList)));
            return friend_list;
        }
        private void ResultFriendList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            foreach (string _json in list_json)
            {
                if (repeat++ == 0)
                {
                    state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                    if (state.result.echo["from_datetime"] == "1970-01-01 00:00:00")
                    {
                        _friendInfo.friends.Clear();
                    }
                    _notifyTime.friend_from_datetime = state.result.datetime;
                }
                CCResultFriendInfo rec_info = VelbeTix.JsonManager.ToObjectExt<CCResultFriendInfo>(_json);
                _friendInfo.total = rec_info.total;
                _friendInfo.count = rec_info.count;
                //受信完了時にライブラリ内部のデータを更新する場合
                if (rec_info.friends != null)
                {
                    foreach (CCFriendData data in rec_info.friends)
                    {
                        if(_friendInfo.friends.ContainsKey(data.unique_id))
                        {
                            DateTime _friend = WeldarenTime.ChangeToDateTime(_friendInfo.friends[data.unique_id].updated_at);
                            DateTime _receive = WeldarenTime.ChangeToDateTime(data.updated_at);
                            if (_friend < _receive)
                            {
                                _friendInfo.friends[data.unique_id] = data;
                            }
                        }
                        else
                        {
                            _friendInfo.friends[data.unique_id] = data;
                        }
                        
                    }
                }

            }

        }
        private CCState FriendListSub(DateTime from_datetime, long offset, long count)
        {
            CCState friend_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/friend/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["from_datetime"] = WeldarenTime.ChangeToWeldarenDate(from_datetime);
            table["offset"] = offset;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, friend_list, null, "GET"));
            return friend_list;
        }

        /// <summary>
        /// フレンド情報変更
        /// </summary>
        /// <param name="unique_id"></param>
        /// <param name="labelname"></param>
        /// <param name="memo"></param>
        /// <returns></returns>
        public CCState FriendModify(string unique_id, string labelname, string memo)
        {
            CCState friend_modify = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/friend/modify";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            table["labelname"] = labelname;
            table["memo"] = memo;
            _frameCoroutine.Start(PostAsyncWait(url, table, friend_modify, new DelegateResultAsync(ResultFriendModify), "GET"));
            return friend_modify;
        }
        private void ResultFriendModify(CCState state)
        {
        }

        /// <summary>
        /// フレンド申請
        /// </summary>
        /// <param name="unique_id"></param>
        /// <param name="message"></param>
        /// <param name="cause"></param>
        /// <returns></returns>
        public CCState FriendRequest(string unique_id, string message, long cause)
        {
            CCState friend_request = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/friend/request";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            table["message"] = message;
            table["cause"] = cause;
            _frameCoroutine.Start(PostAsyncWait(url, table, friend_request, new DelegateResultAsync(ResultFriendRequest), "GET"));
            return friend_request;
        }
        private void ResultFriendRequest(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //フレンドから更新されているので、特に操作は行わない。
            }

        }

        /// <summary>
        /// フレンド申請取消
        /// </summary>
        /// <param name="unique_id"></param>
        /// <returns></returns>
        public CCState FriendRequestCancel(string unique_id)
        {
            CCState friend_cancel = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/friend/request/cancel";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, friend_cancel, new DelegateResultAsync(ResultFriendRequestCancel), "GET"));
            return friend_cancel;
        }
        private void ResultFriendRequestCancel(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                string unique_id = state.result.echo["unique_id"].ToString();
                _friendRequestSend.friend_request_sends.Remove(unique_id);
            }
        }

        /// <summary>
        /// フレンド申請応答
        /// </summary>
        /// <param name="unique_id"></param>
        /// <param name="reply"></param>
        /// <returns></returns>
        public CCState FriendRequestReply(string unique_id, long reply)
        {
            CCState friend_reply = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/friend/request/reply";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            table["reply"] = reply;
            _frameCoroutine.Start(PostAsyncWait(url, table, friend_reply, new DelegateResultAsync(ResultFriendRequestReplay), "GET"));
            return friend_reply;
        }
        private void ResultFriendRequestReplay(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
            }

        }

        /// <summary>
        /// フレンドタグ設定
        /// </summary>
        /// <param name="unique_id"></param>
        /// <param name="tag_alive_data"></param>
        /// <returns></returns>
        public CCState FriendTag(string unique_id, List<CCTagAliveData> tag_alive_data)
        {
            CCState friend_tag = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/friend/tag";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;

            int count = 0;
            foreach (CCTagAliveData i in tag_alive_data)
            {
                string tag_id_name = "tag_id" + count;
                string tag_id_value = string.Empty + i.tag_id;
                table[tag_id_name] = tag_id_value;

                string alive_name = "alive" + count;
                string alive_value = string.Empty + i.alive;
                table[alive_name] = alive_value;

                count++;
            }
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, friend_tag, new DelegateResultAsync(ResultFriendTag), "GET"));
            return friend_tag;
        }
        private void ResultFriendTag(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
            }
        }

        /// <summary>
        /// フレンド属性設定
        /// </summary>
        /// <param name="unique_id"></param>
        /// <param name="attribute"></param>
        /// <returns></returns>
        public CCState FriendAttribute(string unique_id, long attribute)
        {
            CCState friend_attribute = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/friend/attribute";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            table["attribute"] = attribute;
            _frameCoroutine.Start(PostAsyncWait(url, table, friend_attribute, new DelegateResultAsync(ResultFriendAttribute), "GET"));
            return friend_attribute;
        }
        private void ResultFriendAttribute(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
            }
        }

        //friend_request_receive
        private CCFriendRequestReceive _friendRequestReceive;
        public CCFriendRequestReceive friendRequestRecieve
        {
            get { return _friendRequestReceive; }
        }

        private void InitFriendRequestReceive()
        {
            _friendRequestReceive = new CCFriendRequestReceive();
        }

        /// <summary>
        /// 指定した日時以降に登録されたフレンド申請総数
        /// </summary>
        /// <param name="from_datetime"></param>
        /// <returns></returns>
        public CCState FriendRequestRecieveTotal(DateTime from_datetime)
        {
            CCState friend_request_receive_total = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/friend/request/receive/total";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["from_datetime"] = WeldarenTime.ChangeToWeldarenDate(from_datetime);
            _frameCoroutine.Start(PostAsyncWait(url, table, friend_request_receive_total, new DelegateResultAsync(ResultFriendRequestRecieveTotal), "GET"));
            return friend_request_receive_total;
        }
        private void ResultFriendRequestRecieveTotal(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                _friendRequestReceive.total = Convert.ToInt64(state.result["total"].ToString());
            }
        }

        /// <summary>
        /// 指定した日時以降に受信したフレンド申請リスト取得
        /// </summary>
        /// <param name="from_datetime"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public CCState FriendRequestRecieveList(DateTime from_datetime, long offset, long count)
        {
            CCState friend_request_receive_list = new CCState();
            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = (count / CCResultFriendRequestReceive.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long len_offset = offset + CCResultFriendRequestReceive.MAX_COUNT * split_index;
                long len_count = CCResultFriendRequestReceive.MAX_COUNT;
                list_sync.Add(FriendRequestRecieveListSub(from_datetime, len_offset, len_count));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(friend_request_receive_list, list_sync, new DelegateMultiResultAsync(ResultFriendRequestRecieveList)));
            return friend_request_receive_list;
        }
        private void ResultFriendRequestRecieveList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            foreach (string _json in list_json)
            {
                if (repeat++ == 0)
                {
                    state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                    if(state.result.echo["from_datetime"] == "1970-01-01 00:00:00"){
                        _friendRequestReceive.friend_request_receives.Clear();
                    }
                    _notifyTime.friend_request_receive_from_datetime = state.result.datetime;
                    WeldarenLog.Debug("_notifyTime.friend_request_receive_from_datetime:" + _notifyTime.friend_request_receive_from_datetime);
                }
                CCResultFriendRequestReceive rec_info = VelbeTix.JsonManager.ToObjectExt<CCResultFriendRequestReceive>(_json);
                _friendRequestReceive.total = rec_info.total;
                _friendRequestReceive.count = rec_info.count;
                //受信完了時にライブラリ内部のデータを更新する場合
                if (rec_info.friend_request_receives != null)
                {
                    foreach (CCFriendRequestReceiveData data in rec_info.friend_request_receives)
                    {
                        _friendRequestReceive.friend_request_receives[data.unique_id] = data;
                    }
                }
            }
        }
        public CCState FriendRequestRecieveListSub(DateTime from_datetime, long offset, long count)
        {
            CCState friend_request_receive_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/friend/request/receive/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["from_datetime"] = WeldarenTime.ChangeToWeldarenDate(from_datetime);
            table["offset"] = offset;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, friend_request_receive_list, null, "GET"));
            return friend_request_receive_list;
        }

        //friend_request_send
        private CCFriendRequestSend _friendRequestSend;
        public CCFriendRequestSend friendRequestSend
        {
            get { return _friendRequestSend; }
        }

        private void InitFriendRequestSend()
        {
            _friendRequestSend = new CCFriendRequestSend();
        }
        /// <summary>
        /// 申請中のフレンド総数
        /// </summary>
        /// <returns></returns>
        public CCState FriendRequestSendTotal()
        {
            CCState friend_request_send_total = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/friend/request/send/total";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            _frameCoroutine.Start(PostAsyncWait(url, table, friend_request_send_total, new DelegateResultAsync(ResultFriendRequestSendTotal), "GET"));
            return friend_request_send_total;
        }
        private void ResultFriendRequestSendTotal(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                _friendRequestSend.total = Convert.ToInt64(state.result["total"].ToString());
            }
        }

        /// <summary>
        /// 申請中のフレンドリスト取得
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public CCState FriendRequestSendList(long offset, long count)
        {
            CCState friend_request_send_list = new CCState();
            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = (count / CCResultFriendRequestSend.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long len_offset = offset + CCResultFriendRequestSend.MAX_COUNT * split_index;
                long len_count = CCResultFriendRequestSend.MAX_COUNT;
                list_sync.Add(FriendRequestSendListSub(len_offset, len_count));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(friend_request_send_list, list_sync, new DelegateMultiResultAsync(ResultFriendRequestSendList)));
            return friend_request_send_list;
        }
        private void ResultFriendRequestSendList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            foreach (string _json in list_json)
            {
                if (repeat++ == 0)
                {
                    state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                    _friendRequestSend.friend_request_sends.Clear();
                }
                CCResultFriendRequestSend rec_info = VelbeTix.JsonManager.ToObjectExt<CCResultFriendRequestSend>(_json);
                _friendRequestSend.total = rec_info.total;
                _friendRequestSend.count = rec_info.count;
                //受信完了時にライブラリ内部のデータを更新する場合
                if (rec_info.friend_request_sends != null)
                {
                    foreach (CCFriendRequestSendData data in rec_info.friend_request_sends)
                    {
                        _friendRequestSend.friend_request_sends[data.unique_id] = data;
                    }
                }
            }
        }
        public CCState FriendRequestSendListSub(long offset, long count)
        {
            CCState friend_request_send_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/friend/request/send/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["offset"] = offset;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, friend_request_send_list, null, "GET"));
            return friend_request_send_list;
        }

        //friend_tag_content
        private CCFriendTagContent _friendTagContent;
        public CCFriendTagContent friendTagContent
        {
            get { return _friendTagContent; }
        }

        private void InitFriendTagContent()
        {
            _friendTagContent = new CCFriendTagContent();
        }

        /// <summary>
        /// 指定した日時以降に更新された対象コンテンツフレンドタグ情報総数
        /// </summary>
        /// <param name="from_datetime"></param>
        /// <returns></returns>
        public CCState FriendTagContentTotal(DateTime from_datetime)
        {
            CCState friend_tag_content_total = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/friend/tag/content/total";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["from_datetime"] = WeldarenTime.ChangeToWeldarenDate(from_datetime);
            _frameCoroutine.Start(PostAsyncWait(url, table, friend_tag_content_total, new DelegateResultAsync(ResultFriendTagContentTotal), "GET"));
            return friend_tag_content_total;
        }
        private void ResultFriendTagContentTotal(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                _friendTagContent.total = Convert.ToInt64(state.result["total"].ToString());
            }
        }

        /// <summary>
        /// 指定した日時以降に更新された対象コンテンツフレンドタグ情報リスト取得
        /// </summary>
        /// <param name="from_datetime"></param>
        /// <returns></returns>
        public CCState FriendTagContentList(DateTime from_datetime, long offset, long count)
        {
            CCState friend_tag_content_list = new CCState();
            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = (count / CCResultFriendTagContent.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long len_offset = offset + CCResultFriendTagContent.MAX_COUNT * split_index;
                long len_count = CCResultFriendTagContent.MAX_COUNT;
                list_sync.Add(FriendTagContentListSub(from_datetime, len_offset, len_count));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(friend_tag_content_list, list_sync, new DelegateMultiResultAsync(ResultFriendTagContentList)));
            return friend_tag_content_list;
        }
        private void ResultFriendTagContentList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            foreach (string _json in list_json)
            {
                if (repeat++ == 0)
                {
                    state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                    if(state.result.echo["from_datetime"] == "1970-01-01 00:00:00")
                    {
                        _friendTagContent.friend_tag_contents.Clear();
                    }
                    _notifyTime.friend_tag_content_from_datetime = state.result.datetime;
                }
                CCResultFriendTagContent rec_info = VelbeTix.JsonManager.ToObjectExt<CCResultFriendTagContent>(_json);
                _friendTagContent.total = rec_info.total;
                _friendTagContent.count = rec_info.count;
                //受信完了時にライブラリ内部のデータを更新する場合
                if (rec_info.friend_tag_contents != null)
                {
                    foreach (CCFriendTagContentData data in rec_info.friend_tag_contents)
                    {
                        string unique_id = data.unique_id;
                        long tag_id = data.tag_id;
                        if (!_friendTagContent.friend_tag_contents.ContainsKey(unique_id))
                        {
                            _friendTagContent.friend_tag_contents[unique_id] = new Dictionary<long, CCFriendTagContentData>();
                        }
                        _friendTagContent.friend_tag_contents[unique_id][tag_id] = data;
                    }
                }
            }
        }
        public CCState FriendTagContentListSub(DateTime from_datetime, long offset, long count)
        {
            CCState friend_tag_content_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/friend/tag/content/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["from_datetime"] = WeldarenTime.ChangeToWeldarenDate(from_datetime);
            table["offset"] = offset;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, friend_tag_content_list, null, "GET"));
            return friend_tag_content_list;
        }

        //friend_tag_free
        private CCFriendTagFree _friendTagFree;
        public CCFriendTagFree friendTagFree
        {
            get { return _friendTagFree; }
        }

        private void InitFriendTagFree()
        {
            _friendTagFree = new CCFriendTagFree();
        }

        /// <summary>
        /// 指定した日時以降に更新された汎用フレンドタグ情報総数
        /// </summary>
        /// <param name="from_datetime"></param>
        /// <returns></returns>
        public CCState FriendTagFreeTotal(DateTime from_datetime)
        {
            CCState friend_tag_free_total = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/friend/tag/free/total";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["from_datetime"] = WeldarenTime.ChangeToWeldarenDate(from_datetime);
            _frameCoroutine.Start(PostAsyncWait(url, table, friend_tag_free_total, new DelegateResultAsync(ResultFriendFreeContentTotal), "GET"));
            return friend_tag_free_total;
        }
        private void ResultFriendFreeContentTotal(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                _friendTagFree.total = Convert.ToInt64(state.result["total"].ToString());
            }
        }

        /// <summary>
        /// 指定した日時以降に更新された汎用フレンドタグ情報リスト取得
        /// </summary>
        /// <param name="from_datetime"></param>
        /// <returns></returns>
        public CCState FriendTagFreeList(DateTime from_datetime, long offset, long count)
        {
            CCState friend_tag_free_list = new CCState();
            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = (count / CCResultFriendTagFree.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long len_offset = offset + CCResultFriendTagFree.MAX_COUNT * split_index;
                long len_count = CCResultFriendTagFree.MAX_COUNT;
                list_sync.Add(FriendTagFreeListSub(from_datetime, len_offset, len_count));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(friend_tag_free_list, list_sync, new DelegateMultiResultAsync(ResultFriendTagFreeList)));
            return friend_tag_free_list;
        }
        private void ResultFriendTagFreeList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            foreach (string _json in list_json)
            {
                if (repeat++ == 0)
                {
                    state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                    if(state.result.echo["from_datetime"] == "1970-01-01 00:00:00"){
                        _friendTagFree.friend_tag_frees.Clear();
                    }
                    _notifyTime.friend_tag_free_from_datetime = state.result.datetime;
                }
                CCResultFriendTagFree rec_info = VelbeTix.JsonManager.ToObjectExt<CCResultFriendTagFree>(_json);
                _friendTagFree.total = rec_info.total;
                _friendTagFree.count = rec_info.count;
                //受信完了時にライブラリ内部のデータを更新する場合
                if (rec_info.friend_tag_frees != null)
                {
                    foreach (CCFriendTagFreeData data in rec_info.friend_tag_frees)
                    {
                        string unique_id = data.unique_id;
                        long tag_id = data.tag_id;
                        if (!_friendTagFree.friend_tag_frees.ContainsKey(unique_id))
                        {
                            _friendTagFree.friend_tag_frees[unique_id] = new Dictionary<long, CCFriendTagFreeData>();
                        }
                        _friendTagFree.friend_tag_frees[unique_id][tag_id] = data;
                    }
                }
            }
        }
        private CCState FriendTagFreeListSub(DateTime from_datetime, long offset, long count)
        {
            CCState friend_tag_free_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/friend/tag/free/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["from_datetime"] = WeldarenTime.ChangeToWeldarenDate(from_datetime);
            table["offset"] = offset;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, friend_tag_free_list, null, "GET"));
            return friend_tag_free_list;
        }

        //--------------------------------------------------------------------
        //API_NOTIFYは、WebSocketからの受信で利用する。
        private CCNotify _notify;
        public CCNotify notify
        {
            get { return _notify; }
        }

        private CCNotifyTime _notifyTime;
        public CCNotifyTime notifyTime
        {
            get { return _notifyTime; }
        }

        private CCDeviceSettingInfo _deviceSetting;
        public CCDeviceSettingInfo deviceSetting
        {
            get { return _deviceSetting; }
        }

        private CCAppNotifyInfo _appNotify;
        public CCAppNotifyInfo appNotify
        {
            get { return _appNotify; }
        }

        private void InitNotify()
        {
            _notify = new CCNotify();
            _notify.next_datetime = DateTime.Now;
            _notifyTime = new CCNotifyTime();
            _deviceSetting = new CCDeviceSettingInfo();
            _appNotify = new CCAppNotifyInfo();

        }

        /// <summary>
        /// /v1/notify/notify
        /// </summary>
        /// <returns></returns>
        public CCState Notify(
            DateTime friend_from_datetime,
            DateTime friend_tag_content_from_datetime,
            DateTime friend_tag_free_from_datetime,
            DateTime friend_request_receive_from_datetime,
            DateTime tag_from_datetime,
            DateTime content_invite_from_datetime,
            DateTime stamp_from_datetime,
            DateTime profile_datetime)
        {
            CCState ret = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/notify";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["friend_from_datetime"] = WeldarenTime.ChangeToWeldarenDate(friend_from_datetime);
            table["friend_tag_content_from_datetime"] = WeldarenTime.ChangeToWeldarenDate(friend_tag_content_from_datetime);
            table["friend_tag_free_from_datetime"] = WeldarenTime.ChangeToWeldarenDate(friend_tag_free_from_datetime);
            table["friend_request_receive_from_datetime"] = WeldarenTime.ChangeToWeldarenDate(friend_request_receive_from_datetime);
            table["tag_from_datetime"] = WeldarenTime.ChangeToWeldarenDate(tag_from_datetime);
            table["content_invite_from_datetime"] = WeldarenTime.ChangeToWeldarenDate(content_invite_from_datetime);
            table["stamp_from_datetime"] = WeldarenTime.ChangeToWeldarenDate(stamp_from_datetime);
            table["profile_from_datetime"] = WeldarenTime.ChangeToWeldarenDate(profile_datetime);
            _frameCoroutine.Start(PostAsyncWait(url, table, ret, new DelegateResultAsync(ResultNotify), "GET"));
            return ret;
        }
        private void ResultNotify(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                _notify = VelbeTix.JsonManager.ToObjectExt<CCNotify>(state.reciveData);
                //ここで、_notifyTimeのfriend以下に日時登録しない！エラー。
            }
        }

        /// <summary>
        /// API_NOTIFY_DEVICE_REGISTER  = $API_NOTIFY/device/register;
        /// 端末のレジストレーション
        /// </summary>
        /// <param name="device_key"></param>
        /// <returns></returns>
        public CCState NotifyDeviceRegister(string device_key)
        {
            CCState ret = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/notify/device/register";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["device_key"] = device_key;
            _frameCoroutine.Start(PostAsyncWait(url, table, ret, null, "GET"));
            return ret;
        }

        /// <summary>
        /// /v1/notify/device/remove
        /// </summary>
        public CCState NotifyDeviceRemove()
        {
            CCState ret = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/notify/device/remove";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            _frameCoroutine.Start(PostAsyncWait(url, table, ret, null, "GET"));
            return ret;
        }

        /// <summary>
        /// API_NOTIFY_DEVICE_SETTING_MODIFY    = $API_NOTIFY/device/setting/modify;
        /// 端末の通知設定を変更
        /// </summary>
        /// <param name="all"></param>
        /// <param name="profile"></param>
        /// <param name="friend"></param>
        /// <param name="timeline"></param>
        /// <param name="chat"></param>
        /// <param name="game"></param>
        /// <returns></returns>
        public CCState NotifyDeviceSettingModify(long all, long profile, long friend, long timeline, long chat, long game)
        {
            CCState ret = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/notify/device/setting/modify";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["all"] = all;
            table["profile"] = profile;
            table["friend"] = friend;
            table["timeline"] = timeline;
            table["chat"] = chat;
            table["game"] = game;
            _frameCoroutine.Start(PostAsyncWait(url, table, ret, new DelegateResultAsync((state) =>
            {
                if (state.result.code == CCResult.CODE_OK)
                {
                    _deviceSetting.all = Convert.ToInt64(state.result.echo["all"].ToString());
                    _deviceSetting.profile = Convert.ToInt64(state.result.echo["profile"].ToString());
                    _deviceSetting.friend = Convert.ToInt64(state.result.echo["friend"].ToString());
                    _deviceSetting.timeline = Convert.ToInt64(state.result.echo["timeline"].ToString());
                    _deviceSetting.chat = Convert.ToInt64(state.result.echo["chat"].ToString());
                    _deviceSetting.game = Convert.ToInt64(state.result.echo["game"].ToString());
                }
            }), "GET"));
            return ret;
        }

        /// <summary>
        /// API_NOTIFY_DEVICE_SETTING           = $API_NOTIFY/device/setting;
        /// 通知設定を取得
        /// </summary>
        /// <returns></returns>
        public CCState NotifyDeviceSetting()
        {
            CCState ret = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/notify/device/setting";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            _frameCoroutine.Start(PostAsyncWait(url, table, ret, new DelegateResultAsync((state) =>
            {
                if (state.result.code == CCResult.CODE_OK)
                {
                    _deviceSetting.all = Convert.ToInt64(state.result["all"].ToString());
                    _deviceSetting.profile = Convert.ToInt64(state.result["profile"].ToString());
                    _deviceSetting.friend = Convert.ToInt64(state.result["friend"].ToString());
                    _deviceSetting.timeline = Convert.ToInt64(state.result["timeline"].ToString());
                    _deviceSetting.chat = Convert.ToInt64(state.result["chat"].ToString());
                    _deviceSetting.game = Convert.ToInt64(state.result["game"].ToString());
                }
            }), "GET"));
            return ret;
        }

        public CCState NotifyAppTotal()
        {
            CCState ret = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/notify/app/total";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            _frameCoroutine.Start(PostAsyncWait(url, table, ret, new DelegateResultAsync((state) =>
            {
                if (state.result.code == CCResult.CODE_OK)
                {
                    _appNotify.total = Convert.ToInt64(state.result["total"].ToString());
                }
            }), "GET"));
            return ret;
        }

        public CCState NotifyAppList(long offset, long count)
        {
            CCState notify_app_list = new CCState();
            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = ((count - 1) / CCResultAppNotifyInfo.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long len_offset = offset + CCResultAppNotifyInfo.MAX_COUNT * split_index;
                long len_count = CCResultAppNotifyInfo.MAX_COUNT;
                list_sync.Add(NotifyAppListSub(len_offset, len_count));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(notify_app_list, list_sync, new DelegateMultiResultAsync(ResultNotifyAppList)));
            return notify_app_list;
        }
        private void ResultNotifyAppList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            foreach (string _json in list_json)
            {
                state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                if (repeat++ == 0)
                {
                    _appNotify.total = 0;
                    _appNotify.count = 0;
                }
                if (state.result.code == CCResult.CODE_OK)
                {
                    CCResultAppNotifyInfo rec_info = VelbeTix.JsonManager.ToObjectExt<CCResultAppNotifyInfo>(_json);
                    _appNotify.total = rec_info.total;
                    _appNotify.count += rec_info.count;
                    //受信完了時にライブラリ内部のデータを更新する場合
                    if (rec_info.notifies != null)
                    {
                        foreach (CCAppNotifyData data in rec_info.notifies)
                        {
                            _appNotify.notifications[data.notify_id] = data;
                        }
                    }
                }
            }
        }
        private CCState NotifyAppListSub(long offset, long count)
        {
            CCState notify_app_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/notify/app/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["offset"] = offset;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, notify_app_list, null, "GET"));
            return notify_app_list;
        }


        public CCState NotifyAppRead(long notify_id)
        {
            CCState ret = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/notify/app/read";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["notify_id"] = notify_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, ret, null, "GET"));
            return ret;
        }

        //profile API_PROFILE
        private CCProfileData _myProfile;
        public CCProfileData myProfile
        {
            get { return _myProfile; }
        }
        private CCUserContents _myContents;
        public CCUserContents myContents
        {
            get { return _myContents; }
        }

        /// <summary>
        /// Profileで、指定したunique_idの詳細情報表示
        /// </summary>
        private CCProfileData _userProfile;
        public CCProfileData userProfile
        {
            get { return _userProfile; }
        }
        private CCUserContents _userContents;
        public CCUserContents userContents
        {
            get { return _userContents; }
        }
        private Dictionary<string, CCProfileData> _userProfileDict;
        private Dictionary<string, CCUserContents> _userContentsDict;

        public Dictionary<string, CCProfileData> userProfileDict
        {
            get { return _userProfileDict; }
        }
        public Dictionary<string, CCUserContents> userContentsDict
        {
            get { return _userContentsDict; }
        }

        private void InitProfile()
        {
            _myProfile = new CCProfileData();
            _myContents = new CCUserContents();
            _userProfile = new CCProfileData();
            _userContents = new CCUserContents();
            _userProfileDict = new Dictionary<string, CCProfileData>();
            _userContentsDict = new Dictionary<string, CCUserContents>();
        }

        public CCState Profile(string unique_id)
        {
            CCState profile = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/profile";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, profile, new DelegateResultAsync(ResultProfile), "GET"));
            return profile;
        }
        private void ResultProfile(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                string unique_id = state.result.echo["unique_id"].ToString();
                CCProfileData rec_data = VelbeTix.JsonManager.ToObjectExt<CCProfileData>(state.reciveData);

                if (unique_id == _authorization.unique_id)
                {
                    _notifyTime.profile_from_datetime = state.result.datetime;
                    _myProfile.unique_id = rec_data.unique_id;
                    _myProfile.nickname = rec_data.nickname;
                    _myProfile.icon_l = rec_data.icon_l;
                    _myProfile.icon = rec_data.icon;
                    _myProfile.comment = rec_data.comment;
                    _myProfile.timeline_skin_id = rec_data.timeline_skin_id;
                    _myProfile.timeline_skin_url = rec_data.timeline_skin_url;
                    _myProfile.profile_skin_id = rec_data.profile_skin_id;
                    _myProfile.profile_skin_url = rec_data.profile_skin_url;
                    _myProfile.content_total = rec_data.content_total;
                    _myProfile.timeline_privacy = rec_data.timeline_privacy;
                    _myProfile.profile_privacy = rec_data.profile_privacy;
                    _myProfile.find_search = rec_data.find_search;
                    _myProfile.friends_total = rec_data.friends_total;
                    _myProfile.tags_total = rec_data.tags_total;
                    _myProfile.friend_tags_total = rec_data.friend_tags_total;
                    _myProfile.ignores_total = rec_data.ignores_total;
                }
                else
                {
                    _userProfileDict[rec_data.unique_id] = rec_data;
                }
            }
        }

        public CCState ProfileModify(string nickname, string icon_l_id, string icon_id, string comment,
               long timeline_skin_id, long profile_skin_id, long timeline_privacy, long profile_privacy, long find_search)
        {
            CCState profile_modify = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/profile/modify";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["nickname"] = nickname;
            table["icon_l_id"] = icon_l_id;
            table["icon_id"] = icon_id;
            table["comment"] = comment;
            table["timeline_skin_id"] = timeline_skin_id;
            table["timeline_privacy"] = timeline_privacy;
            table["profile_skin_id"] = profile_skin_id;
            table["profile_privacy"] = profile_privacy;
            table["find_search"] = find_search;
            _frameCoroutine.Start(PostAsyncWait(url, table, profile_modify, new DelegateResultAsync(ResultProfileModify), "GET"));
            return profile_modify;
        }

        public CCState ProfileModify(System.Collections.Hashtable table)
        {
            CCState profile_modify = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/profile/modify";
            table["key"] = _authorization.ca_key;
            _frameCoroutine.Start(PostAsyncWait(url, table, profile_modify, new DelegateResultAsync(ResultProfileModify), "GET"));
            return profile_modify;
        }

        private void ResultProfileModify(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //次のProfileでデータを取得するので、取得時に更新し直される。
                //特にここで何かしなくてもいい。
            }
        }

        /// <summary>
        /// プロフィールコンテンツ登録総数取得
        /// </summary>
        /// <param name="unique_id"></param>
        /// <returns></returns>
        public CCState ProfileContentTotal(string unique_id)
        {
            CCState profile_content_total = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/profile/content/total";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, profile_content_total, new DelegateResultAsync(ResultProfileContentTotal), "GET"));
            return profile_content_total;
        }
        private void ResultProfileContentTotal(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                string unique_id = state.result.echo["unique_id"].ToString();

                if (unique_id == _authorization.unique_id)
                {
                    _myContents.total = Convert.ToInt64(state.result["total"].ToString());
                }
                else
                {
                    if (!_userContentsDict.ContainsKey(unique_id))
                    {
                        _userContentsDict[unique_id] = new CCUserContents();
                    }
                    _userContentsDict[unique_id].total = Convert.ToInt64(state.result["total"].ToString());
                }
            }
        }

        /// <summary>
        /// プロフィールコンテンツ一覧
        /// </summary>
        /// <param name="unique_id"></param>
        /// <returns></returns>
        public CCState ProfileContentList(string unique_id, long total)
        {
            CCState profile_content_list = new CCState();
            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = (total / CCUserContents.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long offset = CCUserContents.MAX_COUNT * split_index;
                long count = CCUserContents.MAX_COUNT;
                list_sync.Add(ProfileContentListSub(unique_id, offset, count));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(profile_content_list, list_sync, new DelegateMultiResultAsync(ResultProfileContentList)));

            return profile_content_list;

        }
        private void ResultProfileContentList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            string unique_id = string.Empty;
            foreach (string _json in list_json)
            {
                if (repeat++ == 0)
                {
                    state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                    unique_id = state.result.echo["unique_id"].ToString();
                    if (unique_id == _authorization.unique_id)
                    {
                        _myContents.user_contents.Clear();
                        _myContents.total = 0;
                        _myContents.count = 0;
                    }
                    else
                    {
                        if (!_userContentsDict.ContainsKey(unique_id))
                        {
                            _userContentsDict[unique_id] = new CCUserContents();
                        }
                        _userContentsDict[unique_id].user_contents.Clear();
                        _userContentsDict[unique_id].total = 0;
                        _userContentsDict[unique_id].count = 0;
                    }
                }

                CCResultUserContents rec_info = VelbeTix.JsonManager.ToObjectExt<CCResultUserContents>(_json);
                if (unique_id == _authorization.unique_id)
                {
                    _myContents.total = rec_info.total;
                    _myContents.count += rec_info.count;
                    if (rec_info.user_contents != null)
                    {
                        foreach (CCUserContentsData data in rec_info.user_contents)
                        {
                            _myContents.user_contents[data.content_id] = data;
                        }
                    }
                }
                else
                {
                    _userContentsDict[unique_id].total = rec_info.total;
                    _userContentsDict[unique_id].count += rec_info.count;
                    if (rec_info.user_contents != null)
                    {
                        foreach (CCUserContentsData data in rec_info.user_contents)
                        {
                            _userContentsDict[unique_id].user_contents[data.content_id] = data;
                        }
                    }
                }
            }
        }
        private CCState ProfileContentListSub(string unique_id, long offset, long count)
        {
            CCState profile_content_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/profile/content/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            table["offset"] = offset;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, profile_content_list, null, "GET"));
            return profile_content_list;
        }

        /// <summary>
        /// プロフィールコンテンツ変更
        /// </summary>
        /// <param name="content_id"></param>
        /// <param name="comment"></param>
        /// <param name="online_privacy"></param>
        /// <returns></returns>
        public CCState ProfileContentModify(string content_id, string character_name, string comment, long online_privacy, long visible)
        {
            CCState profile_content_modify = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/profile/content/modify";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["content_id"] = content_id;
            table["character_name"] = character_name;
            table["comment"] = comment;
            table["online_privacy"] = online_privacy;
            table["visible"] = visible;
            _frameCoroutine.Start(PostAsyncWait(url, table, profile_content_modify, new DelegateResultAsync(ResultProfileContentModify), "GET"));
            return profile_content_modify;
        }
        private void ResultProfileContentModify(CCState state)
        {
        }

        /// <summary>
        /// unique_id更新
        ///         const string API_PROFILE_UNIQUE_ID      = $API_PROFILE/unique_id;
        /// </summary>
        /// <param name="unique_id"></param>
        /// <returns></returns>
        public CCState ProfileUniqueId(string unique_id)
        {
            CCState profile_content_modify = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/profile/unique_id";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, profile_content_modify, new DelegateResultAsync(ResultProfileUniqueId), "GET"));
            return profile_content_modify;
        }
        private void ResultProfileUniqueId(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                _myProfile.unique_id = state.result["unique_id"].ToString();
                _authorization.ca_key = state.result["key"].ToString();
            }

        }

        //resource -------------------------------------------------
        private CCResourceInfo _resourceInfo;
        public CCResourceInfo resourceInfo
        {
            get { return _resourceInfo; }
        }

        private CCWsserverInfo _wsserverInfo;
        public CCWsserverInfo wsserverInfo
        {
            get { return _wsserverInfo; }
        }

        private void InitResource()
        {
            _resourceInfo = new CCResourceInfo();
            _wsserverInfo = new CCWsserverInfo();
        }

        /// <summary>
        /// プリセットリソース総数取得
        /// </summary>
        /// <param name="resource_type"></param>
        /// <returns></returns>
        public CCState ResourcePresetTotal(long resource_type)
        {
            CCState resource_preset_total = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/resource/preset/total";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["resource_type"] = resource_type;
            _frameCoroutine.Start(PostAsyncWait(url, table, resource_preset_total, new DelegateResultAsync(ResultResourcePresetTotal), "GET"));
            return resource_preset_total;
        }
        private void ResultResourcePresetTotal(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                _resourceInfo.total = Convert.ToInt64(state.result["total"].ToString());
            }
        }

        /// <summary>
        /// プリセットリソース一覧取得
        /// </summary>
        /// <param name="resource_type"></param>
        /// <returns></returns>
        public CCState ResourcePresetList(long resource_type, long offset, long count)
        {
            CCState resource_preset_list = new CCState();
            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = (count / CCResultResourceInfo.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long len_offset = offset + CCResultResourceInfo.MAX_COUNT * split_index;
                long len_count = CCResultResourceInfo.MAX_COUNT;
                list_sync.Add(ResourcePresetListSub(resource_type, len_offset, len_count));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(resource_preset_list, list_sync, new DelegateMultiResultAsync(ResultResourcePresetList)));
            return resource_preset_list;
        }
        private void ResultResourcePresetList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            foreach (string _json in list_json)
            {
                state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                if (repeat++ == 0)
                {
                    _resourceInfo.total = Convert.ToInt64(state.result["total"].ToString());
                }
                _resourceInfo.count += Convert.ToInt64(state.result["count"].ToString());

                if (state.result.code == CCResult.CODE_OK)
                {
                    CCResultResourceInfo rec_info = VelbeTix.JsonManager.ToObjectExt<CCResultResourceInfo>(_json);
                    //受信完了時にライブラリ内部のデータを更新する場合
                    if (rec_info.resources != null)
                    {
                        foreach (CCResourceData data in rec_info.resources)
                        {
                            _resourceInfo.resources[data.resource_id] = data;
                        }
                    }
                }
            }
        }
        private CCState ResourcePresetListSub(long resource_type, long offset, long count)
        {
            CCState resource_preset_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/resource/preset/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["resource_type"] = resource_type;
            table["offset"] = offset;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, resource_preset_list, null, "GET"));
            return resource_preset_list;
        }

        private byte[] ChangeTexture(string path, int max)
        {
            byte[] file_bin = System.IO.File.ReadAllBytes(path);
            Texture2D texture = new Texture2D(32, 32, TextureFormat.ARGB32, false);//ダミーのテクスチャ作って
            bool success = texture.LoadImage(file_bin);
            if (!success)
            {
                return null;
            }
            WeldarenLog.Debug("texture w:" + texture.width + ", h:" + texture.height);
            int bigger_max = Math.Max(texture.width, texture.height);
            float scale = 1;
            if (bigger_max > 0)
            {
                scale = (float)max / (float)(bigger_max);
            }
            byte[] byte_data;
            if (scale < 1f)
            {
                int width = (int)(texture.width * scale);
                int height = (int)(texture.height * scale);

                //念のためにリサイズしても1未満にならないように修正
                width = (width <= 0) ? 1 : width;
                height = (height <= 0) ? 1 : height;

                Texture2D resizeedTex = new Texture2D(width, height, TextureFormat.ARGB32, false);
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        float u = (float)x / width;
                        float v = (float)y / height;
                        Color col = texture.GetPixelBilinear(u, v);
                        resizeedTex.SetPixel(x, y, col);
                    }
                }
                byte_data = resizeedTex.EncodeToPNG();
            }
            else
            {
                byte_data = texture.EncodeToPNG();
            }
            return byte_data;
        }

        /// <summary>
        /// ユーザリソース追加
        /// </summary>
        /// <param name="resource_type"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public CCState ResourceUserUpload(long resource_type, string path)
        {
            WeldarenLog.Debug("ResourceUserUpload:" + path);
            CCState resource_user_add = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/resource/user/upload";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["resource_type"] = resource_type;
            if (System.IO.File.Exists(path))
            {
                byte[] byte_data = ChangeTexture(path, MAX_RESOURCE_PIXEL);
                //縮小できませんだった
                if (byte_data == null)
                {
                    resource_user_add.state = CCState.STATE.ERROR;
                    return resource_user_add;
                }
                //エンコードしてbase64にする
                string data = WeldarenBase64.SafeBase64Encode(byte_data);
                WeldarenLog.Debug("data.Length:" + data.Length);
                if (data.Length > MAX_RESOURCE_SIZE)
                {
                    resource_user_add.state = CCState.STATE.ERROR;
                    return resource_user_add;
                }
                table["data"] = data;
            }
            else
            {
                resource_user_add.state = CCState.STATE.ERROR;
                return resource_user_add;
            }
            _frameCoroutine.Start(PostAsyncWait(url, table, resource_user_add, new DelegateResultAsync(ResultResourceUserUpload), "POST"));
            return resource_user_add;
        }

        private void ResultResourceUserUpload(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                WeldarenLog.Debug("resource_id :" + state.result["resource_id"].ToString());
                WeldarenLog.Debug("resource_url:" + state.result["resource_url"].ToString());
            }
        }

        //--------------------------------------------------------------
        //ユーザーアイコンアップロード
        public CCState ResourceUserUploadIcon(long resource_type, string path)
        {
            WeldarenLog.Debug("ResourceUserUploadIcon");
            CCState resource_user_add = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/resource/user/upload/icon";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["resource_type"] = resource_type;
            if (System.IO.File.Exists(path))
            {
                byte[] byte_data = ChangeTexture(path, MAX_ICON_L_PIXEL);
                if (byte_data == null)
                {
                    resource_user_add.state = CCState.STATE.ERROR;
                    return resource_user_add;
                }
                string data = WeldarenBase64.SafeBase64Encode(byte_data);
                WeldarenLog.Debug("data.Length:" + data.Length);
                if (data.Length > MAX_RESOURCE_SIZE)
                {
                    resource_user_add.state = CCState.STATE.ERROR;
                    return resource_user_add;
                }
                table["data_l"] = data;
                table["data"] = data;
            }
            else
            {
                resource_user_add.state = CCState.STATE.ERROR;
                return resource_user_add;
            }

            _frameCoroutine.Start(PostAsyncWait(url, table, resource_user_add, new DelegateResultAsync(ResultResourceUserUploadIcon), "POST"));
            return resource_user_add;
        }
        private void ResultResourceUserUploadIcon(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                WeldarenLog.Debug("icon_l_id:" + state.result["icon_l_id"].ToString());
                WeldarenLog.Debug("icon_l_url:" + state.result["icon_l_url"].ToString());
                WeldarenLog.Debug("icon_id:" + state.result["icon_id"].ToString());
                WeldarenLog.Debug("icon_url:" + state.result["icon_url"].ToString());
            }
        }

        /// <summary>
        /// WebSocketサーバー情報取得
        /// </summary>
        /// <returns></returns>
        public CCState ResourceWsserverTotal()
        {
            CCState resource_wsserver_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/resource/wsserver/total";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            _frameCoroutine.Start(PostAsyncWait(url, table, resource_wsserver_list, new DelegateResultAsync(ResultResourceWsserverTotal), "GET"));
            return resource_wsserver_list;
        }

        private void ResultResourceWsserverTotal(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                _wsserverInfo.total = Convert.ToInt64(state.result["total"].ToString());
            }
        }

        /// <summary>
        /// WebSocketサーバー情報取得
        /// </summary>
        /// <returns></returns>
        public CCState ResourceWsserverList()
        {
            CCState resource_wsserver_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/resource/wsserver/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            _frameCoroutine.Start(PostAsyncWait(url, table, resource_wsserver_list, new DelegateResultAsync(ResultResourceWsserverList), "GET"));
            return resource_wsserver_list;
        }

        private void ResultResourceWsserverList(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                _wsserverInfo = VelbeTix.JsonManager.ToObjectExt<CCWsserverInfo>(state.reciveData);
            }
        }

        //stamp -------------------------------------------------
        private CCStampInfo _stampInfo;
        public CCStampInfo stampInfo
        {
            get { return _stampInfo; }
        }

        private void InitStamp()
        {
            _stampInfo = new CCStampInfo();
        }

        /// <summary>
        /// スタンプ総数
        /// コンテンツの指定は必要無い。
        /// </summary>
        /// <returns></returns>
        public CCState StampTotal()
        {
            CCState stamp_total = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/stamp/total";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            _frameCoroutine.Start(PostAsyncWait(url, table, stamp_total, new DelegateResultAsync((state) =>
            {
                if (state.result.code == CCResult.CODE_OK)
                {
                    //受信完了時にライブラリ内部のデータを更新する場合
                    _stampInfo.total = Convert.ToInt64(state.result["total"].ToString());
                }
            }), "GET"));
            return stamp_total;
        }

        /// <summary>
        /// スタンプ一覧
        /// コンテンツの指定は必要無い。
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public CCState StampList(long offset, long count)
        {
            CCState stamp_list = new CCState();
            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = (count / CCResultStampInfo.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long len_offset = offset + CCResultStampInfo.MAX_COUNT * split_index;
                long len_count = CCResultStampInfo.MAX_COUNT;
                list_sync.Add(StampListSub(len_offset, len_count));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(stamp_list, list_sync, new DelegateMultiResultAsync(ResultStampList)));
            return stamp_list;
        }

        private void ResultStampList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            foreach (string _json in list_json)
            {
                state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                if (state.result.code == CCResult.CODE_OK)
                {
                    if (repeat++ == 0)
                    {
                        //先頭で吐き出しデータをリセット
                        //受信完了時にライブラリ内部のデータを更新する場合
                        stampInfo.stamps.Clear();
                        _stampInfo.total = 0;
                        _stampInfo.count = 0;
                        _notifyTime.stamp_from_datetime = state.result.datetime;
                    }
                    CCResultStampInfo rec_info = VelbeTix.JsonManager.ToObjectExt<CCResultStampInfo>(_json);
                    _stampInfo.total = rec_info.total;
                    _stampInfo.count += rec_info.count;
                    if (rec_info.stamps != null)
                    {
                        foreach (CCStampData data in rec_info.stamps)
                        {
                            _stampInfo.stamps[data.stamp_id] = data;
                        }
                    }
                }
            }
        }

        //スタンプ　リスト送信用サブ関数
        private CCState StampListSub(long offset, long count)
        {
            CCState stamp_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/stamp/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["offset"] = offset;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, stamp_list, null, "GET"));
            return stamp_list;
        }

        //--------------------------------------------------------------------
        //タグ　タグ　タグ
        //--------------------------------------------------------------------
        private CCTagInfo _tagInfo;
        public CCTagInfo tagInfo
        {
            get { return _tagInfo; }
        }
        private CCVisibleTagInfo _visibleTagInfo;
        public CCVisibleTagInfo visibleTagInfo
        {
            get { return _visibleTagInfo; }
        }

        private void InitTag()
        {
            _tagInfo = new CCTagInfo();
            _visibleTagInfo = new CCVisibleTagInfo();
        }

        /// <summary>
        /// タグ総数
        /// コンテンツの指定は必要無い。
        /// </summary>
        /// <returns></returns>
        public CCState TagTotal(DateTime from_datetime)
        {
            CCState tag_total = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/tag/total";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["from_datetime"] = WeldarenTime.ChangeToWeldarenDate(from_datetime);
            _frameCoroutine.Start(PostAsyncWait(url, table, tag_total, new DelegateResultAsync((state) =>
            {
                if (state.result.code == CCResult.CODE_OK)
                {
                    //受信完了時にライブラリ内部のデータを更新する場合
                    _tagInfo.total = Convert.ToInt64(state.result["total"].ToString());
                }
            }), "GET"));
            return tag_total;
        }

        /// <summary>
        /// タグ情報一括取得
        /// コンテンツの指定は必要無い。
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public CCState TagList(DateTime from_datetime, long offset, long count)
        {
            CCState tag_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/tag/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["from_datetime"] = WeldarenTime.ChangeToWeldarenDate(from_datetime);
            table["offset"] = offset;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, tag_list, new DelegateResultAsync((state) =>
            {
                if (state.result.code == CCResult.CODE_OK)
                {
                    //受信完了時にライブラリ内部のデータを更新する場合
                    _notifyTime.tag_from_datetime = state.result.datetime;
                    _tagInfo = VelbeTix.JsonManager.ToObjectExt<CCTagInfo>(state.reciveData);
                }
            }), "GET"));
            return tag_list;
        }

        /// <summary>
        /// タグ情報一括設定
        /// </summary>
        /// <param name="tags"></param>
        /// <returns></returns>
        public CCState TagModify(List<CCTagData> tags)
        {
            CCState message_get = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/tag/modify";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;

            int count = 0;

            foreach (CCTagData tag in tags)
            {
                if (tag.tag_id == 0 || tag.tag_name == null || tag.tag_name == String.Empty)
                {
                    continue;
                }

                string tag_id_name = "tag_id" + count;
                string tag_id_value = string.Empty + tag.tag_id;
                table[tag_id_name] = tag_id_value;

                string tag_name_name = "tag_name" + count;
                string tag_name_value = string.Empty + tag.tag_name;
                table[tag_name_name] = tag_name_value;

                count++;
            }
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, message_get, new DelegateResultAsync((state) =>
            {
            }), "GET"));
            return message_get;
        }

        public CCState TagVisibleModify(long tag_id, long visible)
        {
            CCState set = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/tag/visible/modify";
            Hashtable table = new Hashtable();
            table["key"] = _authorization.ca_key;
            table["tag_id"] = tag_id;
            table["visible"] = visible;
            _frameCoroutine.Start(PostAsyncWait(url, table, set, new DelegateResultAsync((state) =>
            {
                if (state.result.code == CCResult.CODE_OK)
                {
                    long _tag_id = Convert.ToInt64(state.result.echo["tag_id"].ToString());
                    long _visible = Convert.ToInt64(state.result.echo["visible"].ToString());

                    if (_visibleTagInfo.tags.ContainsKey(_tag_id))
                    {
                        _visibleTagInfo.tags[_tag_id].own_visible = _visible;
                    }
                }
            }), "GET"));
            return set;
        }
        public CCState TagVisibleList()
        {
            CCState list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/tag/visible/list";
            Hashtable table = new Hashtable();
            table["key"] = _authorization.ca_key;
            _frameCoroutine.Start(PostAsyncWait(url, table, list, new DelegateResultAsync((state) =>
            {
                if (state.result.code == CCResult.CODE_OK)
                {
                    _visibleTagInfo.tags.Clear();
                    CCResultVisibleTagInfo rec = VelbeTix.JsonManager.ToObjectExt<CCResultVisibleTagInfo>(state.reciveData);
                    _visibleTagInfo.total = rec.total;
                    if (rec.tags != null)
                    {
                        foreach (CCVisibleTagData each_data in rec.tags)
                        {
                            _visibleTagInfo.tags[each_data.tag_id] = each_data;
                        }
                    }
                }
            }), "GET"));
            return list;
        }
        //--------------------------------------------------------------------
        //タイムライン　タイムライン　タイムライン
        //--------------------------------------------------------------------
        private CCPostInfo _postInfo;
        public CCPostInfo postInfo
        {
            get { return _postInfo; }
        }
        private CCPostLikeInfo _postLikeInfo;
        public CCPostLikeInfo postLikeInfo
        {
            get { return _postLikeInfo; }
        }
        private CCPostCommentInfo _postCommentInfo;
        public CCPostCommentInfo postCommentInfo
        {
            get { return _postCommentInfo; }
        }

        private void InitTimeline()
        {
            _postInfo = new CCPostInfo();
            _postLikeInfo = new CCPostLikeInfo();
            _postCommentInfo = new CCPostCommentInfo();
        }

        private void CheckPostInfo(string unique_id)
        {
            if (!_postInfo.posts.ContainsKey(unique_id))
            {
                _postInfo.posts[unique_id] = new Dictionary<long, CCPostData>();
            }
            if (!_postInfo.last_post_id.ContainsKey(unique_id))
            {
                _postInfo.last_post_id[unique_id] = 0;
            }
            if (!_postInfo.count.ContainsKey(unique_id))
            {
                _postInfo.count[unique_id] = 0;
            }

        }
        private void SetPostInfo(long post_id, string post, long stamp_id, string image, string position)
        {
            string unique_id = _authorization.unique_id;
            CheckPostInfo(unique_id);
            _postInfo.posts[unique_id][post_id] = new CCPostData();
            _postInfo.posts[unique_id][post_id].post_id = post_id;
            _postInfo.posts[unique_id][post_id].content_id = WeldarenCommon.CONTENT_ID;
            _postInfo.posts[unique_id][post_id].post = post;
            _postInfo.posts[unique_id][post_id].stamp_id = stamp_id;
            _postInfo.posts[unique_id][post_id].stamp = string.Empty;
            _postInfo.posts[unique_id][post_id].image = image;
            _postInfo.posts[unique_id][post_id].position = position;

            _postInfo.posts[unique_id][post_id].unique_id = unique_id;
            _postInfo.posts[unique_id][post_id].nickname = _myProfile.nickname;
            _postInfo.posts[unique_id][post_id].icon = _myProfile.icon;

            _postInfo.posts[unique_id][post_id].is_like = 0;
            _postInfo.posts[unique_id][post_id].last_like_id = 0;
            _postInfo.posts[unique_id][post_id].likes_total = 0;
            _postInfo.posts[unique_id][post_id].last_comment_id = 0;
            _postInfo.posts[unique_id][post_id].privacy = 0;
            _postInfo.posts[unique_id][post_id].alive = 1;
            _postInfo.posts[unique_id][post_id].created_at = DateTime.Now;
            _postInfo.posts[unique_id][post_id].updated_at = DateTime.Now;

            _postInfo.all_posts[unique_id + string.Empty + post_id] = _postInfo.posts[unique_id][post_id];
        }

        private void CheckPostCommentInfo(string unique_id, long post_id)
        {
            if (!_postCommentInfo.comments.ContainsKey(unique_id))
            {
                _postCommentInfo.comments[unique_id] = new Dictionary<long, Dictionary<long, CCPostCommentData>>();
            }
            if (!_postCommentInfo.comments[unique_id].ContainsKey(post_id))
            {
                _postCommentInfo.comments[unique_id][post_id] = new Dictionary<long, CCPostCommentData>();
            }
            if (!_postCommentInfo.last_comment_id.ContainsKey(unique_id))
            {
                _postCommentInfo.last_comment_id[unique_id] = new Dictionary<long, long>();
            }
            _postCommentInfo.last_comment_id[unique_id][post_id] = 0;
            if (!_postCommentInfo.count.ContainsKey(unique_id))
            {
                _postCommentInfo.count[unique_id] = new Dictionary<long, long>();
            }
            _postCommentInfo.count[unique_id][post_id] = 0;
        }
        private void SetPostCommentInfo(string unique_id, long post_id, long comment_id, string comment)
        {
            CheckPostCommentInfo(unique_id, post_id);
            _postCommentInfo.comments[unique_id][post_id][comment_id] = new CCPostCommentData();
            _postCommentInfo.comments[unique_id][post_id][comment_id].unique_id = _myProfile.unique_id;
            _postCommentInfo.comments[unique_id][post_id][comment_id].comment_id = comment_id;
            _postCommentInfo.comments[unique_id][post_id][comment_id].comment = comment;
            _postCommentInfo.comments[unique_id][post_id][comment_id].nickname = _myProfile.nickname;
            _postCommentInfo.comments[unique_id][post_id][comment_id].icon = _myProfile.icon;
            _postCommentInfo.comments[unique_id][post_id][comment_id].alive = 1;
            _postCommentInfo.comments[unique_id][post_id][comment_id].created_at = DateTime.Now;

        }

        private void CheckPostLikeInfo(string unique_id, long post_id)
        {
            if (!_postLikeInfo.likes.ContainsKey(unique_id))
            {
                _postLikeInfo.likes[unique_id] = new Dictionary<long, Dictionary<long, CCPostLikeData>>();
            }
            if (!_postLikeInfo.likes[unique_id].ContainsKey(post_id))
            {
                _postLikeInfo.likes[unique_id][post_id] = new Dictionary<long, CCPostLikeData>();
            }
            if (!_postLikeInfo.last_like_id.ContainsKey(unique_id))
            {
                _postLikeInfo.last_like_id[unique_id] = new Dictionary<long, long>();
            }
            _postLikeInfo.last_like_id[unique_id][post_id] = 0;
            if (!_postLikeInfo.count.ContainsKey(unique_id))
            {
                _postLikeInfo.count[unique_id] = new Dictionary<long, long>();
            }
            _postLikeInfo.count[unique_id][post_id] = 0;
        }

        private void SetPostLikeInfo(string unique_id, long post_id, long like_id)
        {
            CheckPostLikeInfo(unique_id, post_id);
            _postLikeInfo.likes[unique_id][post_id][like_id] = new CCPostLikeData();
            _postLikeInfo.likes[unique_id][post_id][like_id].like_id = like_id;
            _postLikeInfo.likes[unique_id][post_id][like_id].unique_id = unique_id;
            _postLikeInfo.likes[unique_id][post_id][like_id].nickname = _myProfile.nickname;
            _postLikeInfo.likes[unique_id][post_id][like_id].created_at = DateTime.Now;
        }


        /// <summary>
        /// タイムライン投稿
        /// </summary>
        /// <param name="post"></param>
        /// <param name="stamp_id"></param>
        /// <param name="image"></param>
        /// <param name="position"></param>
        /// <param name="privacy"></param>
        /// <returns></returns>
        public CCState TimelinePost(string post, long stamp_id, string image, string position, long privacy)
        {
            CCState timeline_post = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/timeline/post";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["post"] = post;
            if (stamp_id > 0)
            {
                table["stamp_id"] = stamp_id;
            }
            table["image"] = image;
            table["position"] = position;
            table["privacy"] = privacy;
            _frameCoroutine.Start(PostAsyncWait(url, table, timeline_post, new DelegateResultAsync(ResultTimelinePost), "GET"));
            return timeline_post;
        }
        private void ResultTimelinePost(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                long post_id = Convert.ToInt64(state.result["post_id"].ToString());

                string post = state.result.echo["post"].ToString();
                long stamp_id = Convert.ToInt64(state.result.echo["stamp_id"].ToString());
                string image = state.result.echo["image"].ToString();
                string position = state.result.echo["position"].ToString();

                SetPostInfo(post_id, post, stamp_id, image, position);
            }
        }

        public CCState TimelinePostComment(string unique_id, long post_id, string comment)
        {
            CCState timeline_post_comment = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/timeline/post/comment";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            table["post_id"] = post_id;
            table["comment"] = comment;
            _frameCoroutine.Start(PostAsyncWait(url, table, timeline_post_comment, new DelegateResultAsync(ResultTimelinePostComment), "GET"));
            return timeline_post_comment;
        }
        private void ResultTimelinePostComment(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                long comment_id = Convert.ToInt64(state.result["comment_id"].ToString());

                string unique_id = state.result.echo["unique_id"].ToString();
                long post_id = Convert.ToInt64(state.result.echo["post_id"].ToString());
                string comment = state.result.echo["comment"].ToString();

                SetPostCommentInfo(unique_id, post_id, comment_id, comment);
            }
        }

        public CCState TimelinePostLike(string unique_id, long post_id, long like)
        {
            CCState timeline_post_like = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/timeline/post/like";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            table["post_id"] = post_id;
            table["like"] = like;
            _frameCoroutine.Start(PostAsyncWait(url, table, timeline_post_like, new DelegateResultAsync(ResultTimelinePostLike), "GET"));
            return timeline_post_like;
        }
        private void ResultTimelinePostLike(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
            }
        }

        public CCState TimelinePostPrivacyModify(long post_id, long privacy)
        {
            CCState timeline_post_privacy = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/timeline/post/privacy/modify";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["post_id"] = post_id;
            table["privacy"] = privacy;
            _frameCoroutine.Start(PostAsyncWait(url, table, timeline_post_privacy, new DelegateResultAsync(ResultTimelinePostPrivacyModify), "GET"));
            return timeline_post_privacy;
        }
        private void ResultTimelinePostPrivacyModify(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                string unique_id = _authorization.unique_id;
                long post_id = Convert.ToInt64(state.result.echo["post_id"].ToString());
                long _privacy = Convert.ToInt64(state.result.echo["privacy"].ToString());

                if (_postInfo.posts.ContainsKey(unique_id) && _postInfo.posts[unique_id].ContainsKey(post_id))
                {
                    _postInfo.posts[unique_id][post_id].privacy = _privacy;
                }
            }
        }

        public CCState TimelinePostDelete(long post_id)
        {
            CCState timeline_post_delete = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/timeline/post/delete";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["post_id"] = post_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, timeline_post_delete, new DelegateResultAsync(ResultTimelinePostDelete), "GET"));
            return timeline_post_delete;
        }
        private void ResultTimelinePostDelete(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                string unique_id = _authorization.unique_id;
                long post_id = Convert.ToInt64(state.result.echo["post_id"].ToString());
                if (_postInfo.posts.ContainsKey(unique_id) && _postInfo.posts[unique_id].ContainsKey(post_id))
                {
                }
            }
        }

        public CCState TimelinePostCommentDelete(string unique_id, long post_id, long comment_id)
        {
            CCState post_comment_delete = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/timeline/post/comment/delete";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            table["post_id"] = post_id;
            table["comment_id"] = comment_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, post_comment_delete, new DelegateResultAsync(ResultTimelinePostCommentDelete), "GET"));
            return post_comment_delete;
        }
        private void ResultTimelinePostCommentDelete(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
            }
        }

        public CCState TimelineLastId(string unique_id)
        {
            CCState timeline_post_last_id = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/timeline/last_id";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, timeline_post_last_id, new DelegateResultAsync(ResultTimelineLastId), "GET"));
            return timeline_post_last_id;
        }
        private void ResultTimelineLastId(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                string unique_id = state.result.echo["unique_id"].ToString();
                CheckPostInfo(unique_id);
                _postInfo.last_post_id[unique_id] = Convert.ToInt64(state.result["last_post_id"].ToString());
            }
        }

        public CCState TimelinePostList(string unique_id, long offset, long count)
        {
            CCState timeline_post_list = new CCState();
            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = (count / CCResultPostInfo.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long offset_len = offset + CCResultPostInfo.MAX_COUNT * split_index;
                long count_len = CCResultPostInfo.MAX_COUNT;
                list_sync.Add(TimelinePostListSub(unique_id, offset_len, count_len));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(timeline_post_list, list_sync, new DelegateMultiResultAsync(ResultTimelinePostList)));
            return timeline_post_list;
        }
        private void ResultTimelinePostList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            string unique_id = string.Empty;
            foreach (string _json in list_json)
            {
                state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                unique_id = state.result.echo["unique_id"].ToString();
                CheckPostInfo(unique_id);
                if (repeat++ == 0)
                {
                    _postInfo.last_post_id[unique_id] = Convert.ToInt64(state.result["last_post_id"].ToString());
                }
                _postInfo.count[unique_id] += Convert.ToInt64(state.result["count"].ToString());
                if (state.result.code == CCResult.CODE_OK)
                {
                    CCResultPostInfo rec_info = VelbeTix.JsonManager.ToObjectExt<CCResultPostInfo>(_json);
                    //受信完了時にライブラリ内部のデータを更新する場合
                    if (rec_info.posts != null)
                    {
                        foreach (CCPostData data in rec_info.posts)
                        {
                            if (unique_id != string.Empty)
                            {
                                //特定のID
                                if (_postInfo.all_posts.ContainsKey(data.unique_id + string.Empty + data.post_id))
                                {
                                    _postInfo.all_posts[data.unique_id + string.Empty + data.post_id] = data;
                                }
                                _postInfo.posts[unique_id][data.post_id] = data;
                            }
                            else
                            {
                                _postInfo.all_posts[data.unique_id + string.Empty + data.post_id] = data;
                                _postInfo.posts[unique_id][data.post_id] = data;
                            }
                        }
                    }
                }
            }
        }
        private CCState TimelinePostListSub(string unique_id, long offset_id, long count)
        {
            CCState timeline_post_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/timeline/post/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            table["offset_id"] = offset_id;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, timeline_post_list, null, "GET"));
            return timeline_post_list;

        }

        // like
        public CCState TimelinePostLikeLastId(string unique_id, long post_id)
        {
            CCState timeline_post_like_last_id = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/timeline/post/like/last_id";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            table["post_id"] = post_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, timeline_post_like_last_id, new DelegateResultAsync(ResultTimelinePostLikeLastId), "GET"));
            return timeline_post_like_last_id;
        }
        private void ResultTimelinePostLikeLastId(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                string unique_id = state.result.echo["unique_id"].ToString();
                long post_id = Convert.ToInt64(state.result.echo["post_id"].ToString());
                CheckPostLikeInfo(unique_id, post_id);
                _postLikeInfo.last_like_id[unique_id][post_id] = Convert.ToInt64(state.result["last_like_id"].ToString());
            }
        }

        public CCState TimelinePostLikeList(string unique_id, long post_id, long offset, long count)
        {
            CCState timeline_post_like_list = new CCState();
            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = (count / CCResultPostLikeInfo.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long posts_offset = offset + CCResultPostLikeInfo.MAX_COUNT * split_index;
                long posts_size = CCResultPostLikeInfo.MAX_COUNT;
                list_sync.Add(TimelinePostLikeListSub(unique_id, post_id, posts_offset, posts_size));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(timeline_post_like_list, list_sync, new DelegateMultiResultAsync(ResultTimelinePostLikeList)));
            return timeline_post_like_list;
        }
        private void ResultTimelinePostLikeList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            string unique_id = string.Empty;
            long post_id = 0;
            foreach (string _json in list_json)
            {
                state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                unique_id = state.result.echo["unique_id"].ToString();
                post_id = Convert.ToInt64(state.result.echo["post_id"].ToString());

                CheckPostLikeInfo(unique_id, post_id);
                if (repeat++ == 0)
                {
                    _postLikeInfo.last_like_id[unique_id][post_id] = Convert.ToInt64(state.result["last_like_id"].ToString());
                }
                _postLikeInfo.count[unique_id][post_id] += Convert.ToInt64(state.result["count"].ToString());

                if (state.result.code == CCResult.CODE_OK)
                {
                    CCResultPostLikeInfo rec_info = VelbeTix.JsonManager.ToObjectExt<CCResultPostLikeInfo>(_json);
                    //受信完了時にライブラリ内部のデータを更新する場合
                    if (rec_info.likes != null)
                    {
                        foreach (CCPostLikeData data in rec_info.likes)
                        {
                            _postLikeInfo.likes[unique_id][post_id][data.like_id] = data;
                        }
                    }
                }
            }
        }
        private CCState TimelinePostLikeListSub(string unique_id, long post_id, long offset_id, long count)
        {
            CCState timeline_post_like_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/timeline/post/like/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["post_id"] = post_id;
            table["unique_id"] = unique_id;
            table["offset_id"] = offset_id;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, timeline_post_like_list, null, "GET"));
            return timeline_post_like_list;
        }

        //comment
        public CCState TimelinePostCommentLastId(string unique_id, long post_id)
        {
            CCState timeline_post_comment_last_id = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/timeline/post/comment/last_id";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            table["post_id"] = post_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, timeline_post_comment_last_id, new DelegateResultAsync(ResultTimelinePostCommentLastId), "GET"));
            return timeline_post_comment_last_id;
        }
        private void ResultTimelinePostCommentLastId(CCState state)
        {
            if (state.result.code == CCResult.CODE_OK)
            {
                //受信完了時にライブラリ内部のデータを更新する場合
                string unique_id = state.result.echo["unique_id"].ToString();
                long post_id = Convert.ToInt64(state.result.echo["post_id"].ToString());
                CheckPostCommentInfo(unique_id, post_id);
                _postCommentInfo.last_comment_id[unique_id][post_id] = Convert.ToInt64(state.result["last_comment_id"].ToString());
            }
        }

        public CCState TimelinePostCommentList(string unique_id, long post_id, long offset, long count)
        {
            CCState timeline_post_comment_list = new CCState();
            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = (count / CCResultPostCommentInfo.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long posts_offset = offset + CCResultPostCommentInfo.MAX_COUNT * split_index;
                long posts_size = CCResultPostCommentInfo.MAX_COUNT;
                list_sync.Add(TimelinePostCommentListSub(unique_id, post_id, posts_offset, posts_size));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(timeline_post_comment_list, list_sync, new DelegateMultiResultAsync(ResultTimelinePostCommentList)));
            return timeline_post_comment_list;
        }
        private void ResultTimelinePostCommentList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            string unique_id = string.Empty;
            long post_id = 0;
            foreach (string _json in list_json)
            {
                state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                unique_id = state.result.echo["unique_id"].ToString();
                post_id = Convert.ToInt64(state.result.echo["post_id"].ToString());

                CheckPostCommentInfo(unique_id, post_id);
                if (repeat++ == 0)
                {
                    _postCommentInfo.last_comment_id[unique_id][post_id] = Convert.ToInt64(state.result["last_comment_id"].ToString());
                }
                _postCommentInfo.count[unique_id][post_id] += Convert.ToInt64(state.result["count"].ToString());

                if (state.result.code == CCResult.CODE_OK)
                {
                    CCResultPostCommentInfo rec_info = VelbeTix.JsonManager.ToObjectExt<CCResultPostCommentInfo>(_json);
                    //受信完了時にライブラリ内部のデータを更新する場合
                    if (rec_info.comments != null)
                    {
                        foreach (CCPostCommentData data in rec_info.comments)
                        {
                            _postCommentInfo.comments[unique_id][post_id][data.comment_id] = data;
                        }
                    }
                }
            }
        }
        private CCState TimelinePostCommentListSub(string unique_id, long post_id, long offset_id, long count)
        {
            CCState timeline_post_comment_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/timeline/post/comment/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["post_id"] = post_id;
            table["unique_id"] = unique_id;
            table["offset_id"] = offset_id;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, timeline_post_comment_list, null, "GET"));
            return timeline_post_comment_list;
        }


        //--------------------------------------------------------------------
        //API_USER_IGNORE
        private CCUserIgnore _userIgnore;
        public CCUserIgnore userIgnore
        {
            get { return _userIgnore; }
        }

        private void InitUserIgnore()
        {
            _userIgnore = new CCUserIgnore();
        }

        public CCState UserIgnoreTotal()
        {
            CCState ignore_total = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/user/ignore/total";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            _frameCoroutine.Start(PostAsyncWait(url, table, ignore_total, new DelegateResultAsync((state =>
            {
                if (state.result.code == CCResult.CODE_OK)
                {
                    _userIgnore.total = Convert.ToInt64(state.result["total"].ToString());
                }
            })), "GET"));
            return ignore_total;
        }

        public CCState UserIgnoreList(long offset, long count)
        {
            CCState ignore_list = new CCState();

            List<CCState> list_sync = new List<CCState>();
            long split_count = 0;
            split_count = (count / CCResultUserIgnore.MAX_COUNT) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long len_offset = offset + CCResultUserIgnore.MAX_COUNT * split_index;
                long len_count = CCResultUserIgnore.MAX_COUNT;
                list_sync.Add(UserIgnoreListSub(len_offset, len_count));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(ignore_list, list_sync, new DelegateMultiResultAsync(ResultUserIgnoreList)));
            return ignore_list;
        }
        private void ResultUserIgnoreList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            foreach (string _json in list_json)
            {
                if (repeat++ == 0)
                {
                    state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                    _userIgnore.ignores.Clear();
                    _userIgnore.count = 0;
                }

                CCResultUserIgnore rec_info = VelbeTix.JsonManager.ToObjectExt<CCResultUserIgnore>(_json);
                _userIgnore.total = rec_info.total;
                _userIgnore.count += rec_info.count;
                if (rec_info.ignores != null)
                {
                    foreach (CCUserIgnoreData data in rec_info.ignores)
                    {
                        _userIgnore.ignores[data.unique_id] = data;
                    }
                }

            }
        }
        public CCState UserIgnoreListSub(long offset, long count)
        {
            CCState ignore_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/user/ignore/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["offset"] = offset;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, ignore_list, null, "GET"));
            return ignore_list;
        }

        public CCState UserIgnoreRemove(string unique_id)
        {
            CCState ignore_remove = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/user/ignore/remove";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["unique_id"] = unique_id;
            _frameCoroutine.Start(PostAsyncWait(url, table, ignore_remove, new DelegateResultAsync((state =>
            {
                if (state.result.code == CCResult.CODE_OK)
                {
                    string rec_unique_id = state.result.echo["unique_id"].ToString();
                    if (_userIgnore.ignores.ContainsKey(rec_unique_id))
                    {
                        _userIgnore.ignores.Remove(rec_unique_id);
                        _userIgnore.total--;
                    }
                }
            })), "GET"));
            return ignore_remove;
        }

        //--------------------------------------------------------------------
        //API_USER_SEARCH
        private CCUserSearch _userSearch;
        public CCUserSearch userSearch
        {
            get { return _userSearch; }
        }

        private void InitUserSearch()
        {
            _userSearch = new CCUserSearch();
        }

        public CCState UserSearchTotal(long keyword_type, string keyword)
        {
            CCState search_total = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/user/search/total";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["keyword_type"] = keyword_type;
            table["keyword"] = keyword;
            _frameCoroutine.Start(PostAsyncWait(url, table, search_total, new DelegateResultAsync((state =>
            {
                if (state.result.code == CCResult.CODE_OK)
                {
                    _userSearch.total = Convert.ToInt64(state.result["total"].ToString());
                }
            })), "GET"));
            return search_total;
        }

        public CCState UserSearchList(long keyword_type, string keyword, long offset, long count)
        {
            CCState search_list = new CCState();

            List<CCState> list_sync = new List<CCState>();
            //長さが0は面倒くさいので.
            long split_count = 0;
            split_count = (count / (CCUserSearch.MAX_COUNT + 1)) + 1;

            for (long split_index = 0; split_index < split_count; split_index++)
            {
                long len_offset = offset + CCUserSearch.MAX_COUNT * split_index;
                long len_count = CCUserSearch.MAX_COUNT;
                list_sync.Add(UserSearchListSub(keyword_type, keyword, len_offset, len_count));
            }
            _frameCoroutine.Start(PostAsyncWaitMulti(search_list, list_sync, new DelegateMultiResultAsync(UserSearchList)));
            return search_list;
        }
        private void UserSearchList(CCState state, List<string> list_json)
        {
            int repeat = 0;
            foreach (string _json in list_json)
            {
                if (repeat++ == 0)
                {
                    state.result = VelbeTix.JsonManager.ToObjectExt<CCResult>(_json);
                    _userSearch.users.Clear();
                    _userSearch.count = 0;
                }

                CCUserSearch rec_info = VelbeTix.JsonManager.ToObjectExt<CCUserSearch>(_json);
                _userSearch.total = rec_info.total;
                _userSearch.count += rec_info.count;
                if (rec_info.users != null)
                {
                    foreach (CCUserSearchData data in rec_info.users)
                    {
                        _userSearch.users.Add(data);
                    }
                }

            }
        }
        public CCState UserSearchListSub(long keyword_type, string keyword, long offset, long count)
        {
            CCState search_list = new CCState();
            string url = WeldarenCommon.WELDAREN_URL + "/user/search/list";
            System.Collections.Hashtable table = new System.Collections.Hashtable();
            table["key"] = _authorization.ca_key;
            table["keyword_type"] = keyword_type;
            table["keyword"] = keyword;
            table["offset"] = offset;
            table["count"] = count;
            _frameCoroutine.Start(PostAsyncWait(url, table, search_list, null, "GET"));
            return search_list;
        }
        //--------------------------------------------------------------------
    }
}
