/*
 * Supplies a property-grid tab whose list holds only the browsable properties of a component, each
 * wrapped in a NoSetPropertyDescriptor. The single-argument GetProperties funnels into the
 * two-argument overload, which does the fetching and filtering.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms.Design;

namespace RaceCon.GuiLayer
{
	public sealed class CustomPropertyTab : PropertyTab
	{
    	public override string TabName
    	{
        	get
        	{
            	return "PropertyTab";
        	}
    	}

    	public override Bitmap Bitmap
    	{
        	get
        	{
            	return App.Properties.Resources.view_tree;
        	}
    	}

    	public override PropertyDescriptorCollection GetProperties(object component)
    	{
	        return GetProperties(component, null);
    	}
   
		public override PropertyDescriptorCollection GetProperties (ITypeDescriptorContext context, object component, Attribute[] attributes)
		{
			return base.GetProperties(context, component, attributes);
		}

		public override PropertyDescriptorCollection GetProperties(object component, Attribute[] attributes)
		{
            //----- すべてのプロパティを取得 -----
		    PropertyDescriptorCollection properties;
            // A null attribute array means no filter, so every property is fetched; otherwise
            // TypeDescriptor keeps only properties whose attributes match the given ones.
            if (attributes == null)
				properties = TypeDescriptor.GetProperties(component);
	        else
				properties = TypeDescriptor.GetProperties(component, attributes);

		    var list = new List<PropertyDescriptor>();

            //----- Browsabele(false)のプロパティは以降無視 -----
			for (int i = 0; i < properties.Count; ++i)
            {
                var pdesc = properties[i];
				// Properties marked Browsable(false) are dropped here rather than wrapped, so they
				// never reach the grid.
				if (pdesc.IsBrowsable)
					list.Add(new NoSetPropertyDescriptor(pdesc));
			}
            return new PropertyDescriptorCollection(list.ToArray());
		}
	}
}
