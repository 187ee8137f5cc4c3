// Stand-in for the AdvancedInspector asset's runtime types (asset-store inspector library, not on NuGet): markers
// that the editor's inspector reads; nothing at runtime depends on them.
using System;

namespace AdvancedInspector
{
	public delegate void GenericEventHandler();

	public interface IDataChanged
	{
		event GenericEventHandler OnDataChanged;

		void DataChanged();
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public class AdvancedInspectorAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
	public class InspectAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class)]
	public class ExpandableAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class CollectionAttribute : Attribute
	{
		public CollectionAttribute(int size)
		{
		}
	}

	[Serializable]
	public class UDictionary<TKey, TValue>
	{
	}
}
