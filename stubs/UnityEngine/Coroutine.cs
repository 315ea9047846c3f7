// Stand-in for the engine's coroutines and the things a coroutine can wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object wait;
		int lastFrame = -1;

		// Called once per frame by the loop: goes on when what it waits on is over.
		internal void Resume()
		{
			if (done || lastFrame == Time.frameCount) return;
			switch (wait) {
				case AsyncOperation a when !a.isDone: return;
				case Coroutine c when !c.done: return;
			}
			Advance();
		}

		// Runs the routine (nested IEnumerators inline) to its next yield.
		internal void Advance()
		{
			lastFrame = Time.frameCount;
			wait = null;
			while (!done) {
				IEnumerator top = stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					stack.Clear();
					more = false;
				}
				if (!more) {
					if (stack.Count > 0) stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator nested) { stack.Push(nested); continue; }
				wait = cur;
				return;
			}
		}
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}
