/*
 * Provides a dialog that lists the pins of the wizard's chosen device matching the requested pin
 * type, so the user can pick where a sensor connects. The constructor filters the pins and labels
 * each with the names of measurement sources already attached to it. Each entry's icon shows
 * whether any source is attached, and the first entry is preselected. SelectedPin returns the Pin
 * carried in the chosen item's Tag.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using GardeVik;
using App.Properties;

namespace RaceCon.GuiLayer
{
    sealed internal partial class PinSelectDlg : DialogForm
    {
        internal PinSelectDlg(SensorWizardData sensorWizardData)
        {
            InitializeComponent();

            BoxElement dev = sensorWizardData.Device;
            PinType pinType = sensorWizardData.TypeSet;

            // With no device or an Unknown pin type, the list stays empty and SelectedPin returns
            // null.
            if (dev == null || pinType == PinType.Unknown)
            {
                return;
            }
            // unit is empty when there is no sensor and null when the sensor has no definitions.
            // Only a unit equal to the ohm setting turns the ohm filter on.
            string unit = null;
            if (sensorWizardData.IxdalinSensor != null)
            {
                if (sensorWizardData.IxdalinSensor.SensorDefinitionList.Count > 0)
                {
                    // Parentheses are trimmed from both ends of the first definition's unit, so
                    // "(V)" becomes "V" before the comparison.
                    unit = sensorWizardData.IxdalinSensor.SensorDefinitionList[0]?.SensorDefinition.SpecialUnit.Trim(new char[] { '(', ')' });
                }
            }
            else
            {
                unit = string.Empty;
            }
            bool ohmFilter = (unit == RcSettings.Default.strDefUnitOhm);

            cbxPin.BeginUpdate();
            cbxPin.Items.Clear();

            List<Pin> pins = dev.getBoxElementList<Pin>();
            foreach (Pin pin in pins)
            {
                // A pin qualifies when its type flags share any bit with the requested type.
                // Disabled pins are dropped, and under the ohm filter so are pins without the
                // Ohmeter flag.
                if ((pin.Type & pinType) != 0)
                {
                    if (pin.IsDisabled) continue;
                    if (ohmFilter && (pin.Type & PinType.Ohmeter) <= 0)
                    {
                        continue;
                    }

                    List<MeasurementSourceBase> sources = pin.getDirectBoxElementList<MeasurementSourceBase>();

                    // The label is the pin name followed by the attached source names. For
                    // example, sources A and B on Pin1 give "Pin1 (A, B)"; the trailing ", " is
                    // removed after the loop.
                    StringBuilder sb = new StringBuilder(pin.Name);
                    if (sources.Count > 0)
                    {
                        sb.Append(" (");
                        for (int i = 0; i < sources.Count; i++)
                        {
                            sb.Append(sources[i].Name);
                            sb.Append(", ");
                        }
                        sb.Remove(sb.Length - 2, 2);
                        sb.Append(")");
                    }

                    // Pins with attached sources get the offline icon and free pins the online
                    // icon. The Pin itself travels in the item's Tag.
                    cbxPin.Items.Add(new ImageItem(sb.ToString(), new Image[] { sources.Count > 0 ? Resources.elronex_offline : Resources.elronex_online }, pin));
                }
            }

            if (cbxPin.Items.Count > 0)
            {
                // Because the combo is sorted, index 0 is the first label in sort order.
                cbxPin.SelectedIndex = 0;
            }
            cbxPin.EndUpdate();
        }

        public Pin SelectedPin
        {
            get
            {
                if (cbxPin.SelectedItem != null)
                {
                    return ((ImageItem)cbxPin.SelectedItem).Tag as Pin;
                }

                return null;
            }
        }
    }
}
