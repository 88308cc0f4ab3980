/*
 * Bounds editor bound to a display element's rectangle property. SetValue loads the stored
 * RectangleType through the control's TagOfControl and shows it, keeping the control's own limits.
 */
using System.Linq;
using DraroTorRaceCon.DDUXEditor.DLL.Model;
using DraroTorRaceCon.DDUXEditor.DLL.Views;
using DraroTorRaceCon.DDUXEditor.Model.Types;
using DraroTorRaceCon.DDUXEditor.Views.Utilities;

namespace DraroTorRaceCon.DDUXEditor.DLL.views.layoutControlItems
{
    internal sealed class RectangleRepresenter : BoundsEditor, IItem
    {
        #region IItem Members

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="currentDisplayElementProperties">The current display element properties.</param>
        /// <param name="device">The device.</param>
        public void SetValue(System.Collections.Generic.IList<PropertyDictionary> currentDisplayElementProperties, RaceCon.Model.Signals.IDeviceDynConfig device)
        {
            var tag = (TagOfControl)Tag;

            tag.InjectProperties(currentDisplayElementProperties, device);

            // In multiselect mode only the properties are injected, and the shown bounds stay
            // unchanged.
            if (tag.IsMultiselectActive)
            {
                return;
            }

            tag.KeyStrId = System.Text.Encoding.UTF8.GetString(currentDisplayElementProperties[0].Values.First().CtrId);

            var value = (RectangleType)tag.GetValueHelper(tag.KeyStrId).GetValue;
            // The control's current Minimum and Maximum take priority: if the stored value carries
            // other limits, it is rebuilt with the same X, Y, Width and Height and the control's
            // limits.
            if (this.Value.Minimum != value.Minimum || this.Value.Maximum != value.Maximum)
            {
                value = new RectangleType(value.X, value.Y, value.Width, value.Height, this.Value.Minimum, this.Value.Maximum);
            }

            // The model handler is detached around the assignment so that loading a value does not
            // send it back as a user change.
            this.ValueChanged -= tag.DelegateValueChanged.Invoke;
            this.Value = value;
            this.ValueChanged += tag.DelegateValueChanged.Invoke;
        }

        /// <summary>
        /// Injects the properties.
        /// </summary>
        /// <param name="currentDisplayElementProperties">The current display element properties.</param>
        /// <param name="device">The device.</param>
        public void InjectProperties(System.Collections.Generic.IList<PropertyDictionary> currentDisplayElementProperties, RaceCon.Model.Signals.IDeviceDynConfig device)
        {
            ((TagOfControl)Tag).InjectProperties(currentDisplayElementProperties, device);
        }

        #endregion
    }
}
