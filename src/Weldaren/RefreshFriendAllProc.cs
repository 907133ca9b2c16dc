/*
 * Refreshes friend data as step methods polled through Run, starting at FriendTotal as set by
 * InitProc. Each step requests once while call_f is set. On each later call it copies an error
 * into the shared state and returns false, moves _nowDelegate on OK, or returns true while
 * pending. The chain goes through friends, friend tag contents and then friend tag frees, skipping
 * each list step when its total is 0. A second chain, starting at FriendRequestRecieveTotal, links
 * received requests, sent requests and content invites in the same way.
 */
using UnityEngine;

namespace Weldaren
{	
	public class RefreshFriendAllProc {
	
		private WeldarenFunc _weldarenFunc;
		private DelegateProcMethod _nowDelegate;
		private CCState _state;
		private CCState _nowState;
		
		private object [] _args;

		private bool call_f = true; //初回呼び出し。
		
		public RefreshFriendAllProc() {
		}	
		
		public void InitProc( WeldarenFunc func,  CCState state )  {
			_weldarenFunc = func;
			_state = state;
			
			_nowDelegate = FriendTotal;

		}	
		
		public void SetParam(params object [] args) {
			_args = args;
		}
		
		public bool Run() {
			
			if( !_nowDelegate(_args) ) return false;
			
			return true;
		}
		
		public bool FriendTotal(params object [] args) {
			
			if( call_f ) {
				// Every call here that takes a time passes the fixed value 1970-01-01 00:00:00,
				// built by WeldarenTime.ChangeToDateTime.
				_nowState = _weldarenFunc.FriendTotal( WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00") );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			if( _nowState.isStatusOk() )  {
				// With a friend total of 0, FriendList is skipped and the tag-content step starts
				// on the next Run.
				if( _weldarenFunc.friendInfo.total > 0 ) {
					call_f = true;
					_nowDelegate = FriendList;
				}
				else {
					call_f = true;
					_nowDelegate = FriendTagContentTotal;
				}
				
			}
			
			return true;
		}
		
		public bool FriendList(params object [] args) {
			
			if( call_f ) {
			
				// Lists from offset 0 with a count equal to the total just reported.
				_nowState = _weldarenFunc.FriendList( WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"), 0, _weldarenFunc.friendInfo.total );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			if( _nowState.isStatusOk() )  {
				call_f = true;
				_nowDelegate = FriendTagContentTotal;
			}
			
			return true;
		}
		
		
		public bool FriendTagContentTotal(params object [] args) {
			
			if( call_f ) {
				_nowState = _weldarenFunc.FriendTagContentTotal( WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00") );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			if( _nowState.isStatusOk() )  {
				
				if( _weldarenFunc.friendTagContent.total > 0 ) {
					call_f = true;
					_nowDelegate = FriendTagContentList;
				}
				else {
					call_f = true;
					_nowDelegate = FriendTagFreeTotal;
				}
			}
			
			return true;
		}
		
		public bool FriendTagContentList(params object [] args) {
			
			if( call_f ) {
			
				_nowState = _weldarenFunc.FriendTagContentList( WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"), 0, _weldarenFunc.friendTagContent.total );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			if( _nowState.isStatusOk() )  {
				call_f = true;
				_nowDelegate = FriendTagFreeTotal;
			}
			
			return true;
		}
		
		
		public bool FriendTagFreeTotal(params object [] args) {
			
			if( call_f ) {
				_nowState = _weldarenFunc.FriendTagFreeTotal( WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00") );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			if( _nowState.isStatusOk() )  {
				
				// A zero free-tag total finishes the refresh here, with the OK state copied out.
				if( _weldarenFunc.friendTagFree.total > 0 ) {
					call_f = true;
					_nowDelegate = FriendTagFreeList;
				}
				else {
					_state.copy( _nowState );
					return false;
				}
			}
			
			return true;
		}
		
		public bool FriendTagFreeList(params object [] args) {
			
			if( call_f ) {
			
				_nowState = _weldarenFunc.FriendTagFreeList( WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"), 0, _weldarenFunc.friendTagFree.total );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			//Complete!!!
			if( _nowState.isStatusOk() )  {
				
				_state.copy( _nowState );
				return false;
			}
			
			
			return true;
		}
		
		
		/// <summary>
		/// Follows the same request-once, poll-until-done pattern. Received requests lead to sent
		/// requests and then to content invites, and each list step is skipped when its total is 0.
		/// </summary>
		public bool FriendRequestRecieveTotal(params object [] args) {
			
			if( call_f ) {
				
				_nowState = _weldarenFunc.FriendRequestRecieveTotal( WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00") );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			if( _nowState.isStatusOk() )  {
				if( _weldarenFunc.friendRequestRecieve.total > 0 ) {
					call_f = true;
					_nowDelegate = FriendRequestRecieveList;
				}
				else {
					call_f = true;
					_nowDelegate = FriendRequestSendTotal;
				}
				
			}
			
			return true;
		}
		
		public bool FriendRequestRecieveList(params object [] args) {
			
			if( call_f ) {
			
				_nowState = _weldarenFunc.FriendRequestRecieveList( WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"), 0, _weldarenFunc.friendRequestRecieve.total );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			if( _nowState.isStatusOk() )  {
				call_f = true;
				_nowDelegate = FriendRequestSendTotal;
			}
			
			return true;
		}
		
		public bool FriendRequestSendTotal(params object [] args) {
			
			if( call_f ) {
				
				_nowState = _weldarenFunc.FriendRequestSendTotal();
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			if( _nowState.isStatusOk() )  {
				if( _weldarenFunc.friendRequestSend.total > 0 ) {
					call_f = true;
					_nowDelegate = FriendRequestSendList;
				}
				else {
					call_f = true;
					_nowDelegate = ContentInviteTotal;
				}
				
			}
			
			return true;
		}
		
		public bool FriendRequestSendList(params object [] args) {
			
			if( call_f ) {
			
				// Unlike the other list calls, this one takes no time argument, only offset 0 and
				// the total.
				_nowState = _weldarenFunc.FriendRequestSendList( 0, _weldarenFunc.friendRequestSend.total );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			if( _nowState.isStatusOk() )  {
				call_f = true;
				_nowDelegate = ContentInviteTotal;
			}
			
			return true;
		}
		
		
		public bool ContentInviteTotal(params object [] args) {
			
			if( call_f ) {
				
				_nowState = _weldarenFunc.ContentInviteTotal( WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00") );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			if( _nowState.isStatusOk() )  {
				if( _weldarenFunc.contentInviteInfo.total > 0 ) {
					call_f = true;
					_nowDelegate = ContentInviteList;
				}
				else {
					// A zero invite total ends this chain here, with the OK state copied out.
					call_f = true;
					_state.copy( _nowState );
					return false;
				}
			}
			
			return true;
		}
		
		public bool ContentInviteList(params object [] args) {
			
			if( call_f ) {
				_nowState = _weldarenFunc.ContentInviteList( WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"), 0, _weldarenFunc.contentInviteInfo.total );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			// Last step of this chain: OK is copied to the shared state and the run ends.
			if( _nowState.isStatusOk() )  {
				
				call_f = true;
				_state.copy( _nowState );
				return false;
				
			}
			
			return true;
		}

	}
}
