/*
 * Drives callbacks from one object instead of per-object Unity messages. Registered
 * IRepeatedInvoke items run every Update, every LateUpdate or once a second, and IVisible items
 * get CheckVisibility every 0.2 seconds. The sets ignore nulls and duplicates. The timed loops
 * start on the first registration and end once their set is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace _000_Game
{
	public class RepeatedInvokeManager : Singleton<RepeatedInvokeManager>
	{
		private readonly HashSet<IRepeatedInvoke> _repeatedNormal = new HashSet<IRepeatedInvoke>();
		private readonly HashSet<IRepeatedInvoke> _repeatedLateUpdate = new HashSet<IRepeatedInvoke>();
		private readonly HashSet<IRepeatedInvoke> _repeatedOneSecond = new HashSet<IRepeatedInvoke>();
		private Coroutine _oneSecondCoroutine;
		private WaitForSeconds _wait1Sec = new WaitForSeconds(1);

		public void RegisterUpdate(IRepeatedInvoke s)
		{
			if (s == null) 
				return;
			_repeatedNormal.Add(s);
		}

		public void UnregisterUpdate(IRepeatedInvoke s)
		{
			if (s == null) 
				return;
			_repeatedNormal.Remove(s);
		}

		private void Update()
		{
			// Items run in HashSet order, not registration order. A callback that registers or
			// unregisters in this same set during the loop makes MoveNext throw.
			var it = _repeatedNormal.GetEnumerator();
			while (it.MoveNext())
			{
				it.Current?.Invoke();
			}
		}
		public void RegisterLateUpdate(IRepeatedInvoke s)
		{
			if (s == null) 
				return;
			_repeatedLateUpdate.Add(s);
		}

		public void UnregisterLateUpdate(IRepeatedInvoke s)
		{
			if (s == null) 
				return;
			_repeatedLateUpdate.Remove(s);
		}

		private void LateUpdate()
		{
			var it = _repeatedLateUpdate.GetEnumerator();
			while (it.MoveNext())
			{
				it.Current?.Invoke();
			}
		}

		public void RegisterRepeatedOneSecond(IRepeatedInvoke s)
		{
			if (s == null) 
				return;
			_repeatedOneSecond.Add(s);
			// The coroutine calls every item at once, then waits a second. After it ends on an
			// empty set, the next registration starts a new one.
			if(_oneSecondCoroutine == null)
				_oneSecondCoroutine = StartCoroutine(OneSecondInvoke());
		}
		
		public void UnregisterRepeatedOneSecond(IRepeatedInvoke s)
		{
			if (s == null) 
				return;
			_repeatedOneSecond.Remove(s);
		}
		
		private IEnumerator OneSecondInvoke()
		{
			while (_repeatedOneSecond.Count > 0)
			{
				var it = _repeatedOneSecond.GetEnumerator();
				while (it.MoveNext())
				{
					it.Current?.Invoke();
				}
				yield return _wait1Sec;
			}
			
			_oneSecondCoroutine = null;
		}

		private readonly HashSet<IVisible> _visibles = new HashSet<IVisible>();
		private Coroutine _visiblesCoroutine;
		private WaitForSeconds _waitVisible = new WaitForSeconds(0.2f);

		public void RegisterVisible(IVisible s)
		{
			if (s == null) 
				return;
			_visibles.Add(s);
			
			if(_visiblesCoroutine == null)
				_visiblesCoroutine = StartCoroutine(VisiblesCoroutine());
		}
		
		public void UnregisterVisible(IVisible s)
		{
			if (s == null) 
				return;
			_visibles.Remove(s);
		}

		/// <summary>
		/// Waits before the first pass, so a newly registered item is checked 0.2 seconds after
		/// registration at the earliest.
		/// </summary>
		private IEnumerator VisiblesCoroutine()
		{
			while (_visibles.Count > 0)
			{
				yield return _waitVisible;
				
				var it = _visibles.GetEnumerator();
				while (it.MoveNext())
				{
					it.Current?.CheckVisibility();
				}
			}
			
			_visiblesCoroutine = null;
		}
	}
}
