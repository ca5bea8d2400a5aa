// Stand-in for the Unity engine: the inspector and component attributes scripts put on their classes and fields.
using System;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public abstract class PropertyAttribute : Attribute {
}

[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
public class HeaderAttribute : PropertyAttribute {
	public HeaderAttribute(string header) { }
}

[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public sealed class RangeAttribute : PropertyAttribute {
	public RangeAttribute(float min, float max) { }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute {
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute {
}

// Read by GameObject.AddComponent, which adds the named component first.
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute {
	public Type m_Type0;
	public RequireComponent(Type requiredComponent) {
		m_Type0 = requiredComponent;
	}
}

// Only on the class itself: such behaviours get their messages while Application.isPlaying is false.
[AttributeUsage(AttributeTargets.Class)]
public sealed class ExecuteInEditMode : Attribute {
}
