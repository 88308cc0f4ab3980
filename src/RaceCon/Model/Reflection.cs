using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using RaceCon.Common;
using RaceCon.GuiLayer;

namespace RaceCon.Model
{
	public static class Reflection
	{
		#region Fields
		private static BEPropCache mPropCache;
       #endregion Fields---------------------------------------------------------
        #region Properties

        public static BEPropCache PropCache
		{
			get
			{
				if (mPropCache == null)
				{
					// Built lazily on first access; this check is not locked, so concurrent first
					// calls may build the cache twice.
					createPropCache();
				}

				return mPropCache;
			}
		}
		#endregion Properties-----------------------------------------------------

		#region Methods
		/// <summary>
		/// Gets all class attribute of a derived class object
		/// </summary>
		/// <param name="objectType">the <see cref="Type"/> object</param>
		/// <returns>the attributes which are part of the derived class of <paramref name="objectType"/></returns>
		public static List<object> getClassAttributes(Type objectType)
		{
			List<object> res = new List<object>();

			//gets the attributes of the current class
			res.AddRange(objectType.GetCustomAttributes(false));

			//explore the types recursively from the top of the inheritance hierarchy
			//and build a list of all types
			for (; objectType.BaseType != null; objectType = objectType.BaseType)
			{
				Type baseType = objectType.BaseType;

				//get the attributes of the base class
				object[] attrs = baseType.GetCustomAttributes(false);
				foreach (var attr in attrs)
				{
					bool add = false;
					foreach (var otherAttr in res)
					{
						//when the same attribute is already found in the list then dont't add it to the list
						//when a different attribute also derived from Attribute then add it to the list
						if (otherAttr.GetType() != attr.GetType())
						{
							continue;
						}

						add = true;
						break;
					}

					if (!add)
					{
						res.Add(attr);
					}
				}
			}

			return res;
		}

		private static void createPropCache()
		{
			RcLogger.Debug(typeof(Reflection), "> property cache build");

			// (re)create the property cache
			mPropCache = new BEPropCache();

			//Build the type collection
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

			string executingDll = IOOperation.GetDirectoryName(Assembly.GetExecutingAssembly().Location).ToLower();

			var types = new List<Type>();
			for (int i = assemblies.Length - 1; i >= 0; i--)
			{
				var assemblyType = assemblies[i].GetType().FullName;
				// Dynamic assemblies are skipped because they have no file Location.
				if (assemblyType == "System.Reflection.Emit.AssemblyBuilder" || assemblyType == "System.Reflection.Emit.InternalAssemblyBuilder")
				{
					continue;
				}

				string loc = assemblies[i].Location.ToLower();
				// Only types from racecon.core.dll in the directory of the executing assembly are
				// scanned; the path is compared in lower case.
				if (loc.StartsWith(executingDll) && loc.EndsWith("racecon.core.dll"))
				{
					types.AddRange(assemblies[i].GetTypes());
				}
			}

			List<Type> boxElems = new List<Type>(types.Count);
			Type boxElementType = typeof(BoxElement);

			//Collect all device types from RaceCon.Model namespace
			for (int i = types.Count - 1; i >= 0; i--)
			{
				Type curType = types[i];
				if (curType.IsAbstract || curType.IsInterface || !curType.IsPublic || curType.IsEnum)
				{
					continue;
				}

				string name = curType.FullName;
				// Transformation and action types are left out, even when they derive from
				// BoxElement.
				if (!name.StartsWith("RaceCon.Model") || name.Contains("Signals.Transformations") || name.Contains("Devices.Action"))
				{
					continue;
				}

				if (!curType.IsSubclassOf(boxElementType))
				{
					continue;
				}

				boxElems.Add(curType);
			}

			RcLogger.DebugFormat(typeof(Reflection), "Number of types derived from BoxElement: {0}", boxElems.Count);

			//Find properties marked with the FilterAttribute
			for (int i = boxElems.Count - 1; i >= 0; i--)
			{
				Type curBEtype = boxElems[i];
				var propColl = TypeDescriptor.GetProperties(curBEtype);

				for (int k = 0; k < propColl.Count; k++)
				{
					PropertyDescriptor propDesc = propColl[k];
					if (!propDesc.IsBrowsable)
					{
						continue;
					}

					//retrieve the DisplayName attribute if exists
					string displayName = propDesc.Name;
					bool found = false;
					// A property is cached only when it carries a FilterAttribute; its
					// DisplayName, when present, replaces the property name as the key.
					for(int l = propDesc.Attributes.Count - 1; l >= 0; l--)
					{
						System.Attribute attr = propDesc.Attributes[l];
						if (attr is FilterAttribute)
						{
							found = true;
						}
						if(attr is DisplayNameAttribute)
						{
							displayName = ((DisplayNameAttribute)attr).DisplayName;
						}
					}

					if (!found)
					{
						continue;
					}

					{
						string propName = displayName;
						if (!mPropCache.TryGetValue(propName, out Dictionary<Type, BEPropInfo> dict))
						{
							dict = new Dictionary<Type, BEPropInfo>();
							mPropCache[propName] = dict;
						}

						// The outer key is the display name and the inner key is the concrete
						// type, so equal display names on different types share one entry.
						dict[curBEtype] = new BEPropInfo(displayName, propDesc);
					}
				}
			}

			RcLogger.Debug(typeof(Reflection), "< property cache");
		}
		#endregion Methods-------------------------------------------------------

		#region subclasses
		/// <summary>
		/// Maps a <see cref="BoxElement"/> property to a class which has this property
		/// </summary>
		public sealed class BEPropCache : Dictionary<string, Dictionary<Type, BEPropInfo>>
		{
			public object getValue(object element, string property)
			{
				if (!TryGetValue(property, out Dictionary<Type, BEPropInfo> dict))
				{
					return null;
				}

				// The lookup uses the exact runtime type; subclasses that were not cached return
				// null.
				if (!dict.TryGetValue(element.GetType(), out BEPropInfo info))
				{
					return null;
				}

				return info.getValue(element);
			}
		}

		/// <summary>
		/// Holds information about a display name of a <see cref="PropertyDescriptor"/> 
		/// </summary>
		public struct BEPropInfo
		{
			public string DisplayName;
			public PropertyDescriptor PropInfo;

			public BEPropInfo(string displayName, PropertyDescriptor propInfo)
			{
				DisplayName = displayName;
				PropInfo = propInfo;
			}

			public object getValue(object o)
			{
				return PropInfo.GetValue(o);
			}
		}
		#endregion subclasses
	}
}
