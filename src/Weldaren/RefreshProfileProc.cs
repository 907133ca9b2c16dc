/*
 * Refreshes one user's profile, that user's contents and the tag data, through step methods polled
 * by Run and beginning at Profile. args[0] is the user's unique id, and each profile step reads
 * it. Each step requests once while call_f is set, then ends the run on error, advances on OK, or
 * returns true while pending. The run finishes after TagList, or after TagTotal if it reports no
 * tags.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Weldaren
{	
	public class RefreshProfileProc {
	
		private WeldarenFunc _weldarenFunc;
		private DelegateProcMethod _nowDelegate;
		private CCState _state;
		private CCState _nowState;
		
		private object [] _args;

		private bool call_f = true; //初回呼び出し。
		
		public RefreshProfileProc() {
		}	
		
		public void InitProc( WeldarenFunc func,  CCState state )  {
			_weldarenFunc = func;
			_state = state;
			
			_nowDelegate = Profile;

		}	
		
		public void SetParam(params object [] args) {
			_args = args;
		}
		
		public bool Run() {
			
			if( !_nowDelegate(_args) ) return false;
			
			return true;
		}
		
		public bool Profile(params object [] args) {
			
			if( call_f ) {
				
				string unique_id = args[0].ToString();
				
				_nowState = _weldarenFunc.Profile(unique_id);
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy(_nowState);
				return false;
			}
			
			if( _nowState.isStatusOk() ) {
				call_f = true;
				_nowDelegate = ProfileContentTotal;
			}
			
			return true;
		}
		
		public bool ProfileContentTotal(params object [] args) {
		
			// Read on every call, not only the first, because the privacy branch below needs the
			// id after the request has gone out.
			string unique_id = args[0].ToString();
		
			if( call_f ) {
				
				_nowState = _weldarenFunc.ProfileContentTotal( unique_id );
				call_f = false;
			}
			
			// Checked before the error test. A DisallowPrivacy result stores an empty contents
			// entry for this user and writes COMPLETE with a SUCCESS code straight into the shared
			// state. The caller therefore sees success, and no list request is made.
			if( _nowState.result.code == NetworkCode.DisallowPrivacy ) {
			
				_weldarenFunc.userContentsDict[unique_id] = new CCUserContents();
				_weldarenFunc.userContentsDict[unique_id].user_contents = new Dictionary<string, CCUserContentsData>();
				
				_state.state = CCState.STATE.COMPLETE;
				_state.result = new CCResult();
				_state.result.code = NetworkCode.SUCCESS;
				return false;
			
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy(_nowState);
				return false;
			}
			
			if( _nowState.isStatusOk() ) {
				call_f = true;
				_nowDelegate = ProfileContentList;
			}
			
			return true;
		}
		
		public bool ProfileContentList(params object [] args) {
			
			if( call_f ) {
				
				string unique_id = args[0].ToString();
				
				// For the signed-in user the count comes from myContents. For anyone else it comes
				// from that user's entry in userContentsDict, which must already hold an entry for
				// this id.
				if( unique_id == _weldarenFunc.authorization.unique_id )
					_nowState = _weldarenFunc.ProfileContentList( _weldarenFunc.authorization.unique_id, _weldarenFunc.myContents.total );
				else
					_nowState = _weldarenFunc.ProfileContentList( unique_id, _weldarenFunc.userContentsDict[unique_id].total );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy(_nowState);
				return false;
			}
			
			if( _nowState.isStatusOk() ) {
				call_f = true;
				_nowDelegate = TagTotal;
			}
			
			return true;
		}
		
		


		
		public bool TagTotal(params object [] args) {
			

			
			if( call_f ) {
				_nowState = _weldarenFunc.TagTotal( WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00") );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			if( _nowState.isStatusOk() )  {
				// With no tags, the run ends here after copying the OK state.
				if( _weldarenFunc.tagInfo.total > 0 ) {
					call_f = true;
					_nowDelegate = TagList;
				}
				else {
					call_f = true;
					_state.copy( _nowState );
					return false;
				}
				
			}
			
			return true;
		}
		
		public bool TagList(params object [] args) {
			
			if( call_f ) {
			
				_nowState = _weldarenFunc.TagList( WeldarenTime.ChangeToDateTime("1970-01-01 00:00:00"), 0, _weldarenFunc.tagInfo.total );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			if( _nowState.isStatusOk() )  {
				call_f = true;
				_state.copy( _nowState );
				return false;
			}
			
			return true;
		}
	}
}
