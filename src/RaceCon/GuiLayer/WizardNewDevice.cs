using GardeVik;

namespace RaceCon.GuiLayer
{
   sealed partial class WizardNewDevice : DialogForm
   {
      #region Constructor/Destructor

      /// <summary>
      /// Dialog for selecting the type of remote device to create, when adding devices to a project.
      /// </summary>
      /// <param name="devices">list of device to select from</param>
      internal WizardNewDevice(System.Collections.Generic.List<ToolDataItem> devices) :
         this()
      {
         //Title
         base.Text = App.Properties.Resources.strProviderDevices;
         base.HeaderText = App.Properties.Resources.strWizardNewHdr;
         base.DescriptionText = App.Properties.Resources.strWizardNewDesc;

         // The devices list must not be null. An empty list gives an empty combo box, not an
         // exception.
         cbxDevices.Items.AddRange(devices.ToArray());

         if (cbxDevices.Items.Count > 0)
         {
            // Setting the index raises SelectedIndexChanged, which fills the description and
            // picture for the first device.
            cbxDevices.SelectedIndex = 0;
         }

         if (cbxDevices.Items.Count <= 0)
         {
            // With no devices the dialog cannot be confirmed, because SelectedDevice would be
            // null.
            SetButtonState(ButtonsType.OK, false);
         }
      }

      /// <summary>
      /// Dialog for selecting the type of remote device to create, when adding devices to a project.
      /// No functionality, just inits the UI items.
      /// </summary>
      WizardNewDevice()
      {
         this.InitializeComponent();
      }

      #endregion

      #region Properties

      /// <summary>
      /// Gets the selected item.
      /// </summary>
      /// <value>The selected item.</value>
      internal ToolDataItem SelectedDevice
      {
         get
         {
            // Null when nothing is selected or the item is not a ToolDataItem.
            return cbxDevices.SelectedItem as ToolDataItem;
         }
      }

      #endregion

      //Override
      protected override void OnShown(System.EventArgs e)
      {
         base.OnShown(e);
         if (cbxDevices.Items.Count > 0)
         {
            cbxDevices.Focus();
         }
      }

      private void cbxDevices_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         var toolBoxItem = cbxDevices.SelectedItem as ToolDataItem;
         // Items that do not wrap a ToolBoxDevice leave the previous description and picture in
         // place.
         if (!(toolBoxItem?.Item is ToolBoxDevice toolBoxDevice))
         {
            return;
         }
         txtDescription.Text = ((IToolboxItem)toolBoxDevice).getToolTipText();
         picDevice.BackgroundImage = toolBoxDevice.ImageBrochure;
      }
   }
}
