// Stand-in for UnityEngine.ExecuteInEditMode: an editor hint, without effect here.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
