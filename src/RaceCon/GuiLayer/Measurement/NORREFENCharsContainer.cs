using System.Linq;
using System.Windows.Forms;
using NORREFEN.Ixdalin.Controls;
using RaceCon.Model.MeasurementElements;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer.Measurement
{
    /// <summary>
    /// The characteristics container of a measurement page: its view lists the characteristics
    /// linked to the container with their current values and units. The selected row is the
    /// active characteristic (the one a format change applies to), and a row dragged out of the
    /// list carries its characteristic as <see cref="ControlTagInfo"/>.
    /// </summary>
    internal sealed class NORREFENCharsContainer : NORREFENBase
    {
        /// <summary>The characteristic a row drag carries.</summary>
        internal sealed class ControlTagInfo
        {
            public ControlTagInfo(Characteristic characteristic)
            {
                Characteristic = characteristic;
            }

            public Characteristic Characteristic { get; }
        }

        private readonly ListView mList = new ListView
        {
            View = View.Details,
            FullRowSelect = true,
            HideSelection = false,
            MultiSelect = false,
            Dock = DockStyle.Fill,
        };

        public NORREFENCharsContainer(MeasurementBaseSheet sheet, MeasurementCharsContainer element, CharacteristicView view, bool initialCreate)
            : base(sheet, element, view)
        {
            mList.Columns.Add(App.Properties.Resources.strName, 160);
            mList.Columns.Add(App.Properties.Resources.strValue, 100, HorizontalAlignment.Right);
            mList.Columns.Add(string.Empty, 60);
            mList.ItemDrag += (s, e) =>
            {
                if ((e.Item as ListViewItem)?.Tag is Characteristic characteristic)
                    mList.DoDragDrop(new DataObject(typeof(ControlTagInfo).ToString(), new ControlTagInfo(characteristic)), DragDropEffects.Copy);
            };
            view.Title = element.Title;
            view.Controls.Add(mList);
            fillList();
        }

        private MeasurementCharsContainer Container => (MeasurementCharsContainer)MeasurementElement;

        /// <summary>The selected characteristic, or null when no row is selected.</summary>
        internal Model.Signals.IDragDropType getActiveChannel()
            => (mList.SelectedItems.Count > 0 ? mList.SelectedItems[0].Tag : null) as Model.Signals.IDragDropType;

        internal override void updateFromCharacteristicValue(IDragDropCharacteristicType characteristic, bool forceUpdate)
        {
            foreach (ListViewItem item in mList.Items)
            {
                if (Equals(item.Tag, characteristic))
                    showValue(item, (Characteristic)item.Tag);
            }
        }

        internal override void cyclicUpdateData()
        {
            base.cyclicUpdateData();
            // Characteristics linked or removed since the last cycle change the rows.
            var linked = Container.LinkedCharacteristics.Select(x => x.Characteristic).ToList();
            if (linked.Count != mList.Items.Count || linked.Where((c, i) => !Equals(mList.Items[i].Tag, c)).Any())
            {
                fillList();
                return;
            }
            foreach (ListViewItem item in mList.Items)
                showValue(item, (Characteristic)item.Tag);
        }

        private void fillList()
        {
            mList.BeginUpdate();
            mList.Items.Clear();
            foreach (var info in Container.LinkedCharacteristics)
            {
                var item = new ListViewItem(new[] { info.Characteristic.Name, string.Empty, info.Characteristic.Unit }) { Tag = info.Characteristic };
                showValue(item, info.Characteristic);
                mList.Items.Add(item);
            }
            mList.EndUpdate();
        }

        private static void showValue(ListViewItem item, Characteristic characteristic)
        {
            string text = characteristic.isDataValid() ? characteristic.CurrentValue.ToString() : string.Empty;
            if (item.SubItems[1].Text != text)
                item.SubItems[1].Text = text;
        }
    }
}
