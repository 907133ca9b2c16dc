/*
 * Runs the login sequence as chained step methods polled through Run. Each step issues its request
 * once, guarded by call_f, and then polls the returned CCState. An error is copied to the shared
 * state and ends the run; OK selects the next step. The order is key exchange, Auth, content total
 * and list, own profile and its contents, stamps, resource presets, then tags and visible tags.
 * SetParam must follow InitProc and come before Run, since it uses the func object and chooses the
 * first step.
 */
using UnityEngine;

namespace Weldaren
{	
	public class LoginProc {
	
		private WeldarenFunc _weldarenFunc;
		private DelegateProcMethod _nowDelegate;
		private CCState _state;
		private CCState _nowState;

		private object [] _args;
		
		private bool call_f = true; //初回呼び出し。
		
		public LoginProc() {
		}	
		
		public void InitProc( WeldarenFunc func, CCState state ) {
			_weldarenFunc = func;
			_state = state;
		}
		
		public void SetParam(params object [] args) {
			_args = args;
			
			// Both arguments go through ToString, so neither may be null. When both are empty and
			// a saved login session exists, the stored common key is loaded and the run starts at
			// ContentTotal, skipping key exchange and Auth. Otherwise it begins with
			// CryptCommonKeyHttps.
			string user_id = args[0].ToString();
			string passwd = args[1].ToString();
			
			//ユーザIDとパスワードがから
			if( user_id == string.Empty && passwd == string.Empty && WeldarenDataFile.IsLoginSession() ) {
				SetCryptCommonKey();
				_nowDelegate = ContentTotal;
			}
			else {
				_nowDelegate = CryptCommonKeyHttps;
			}
		}
		
		public bool Run() {
			
			if( !_nowDelegate(_args) ) return false;
			
			return true;
		}
		
		public bool CryptCommonKeyHttps(params object [] args) {
			
			if( call_f ) {
				_nowState = _weldarenFunc.CryptCommonKeyHttps();
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				WeldarenLog.Debug( "ERROR" );
				_state.copy(_nowState);
				return false;
			}
			
			if( _nowState.isStatusOk() ) {
				WeldarenLog.Debug( "HTTPS:SUCCESS" );
				
				// The key from the exchange result is loaded into the AES manager before the next
				// step, Auth, is chosen.
				SetCryptCommonKey();
					
				call_f = true;
				_nowDelegate = Auth;
			}
			
			return true;
		}
		
		/// <summary>
		/// Decodes the func object's common_key with SafeBase64Decode and passes the bytes to
		/// aesManager.SetKey. It is called both after a fresh key exchange and when resuming a
		/// saved session.
		/// </summary>
		private void SetCryptCommonKey() {
			WeldarenLog.Debug( "common_key : set" );
			byte [] binary_mail_address = WeldarenBase64.SafeBase64Decode( _weldarenFunc.cryptCommonKey.common_key );
			_weldarenFunc.aesManager.SetKey( binary_mail_address );
		}
		
		
		/// <summary>
		/// Unlike the other steps, it never changes _nowDelegate; on OK it only logs the received
		/// data and resets call_f.
		/// </summary>
		public bool CryptCommonKeyRsa(params object [] args) {
			
			if( call_f ) {
				_nowState = _weldarenFunc.CryptCommonKeyRsa();
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				WeldarenLog.Debug( "ERROR" );
				_state.copy(_nowState);
				return false;
			}
			
			if( _nowState.isStatusOk() ) {
				WeldarenLog.Debug( "RSA:SUCCESS" );
				WeldarenLog.Debug( "" + _nowState.reciveData );
				call_f = true;
				return true;
			}
			return true;
		}
		
		public bool Auth(params object [] args) {
			
			if( call_f ) {
				
				// Reads the same two arguments that SetParam checked, from the array Run passes
				// in.
				string user_id = args[0].ToString();
				string passwd = args[1].ToString();
				
				_nowState = _weldarenFunc.Auth( user_id, passwd );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy(_nowState);
				return false;
			}
			
			if( _nowState.isStatusOk() ) {
				call_f = true;
				_nowDelegate = ContentTotal;
			}
			
			return true;
		}
		
