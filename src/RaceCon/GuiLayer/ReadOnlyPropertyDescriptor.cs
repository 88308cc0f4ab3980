/*
 * Wraps another property descriptor, reports it as read-only, and forwards type, value, reset and
 * serialization queries to the wrapped one.
 */
using System;
using System.ComponentModel;

namespace RaceCon.GuiLayer
{
	public sealed class ReadOnlyPropertyDescriptor : PropertyDescriptor
	{
	    private readonly PropertyDescriptor mPropertyDescriptor;
		/// <summary>
		/// Only the name comes from the wrapped descriptor; the attributes are those passed in, so
		/// the wrapped descriptor's attributes appear only if the caller includes them.
		/// </summary>
		public ReadOnlyPropertyDescriptor(PropertyDescriptor propertyDescriptor, Attribute[] attributes)
			: base(propertyDescriptor.Name, attributes)
		{
		    mPropertyDescriptor = propertyDescriptor;
		}

		public override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		public override Type ComponentType
		{
			get
			{
				return mPropertyDescriptor.ComponentType;
			}
		}

		public override Type PropertyType
		{
			get
			{
				return mPropertyDescriptor.PropertyType;
			}
		}

		public override bool CanResetValue(object component)
		{
			return mPropertyDescriptor.CanResetValue(component);
		}

		public override object GetValue(object component)
		{
			return mPropertyDescriptor.GetValue(component);
		}

		public override void ResetValue(object component)
		{
			mPropertyDescriptor.ResetValue(component);
		}

		public override void SetValue(object component, object value)
		{
			mPropertyDescriptor.SetValue(component, value);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return mPropertyDescriptor.ShouldSerializeValue(component);
		}

		/// <summary>
		/// Exposes the wrapped descriptor to callers.
		/// </summary>
		public PropertyDescriptor PropertyDescriptor
		{
		    get
		    {
                return mPropertyDescriptor;
		    }
		}
	}
}
