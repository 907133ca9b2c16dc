/*
 * Abstract base that holds the func object, shared state, argument array and first-call flag, set
 * through InitProc and SetParam.
 */
using UnityEngine;

namespace Weldaren
{	
	public abstract class BaseProc {
	
		protected WeldarenFunc _weldarenFunc;
		protected CCState _state;

		protected object[] _args;

		protected bool call_f = true; //初回呼び出し。

		protected BaseProc() {
		}

		public virtual void InitProc( WeldarenFunc func,  CCState state )  {
			_weldarenFunc = func;
			_state = state;
		}

		public virtual void SetParam(params object[] args)
		{
			_args = args;
		}
	}
}
