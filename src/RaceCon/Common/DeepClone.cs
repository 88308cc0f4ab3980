using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace RaceCon.Common
{
	/// <summary>
	/// Copies a whole object graph. Every object reached is cloned at most once, so shared
	/// references and cycles keep the same shape in the copy.
	/// </summary>
	public static class DeepClone
	{
		/// <summary>
		/// The MethodInfo for object.MemberwiseClone(), which is used as an efficient
		/// generic way to shallow clone an arbitrary object.
		/// </summary>
		private static readonly MethodInfo MemberwiseCloneMethodInfo =
			typeof(object).GetMethod("MemberwiseClone",
				BindingFlags.NonPublic | BindingFlags.Instance);

		/// <summary>
		/// Serving as cache for fields, so we don't have to get them repeatedly every time we clone.
		/// </summary>
		private static readonly Dictionary<Type, FieldInfo[]> Fields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>
		/// Gets all fields from a given base type to assign from existing object
		/// to newly created one and assigns them shallow.
		/// </summary>
		/// <param name="t">Type to get all fields for.</param>
		/// <returns>All fields down the hierarchy from base type.</returns>
		private static FieldInfo[] GetFields(Type t)
		{
			FieldInfo[] results;
			bool found;
			// Fields is static and shared by every caller, so each read and write takes the lock.
			// A cached type returns without starting the trampoline.
			lock (Fields) found = Fields.TryGetValue(t, out results);
			return found ? results : Trampoline.Run(() => CollectFields(t, Trampoline.Done));
		}
		
		/// <summary>
		/// Builds the field list with base-type fields first and the type's own fields last,
		/// caching every level on the way. For C : B : object the result is object's fields, then
		/// B's, then C's. Two threads may build the same entry at once; both produce equal arrays
		/// and the last write wins.
		/// </summary>
		internal static Trampoline.Bounce<FieldInfo[]> CollectFields(Type t, Func<FieldInfo[], Trampoline.Bounce<FieldInfo[]>> continuation)
		{
			FieldInfo[] results;
			bool found;
			lock (Fields) found = Fields.TryGetValue(t, out results);
			if (found) return Trampoline.Continue(() => continuation(results));
		
			// don't flatten the hierarchy just yet as shallow clone should work on all fields including private ones
			var mine = t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic |
										   BindingFlags.DeclaredOnly);
			Type baseType = t.BaseType;
			// Only object (of the types reachable here) has no base type, so the walk always stops
			// there.
			if (baseType == null)
			{
				lock (Fields) Fields[t] = mine;
				return Trampoline.Continue(() => continuation(mine));
			}
			// Each base level runs as a bounce instead of a nested call, so a deep hierarchy adds
			// no stack depth here.
			return Trampoline.Continue(() => CollectFields(baseType, fromBaseType =>
			{
				var typeFields = fromBaseType.Concat(mine).ToArray();
				lock (Fields) Fields[t] = typeFields;
				return continuation(typeFields);
			}));
		}

		/// <summary>
		/// Handy extension method to shallow clone an object.
		/// </summary>
		/// <typeparam name="T">The type of objec to clone.</typeparam>
		/// <param name="target">The target to clone.</param>
		/// <returns>A shallow clone of <paramref name="target"/>.</returns>
		private static T ShallowClone<T>(this T target)
		{
			//ReSharper disable once RedundantCast
			//Basically, T is the right runtime type (no polymorphism involved here),
			//        but the compiler needs a (redundant) cast to treat it as type T
			return (T) MemberwiseCloneMethodInfo.Invoke(target, null);
		}

		/// <summary>
		/// Checks whether a type is a primitive value or - as a special case, is treated
		/// like a primitive value - is a delegate type.
		///
		/// Delegates are shallow copied in any case because there is no multicast/invocation
		/// list-aware DeepClone mechanism yet.
		/// </summary>
		/// <param name="t">The <see cref="Type"/> to check.</param>
		/// <returns>true if the type is a value type or a delegate; otherwise - false.</returns>
		private static bool IsPrimitiveValueOrDelegate(Type t)
		{
			// Only primitives, string and delegates count. Other value types, such as decimal or
			// enums, return false and are cloned field by field like any other object.
			return t.IsPrimitive || t == typeof(string) || typeof(Delegate).IsAssignableFrom(t);
		}

		public static T Make<T>(T target, params object[] valuesToReturnShallow)
		{
			// A null params array behaves like no shallow values at all.
			if (valuesToReturnShallow == null) valuesToReturnShallow = new object[] { };

			var context = new DeepCloneContext();
			// Each listed instance maps to itself, so it is returned as is and anything reached
			// only through it is never copied. Nulls are skipped because dictionary keys cannot be
			// null.
			foreach (var shallowValue in valuesToReturnShallow.Where(x => x != null))
			{
				context.AlreadyCloned[shallowValue] = shallowValue;
			}

			var result = Trampoline.Run(() => context.DeepClone(target, Trampoline.Done));
			//ReSharper disable once RedundantCast
			//This is necessary as the compiler is not able to see that T is the right formal type
			return (T) result;
		}

		private class DeepCloneContext
		{
			/// <summary>
			/// Keys compare by reference. Two distinct objects that override Equals to be equal
			/// must still get two separate clones.
			/// </summary>
			public readonly Dictionary<object, object> AlreadyCloned =
				new Dictionary<object, object>(ReferenceEqualityComparer<object>.Comparer);

			public Trampoline.Bounce<object> DeepClone(object source, Func<object, Trampoline.Bounce<object>> continuation)
			{
				if (source == null) return Trampoline.Continue(() => continuation(null));
				var sourceType = source.GetType();
				// This runs before the AlreadyCloned lookup, so strings, primitives, delegates and
				// members are never recorded in it.
				if (IsPrimitiveValueOrDelegate(sourceType) || source is MemberInfo)
				{
					// sharing the same MemberInfo instance is normal and semantically same.
					// no need to clone them.
					return Trampoline.Continue(() => continuation(source));
				}
				object previous;
				// A second visit to the same instance returns its existing clone. This is what
				// ends cycles.
				if (AlreadyCloned.TryGetValue(source, out previous)) return Trampoline.Continue(() => continuation(previous));

				//compiled regex code puts a sizable object graph that has some serializable 
				//fields that fail when passed through DeepClone, but when instantiated through
				//the default constructor, results in a working clone
				//
				//therefore, we make an exception for ISerializable objects of which the Type
				//implements dictionary or hashtable, and create a default instance of such objects
				//and then populate this instance with the data obtained from GetObjectData
				//call (with proper deep cloning of each member of course)
				ISerializable serializable;
				if ((serializable = source as ISerializable) != null && source is IDeserializationCallback &&
				    sourceType != null && sourceType.IsGenericType)
				{
					var genericDefinition = sourceType.GetGenericTypeDefinition();
					if (genericDefinition != null)
					{
						// Checks the open generic definition, e.g. Dictionary<,> implements
						// IDictionary<,> and HashSet<> implements ISet<>.
						var interfaces = genericDefinition.GetInterfaces();
						if (interfaces != null)
						{
							if (interfaces.Any(x => x.IsGenericType && x.GetGenericTypeDefinition() != null &&
							                        (x.GetGenericTypeDefinition() == typeof(ISet<>) ||
							                         x.GetGenericTypeDefinition() == typeof(IDictionary<,>))))
							{
								//we managed to get an object which is recurring on generic collection definition,
								//so we can proceed with our hack
								var desCtor = sourceType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null,
									new[] {typeof(SerializationInfo), typeof(StreamingContext)}, null);
								// Without a (SerializationInfo, StreamingContext) constructor, the
								// object falls through to the ordinary field copy.
								if (desCtor != null)
								{
									var converter = new FormatterConverter();
									var info = new SerializationInfo(sourceType, converter);
									var infoClone = new SerializationInfo(sourceType, converter);

									//store unchanged version of SerializationInfo, so that we can deserialize later
									var ctx = new StreamingContext();
									serializable.GetObjectData(info, ctx);

									//now execute the supplied ctor with the default instance
									var clone = desCtor.Invoke(new object[] { infoClone, ctx });
									// The clone is registered before its contents are cloned, so a
									// collection that contains itself resolves to the new
									// instance.
									AlreadyCloned[source] = clone;

									//size_changed event gets called while iterating dictionaries, resulting
									//in an InvalidOperationException when we attempt to assign back in a foreach loop
									return Trampoline.Continue(() =>
										DeepCloneSerializationInfo(info, infoClone, () =>
										{
											//OnDeserialization might get called more than once, but it won't hurt for our purpose
											((IDeserializationCallback) clone).OnDeserialization(this);
											// OnDeserialization runs only after every entry has
											// been added to infoClone, since the collection reads
											// its data from that info there.
											return continuation(clone);
										}));
								}
							}
						}
					}
				}

				// The result of Copy is used as is; its contents are not walked again.
				var sourceTable = source as DataTable;
				if(sourceTable != null)
				{
					//this handles System.Data.DataTable - I haven't tried all other 
					//objects in System.Data with this class, but those might have 
					//the same problem
					var clone = sourceTable.Copy();
					AlreadyCloned[source] = clone;
					return Trampoline.Continue(() => continuation(clone));
				}

				var shallow = source.ShallowClone();
				// The shallow copy is registered before any field or element is visited, so
				// references back to source resolve to it.
				AlreadyCloned[source] = shallow;

				//array - should be handled before checking serializable/clonable as Array implements IClonable
				//and has specialized methods to work with multidimensional arrays
				if (sourceType.IsArray)
				{
					var elementType = sourceType.GetElementType();
					// The shallow copy already holds the same primitives, strings and delegates,
					// which are shared anyway.
					if (IsPrimitiveValueOrDelegate(elementType))
					{
						// no need to iterate over each primitive member: the shallow copy is enough
						return Trampoline.Continue(() => continuation(shallow));
					}
					var castedSource = (Array) source;
					// Jagged arrays have Rank 1 and take the simple path, with each inner array
					// cloned as an element.
					if (castedSource.Rank > 1)
					{
						return Trampoline.Continue(() => DeepCloneMultiDimensionalArray(castedSource, (Array) shallow, null, continuation));
					}
					return Trampoline.Continue(() => DeepCloneSimpleArray(castedSource, (Array) shallow, 0, continuation));
				}
				
				// copy the rest of the things
				var fields = GetFields(sourceType);
				// Boxed structs go this way too; SetValue writes into the boxed copy.
				return Trampoline.Continue(() => DeepCloneFields(source, shallow, fields, 0, continuation));
			}

			private Trampoline.Bounce<object> DeepCloneSerializationInfo(SerializationInfo source, SerializationInfo destination, Func<Trampoline.Bounce<object>> continuation)
			{
				var enumerator = source.GetEnumerator();

				Trampoline.Bounce<object> Continue()
				{
					if(enumerator.MoveNext())
					{
						// Entries are cloned one at a time; the next is read only after the
						// previous one is added.
						return DeepClone(enumerator.Value, Continuation);
					}
					else
					{
						return continuation();
					}
				}

				Trampoline.Bounce<object> Continuation(object clonedValue)
				{
					// The clone keeps the entry's name and declared type, so the constructor sees
					// the same layout as GetObjectData wrote.
					destination.AddValue(enumerator.Name, clonedValue, enumerator.ObjectType);
					return Continue();
				}

				return Continue();
			}

			private Trampoline.Bounce<object> DeepCloneFields(object source, object destination, FieldInfo[] fields, int index, Func<object, Trampoline.Bounce<object>> continuation)
			{
				if (index >= fields.Length) return Trampoline.Continue(() => continuation(destination));

				var currentField = fields[index];
				var fieldValue = currentField.GetValue(source);
				return DeepClone(fieldValue, sourceValueDeepClone =>
				{
					// SetValue through reflection also writes readonly fields.
					currentField.SetValue(destination, sourceValueDeepClone);
					return DeepCloneFields(source, destination, fields, index + 1, continuation);
				});
			}

			private Trampoline.Bounce<object> DeepCloneSimpleArray(Array source, Array destination, int index, Func<object, Trampoline.Bounce<object>> continuation)
			{
				var areAllCopied = index >= source.Length;
				if(areAllCopied)
				{
					return Trampoline.Continue(() => continuation(destination));
				}
				var sourceValue = source.GetValue(index);
				return DeepClone(sourceValue, sourceElementDeepClone =>
				{
					destination.SetValue(sourceElementDeepClone, index);
					return DeepCloneSimpleArray(source, destination, index + 1, continuation);
				});
			}

			private Trampoline.Bounce<object> DeepCloneMultiDimensionalArray(Array source, Array destination, int[] index, Func<object, Trampoline.Bounce<object>> continuation)
			{
				var sourceRank = source.Rank;
				if (index == null)
				{
					//if index is null, this means it's first iteration and we should create an index
					index = new int[source.Rank];
				}
				// The last dimension is the slowest counter, so once it reaches its length every
				// element has been visited.
				var isLimitReached = index.Last() >= source.GetLength(sourceRank - 1);
				if (isLimitReached)
				{
					return Trampoline.Continue(() => continuation(destination));
				}
				var sourceValue = source.GetValue(index);
				return DeepClone(sourceValue, sourceElementDeepClone =>
				{
					destination.SetValue(sourceElementDeepClone, index);
					// The first dimension advances fastest, carrying into the next like an
					// odometer. For a 2x3 array the order is [0,0],[1,0],[0,1],[1,1],[0,2],[1,2],
					// then [0,3] ends the walk. The index is copied so each step gets its own
					// array.
					var current = (int[]) index.Clone();
					for (var i = 0; i < sourceRank; i++)
					{
						var length = source.GetLength(i);
						var currentIndex = current[i] + 1;
						if (currentIndex < length || sourceRank - 1 == i)
						{
							current[i] = currentIndex;
							break;
						}
						current[i] = 0;
					}
					return DeepCloneMultiDimensionalArray(source, destination, current, continuation);
				});
			}
		}
	}
}
