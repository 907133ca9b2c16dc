/*
 * Wraps a CCState request state with an optional type tag and classifies it as waiting, all ok or
 * error from the state order and result code.
 */
using UnityEngine;
using Weldaren;

namespace Weldaren
{
	public class UICCState
	{
		public CCState _ccs;
		public string _type = string.Empty;

		public UICCState()
		{
			_ccs = null;
			_type = string.Empty;
		}
		
		public UICCState(CCState ccs)
		{
			_ccs = ccs;
			_type = string.Empty;
		}
		
		public UICCState(CCState ccs, string type)
		{
			_ccs = ccs;
			_type = type;
		}
		
		public long getErrorCode()
		{
			return _ccs.result.code;
		}
		
		public bool isAllOk()
		{
			if (_ccs.state == CCState.STATE.COMPLETE && _ccs.result.code == NetworkCode.SUCCESS) { return true; }
			return false;
		}
		
		public bool isWait()
		{
			if(_ccs.state < CCState.STATE.COMPLETE) { return true; }
			return false;
		}
		
		/// <summary>
		/// The three checks split every case without overlap: any state before COMPLETE waits,
		/// COMPLETE with SUCCESS is ok, and anything else, including states past COMPLETE, is an
		/// error.
		/// </summary>
		public bool isError()
		{
			if(_ccs.state < CCState.STATE.COMPLETE) { return false; }
			if(_ccs.state != CCState.STATE.COMPLETE) { return true; }
			if(_ccs.result.code != NetworkCode.SUCCESS) { return true; }
			return false;
		}
	}
}
