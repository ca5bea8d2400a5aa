// Stand-in for the Unity engine: coroutine handles and the instructions a coroutine yields.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class YieldInstruction {
}

public sealed class Coroutine : YieldInstruction {
	internal MonoBehaviour owner;
	internal IEnumerator routine;
	// Nested IEnumerators run on top of the one that yielded them.
	internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
	internal object wait;
	internal double until;
	internal int frame, phase, fixedStep;
	internal bool done;

	internal Coroutine() { }

	internal void Stop() {
		done = true;
		owner.routines.Remove(this);
	}
}

public sealed class WaitForSeconds : YieldInstruction {
	internal readonly float seconds;
	public WaitForSeconds(float seconds) {
		this.seconds = seconds;
	}
}

public sealed class WaitForEndOfFrame : YieldInstruction {
}

public sealed class WaitForFixedUpdate : YieldInstruction {
}

// Checked once a frame after Update, as a nested routine that yields null while keepWaiting.
public abstract class CustomYieldInstruction : IEnumerator {
	public abstract bool keepWaiting { get; }
	public object Current => null;
	public bool MoveNext() => keepWaiting;
	public virtual void Reset() { }
}

public class WaitForSecondsRealtime : CustomYieldInstruction {
	double until = -1;
	public float waitTime { get; set; }

	public WaitForSecondsRealtime(float time) {
		waitTime = time;
	}

	public override bool keepWaiting {
		get {
			if (until < 0) until = Time.unscaledNow + waitTime;
			if (Time.unscaledNow < until) return true;
			until = -1;
			return false;
		}
	}
}

public sealed class WaitUntil : CustomYieldInstruction {
	readonly Func<bool> predicate;
	public WaitUntil(Func<bool> predicate) {
		this.predicate = predicate;
	}
	public override bool keepWaiting => !predicate();
}

public sealed class WaitWhile : CustomYieldInstruction {
	readonly Func<bool> predicate;
	public WaitWhile(Func<bool> predicate) {
		this.predicate = predicate;
	}
	public override bool keepWaiting => predicate();
}
