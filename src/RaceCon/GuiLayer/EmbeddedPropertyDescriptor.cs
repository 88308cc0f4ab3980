using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// A Derivate of PropertyDescriptor that allows to have an underlying
    /// PropertyInfo instead of using reflection directly. Useful
    /// for containing classes and meant for embedding
    /// so that the actual source may not be the object that
    /// the property is part of.
    /// </summary>
    public class EmbeddedPropertyDescriptor : PropertyDescriptor
    {
        private readonly object mContainer;
        private readonly PropertyInfo mPi;
        private readonly List<Attribute> mAttributes = new List<Attribute>();

        /// <summary>
        /// Returns one descriptor per property of obj that carries attributeType or a subclass of
        /// it. Each descriptor gets all of that property's attributes, not only the matching one.
        /// The break stops several matches from adding the same property twice.
        /// </summary>
        public static List<EmbeddedPropertyDescriptor> getProperties(object obj, Type attributeType)
        {
            List<EmbeddedPropertyDescriptor> properties = new List<EmbeddedPropertyDescriptor>();

            // Passing false for noCustomTypeDesc means a custom type descriptor on obj is
            // honoured.
            PropertyDescriptorCollection pd = TypeDescriptor.GetProperties(obj, false);

            for (int i = 0; i < pd.Count; i++)
            {
                PropertyDescriptor currentPd = pd[i];

                AttributeCollection attributes = currentPd.Attributes;
                for (int j = attributes.Count - 1; j >= 0; j--)
                {
                    Type attType = attributes[j].GetType();

                    if (attType == attributeType || attType.IsSubclassOf(attributeType))
                    {
                        PropertyInfo property = obj.GetType().GetProperty(currentPd.Name);

                        Attribute[] attribute = new Attribute[attributes.Count];
                        attributes.CopyTo(attribute, 0);

                        EmbeddedPropertyDescriptor epd = new EmbeddedPropertyDescriptor(obj, property, attribute);
                        properties.Add(epd);
                        break;
                    }
                }

            }

            return properties;
        }

        #region reading properties of all inheritance levels are merged together

        /// <summary>
        /// ATTENTION: only one call per thread allowed because of static member variable
        /// </summary>
        /// <param name="type"></param>
        /// <param name="element"></param>
        /// <returns></returns>
        private static Attribute[] GetCustomAttributesRecursive(Type type, PropertyInfo element, bool firstCall)
        {
            // Only the outermost call clears the shared table, so the recursive calls add to the
            // same table.
            if (firstCall) { mAttributesHash.Clear(); }

            object[] newOnes = element.GetCustomAttributes(typeof(Attribute), false);
            for (int i = newOnes.Length - 1; i >= 0; i--)
            {
                // one child has the same attriute as his father, maybe with different values
                // we want to overwrite the father attributes
                if (!mAttributesHash.ContainsKey(newOnes[i].GetType()))
                {
                    mAttributesHash[newOnes[i].GetType()] = newOnes[i];
                }
            }

            Type parentType = type.BaseType;
            if (null != parentType)
            {
                // Recursion stops at the first base type that has no property with this name.
                PropertyInfo parentElement = parentType.GetProperty(element.Name);
                if (null != parentElement)
                    GetCustomAttributesRecursive(parentType, parentElement, false);
            }
            if (firstCall)
            {
                Attribute[] result = new Attribute[mAttributesHash.Count];
                mAttributesHash.Values.CopyTo(result, 0);
                return result;
            }
            else
            {
                // Only the outermost call builds the merged array.
                return null; // only first call has to return something
            }
        }

        private static readonly Hashtable mAttributesHash = new Hashtable(11);	// prelinitialized hashtable for reflection performance

        //
        // The GetCustomAttributes parameter inherit can only be true if the custom attribute type has an AttributeUsageAttribute ValidOn property that allows 
        // inheritance. The following attribute types are not inherited even if inherit is true. Assembly, Module, Param and ReturnValue.
        #endregion reading properties of all inheritance levels are merged together

        /// <summary>
        /// Construct an EmbeddedPropertyDescriptor.
        /// Sets the backing PropertyInfo and container to the values given.
        /// </summary>
        /// <param name="container">The object which contains the property. This
        /// doesn't have to be the one that the pi refers to, for embedded
        /// or containing classes.</param>
        /// <param name="pi">The propertyinfo for the DLL object</param>
        public EmbeddedPropertyDescriptor(object container, PropertyInfo pi)
            : base(pi.Name, null)
        {
            mContainer = container;
            mPi = pi;
            // Attributes are merged across the container's inheritance chain.
            resetAttributes(mPi);
        }

        public EmbeddedPropertyDescriptor(object container, PropertyInfo pi, Attribute[] attributes)
            : base(pi.Name, null)
        {
            mContainer = container;
            mPi = pi;
            // The given attributes are used as they are, without inheritance merging.
            mAttributes.AddRange(attributes);
        }

        /// <summary>
        /// The Type of the object that this represents.
        /// </summary>
        public override Type ComponentType
        {
            get { return mContainer.GetType(); }
        }

        /// <summary>
        /// True if this is readonly
        /// </summary>
        public override bool IsReadOnly
        {
            // ReadOnlyAttribute compares by value, so any ReadOnlyAttribute(true) in the list,
            // including one added later, makes this read-only.
            get { return Attributes.Contains(new ReadOnlyAttribute(true)); }
        }
        /// <summary>

        /// The type of the underlying object
        /// </summary>
        public override Type PropertyType
        {
            get { return mPi.PropertyType; }
        }


        public override AttributeCollection Attributes
        {
            // A new collection is built on every call, so addAttribute and removeAttribute take
            // effect immediately.
            get { return new AttributeCollection(mAttributes.ToArray()); }
        }

        /// <summary>
        /// Returns the ability to reset the value.
        /// </summary>
        /// <param name="component">The object to test for reset ability.</param>
        /// <returns>True always.</returns>
        public override bool CanResetValue(object component)
        {
            return true;
        }

        /// <summary>
        /// Gets the value of the property for the object
        /// </summary>
        /// <param name="component">This parameter is ignored.</param>
        /// <returns>The value of the underlying property in the container instance.</returns>
        public override object GetValue(object component)
        {
            // component is ignored; the value is always read from mContainer.
            return mPi.GetValue(mContainer, null);
        }

        /// <summary>
        /// Resets the property value
        /// </summary>
        /// <param name="component"></param>
        public override void ResetValue(object component)
        {
        }

        /// <summary>
        /// Sets a value for the underlying property in the container instance
        /// (or whatever embedded class) that contains the property.
        /// Honors TypeConverters.
        /// </summary>
        /// <param name="component">Unused</param>
        /// <param name="value">The new value of the property</param>
        public override void SetValue(object component, object value)
        {
            // When a TypeConverter named on the property accepts the incoming type, for example a
            // string typed into the grid, the value is converted first. Otherwise it is passed on
            // unchanged. Only converters with a public parameterless constructor are used.
            foreach (object a in mPi.GetCustomAttributes(true))
                if (a is TypeConverterAttribute)
                {
                    TypeConverterAttribute tca = (TypeConverterAttribute)a;

                    Type converterType = Type.GetType(tca.ConverterTypeName);

                    ConstructorInfo[] c = converterType.GetConstructors();

                    foreach (ConstructorInfo ci in c)
                    {
                        if (ci.GetParameters().Length == 0)
                        {
                            TypeConverter converter = (TypeConverter)Activator.CreateInstance(converterType);

                            if (value != null && converter.CanConvertFrom(value.GetType()))
                            {
                                value = converter.ConvertFrom(value);
                                break;
                            }
                        }
                    }
                }

            // The value is always written to mContainer, whatever component is passed.
            mPi.SetValue(mContainer, value, null);
        }

        /// <summary>
        /// Returns whether the value of this property needs persisting. Ignored. 
        /// </summary>
        /// <param name="component">Unused.</param>
        /// <returns>Always true.</returns>
        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }
        #region Properties

        /// <summary>
        /// Returns the underlying container that contains the object.
        /// </summary>
        public object Object
        {
            get { return mContainer; }
        }
        #endregion

        #region private helpers
        private void resetAttributes(PropertyInfo mPi)
        {
            Attribute[] attributes = EmbeddedPropertyDescriptor.GetCustomAttributesRecursive(mContainer.GetType(), mPi, true);
            foreach (object att in attributes)
            {
                if (att is Attribute)
                {
                    mAttributes.Add(att as Attribute);
                }
            }
        }
        #endregion private helpers



        public void addAttribute(Attribute att)
        {
            mAttributes.Add(att);
        }

        /// <summary>
        /// Removes every attribute of exactly this type. Subclasses are left in place.
        /// </summary>
        public void removeAttribute(Type type)
        {
            for (int i = mAttributes.Count - 1; i >= 0; i--)
            {
                if (mAttributes[i].GetType() == type)
                {
                    mAttributes.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Matches the exact type only, preferring the one added last. Returns null when none is
        /// present.
        /// </summary>
        public T getAttribute<T>() where T : Attribute
        {
            for (int i = mAttributes.Count - 1; i >= 0; i--)
            {
                if (mAttributes[i].GetType() == typeof(T))
                {
                    return (T)mAttributes[i];
                }
            }

            return null;
        }
    }

}
