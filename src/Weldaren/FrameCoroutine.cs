using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Weldaren
{
	/// <summary>
	/// Runs the SDK's request coroutines apart from any scene: a hidden object kept across scene
	/// loads steps each one once a frame, and one started during a step joins from the next frame.
	/// </summary>
	public class FrameCoroutine
	{
		private List<IEnumerator> _routines = new List<IEnumerator>();
		private Runner _runner;

		public void Start(IEnumerator routine)
		{
			if (_runner == null)
			{
				GameObject go = new GameObject("FrameCoroutine");
				Object.DontDestroyOnLoad(go);
				_runner = go.AddComponent<Runner>();
				_runner._owner = this;
			}
			_routines.Add(routine);
		}

		private void Step()
		{
			foreach (IEnumerator routine in _routines.ToArray())
			{
				// As with the engine's coroutines, one that throws is logged and ends.
				bool more;
				try
				{
					more = routine.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
					more = false;
				}
				if (!more)
				{
					_routines.Remove(routine);
				}
			}
		}

		private class Runner : MonoBehaviour
		{
			public FrameCoroutine _owner;

			void Update()
			{
				_owner.Step();
			}
		}
	}
}
