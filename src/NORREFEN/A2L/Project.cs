/*
 * Project is the root of the model, holding a header, modules by string key and a flag, and it
 * persists itself as one object graph. Save writes the whole graph with BinaryFormatter. Load
 * reads it back through ProjectSerializationBinder, which maps each type name in the stream to a
 * Type and refuses any outside its allowed set. Both report problems through their return value
 * and Trace.TraceError rather than by throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace NORREFEN.A2L
	{
	[Serializable]
	public class Project : UniqueA2LObject
		{
		#region F I E L D S

		ProjectHeader mHeader;
		Dictionary<string, Module> mModules = new Dictionary<string, Module> ();
		bool mFullyStructured;

		#endregion

		#region P R O P E R T I E S

		public ProjectHeader Header
			{
			get { return this.mHeader; }
			set { this.mHeader = value; }
			}

		public Dictionary<string, Module> Modules
			{
			get { return this.mModules; }
			}

		public bool FullyStructured
			{
			get { return this.mFullyStructured; }
			set { this.mFullyStructured = value; }
			}

		#endregion

		#region M E T H O D S

		[System.Diagnostics.CodeAnalysis.SuppressMessage ("Reliability", "CA2000:Dispose objects before losing scope")]
		public bool Save (string fileName)
			{
			// A null or empty name returns false before any file is opened; otherwise
			// FileMode.Create creates or truncates the file.
			if (String.IsNullOrEmpty (fileName))
				{
				return false;
				}
			FileStream stream = null;
			BinaryFormatter formatter = new BinaryFormatter ();
			try
				{
				stream = new FileStream (fileName, FileMode.Create, FileAccess.Write);
				formatter.Serialize (stream, this);
				}
			catch (Exception ex)
				{
				Trace.TraceError ("Error occured while saving project: " + Environment.NewLine + ex.ToString ());
				return false;
				}
			finally
				{
				// stream is still null when the FileStream constructor itself threw, hence the
				// check before closing.
				if (stream != null)
					stream.Close ();
				}
                        return true;
                        }

                [System.Diagnostics.CodeAnalysis.SuppressMessage ("Reliability", "CA2000:Dispose objects before losing scope")]
		public static Project Load (string fileName)
			{
			if (String.IsNullOrEmpty (fileName))
				{
				return null;
				}
			if (!File.Exists (fileName))
				{
				return null;
				}
			Project project;
			FileStream stream = null;
			BinaryFormatter formatter = new BinaryFormatter ();
			// Set before Deserialize so every type named in the stream passes through BindToType.
			// A refused type raises SerializationException, which is caught below, and Load
			// returns null.
			formatter.Binder = new ProjectSerializationBinder ();
			try
				{
				stream = new FileStream (fileName, FileMode.Open, FileAccess.Read);
				// A root object that is not a Project makes the cast throw, which is caught the
				// same way.
				project = (Project) formatter.Deserialize (stream);
				}
			catch (Exception ex)
				{
				Trace.TraceError ("Error occured while loading project: " + Environment.NewLine + ex.ToString ());
				project = null;
				}
			finally
				{
				if (stream != null)
					stream.Close ();
				}
                        return project;
                        }

                #endregion
                }

	sealed class ProjectSerializationBinder : SerializationBinder
		{
		/// <summary>
		/// Matched exactly against Type.Namespace, so a sub-namespace counts only when listed
		/// itself.
		/// </summary>
		static readonly string[] AllowedNamespaces =
			{
			"System",
			"System.Collections",
			"System.Collections.Generic",
			"System.Collections.ObjectModel",
			"System.Globalization"
			};

		public override Type BindToType (string assemblyName, string typeName)
			{
			Type type = Type.GetType (typeName + ", " + assemblyName, false);
			if (type == null || !IsAllowed (type))
				{
				throw new SerializationException ("Type not allowed in project file: " + typeName);
				}
			return type;
			}

		/// <summary>
		/// Arrays are judged by element type, and closed generics by each argument and then the
		/// open definition. Take Dictionary&lt;string, Module&gt;: string is in the core assembly
		/// under System, and Module is in the project's assembly. Dictionary`2 sits under
		/// System.Collections.Generic, so the whole type passes.
		/// </summary>
		static bool IsAllowed (Type type)
			{
			if (type.IsArray)
				{
				return IsAllowed (type.GetElementType ());
				}
			if (type.IsGenericType && !type.IsGenericTypeDefinition)
				{
				foreach (Type argument in type.GetGenericArguments ())
					{
					if (!IsAllowed (argument))
						return false;
					}
				type = type.GetGenericTypeDefinition ();
				}
			if (type.Assembly == typeof (Project).Assembly)
				{
				return true;
				}
			if (type.Assembly != typeof (object).Assembly && type.Assembly != typeof (Uri).Assembly)
				{
				return false;
				}
			// Delegate types live in the System namespace of the core assembly, so they are
			// refused here before the namespace check would accept them.
			if (typeof (Delegate).IsAssignableFrom (type) || type.FullName == "System.DelegateSerializationHolder")
				{
				return false;
				}
			return Array.IndexOf (AllowedNamespaces, type.Namespace) >= 0;
			}
		}
	}
