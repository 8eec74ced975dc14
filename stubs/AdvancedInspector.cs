// A plain stand-in for the AdvancedInspector plug-in, written for this project; not the plug-in's code.
// Only the attributes and the dictionary the game's scripts use; the attributes do nothing here.
using System;
using System.Collections.Generic;

namespace AdvancedInspector
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property)]
	public class InspectAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class ReadOnlyAttribute : Attribute
	{
	}

	// A serialisable dictionary.
	[Serializable]
	public class UDictionary<TKey, TValue> : Dictionary<TKey, TValue>
	{
	}
}
