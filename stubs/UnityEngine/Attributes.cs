// Stand-in for Unity's engine (inspector attributes, plain markers), written for this project.
using System;

namespace UnityEngine {
	public class SerializeField : Attribute {}
	public class HideInInspector : Attribute {}
	public class ExecuteInEditMode : Attribute {}
	public class SelectionBase : Attribute {}
	public class DisallowMultipleComponent : Attribute {}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type t) {} }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) {} }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) {} }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) {} }
	public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) {} }
	public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines = 3, int maxLines = 3) {} }
}
