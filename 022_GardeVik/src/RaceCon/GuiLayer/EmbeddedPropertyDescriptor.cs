/*
 * Exposes one property of a fixed object as a PropertyDescriptor whose attribute set can be edited
 * at runtime. getProperties picks the properties of an object that carry a given attribute type.
 * The two-argument constructor gathers attributes up the class hierarchy, with derived
 * declarations overriding base ones. Get and set always go to the stored container, and SetValue
 * runs a declared TypeConverter so that a string can be assigned.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace RaceCon.GuiLayer
{
    public class EmbeddedPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// Scratch table shared by every instance and every recursive call. It is emptied at the
        /// start of each top-level lookup and maps each attribute type to the first instance seen.
        /// </summary>
        private static readonly Hashtable mAttributesHash = new Hashtable(11);
        private readonly List<Attribute> mAttributes = new List<Attribute>();
        private readonly object mContainer;
        private readonly PropertyInfo mPi;

        /// <summary>
        /// A property is included when any of its attributes is exactly attributeType or a subclass
        /// of it. All of that property's attributes are copied, not just the matching one, and
        /// break stops at the first match so each property appears once.
        /// </summary>
        public static List<EmbeddedPropertyDescriptor> getProperties(object obj, Type attributeType)
        {
            List<EmbeddedPropertyDescriptor> result = new List<EmbeddedPropertyDescriptor>();
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(obj, false);
            for (int i = 0; i < pdc.Count; i++)
            {
                PropertyDescriptor pd = pdc[i];
                AttributeCollection attributes = pd.Attributes;
                for (int j = attributes.Count - 1; j >= 0; j--)
                {
                    Type attrType = attributes[j].GetType();
                    if (attrType == attributeType || attrType.IsSubclassOf(attributeType))
                    {
                        PropertyInfo pi = obj.GetType().GetProperty(pd.Name);
                        Attribute[] attrArray = new Attribute[attributes.Count];
                        attributes.CopyTo(attrArray, 0);
                        result.Add(new EmbeddedPropertyDescriptor(obj, pi, attrArray));
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only the call with firstCall true returns a result; nested calls add to the shared table
        /// and return null. The walk goes from the given type toward its bases, so an attribute
        /// type found on a derived class is kept and the same type on a base class is skipped.
        /// </summary>
        private static Attribute[] GetCustomAttributesRecursive(Type type, PropertyInfo element, bool firstCall)
        {
            if (firstCall)
            {
                mAttributesHash.Clear();
            }
            object[] attributes = element.GetCustomAttributes(typeof (Attribute), false);
            // recorremos el array de la última propiedad a la primera
            // de tal forma que las propiedades de la parte superior de la jerarquía de clases
            // se sobrescriben con sus versiones de las clases derivadas.
            // De esta forma siempre ganan las propiedades de su clase
            for (int i = attributes.Length - 1; i >= 0; i--)
            {
                if (!mAttributesHash.ContainsKey(attributes[i].GetType()))
                {
                    mAttributesHash[attributes[i].GetType()] = attributes[i];
                }
            }
            Type baseType = type.BaseType;
            if (null != baseType)
            {
                // Recursion stops at the first base type that has no public property with this
                // name.
                PropertyInfo pi = baseType.GetProperty(element.Name);
                if (null != pi)
                {
                    GetCustomAttributesRecursive(baseType, pi, false);
                }
            }
            if (firstCall)
            {
                Attribute[] result = new Attribute[mAttributesHash.Count];
                mAttributesHash.Values.CopyTo(result, 0);
                return result;
            }
            return null;
        }

        public EmbeddedPropertyDescriptor(object container, PropertyInfo pi)
            : base(pi.Name, null)
        {
            mContainer = container;
            mPi = pi;
            resetAttributes(mPi);
        }

        public EmbeddedPropertyDescriptor(object container, PropertyInfo pi, Attribute[] attributes)
            : base(pi.Name, (Attribute[]) null)
        {
            mContainer = container;
            mPi = pi;
            mAttributes.AddRange(attributes);
        }

        public override Type ComponentType
        {
            get { return mContainer.GetType(); }
        }

        public override bool IsReadOnly
        {
            // A property without a setter is read-only; otherwise only ReadOnly(true) counts.
            // Contains compares by equality, so ReadOnly(false) leaves the property writable.
            get { return !mPi.CanWrite || this.Attributes.Contains(new ReadOnlyAttribute(true)); }
        }

        public override Type PropertyType
        {
            get { return mPi.PropertyType; }
        }

        public override AttributeCollection Attributes
        {
            // A new collection is built on every read, so addAttribute and removeAttribute take
            // effect on the next access.
            get { return new AttributeCollection(mAttributes.ToArray()); }
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        /// <summary>
        /// The component argument is ignored; the value always comes from the container given at
        /// construction.
        /// </summary>
        public override object GetValue(object component)
        {
            return mPi.GetValue(mContainer, null);
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            // We check whether one of the attributes are a TypeConverter, in which case
            // we use it to convert the value to an instance
            // of the target type.
            // This enables the caller to simply provide a string
            foreach (object attribute in mPi.GetCustomAttributes(true))
            {
                TypeConverterAttribute attr = attribute as TypeConverterAttribute;
                if (null != attr)
                {
                    // ConverterTypeName is resolved with Type.GetType, and the converter is
                    // created only when it has a public parameterless constructor. The value is
                    // converted only if the converter accepts its runtime type; otherwise it is
                    // set unchanged.
                    Type converterType = Type.GetType(attr.ConverterTypeName);
                    ConstructorInfo ci = converterType.GetConstructor(new Type[] {});
                    if (ci != null)
                    {
                        TypeConverter converter = (TypeConverter) Activator.CreateInstance(converterType);
                        if (converter.CanConvertFrom(value.GetType()))
                        {
                            value = converter.ConvertFrom(value);
                        }
                    }
                }
            }
            mPi.SetValue(mContainer, value, null);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }

        public object Object
        {
            get { return mContainer; }
        }

        private void resetAttributes(PropertyInfo mPi)
        {
            object[] atts = GetCustomAttributesRecursive(mContainer.GetType(), mPi, true);
            foreach (object att in atts)
            {
                if (att is Attribute)
                    mAttributes.Add((Attribute) att);
            }
        }

        public void addAttribute(Attribute att)
        {
            mAttributes.Add(att);
        }

        public void removeAttribute(Type type)
        {
            // Iterating backwards lets RemoveAt run without skipping entries. Every attribute of
            // exactly this type is removed, while subclasses are kept.
            for (int i = mAttributes.Count - 1; i >= 0; i--)
            {
                if (mAttributes[i].GetType() == type)
                {
                    mAttributes.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Matches the exact type only, returns the most recently added instance, and returns null
        /// when none is present.
        /// </summary>
        public T getAttribute<T>() where T: Attribute
        {
            for (int i = mAttributes.Count - 1; i >= 0; i--)
            {
                if (mAttributes[i].GetType() == typeof (T))
                {
                    return (T) (object) mAttributes[i];
                }
            }
            return default(T);
        }
    }
}
