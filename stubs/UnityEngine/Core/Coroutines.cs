// Stand-in for the Unity engine: coroutine handles and the instructions a coroutine yields.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class Coroutine {
	internal MonoBehaviour owner;
	// Nested IEnumerators run on top of the one that yielded them.
	internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
	internal object wait;
	internal double until;
	internal int frame, phase;
	internal bool done;

	internal Coroutine() { }

	internal void Stop() {
		done = true;
		owner.routines.Remove(this);
	}
}

public sealed class WaitForSeconds {
	internal readonly float seconds;
	public WaitForSeconds(float seconds) {
		this.seconds = seconds;
	}
}

public sealed class WaitForEndOfFrame {
}
