/*
 * Combo box that shows and edits the channel of the selected display element. SetValue pulls the
 * stored ChannelType through the control's TagOfControl and selects the matching device input
 * channel, and the edit button opens the selected channel for editing. Selection changes reach the
 * model through the tag's DelegateValueChanged, which is detached while the selection is set from
 * the model.
 */
using System;
using System.Linq;
using DevExpress.XtraLayout;
using GardeVik;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Signals;
using DraroTorRaceCon.DDUXEditor.DLL.Views;
using DraroTorRaceCon.DDUXEditor.Views.Utilities;
using ChannelType = DraroTorRaceCon.DDUXEditor.Model.Types.ChannelType;

namespace DraroTorRaceCon.DDUXEditor.DLL.views.layoutControlItems
{
    internal sealed class ChannelEditRepresenter : ComboBoxEdit, IItem
    {
        public ChannelEditRepresenter()
        {
            EditButton_Clicked += ChannelEditRepresenterEditButtonClicked;
        }

        #region IItem Members

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="currentDisplayElementProperties">The current display element properties.</param>
        /// <param name="device">The device.</param>
        public void SetValue(System.Collections.Generic.IList<PropertyDictionary> currentDisplayElementProperties,
            IDeviceDynConfig device)
        {
            var tag = (TagOfControl)Tag;

            tag.InjectProperties(currentDisplayElementProperties, device);

            // With several elements selected, the properties are still injected but the selection
            // is left as it is; this return happens before the handler is detached.
            if (tag.IsMultiselectActive)
            {
                return;
            }

            try
            {
                // The key is the UTF-8 text of the CtrId of the first value in the first property
                // dictionary.
                tag.KeyStrId = System.Text.Encoding.UTF8.GetString(currentDisplayElementProperties[0].Values.First().CtrId);

                // Detached so that selecting an item here does not write the value back to the
                // model; the finally block reattaches it whichever way the try block exits.
                this.ValueChanged -= tag.DelegateValueChanged.Invoke;


                var value = (ChannelType)tag.GetValueHelper(tag.KeyStrId).GetValue;
                // An empty channel name clears the selection.
                if (string.IsNullOrEmpty(value.Name))
                {
                    SelectedItem = null;
                    return;
                }

                foreach (var channelElement in device.getAvailableInputChannels(
                    AvailableChannelsMode.AllButMasterDeviceChannels, true, true, null))
                {
                    // Channels are matched by Id against LinkId; if none matches, the previous
                    // selection stays.
                    if (channelElement.Id.Equals(value.LinkId))
                    {
                        SelectedItem = channelElement;
                        return;
                    }
                }
            }
            finally
            {
                this.ValueChanged += tag.DelegateValueChanged.Invoke;
            }
        }

        /// <summary>
        /// Injects the properties.
        /// </summary>
        /// <param name="currentDisplayElementProperties">The current display element properties.</param>
        /// <param name="device">The device.</param>
        public void InjectProperties(System.Collections.Generic.IList<PropertyDictionary> currentDisplayElementProperties,
            IDeviceDynConfig device)
        {
            ((TagOfControl)Tag).InjectProperties(currentDisplayElementProperties, device);
        }

        #endregion

        /// <summary>
        /// Handles the EditButton_Clicked event of the ChannelEditRepresenter control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ChannelEditRepresenterEditButtonClicked(object sender, EventArgs e)
        {
            var cbe = sender as ComboBoxEdit;
            // Refreshes only when the selected item is a BoxElement and RequestEditing reports
            // true.
            if (cbe?.SelectedItem is BoxElement be && be.RequestEditing(sender))
            {
                cbe.Refresh();
            }
        }
    }
}
