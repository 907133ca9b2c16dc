/*
 * Answers one friend request and then refreshes related lists, as step methods polled through Run.
 * Each step sends its request only while call_f is set, then checks the returned CCState on each
 * call. An error is copied into the shared state and returns false, OK resets call_f and points
 * _nowDelegate at the next step, and anything else returns true so the caller polls again.
 * InitProc must run before SetParam and Run, because it picks the first step and the func object
 * that every request goes through.
 */
using UnityEngine;
using System;

namespace Weldaren {
	public class FriendRequestReplyProc {
		private WeldarenFunc _weldarenFunc;
		private DelegateProcMethod _nowDelegate;
		private CCState _state;
		private CCState _nowState;
		
		private object [] _args;
		
		private string unique_id;
		private long reply;

		private bool call_f = true; //初回呼び出し。
		
		public FriendRequestReplyProc() {
		}	
		
		public void InitProc( WeldarenFunc func,  CCState state ) {
			_weldarenFunc = func;
			_state = state;
			_nowDelegate = FriendRequestReply;
		}
		
		public void SetParam(params object [] args) {
			_args = args;
		}
		
		public bool Run() {
			
			if( !_nowDelegate(_args) ) return false;
			
			return true;
		}
		
		
		/// <summary>
		/// Expects args[0] to be the request's unique id, and args[1] to be a value whose string
		/// form parses as a long. Reply 1 continues to the friend refresh, 3 goes to the
		/// ignore-list refresh, and 2 ends the sequence.
		/// </summary>
		public bool FriendRequestReply(params object [] args) {
			
			if( call_f ) {
				unique_id = args[0].ToString();
				reply = Convert.ToInt64(args[1].ToString());
				
				_nowState = _weldarenFunc.FriendRequestReply( unique_id, reply );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			if( _nowState.isStatusOk() )  {
				call_f = true;
				// The answered id is dropped from the local received-request collection; any
				// exception here is only logged, so the reply still proceeds.
				try {
					_weldarenFunc.friendRequestRecieve.friend_request_receives.Remove( unique_id );
				}
				catch(System.Exception e) {
					WeldarenLog.Debug( e.Message );
				}
				
				if( reply == 1 ) {
					_nowDelegate = FriendTotal;
				}
				else if( reply == 2 ) {
					_state.copy( _nowState );
					return false;
				}
				else if( reply == 3 ) {
					_nowDelegate = UserIgnoreTotal;
				}
			}
			
			return true;
		}
		
		public bool FriendTotal(params object [] args) {
			
			if( call_f ) {

				_nowState = _weldarenFunc.FriendTotal( WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00") );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			if( _nowState.isStatusOk() )  {
				// A zero friend total ends the whole sequence here, so on that path the
				// ignore-list steps are not reached.
				if( _weldarenFunc.friendInfo.total > 0 ) {
					call_f = true;
					_nowDelegate = FriendList;
				}
				else {
					_state.copy( _nowState );
					return false;
				}
				
			}
			
			return true;
		}
		
		public bool FriendList(params object [] args) {
			
			if( call_f ) {
			
				// Fetches as many friends as the total just reported, starting at offset 0.
				_nowState = _weldarenFunc.FriendList( WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"), 0, _weldarenFunc.friendInfo.total );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			if( _nowState.isStatusOk() )  {
				call_f = true;
				_nowDelegate = UserIgnoreTotal;
			}
			
			return true;
		}
		
		public bool UserIgnoreTotal(params object [] args) {
			
			if( call_f ) {
				
				_nowState = _weldarenFunc.UserIgnoreTotal();
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			if( _nowState.isStatusOk() )  {
				if( _weldarenFunc.userIgnore.total > 0 ) {
					call_f = true;
					_nowDelegate = UserIgnoreList;
				}
				else {
					_state.copy( _nowState );
					return false;
				}
				
			}
			
			return true;
		}
	
		public bool UserIgnoreList(params object [] args) {
			
			if( call_f ) {
			
				_nowState = _weldarenFunc.UserIgnoreList( 0, _weldarenFunc.userIgnore.total );
				call_f = false;
			}
			
			// Last step: both outcomes end the sequence, so the shared state ends up holding
			// either the error or the final OK.
			if( _nowState.isStatusError() || _nowState.isStatusOk() ) {
				_state.copy( _nowState );
				return false;
			}
			
			return true;
		}
		
		
	}
}
