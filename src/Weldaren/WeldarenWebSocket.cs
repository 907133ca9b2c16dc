/*
 * Wraps a WebSocket4Net connection that receives server pushes. Init comes first: it stores the
 * auth info whose ca_key goes into outgoing messages and, when WeldarenCommon.CRYPT is set, the
 * AES key used to decrypt incoming frames. MessageReceived runs from the library's events; it
 * answers heartbeats and queues chat notifications under _lockObject. SetChatInfo later drains
 * that queue into a caller's CCChatInfo. Sends are dropped whenever the socket isn't open.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WebSocket4Net;
using Weldaren;

namespace Weldaren {

using VelbeTix;

public class WeldarenWebSocket 
{
	public WebSocket4Net.WebSocket _webSocket;
    private CCAuthInfo              _authInfo;
    private WeldarenAes              _aesManager;

    /// <summary>
    /// Set by the Error event and reset only by Open, so it stays true after a failure until the
    /// next connection attempt.
    /// </summary>
    public bool ErrorFlag;

    private object          _lockObject;
    private Queue           _queue;

	public WeldarenWebSocket()
	{
        _lockObject = new object();
        _queue = new Queue();
	}

    /// <summary>
    /// The key is decoded with SafeBase64Decode and set on the AES helper only when CRYPT is on.
    /// Otherwise no decryptor exists, and messages are parsed as plain text.
    /// </summary>
    public void Init(CCAuthInfo aInfo, string common_key)
    {
        _authInfo = aInfo;
        if (WeldarenCommon.CRYPT)
        {
            _aesManager = new WeldarenAes();
            byte[] key = WeldarenBase64.SafeBase64Decode(common_key);
            _aesManager.SetKey(key);
        }
    }

	/// <summary>
	/// An open socket is closed first; a socket in any other state is simply replaced. Handlers are
	/// attached before Open starts connecting.
	/// </summary>
	public void Open(string uri )
	{
		WeldarenLog.Debug("CogcaWebSocket.Open():" + uri);
		if (IsConnected())
		{
			_webSocket.Close ();
		}

        ErrorFlag = false;
		_webSocket = new WebSocket4Net.WebSocket (uri);  // WebSocket instantiated.
		_webSocket.Opened += new EventHandler (Opened);  // Add Event Handler for Opened event.
		_webSocket.Error += new EventHandler<SuperSocket.ClientEngine.ErrorEventArgs> (Error);
		_webSocket.Closed += new EventHandler (Closed);
		_webSocket.MessageReceived += new EventHandler<MessageReceivedEventArgs> (MessageReceived);
		
		_webSocket.Open ();  // WebSocket and start connecting to server.
	}
	public void Close()
	{
		if (IsConnected())
		{
            _webSocket.Close ();
		}
	}
	public bool IsConnected()
	{
        if (_webSocket != null && _webSocket.State == WebSocketState.Open)
        {
            return true;
        }
        return false;
	}

    public WebSocketState GetState()
    {
        if (_webSocket != null)
        {
            return _webSocket.State;
        }
        return WebSocketState.None;
    }
	
    public void Send(string msg)
    {
        if (IsConnected())
		{
			_webSocket.Send( msg );
		}
    }

	public void DeviceRegister()
	{
		if (IsConnected())
		{
            // Requires Init to have set _authInfo. "&d=1" is added only when encryption is off, as
            // in Heartbeat.
            string msg = "api=/device/register&key=" + _authInfo.ca_key;
            if (!WeldarenCommon.CRYPT)
            {
                msg += "&d=1";
            }
            WeldarenLog.Debug("DeviceRegister");
            _webSocket.Send(msg);
        }
	}

    private void Heartbeat()
    {
        if (IsConnected())
        {
			string msg = "api=/heartbeat&key=" + _authInfo.ca_key;
			if (!WeldarenCommon.CRYPT)
			{
				msg += "&d=1";
			}
			WeldarenLog.Debug("Heartbeat");
            _webSocket.Send( msg );
        }
    }

	private void Opened( object sender, EventArgs e ){
		WeldarenLog.Debug("Opened: " + e);
	}
	
	private void Closed( object sender, EventArgs e ){
		WeldarenLog.Debug("Closed: " + e);
	}
	
	private void MessageReceived( object sender, MessageReceivedEventArgs e ){

        CCResult result = null;
        if (WeldarenCommon.CRYPT)
        {
            string plainText = _aesManager.Decrypt(e.Message);
            result = JsonManager.ToObjectExt<CCResult>(plainText);
        }
        else
        {
            result = JsonManager.ToObjectExt<CCResult>(e.Message);
        }

        // A heartbeat push with code 0 is answered at once with a heartbeat message.
        if (result.api == "/heartbeat" && result.code == 0)
        {
            WeldarenLog.Debug("Push /heartbeat");
            Heartbeat();
        }
        // The same text is parsed a second time as CCResultChatInfo, decrypted again when CRYPT is
        // on, and queued. Any other api value is ignored.
        if (result.api == "/notify/chat/list")
        {
            WeldarenLog.Debug("Push /notify/chat/list");
            CCResultChatInfo chat_info = null;
            if (WeldarenCommon.CRYPT)
            {
                string plainText = _aesManager.Decrypt(e.Message);
                chat_info = JsonManager.ToObjectExt<CCResultChatInfo>(plainText);
            }
            else
            {
                chat_info = JsonManager.ToObjectExt<CCResultChatInfo>(e.Message);
            }
            Enqueue(chat_info);
        }
	}
	
	private void Error( object sender, SuperSocket.ClientEngine.ErrorEventArgs e ){
        ErrorFlag = true;
		WeldarenLog.Error("Error: " + e.Exception.Message);
	}

	public void Enqueue(CCResultChatInfo info)
	{
		lock (_lockObject) 
		{
			_queue.Enqueue(info);
		}
	}

	/// <summary>
	/// Drains every queued notification into chatInfo, keyed id_type, then id, then chat_id.
	/// Enqueue blocks on the same lock meanwhile, so the count taken first covers the whole queue.
	/// A repeated chat_id overwrites the earlier entry, and last_chat_id ends as the largest
	/// chat_id seen. Example: last_chat_id 7 with incoming chats 5 and 9 ends as 9.
	/// </summary>
	public void SetChatInfo( CCChatInfo chatInfo)
	{
		lock (_lockObject) 
		{
			int nCount = _queue.Count;
			for (int i = 0; i < nCount ; i++)
			{
				CCResultChatInfo info = (CCResultChatInfo)_queue.Dequeue();
				if (info.chats == null)
				{
					continue;
				}
				foreach(CCChatData data in info.chats)
				{
					long id_type = data.id_type;
                    string id = data.id;
					long chat_id = data.chat_id;
					WeldarenLog.Info("[" + id_type + "][" + id + "][" + chat_id + "]:");

					// 最終受信チャンネルID
					if(chatInfo.last_chat_id < data.chat_id)
					{
						chatInfo.last_chat_id = data.chat_id;
					}
					

					// Creates any missing level of the nested map before the entry is written.
					if(chatInfo.chats.ContainsKey(id_type) == false)
					{
                        chatInfo.chats[id_type] = new Dictionary<string, Dictionary<long, CCChatData>>();
                        chatInfo.chats[id_type][id] = new Dictionary<long, CCChatData>();
                    }
                    else if(chatInfo.chats[id_type].ContainsKey(id) == false)
					{
                        chatInfo.chats[id_type][id] = new Dictionary<long, CCChatData>();
					}
					try 
					{
						string message = string.Empty;
                        message = data.message;
						
						WeldarenLog.Debug("[" + id_type + "][" + id + "][" + chat_id + "]");

                        // Stores a field-by-field copy rather than the received CCChatData object.
                        chatInfo.chats[id_type][id][chat_id] = new CCChatData();
                        chatInfo.chats[id_type][id][chat_id].chat_id = data.chat_id;
                        chatInfo.chats[id_type][id][chat_id].id_type = data.id_type;
                        chatInfo.chats[id_type][id][chat_id].id = data.id;
                        chatInfo.chats[id_type][id][chat_id].unique_id = data.unique_id;
                        chatInfo.chats[id_type][id][chat_id].nickname = data.nickname;
                        chatInfo.chats[id_type][id][chat_id].icon = data.icon;
                        chatInfo.chats[id_type][id][chat_id].chat_type = data.chat_type;
                        chatInfo.chats[id_type][id][chat_id].message = message;
                        chatInfo.chats[id_type][id][chat_id].stamp_id = data.stamp_id;
                        chatInfo.chats[id_type][id][chat_id].stamp = data.stamp;
                        chatInfo.chats[id_type][id][chat_id].stamp_comment = data.stamp_comment;
                        chatInfo.chats[id_type][id][chat_id].image = data.image;
                        chatInfo.chats[id_type][id][chat_id].position = data.position;
                        chatInfo.chats[id_type][id][chat_id].platform_id = data.platform_id;
                        chatInfo.chats[id_type][id][chat_id].content_id = data.content_id;
                        chatInfo.chats[id_type][id][chat_id].created_at = data.created_at;

					}
					catch (Exception e)
					{
						WeldarenLog.Debug("Exception:" + e.Message);
                        WeldarenLog.Debug("[" + id_type + "][" + id + "][" + chat_id + "]");
					}
					WeldarenLog.Debug("[" + id_type + "][" + id + "][" + chat_id + "]:" + chatInfo.chats[id_type][id][chat_id].message);
				}
			}
		}
	}
}
}
