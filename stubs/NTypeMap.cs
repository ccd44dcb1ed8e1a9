// Stand-in for the licensing SDK: the map from managed wrapper types to the factories that wrap
// native handles in them.
namespace Neurotec
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;

	using Neurotec.Interop;

	public static class NTypeMap
	{
		#region Fields

		private static readonly Dictionary<Type, Func<HNObject, NObject>> Factories = new Dictionary<Type, Func<HNObject, NObject>>
		{
			{ typeof(NModule), h => new NModule(h) },
			{ typeof(NType), h => new NType(h) }
		};

		#endregion

		#region Public methods

		/// <summary>
		/// Registers a type that is not wrapped itself; its related types get registered too.
		/// The stand-in matches objects by the managed type asked for, so typeOf is not called.
		/// </summary>
		public static void Add(HandleGetter typeOf, Type type, Type[] relatedTypes)
		{
			foreach (Type relatedType in relatedTypes)
			{
				RuntimeHelpers.RunClassConstructor(relatedType.TypeHandle);
			}
		}

		/// <summary>
		/// Registers the factory that wraps a native handle in type.
		/// </summary>
		public static void Add(HandleGetter typeOf, Type type, Func<HNObject, NObject> factory, Type[] relatedTypes)
		{
			Factories[type] = factory;
			Add(typeOf, type, relatedTypes);
		}

		#endregion

		#region Internal methods

		internal static Func<HNObject, NObject> GetFactory(Type type)
		{
			return Factories[type];
		}

		#endregion
	}
}
