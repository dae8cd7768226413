// Stand-in for Unity's engine (inspector attributes, plain markers), written for this project.
using System;

namespace UnityEngine {
	public class SerializeField : Attribute {}
	public class HideInInspector : Attribute {}
	public class ExecuteInEditMode : Attribute {}
	public class SelectionBase : Attribute {}
	/// <summary>
	/// Adds nothing here, while Unity adds the required component when this script is added.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type t) {} }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) {} }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) {} }
}

namespace UnityEngine.Serialization {
	public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) {} }
}