		public bool ContentTotal(params object [] args) {
			
			if( call_f ) {
				
				WeldarenLog.Debug( "ContentTotal" );
				
				_nowState = _weldarenFunc.ContentTotal();
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy(_nowState);
				return false;
			}
			
			if( _nowState.isStatusOk() ) {
				
				call_f = true;
				_nowDelegate = ContentList;
			}
			
			return true;
		}
		
		public bool ContentList(params object [] args) {
			
			if( call_f ) {
				
				// Requests as many entries as ContentTotal reported.
				_nowState = _weldarenFunc.ContentList(_weldarenFunc.contentInfo.total);
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy(_nowState);
				return false;
			}
			
			if( _nowState.isStatusOk() ) {
				
				call_f = true;
				_nowDelegate = Profile;
			}
		
			return true;
		}
		
		public bool Profile(params object [] args) {
			
			if( call_f ) {
				
				// The profile steps use the unique_id held in the func object's authorization
				// data.
				_nowState = _weldarenFunc.Profile(_weldarenFunc.authorization.unique_id);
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
			
			if( call_f ) {
				
				_nowState = _weldarenFunc.ProfileContentTotal(_weldarenFunc.authorization.unique_id);
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy(_nowState);
				return false;
			}
			
			if( _nowState.isStatusOk() ) {
				
				// Example: a total of 0 jumps straight to StampTotal, so ProfileContentList is
				// never requested with a count of 0. Stamps and presets below branch the same way.
				if( _weldarenFunc.myContents.total > 0 ) {
					call_f = true;
					_nowDelegate = ProfileContentList;
				}
				else {
					call_f = true;
					_nowDelegate = StampTotal;
				}
			}
			
			return true;
		}
		
		public bool ProfileContentList(params object [] args) {
			
			if( call_f ) {
				
				_nowState = _weldarenFunc.ProfileContentList( _weldarenFunc.authorization.unique_id, _weldarenFunc.myContents.total );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy(_nowState);
				return false;
			}
			
			if( _nowState.isStatusOk() ) {
				
				call_f = true;
				_nowDelegate = StampTotal;
			}
			
			return true;
		}
		
		public bool StampTotal(params object [] args) {
			
			if( call_f ) {
		
				_nowState = _weldarenFunc.StampTotal();
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy(_nowState);
				return false;
			}
			
			if( _nowState.isStatusOk() ) {
				
				if( _weldarenFunc.stampInfo.total > 0 ) {
					call_f = true;
					_nowDelegate = StampList;
				}
				else {
					call_f = true;
					_nowDelegate = PresetTotal;
				}
			}
			
			return true;
		}
		
		public bool StampList(params object [] args) {
			
			if( call_f ) {
		
				_nowState = _weldarenFunc.StampList(0, _weldarenFunc.stampInfo.total );
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy(_nowState);
				return false;
			}
			
			if( _nowState.isStatusOk() ) {
				
				call_f = true;
				_nowDelegate = PresetTotal;
			}
			
			return true;
		}
		
		
		
		public bool PresetTotal(params object [] args) {
			
			if( call_f ) {
		
				_nowState = _weldarenFunc.ResourcePresetTotal(0);
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy(_nowState);
				return false;
			}
			
			if( _nowState.isStatusOk() ) {
				
				if( _weldarenFunc.resourceInfo.total > 0 ) {
					call_f = true;
					_nowDelegate = PresetList;
				}
				else {
					call_f = true;
					_nowDelegate = TagTotal;
				}
			}
			
			return true;
		}
		
		public bool PresetList(params object [] args) {
			
			if( call_f ) {
		
				_nowState = _weldarenFunc.ResourcePresetList(0, 0, _weldarenFunc.resourceInfo.total);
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
				// Unlike stamps and presets, a zero tag total ends the whole login here with the
				// OK state copied out, so TagVisibleList is skipped.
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
				_nowDelegate = TagVisibleList;
			}
			
			return true;
		}
		
		public bool TagVisibleList(params object [] args) {
			
			if( call_f ) {
			
				_nowState = _weldarenFunc.TagVisibleList();
				call_f = false;
			}
			
			if( _nowState.isStatusError() ) {
				_state.copy( _nowState );
				return false;
			}
			
			// Final step: its OK state is copied into the shared state, and returning false ends
			// the run.
			if( _nowState.isStatusOk() )  {
			
				call_f = true;
				
				_state.copy( _nowState );
				return false;
			}
			
			return true;
		}
		
		
	}
}
