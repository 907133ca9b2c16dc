using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace Weldaren
{	
	/// <summary>
	/// Saves profile changes, then saves each content entry one request at a time. args[0] must be
	/// a Hashtable and args[1] a List of CCUserContentsData.
	/// </summary>
	public class UpdateProfileProc {
		
		private WeldarenFunc _weldarenFunc;
		private DelegateProcMethod _nowDelegate;
		private CCState _state;
		private CCState _nowState;
		
		private object [] _args;
		/// <summary>
		/// Index of the content entry being saved. It is never reset, so one instance handles only
		/// one run.
		/// </summary>
		private int now_list_count;

		private Hashtable change_profile;
		private List<CCUserContentsData> list_user_contents;

		private bool call_f = true;

		public UpdateProfileProc() {
		}

		public void InitProc( WeldarenFunc func,  CCState state ) {
			_weldarenFunc = func;
			_state = state;
			
			_nowDelegate = ProfileModify;
		}
		
		public void SetParam(params object [] args) {
			_args = args;
			change_profile = (Hashtable) args[0];
			list_user_contents = (List<CCUserContentsData>) args[1];
		}
		
		public bool Run() {
			
			if( !_nowDelegate(_args) ) return false;
			
			return true;
		}
		
		public bool ProfileModify(params object [] args) {
			
			if( call_f ) {
				
				// With an empty change set, no profile request is sent and the step goes straight
				// to saving content entries.
				if( change_profile.Count > 0 ) {
					_nowState = _weldarenFunc.ProfileModify( change_profile );
					call_f = false;
				}
				else {
					_nowDelegate = ProfileContentModify;
					call_f = true;
					return true;
				}
				
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy(_nowState);
				return false;
			}
			
			if( _nowState.isStatusOk() ) {
				call_f = true;
				_nowDelegate = ProfileContentModify;
			}
							
			return true;
		}
		
		public bool ProfileContentModify(params object [] args) {
			
			if( call_f ) {
				
				// An empty content list ends the sequence with the profile step's state, or with
				// "no change" when nothing was sent.
				if( list_user_contents.Count > 0 ) {
				
					CCUserContentsData UserContentsData = (CCUserContentsData)list_user_contents[now_list_count];
					_nowState = _weldarenFunc.ProfileContentModify( UserContentsData.content_id, UserContentsData.character_name, UserContentsData.comment, UserContentsData.online_privacy, UserContentsData.visible );
					call_f = false;
				}
				else {
					if( _nowState == null ) {
						_nowState = new CCState();
						_nowState.state = CCState.STATE.COMPLETE;
						_nowState.result.code = NetworkCode.NOT_CHANGE;
					}
					_state.copy(_nowState);
					return false;
				}
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy(_nowState);
				return false;
			}
			
			if( _nowState.isStatusOk() ) {
				
				// Once the last entry is saved, the OK state is copied into the shared state and
				// the sequence ends. Otherwise call_f is reset so the next entry is sent on
				// the next call.
				if( (++now_list_count) >= list_user_contents.Count ) {
					_state.copy(_nowState);
					return false;
				}
				
				call_f = true;
			}
							
			return true;
		}
	}
}
