using System;
using System.ComponentModel;

namespace RaceCon.GuiLayer
{
	/// <summary>
	/// Shows a property as it is, but never as set to a value of its own: the grid draws no value
	/// in bold and offers no reset. Reading and writing go to the wrapped descriptor.
	/// </summary>
	public sealed class NoSetPropertyDescriptor : PropertyDescriptor
	{
		private readonly PropertyDescriptor mPropertyDescriptor;

		public NoSetPropertyDescriptor(PropertyDescriptor propertyDescriptor)
			: base(propertyDescriptor)
		{
			mPropertyDescriptor = propertyDescriptor;
		}

		public override Type ComponentType => mPropertyDescriptor.ComponentType;

		public override bool IsReadOnly => mPropertyDescriptor.IsReadOnly;

		public override Type PropertyType => mPropertyDescriptor.PropertyType;

		public override TypeConverter Converter => mPropertyDescriptor.Converter;

		public override object GetValue(object component) => mPropertyDescriptor.GetValue(component);

		public override void SetValue(object component, object value) => mPropertyDescriptor.SetValue(component, value);

		public override bool CanResetValue(object component) => false;

		public override void ResetValue(object component)
		{
		}

		public override bool ShouldSerializeValue(object component) => false;
	}
}
