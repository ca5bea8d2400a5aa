// Stand-in for the Unity editor's event tools: how a scene's layout wires a button in the
// inspector, as a persistent listener on a method of an object.
using UnityEngine.Events;

namespace UnityEditor.Events;

public static class UnityEventTools {
	public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call) => unityEvent.AddPersistent(call, false, false);

	public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument) => unityEvent.AddPersistent(call, true, argument);
}
