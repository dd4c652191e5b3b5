// Stand-in for UnityEngine.SerializeField: a non-public field that prefab data fills and Instantiate copies.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
