/*
 * Shows a vehicle's characteristics as a tree beside a property grid. The constructor builds the
 * tree once. fillTree walks the vehicle's direct devices recursively, adding each device's
 * characteristics and measurement sources. It then adds the vehicle's own measurement sources,
 * each with the matching characteristics of its configuration device. Every node carries its model
 * element in Tag, set by createNode, and selecting a node shows that element in the grid only when
 * it is a characteristic.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;

namespace RaceCon.GuiLayer
{
  public partial class CharacteristicsDlg : DialogForm
  {
    private readonly FilteredPropertyGrid mPropGrid;
    public CharacteristicsDlg(Vehicle vehicle)
      : this()
    {
      // Setup PropertyGrid.
      mPropGrid = new FilteredPropertyGrid();
      mPropGrid.Dock = DockStyle.Fill;
      scVert.Panel2.Controls.Add(mPropGrid);

      RenderManager.Instance.ApplyDefaultRenderer(this, true);

      var tmp_Cursor = this.Cursor;
      // Tree updates are suspended and the wait cursor is shown while the tree is filled; finally
      // restores both even if filling throws.
      treeView.BeginUpdate();
      try
      {
        this.Cursor = Cursors.WaitCursor;

        var rootNode = new TreeNode(vehicle.Name);
        rootNode.Tag = vehicle;
        treeView.Nodes.Add(rootNode);
        fillTree(rootNode);
        RCImageList.updateImages(treeView.Nodes);
        // Sorting after the fill makes insertion order irrelevant, so nodes end up ordered by text
        // at each level.
        treeView.Sort();
        treeView.ImageList = RCImageList.Instance;
        treeView.ExpandAll();
      }
      finally
      {
        treeView.EndUpdate();
        this.Cursor = tmp_Cursor;
      }
    }

    /// <summary>
    /// Runs InitializeComponent, and the public constructor chains here, so scVert and treeView
    /// exist before the grid is docked into them.
    /// </summary>
    protected CharacteristicsDlg()
    {
      InitializeComponent();
      SetButtonText(ButtonsType.Close, App.Properties.Resources.strClose);
    }

    private void fillTree(TreeNode node)
    {
      // Handle child devices.
      this.addChildDevices(node);

      var sensors = (node.Tag as BoxElement).getDirectBoxElementList<VehicleMeasurementSource>();
      for (int i = 0; i < sensors.Count; i++)
      {
        // setup parent node
        var sensor = sensors[i];
        var sensorNode = createNode(sensor);
        node.Nodes.Add(sensorNode);

        // Handle characteristics on vehicle level.
        addGlobalCharacteristics(sensorNode, sensor);
      }
    }

    /// <summary>
    /// Recurses depth-first: each direct child device gets its own subtree first, then its
    /// characteristics, then its measurement sources. A child equal to the node's own element is
    /// skipped, which stops a device from recursing into itself.
    /// </summary>
    private void addChildDevices(TreeNode node)
    {
      var childDevices = (node.Tag as BoxElement).getDirectBoxElementList<Device>();
      for (int i = 0; i < childDevices.Count; i++)
      {
        var childDevice = childDevices[i];

        // Add child to the root node.
        if (childDevice != node.Tag)
        {
          // setup parent node
          var childNode = createNode(childDevice);
          node.Nodes.Add(childNode);

          // Handle child devices.
          addChildDevices(childNode);

          // Handle vehicle calibration container.
          addCharacteristics(childNode);

          // Handle sensors.
          addSensors(childNode);
        }
      }

    }

    private void addSensors(TreeNode node)
    {
      var element = node.Tag as BoxElement;
      var pins = element.getBoxElementList<MeasurementSourceBase>();
      for (int i = 0; i < pins.Count; i++)
      {
        var pin = pins[i];
        var pinNode = createNode(pin);
        node.Nodes.Add(pinNode);

        addCharacteristics(pinNode);
      }

    }

    private void addCharacteristics(TreeNode node)
    {
      var item = node.Tag as BoxElement;
      // Characteristics come from a direct CalibrationItemsContainer when one exists, and only
      // otherwise from the element's direct children, so characteristics sitting beside a
      // container are not listed.
      var chars = (item as BoxElement).getDirectBoxElement<CalibrationItemsContainer>() != null
                    ? (item as BoxElement).getDirectBoxElement<CalibrationItemsContainer>()
                      .getDirectBoxElementList<Characteristic>()
                    : (item as BoxElement).getDirectBoxElementList<Characteristic>();
      for (int i = 0; i < chars.Count; i++)
      {
        var characteristic = chars[i];
        var charNode = createNode(characteristic);
        node.Nodes.Add(charNode);
      }
    }

    /// <summary>
    /// Adds all platform-me global CdCs, in MSR4 at least VSOURCETYPE
    /// </summary>
    private void addGlobalCharacteristics(TreeNode node, VehicleMeasurementSource sensor)
    {
      // Sensors without a configuration device get no characteristics.
      if (sensor.ConfigDevice == null) return;

      // check all CDCs on dev lvl, take all vsrc only, then add only those matching the sensor
      var prefix = MeasurementSourceBase.getPrefix(sensor.getEvaluationModule(sensor.ConfigDevice as Platform, sensor.getParent<Pin>()));
      var characteristics = sensor.ConfigDevice.getDirectBoxElementList<CharacteristicDynamic>();
      for (int i = 0; i < characteristics.Count; i++)
      {
        var characteristic = characteristics[i];
        // The prefix match is case-sensitive: with prefix "AB", an A2LName "AB_x" is added and
        // "ab_x" is not.
        if (characteristic.A2LName.StartsWith(prefix))
        {
          var charNode = createNode(characteristic);
          node.Nodes.Add(charNode);
        }
      }
    }

    private TreeNode createNode(BoxElement element)
    {
      TreeNode node = new TreeNode(element.Name);
      node.Tag = element;

      // Only characteristics get a tooltip; ShowNodeToolTips is enabled in the designer.
      if (element is Characteristic)
        node.ToolTipText = (element as Characteristic).Description;

      return node;
    }

    #region Event - handling

    private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
    {
      // Check if selected item is a leave (characteristic).
      var characteristic = e.Node.Tag as Characteristic;

      // The as-cast yields null for devices and sensors, which clears the grid instead of showing
      // a non-characteristic.
      mPropGrid.SelectedObject = characteristic;
    }
    #endregion Event - handling
  }
}
