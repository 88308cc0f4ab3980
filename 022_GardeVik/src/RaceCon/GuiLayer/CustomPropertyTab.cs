/*
 * Supplies a property-grid tab that lists only a component's browsable properties, each wrapped in
 * a NoSetPropertyDescriptor. The single-argument overload passes a null attribute array, which
 * makes the two-argument overload query TypeDescriptor without any attribute filter. The context
 * overload defers to the PropertyTab base. FilteredPropertyGrid creates an instance of this tab
 * for every tab it builds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms.Design;
using Resources = App.Properties.Resources;

namespace RaceCon.GuiLayer
{
    [ExcludeFromCodeCoverage]
    public sealed class CustomPropertyTab : PropertyTab
    {
        public override string TabName
        {
            get { return "PropertyTab"; }
        }

        public override System.Drawing.Bitmap Bitmap
        {
            get { return Resources.view_tree; }
        }

        // gets the properties associated with the specified component that have the specified attribute
        public override PropertyDescriptorCollection GetProperties(object component)
        {
            return GetProperties(component, null);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object component, Attribute[] attributes)
        {
            return base.GetProperties(context, component, attributes);
        }

        public override PropertyDescriptorCollection GetProperties(object component, Attribute[] attributes)
        {
            // Ensure we have all our properties
            PropertyDescriptorCollection props;
            // A null array is how the single-argument overload asks for every property, so it must
            // not be handed on to the filtered TypeDescriptor call.
            if (attributes == null)
            {                
                props = TypeDescriptor.GetProperties(component);
            }
            else
            {                
                props = TypeDescriptor.GetProperties(component, attributes);
            }
            List<PropertyDescriptor> newProperties = new List<PropertyDescriptor>();
            for (var i = 0; i < props.Count; i++)
            {
                PropertyDescriptor pd = props[i];
                // Non-browsable properties are dropped, so the result can be smaller than props; a
                // component with no browsable properties yields an empty collection.
                if (pd.IsBrowsable)
                {
                    newProperties.Add(new NoSetPropertyDescriptor(pd));  
                }                
            }

            return new PropertyDescriptorCollection(newProperties.ToArray());
        }
    }
}
