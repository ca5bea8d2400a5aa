using System;
using UnityEngine;

namespace UnityEngine
{
    /// <summary>
    /// Attribute to tell Unity Inspector to make array non-reordable.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class NotReorderableAttribute : PropertyAttribute
    {
    }
}
