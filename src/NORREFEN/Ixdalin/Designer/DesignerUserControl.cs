// Base of the controls that are placed on a NORREFEN design surface (NORREFEN.Ixdalin.Designer).
using System;
using System.Windows.Forms;

namespace NORREFEN.Ixdalin.Designer
{
    /// <summary>A control the <see cref="NORREFEN.Ixdalin.Controls.DesignSurface"/> can place, select and move.</summary>
    public class DesignerUserControl : UserControl
    {
        public DesignerUserControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }
    }
}

namespace NORREFEN.Ixdalin.Designer.Common
{
    /// <summary>A property of a placed object was changed through the design surface.</summary>
    public class ObjectPropertyChangedEventArgs : EventArgs
    {
        public ObjectPropertyChangedEventArgs(object obj, string propertyName, object oldValue, object newValue)
        {
            Object = obj; PropertyName = propertyName; OldValue = oldValue; NewValue = newValue;
        }
        public object Object { get; }
        public string PropertyName { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }
}
