/*
 * Edits one selected menu element in a WinForms panel, showing different rows for a menu item, a
 * menu page, the root page or an ABS element. UpdateContent copies the element's values into the
 * controls, then SetControlEditState hides every row and shows only the rows for that kind of
 * element. Most edits become CmdValueChanged or CmdActionList commands on CmdStack, while the ABS
 * file is written directly with SetCfgContent. Model changes come back through ElementUpdate,
 * which only sets a flag, and OnIdle later turns that flag into one refresh. Initialize must run
 * before an element is selected, because platform, Uim and UsedABSCANIDs are read by the refresh,
 * the drop-down and the tooltip code.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using App.Properties;
using GardeVik;
using RaceCon.Common;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Signals;
using Menu = RaceCon.Model.Menu;
using MenuItem = RaceCon.Model.MenuItem;

namespace RaceCon.GuiLayer
{
	internal sealed class MenuItemEditPanel : UserControl
	{
		#region Class members

		/// <summary>
		/// Picks which group of table rows SetControlEditState shows. UpdateContent chooses the
		/// value from the element's runtime type.
		/// </summary>
		private enum EditState
		{
			MenuItem,
			MenuPage,
			MenuABS,
			Root
		}

		/// <summary>
		/// There is one editor instance per function type, reused across items and disposed with
		/// this panel. Function types not listed here get an empty properties panel.
		/// </summary>
		private readonly IDictionary<Type, EditControl> EditControls = new Dictionary<Type, EditControl> {
			{typeof(MenuFunctionLabel), new EditControlLabel()},
			{typeof(MenuFunctionSpecialFunction), new EditControlSpecialFunction()},
			{typeof(MenuFunctionTriggerEvent), new EditControlTriggerEvent()}
		};


		/// <summary>
		/// The element currently shown. It is null until the first selection, and every event
		/// handler tests its type before writing to it.
		/// </summary>
		private MenuElement element = null;
		/// <summary>
		/// Supplies channel lists, CAN buses and newly created condition sources. It is set in
		/// Initialize.
		/// </summary>
		private PlatformLoggerPPM2 platform = null;
		/// <summary>
		/// Its Version decides whether the hyperlink row is shown, and it is passed to the function
		/// editors.
		/// </summary>
		private UIM Uim = null;

		/// <summary>
		/// Raw CAN IDs already in use. UpdateContent checks a bus's outgoing messages against it,
		/// and UpdateToolTip lists it, so both need Initialize to have set it first.
		/// </summary>
		private IEnumerable<uint> UsedABSCANIDs = null;
		private bool updateRequired = false;
		/// <summary>
		/// Extra entries offered in both channel drop-downs. One creates an evaluation condition
		/// source and the other a combination source.
		/// </summary>
		private readonly ClickListItem[] clickListItems;

		#endregion Class members

		#region Init

		/// <summary>
		/// The channel combos are filled on each DropDown, not here, so they list the platform's
		/// channels as they are when the list is opened.
		/// </summary>
		public MenuItemEditPanel()
		{
			InitializeComponent();

			cmbChannel.DropDown += FillCombobox;
			cmbHyperlink.DropDown += FillCombobox;

			toolTip.SetToolTip(this.btnABSBrowse, Resources.strTTMenuABSSelectFile);

			cmbDisplayType.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(XmlDisplayAlphaNumericElement.UserDisplayMode)));

			clickListItems = new ClickListItem[] {
				new ClickListItem(Resources.strAddCondition     , AddCondition<ConditionSourceEvaluation>  , App.Properties.Resources.AddCondition),
				new ClickListItem(Resources.strAddConditionCombination, AddCondition<ConditionSourceCombination>, App.Properties.Resources.AddCondition)
			};
		}

		#endregion Init

		#region Public methods

		internal void ElementUpdate(BoxElement element)
		{
			// This only marks the panel as stale. The refresh runs in OnIdle, so several changes
			// to the element or its children lead to one UpdateContent.
			if (element == this.element || element.isChild(this.element))
			{
				this.updateRequired = true;
			}
		}

		/// <summary>
		/// Unlike ElementUpdate, this refreshes at once. The argument must not be null, because
		/// UpdateContent reads its Name without checking.
		/// </summary>
		internal void ElementSelect(MenuElement element)
		{
			UpdateContent(element);
		}

		internal void OnIdle()
		{
			if (updateRequired)
			{
				// The flag is cleared before refreshing, so a change raised during UpdateContent
				// schedules another refresh instead of being lost.
				updateRequired = false;
				UpdateContent(element);
			}
		}

		#endregion Public methods

		#region Private methods

		/// <summary>
		/// The editor is looked up by the exact runtime type of item.Function, so a derived
		/// function type finds no entry and gets an empty panel. In that case the panel stays
		/// hidden, because SetControlEditState already hid it.
		/// </summary>
		private void SwitchEditControls(MenuItem item)
		{
			EditControl ctrl;

			if (!EditControls.TryGetValue(item.Function.GetType(), out ctrl))
			{
				pnlFunctionProperties.Controls.Clear();
				return;
			}

			// This is needed because SetControlEditState hid the panel along with every other
			// table child, and the MenuItem case does not list it.
			pnlFunctionProperties.Visible = true;

			// The cached editor is kept and rebound to the new item when it is already in the
			// panel. It is only re-added when the function type differs.
			if (pnlFunctionProperties.Controls.Contains(ctrl))
			{
				ctrl.Initialize(item, Uim);
			}
			else
			{
				pnlFunctionProperties.Controls.Clear();
				ctrl.Dock = DockStyle.Fill;
				ctrl.Initialize(item, Uim);
				pnlFunctionProperties.Controls.Add(ctrl);
			}
		}

		private void SetControlEditState(EditState state)
		{
			// The finally block resumes drawing even if SwitchEditControls or Initialize throws,
			// so the table is never left suspended.
			try
			{
				tlpMenuItem.SuspendDrawing();
				
				// For a protected element the controls are still shown but disabled. With no
				// element, editing is allowed.
				var writeProtected = element?.IsProtected(false) ?? false;

				foreach (Control c in tlpMenuItem.Controls)
				{
					c.Enabled = !writeProtected;
					// Every control is hidden first, and each state below makes only its own
					// controls visible. A control missing from a case stays hidden.
					c.Visible = false;
				}

				switch (state)
				{
				case EditState.MenuItem:
					var itemElement = element as MenuItem;
					tbName.Visible = lblName.Visible
					   = cmbFunction.Visible
					   = lblFunction.Visible
					   = cmbChannel.Visible
					   = lblChannel.Visible = true;

					lblDisplayType.Visible = cmbDisplayType.Visible = itemElement?.ChannelToDisplay != null;
					// Decimal places apply only when a channel is shown and the display type is
					// Numeric.
					lblDecimalPlaces.Visible = nudDecimalPlaces.Visible = itemElement?.ChannelToDisplay != null && itemElement.DisplayType == XmlDisplayAlphaNumericElement.UserDisplayMode.value;

					// itemElement is never null here, because UpdateContent picks the MenuItem
					// state only for a MenuItem element.
					SwitchEditControls(itemElement);
					break;
				case EditState.MenuPage:
					tbName.Visible = lblName.Visible = true;
					// The hyperlink row appears only for UIM version 2 or later.
					lblHyperlink.Visible = cmbHyperlink.Visible = pnlHyperlinkChannelInfo.Visible = Uim.Version >= 2;
					break;
				case EditState.MenuABS:
					tbName.Visible
					  = lblName.Visible
					  = lblABSBus.Visible
					  = cmbABSBus.Visible
					  = lblABSFile.Visible
					  = tbABSFileName.Visible
					  = btnABSBrowse.Visible = true;
					break;
				case EditState.Root:
					lblName.Visible = tbName.Visible = true;
					break;
				}
			}
			finally
			{
				tlpMenuItem.ResumeDrawing();
			}
		}

		#endregion Private methods

		#region Overrides

		/// <summary>
		/// Fills cmbFunction with one prototype of each function type. The chosen prototype later
		/// supplies a fresh instance through GetDefaultInstance. The info label shows the UIM's own
		/// text, or the default resource text when that is null.
		/// </summary>
		public void Initialize(PlatformLoggerPPM2 _platform, UIM uim, IEnumerable<uint> usedABSCANIDs)
		{
			this.platform = _platform;
			this.Uim = uim;
			this.UsedABSCANIDs = usedABSCANIDs;

			// element is still null at this point, so the root state shows only the name row,
			// enabled.
			this.SetControlEditState(EditState.Root);

			cmbFunction.Items.AddRange(new object[] { new MenuFunctionSpecialFunction(), new MenuFunctionTriggerEvent(), new MenuFunctionLabel() });

			this.pbxHyperlinkChannelInfo.Image      = App.Properties.Resources.info;
			this.lblHyperlinkChannelInfo.Text = Uim.InfoPanels.ButtonLink ?? App.Properties.Resources.strUimPageInfo;
		}

		/// <summary>
		/// Runs from the two click-list entries in the channel drop-downs. T decides which kind of
		/// condition source the platform creates.
		/// </summary>
		private void AddCondition<T>(object sender, ImageItemEventArgs e) where T : ConditionSourceBase
		{
			T src = platform.addPinlessSource<T>(this.ParentForm);

			// If no source was created, the combo box is left unchanged.
			if (src == null)
			{
				return;
			}

			// After a new source is created, the list is refilled and the channel of the new
			// source is selected.
			e.Control.fillItemList(new List<object>());
			e.Control.SelectedItem = src.getDirectBoxElement<Channel>();
		}

		#endregion Overrides

		#region GUI events

		/// <summary>
		/// Both channel combos share this handler, and the sender tells them apart.
		/// </summary>
		private void FillCombobox(object sender, EventArgs e)
		{
			var channels =  sender == cmbHyperlink ?
				platform.getAvailableInputBooleanChannels(AvailableChannelsMode.All) :
				platform.getAvailableInputChannels();
			// The leading empty string lets the user choose no channel. The hyperlink list offers
			// only boolean channels.
			var items = new List<object> { string.Empty };
			items.AddRange(channels);
			((ComboBoxEdit)sender).fillItemList(items, clickListItems);
		}

		/// <summary>
		/// The case order matters. A switch takes the first matching case, so the root-page case
		/// must come before the general MenuPage case. An element of any other type still gets its
		/// name shown, but the visible rows stay as they were.
		/// </summary>
		private void UpdateContent(MenuElement menuitem)
		{
			// Old error icons are cleared here because only the ABS branch sets new ones.
			this.errorProvider.Clear();

			this.element = menuitem;
			tbName.Text = element.Name;

			switch (element)
			{
			case MenuItem item:
				cmbFunction.Text = item.Function.ToString();
				// Setting SelectedItem here can raise the ValueChanged handlers. They compare with
				// the model's value and return, so loading an element records no command.
				cmbChannel.SelectedItem = item.ChannelToDisplay;
				cmbDisplayType.SelectedItem = item.DisplayType.GetDescription();
				// DecimalCount must lie within the control's range, 0 to the designer's Maximum of
				// 5, or the NumericUpDown Value setter throws.
				nudDecimalPlaces.Value = item.DecimalCount;
				this.SetControlEditState(EditState.MenuItem);
				break;

			case MenuPage page when element.IsRootElement:
				this.SetControlEditState(EditState.Root);
				break;

			case MenuPage page:
				cmbHyperlink.SelectedItem = page.HyperlinkChannel;
				this.SetControlEditState(EditState.MenuPage);
				break;

			case MenuABS abs:
				tbABSFileName.Text = abs.GetFileName();
				this.cmbABSBus.BeginUpdate();
				this.cmbABSBus.Items.Clear();
				// The bus list is rebuilt on each refresh so it matches the platform's current
				// buses. The combo sorts them itself.
				this.cmbABSBus.Items.AddRange(platform.getDirectBoxElementList<CanBus>().ToArray());
				this.cmbABSBus.EndUpdate();

				// This can be null. The SelectedItem check below runs first, so getVisibilityType
				// is only called on a bus that was found.
				var activeCanBus = abs.GetConfiguredCANBus();
				cmbABSBus.SelectedItem = activeCanBus;

				// The selection is null when the configured bus is not among the platform's buses,
				// or when no bus is configured.
				if (cmbABSBus.SelectedItem == null)
				{
					this.setError(cmbABSBus, Resources.strMenuABSMissingCANBus);
				}
				else if (activeCanBus.getVisibilityType() == VisibilityType.None)
				{
					this.setError(cmbABSBus, Resources.strCANBusDisabled);
				}
				else
				{
					// This finds the first outgoing CAN message on the bus whose raw ID is already
					// used. If the bus has no output container or no messages, no warning is set.
					var clash = activeCanBus.getDirectBoxElement<CanOutChannelContainer>()?.getDirectBoxElementList<CanMessage>()
					   ?.FirstOrDefault(x => UsedABSCANIDs.Contains(x.getRawCANId()));

					if (clash != null)
					{
						this.setError(cmbABSBus, string.Format(Resources.strCANIdDefined,
							clash.CanIdToHex, activeCanBus.getLogMessageName(), clash.getLogMessageName()));
					}
				}

				this.SetControlEditState(EditState.MenuABS);
				break;
			}
		}

		/// <summary>
		/// Puts the error icon to the left of the control. Its tooltip text is the message.
		/// </summary>
		private void setError(Control ctrl, string text)
		{
			this.errorProvider.SetIconAlignment(ctrl, ErrorIconAlignment.MiddleLeft);
			this.errorProvider.SetError(ctrl, text);
		}

		private void tbName_Validated(object sender, EventArgs e)
		{
			if (element != null && !Object.Equals(element.Name, tbName.Text))
			{
				// The rename goes through CmdStack, not directly, so it can be undone. No command
				// is recorded when the name is unchanged.
				CmdStack.add(new CmdValueChanged(element, "Name", element.Name, tbName.Text, null));
			}
		}

		private void CmbMenuItemChannelValueChanged(object sender, EventArgs e)
		{
			// The null case is handled by the type pattern: with no element, or a non-MenuItem
			// element, the handler returns.
			if (!(element is MenuItem itm) || Object.Equals(itm.ChannelToDisplay, cmbChannel.SelectedItem))
			{
				return;
			}

			CmdStack.add(new CmdValueChanged(element, "ChannelToDisplay", itm.ChannelToDisplay, cmbChannel.SelectedItem, null));
		}

		private void CmbHyperlinkChannelValueChanged(object sender, EventArgs e)
		{
			if (!(element is MenuPage page) || Object.Equals(page.HyperlinkChannel, cmbHyperlink.SelectedItem))
			{
				return;
			}

			CmdStack.add(new CmdValueChanged(element, "HyperlinkChannel", page.HyperlinkChannel, cmbHyperlink.SelectedItem, null));
		}

		/// <summary>
		/// Both channel combos share this handler. Only a BoxElement selection can be edited, so
		/// the leading empty-string entry does nothing. The combo is redrawn only when
		/// RequestEditing reports true.
		/// </summary>
		private void CmbEditButtonClicked(object sender, EventArgs e)
		{
			if (((sender as ComboBoxEdit)?.SelectedItem as BoxElement)?.RequestEditing(sender) ?? false)
			{
				((Control)sender).Refresh();
			}
		}

		private void cmbMenuItemFunction_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!(element is MenuItem itm))
			{
				return;
			}

			// Setting cmbFunction.Text in UpdateContent raises this event too. When the text
			// already names the current function, no command is recorded and the view is only
			// refreshed.
			if (cmbFunction.Text.Equals(itm.Function.ToString()))
			{
				UpdateContent(element);
				return;
			}

			// The combo entries are the prototypes added in Initialize, and GetDefaultInstance
			// supplies the object that becomes the item's new function. A null result returns
			// without recording a command.
			var fnc = ((MenuFunction)cmbFunction.SelectedItem).GetDefaultInstance();

			if (fnc == null)
			{
				return;
			}

			// The function change and the removal of trigger-channel links go onto the stack as
			// one CmdActionList, so a single undo reverts both.
			var cmdList = new List<ICmd>() { new CmdValueChanged(element, "Function", itm.Function, fnc, null) };

			// For the case when we use elements configured for other functions, those connections
			// need to be removed explicitly, so returning a list needed for consolidated command here
			var removeTriggeredCmdList = MenuElement.SynchronizeMenuTriggeredChannels(itm.getParent<Menu>(), cmdList);

			// The command's description names the new function. Undoing it restores both the old
			// function and the removed trigger links.
			CmdStack.add(new CmdActionList(removeTriggeredCmdList, string.Format(Resources.strMnuFncChg, fnc)));
		}

		private void CmbDisplayTypeSelectedIndexChanged(object sender, EventArgs e)
		{
			if (!(element is MenuItem itm))
			{
				return;
			}

			// This compares the list position with the enum value, so it relies on the combo items
			// being added in enum order, as the constructor does. On a match nothing has changed,
			// and only the view is refreshed.
			if (cmbDisplayType.SelectedIndex.Equals((int)itm.DisplayType))
			{
				UpdateContent(element);
				return;
			}

			// The index is cast back to the enum. For example, index 1 becomes the enum member
			// whose value is 1.
			CmdStack.add(new CmdValueChanged(element, "DisplayType",
				itm.DisplayType, (XmlDisplayAlphaNumericElement.UserDisplayMode)cmbDisplayType.SelectedIndex, string.Format(Resources.strUimTypeChg, cmbDisplayType.Text)));
		}

		private void NudDecimalPlacesValidated(object sender, EventArgs e)
		{
			// The value is compared as a decimal so that an unchanged value records no command.
			if (!(element is MenuItem itm) || nudDecimalPlaces.Value.Equals((decimal)itm.DecimalCount))
			{
				return;
			}

			CmdStack.add(new CmdValueChanged(element, "DecimalCount", itm.DecimalCount, (int)nudDecimalPlaces.Value, string.Format(Resources.strUimDecChg, nudDecimalPlaces.Value)));
		}

		private void tbName_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode.Equals(Keys.Return))
			{
				// Return commits the name at once instead of waiting for focus to leave the text
				// box. The key press is suppressed so the box does not receive it.
				e.SuppressKeyPress = true;
				tbName_Validated(sender, EventArgs.Empty);
			}
		}

		/// <summary>
		/// This is static and takes any owner window, so other code can show the same ABS file
		/// dialog.
		/// </summary>
		internal static string QueryABSFile(IWin32Window wnd, string fileName = null)
		{
			var fd = ApplicationPaths.GetOpenFileDlg();
			fd.Title = Resources.strMenuABSSelectFile;
			fd.Filter = Resources.strXmlFileFilter;

			try
			{
				// The dialog starts where the current file is. It preselects the file if it
				// exists, falls back to its folder, then to the Personal folder. A path that
				// cannot be parsed also falls back to the Personal folder.
				if (!String.IsNullOrEmpty(fileName))
				{
					var dirName = System.IO.Path.GetDirectoryName(fileName);

					if (System.IO.File.Exists(fileName))
					{
						fd.InitialDirectory = dirName;
						fd.FileName = System.IO.Path.GetFileName(fileName);
					}
					else if (System.IO.Directory.Exists(dirName))
					{
						fd.InitialDirectory = dirName;
					}
					else
					{
						fd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
					}
				}
			}
			catch
			{
				fd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}

			// A cancelled dialog returns null, which the caller treats as no selection.
			if (DialogResult.OK != fd.ShowDialog(wnd))
			{
				return null;
			}

			return fd.FileName;
		}

		/// <summary>
		/// The cast holds because the browse button is visible only in the MenuABS state. The
		/// chosen file is written with SetCfgContent, not through CmdStack. A failure shows the
		/// file name and the exception message.
		/// </summary>
		private void btnABSBrowse_Click(object sender, EventArgs e)
		{
			MenuABS itm = (MenuABS)this.element;
			var fileName = MenuItemEditPanel.QueryABSFile(this, itm.CfgFileName);

			try
			{
				// A cancel or an empty result leaves the configuration untouched.
				if (!String.IsNullOrEmpty(fileName))
				{
					itm.SetCfgContent(fileName);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this,
								String.Format(Resources.strMenuABSFileError, System.IO.Path.GetFileName(fileName), ex.Message),
								Application.ProductName,
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// SelectionChangeCommitted fires only on a user's choice, not when UpdateContent sets
		/// SelectedItem in code, so loading never records a command here.
		/// </summary>
		private void cmbABSBus_SelectionChangeCommitted(object sender, EventArgs e)
		{
			CanBus newBus = this.cmbABSBus.SelectedItem as CanBus;

			if (newBus == null)
			{
				return;
			}

			MenuABS itm = (MenuABS)this.element;

			// Choosing the bus that is already configured records no command.
			if (newBus.InterfaceIndex == itm.CANIdx)
			{
				return;
			}

			// A bus is stored by its InterfaceIndex in the element's CANIdx property.
			CmdStack.add(new CmdValueChanged(itm, "CANIdx", itm.CANIdx, newBus.InterfaceIndex, null));
		}

		#endregion GUI events

		/// <summary>
		/// Lists each used ID on its own line, as "- " followed by its hex form. For example, two
		/// IDs give two lines inside the strTTCANIDsUsed text.
		/// </summary>
		internal void UpdateToolTip()
		{
			var sb = new StringBuilder();

			foreach (var id in UsedABSCANIDs)
			{
				sb.AppendLine("- " + CanMessage.CanIdToHexStr(id));
			}

			// A null tooltip removes it when no CAN IDs are in use.
			this.toolTip.SetToolTip(this.lblABSBus, sb.Length > 0 ? string.Format(Resources.strTTCANIDsUsed, sb.ToString()) : null);
		}

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			// The active editor is detached first so it is not also disposed through the
			// child-control tree. All cached editors are then disposed here, because the others
			// were never parented.
			pnlFunctionProperties.Controls.Clear();

			foreach (var ctrl in EditControls.Values)
			{
				ctrl.Dispose();
			}

			EditControls.Clear();

			element = null;
			platform = null;

			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;
		private TableLayoutPanel tlpMenuItem;
		private Label lblChannel;
		private Label lblFunction;
		private MSRTextBox tbName;
		private ComboBox cmbFunction;
		private ComboBoxEdit cmbChannel;
		private Label lblDisplayType;
		private Label lblDecimalPlaces;
		private ComboBox cmbDisplayType;
		private NumericUpDown nudDecimalPlaces;
		private ComboBoxEdit cmbHyperlink;
		private Panel pnlFunctionProperties;
		private PictureBox pbxHyperlinkChannelInfo;
		private DevExpress.XtraEditors.LabelControl lblHyperlinkChannelInfo;
		private Label lblName;
		private Label lblHyperlink;
		private DevExpress.XtraEditors.PanelControl pnlHyperlinkChannelInfo;
		private Label lblABSBus;
		private ComboBoxImage cmbABSBus;
		private Label lblABSFile;
		private Label tbABSFileName;
		private Button btnABSBrowse;
		private ErrorProvider errorProvider;
		private ToolTip toolTip;

		/// <summary>
		/// Builds a 4-column, 9-row table. The rows are name (0), hyperlink (1), hyperlink info
		/// (2), ABS file (3), ABS bus (4), function (5), display channel (6), display type (7) and
		/// decimal places (8). The function properties panel spans rows 5 to 8 in columns 2 and 3,
		/// and the event handlers are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pbxHyperlinkChannelInfo = new PictureBox();
			this.lblHyperlinkChannelInfo = new DevExpress.XtraEditors.LabelControl();
			this.lblName = new Label();
			this.lblHyperlink = new Label();
			this.tlpMenuItem = new TableLayoutPanel();
			this.pnlHyperlinkChannelInfo = new DevExpress.XtraEditors.PanelControl();
			this.pnlFunctionProperties = new Panel();
			this.lblFunction = new Label();
			this.tbName = new MSRTextBox();
			this.cmbHyperlink = new ComboBoxEdit();
			this.cmbFunction = new ComboBox();
			this.lblChannel = new Label();
			this.cmbChannel = new ComboBoxEdit();
			this.lblDisplayType = new Label();
			this.cmbDisplayType = new ComboBox();
			this.lblDecimalPlaces = new Label();
			this.nudDecimalPlaces = new NumericUpDown();
			this.lblABSFile = new Label();
			this.tbABSFileName = new Label();
			this.btnABSBrowse = new Button();
			this.cmbABSBus = new ComboBoxImage();
			this.lblABSBus = new Label();
			this.errorProvider = new ErrorProvider(this.components);
			this.toolTip = new ToolTip(this.components);
			TableLayoutPanel tlpInfo = new TableLayoutPanel();
			tlpInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbxHyperlinkChannelInfo)).BeginInit();
			this.tlpMenuItem.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pnlHyperlinkChannelInfo)).BeginInit();
			this.pnlHyperlinkChannelInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudDecimalPlaces)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// tlpInfo
			// 
			tlpInfo.AutoSize = true;
			tlpInfo.ColumnCount = 2;
			tlpInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
			tlpInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tlpInfo.Controls.Add(this.pbxHyperlinkChannelInfo, 0, 0);
			tlpInfo.Controls.Add(this.lblHyperlinkChannelInfo, 1, 0);
			tlpInfo.Dock = DockStyle.Top;
			tlpInfo.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
			tlpInfo.Location = new Point(3, 3);
			tlpInfo.Name = "tlpInfo";
			tlpInfo.RowCount = 1;
			tlpInfo.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tlpInfo.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			tlpInfo.Size = new Size(361, 20);
			tlpInfo.TabIndex = 0;
			// 
			// pbxHyperlinkChannelInfo
			// 
			this.pbxHyperlinkChannelInfo.Location = new Point(2, 2);
			this.pbxHyperlinkChannelInfo.Margin = new Padding(2);
			this.pbxHyperlinkChannelInfo.Name = "pbxHyperlinkChannelInfo";
			this.pbxHyperlinkChannelInfo.Size = new Size(16, 16);
			this.pbxHyperlinkChannelInfo.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbxHyperlinkChannelInfo.TabIndex = 0;
			this.pbxHyperlinkChannelInfo.TabStop = false;
			// 
			// lblHyperlinkChannelInfo
			// 
			this.lblHyperlinkChannelInfo.AllowHtmlString = true;
			this.lblHyperlinkChannelInfo.Appearance.Options.UseTextOptions = true;
			this.lblHyperlinkChannelInfo.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.lblHyperlinkChannelInfo.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
			this.lblHyperlinkChannelInfo.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.lblHyperlinkChannelInfo.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.lblHyperlinkChannelInfo.AutoEllipsis = true;
			this.lblHyperlinkChannelInfo.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lblHyperlinkChannelInfo.Dock = DockStyle.Fill;
			this.lblHyperlinkChannelInfo.Location = new Point(23, 3);
			this.lblHyperlinkChannelInfo.Name = "lblHyperlinkChannelInfo";
			this.lblHyperlinkChannelInfo.Size = new Size(335, 14);
			this.lblHyperlinkChannelInfo.TabIndex = 1;
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.FlatStyle = FlatStyle.System;
			this.lblName.Location = new Point(3, 6);
			this.lblName.Margin = new Padding(3, 6, 60, 0);
			this.lblName.Name = "lblName";
			this.lblName.Size = new Size(38, 13);
			this.lblName.TabIndex = 1;
			this.lblName.Text = "Name:";
			// 
			// lblHyperlink
			// 
			this.lblHyperlink.AutoSize = true;
			this.lblHyperlink.FlatStyle = FlatStyle.System;
			this.lblHyperlink.Location = new Point(3, 32);
			this.lblHyperlink.Margin = new Padding(3, 6, 3, 0);
			this.lblHyperlink.Name = "lblHyperlink";
			this.lblHyperlink.Size = new Size(54, 13);
			this.lblHyperlink.TabIndex = 2;
			this.lblHyperlink.Text = "Hyperlink:";
			// 
			// tlpMenuItem
			// 
			this.tlpMenuItem.AutoSize = true;
			this.tlpMenuItem.ColumnCount = 4;
			this.tlpMenuItem.ColumnStyles.Add(new ColumnStyle());
			this.tlpMenuItem.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
			this.tlpMenuItem.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
			this.tlpMenuItem.ColumnStyles.Add(new ColumnStyle());
			this.tlpMenuItem.Controls.Add(this.pnlHyperlinkChannelInfo, 1, 2);
			this.tlpMenuItem.Controls.Add(this.pnlFunctionProperties, 2, 5);
			this.tlpMenuItem.Controls.Add(this.lblFunction, 0, 5);
			this.tlpMenuItem.Controls.Add(this.tbName, 1, 0);
			this.tlpMenuItem.Controls.Add(this.lblName, 0, 0);
			this.tlpMenuItem.Controls.Add(this.cmbHyperlink, 1, 1);
			this.tlpMenuItem.Controls.Add(this.cmbFunction, 1, 5);
			this.tlpMenuItem.Controls.Add(this.lblChannel, 0, 6);
			this.tlpMenuItem.Controls.Add(this.cmbChannel, 1, 6);
			this.tlpMenuItem.Controls.Add(this.lblDisplayType, 0, 7);
			this.tlpMenuItem.Controls.Add(this.cmbDisplayType, 1, 7);
			this.tlpMenuItem.Controls.Add(this.lblDecimalPlaces, 0, 8);
			this.tlpMenuItem.Controls.Add(this.nudDecimalPlaces, 1, 8);
			this.tlpMenuItem.Controls.Add(this.lblABSFile, 0, 3);
			this.tlpMenuItem.Controls.Add(this.lblHyperlink, 0, 1);
			this.tlpMenuItem.Controls.Add(this.tbABSFileName, 1, 3);
			this.tlpMenuItem.Controls.Add(this.btnABSBrowse, 3, 3);
			this.tlpMenuItem.Controls.Add(this.cmbABSBus, 1, 4);
			this.tlpMenuItem.Controls.Add(this.lblABSBus, 0, 4);
			this.tlpMenuItem.Dock = DockStyle.Fill;
			this.tlpMenuItem.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
			this.tlpMenuItem.Location = new Point(0, 0);
			this.tlpMenuItem.Name = "tlpMenuItem";
			this.tlpMenuItem.RowCount = 9;
			this.tlpMenuItem.RowStyles.Add(new RowStyle());
			this.tlpMenuItem.RowStyles.Add(new RowStyle());
			this.tlpMenuItem.RowStyles.Add(new RowStyle());
			this.tlpMenuItem.RowStyles.Add(new RowStyle());
			this.tlpMenuItem.RowStyles.Add(new RowStyle());
			this.tlpMenuItem.RowStyles.Add(new RowStyle());
			this.tlpMenuItem.RowStyles.Add(new RowStyle());
			this.tlpMenuItem.RowStyles.Add(new RowStyle());
			this.tlpMenuItem.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tlpMenuItem.Size = new Size(474, 360);
			this.tlpMenuItem.TabIndex = 0;
			// 
			// pnlHyperlinkChannelInfo
			// 
			this.pnlHyperlinkChannelInfo.Appearance.BackColor = SystemColors.Info;
			this.pnlHyperlinkChannelInfo.Appearance.Options.UseBackColor = true;
			this.pnlHyperlinkChannelInfo.AutoSize = true;
			this.pnlHyperlinkChannelInfo.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.tlpMenuItem.SetColumnSpan(this.pnlHyperlinkChannelInfo, 3);
			this.pnlHyperlinkChannelInfo.Controls.Add(tlpInfo);
			this.pnlHyperlinkChannelInfo.Dock = DockStyle.Top;
			this.pnlHyperlinkChannelInfo.Location = new Point(104, 58);
			this.pnlHyperlinkChannelInfo.LookAndFeel.UseDefaultLookAndFeel = false;
			this.pnlHyperlinkChannelInfo.LookAndFeel.UseWindowsXPTheme = true;
			this.pnlHyperlinkChannelInfo.Name = "pnlHyperlinkChannelInfo";
			this.pnlHyperlinkChannelInfo.Size = new Size(367, 26);
			this.pnlHyperlinkChannelInfo.TabIndex = 4;
			// 
			// pnlFunctionProperties
			// 
			this.pnlFunctionProperties.AutoSize = true;
			this.tlpMenuItem.SetColumnSpan(this.pnlFunctionProperties, 2);
			this.pnlFunctionProperties.Dock = DockStyle.Fill;
			this.pnlFunctionProperties.Location = new Point(305, 143);
			this.pnlFunctionProperties.Margin = new Padding(0);
			this.pnlFunctionProperties.Name = "pnlFunctionProperties";
			this.tlpMenuItem.SetRowSpan(this.pnlFunctionProperties, 4);
			this.pnlFunctionProperties.Size = new Size(169, 217);
			this.pnlFunctionProperties.TabIndex = 20;
			// 
			// lblFunction
			// 
			this.lblFunction.AutoSize = true;
			this.lblFunction.FlatStyle = FlatStyle.System;
			this.lblFunction.Location = new Point(3, 149);
			this.lblFunction.Margin = new Padding(3, 6, 3, 0);
			this.lblFunction.Name = "lblFunction";
			this.lblFunction.Size = new Size(51, 13);
			this.lblFunction.TabIndex = 12;
			this.lblFunction.Text = "Function:";
			// 
			// tbName
			// 
			this.tlpMenuItem.SetColumnSpan(this.tbName, 3);
			this.tbName.Dock = DockStyle.Top;
			this.tbName.Location = new Point(104, 3);
			this.tbName.Name = "tbName";
			this.tbName.Size = new Size(367, 20);
			this.tbName.TabIndex = 2;
			this.tbName.KeyDown += new KeyEventHandler(this.tbName_KeyDown);
			this.tbName.Validated += new EventHandler(this.tbName_Validated);
			// 
			// cmbHyperlink
			// 
			this.cmbHyperlink.BackColor = Color.Transparent;
			this.tlpMenuItem.SetColumnSpan(this.cmbHyperlink, 3);
			this.cmbHyperlink.Dock = DockStyle.Top;
			this.cmbHyperlink.Location = new Point(104, 29);
			this.cmbHyperlink.MnemonicControl = null;
			this.cmbHyperlink.Name = "cmbHyperlink";
			this.cmbHyperlink.Size = new Size(367, 23);
			this.cmbHyperlink.TabIndex = 3;
			this.cmbHyperlink.EditButton_Clicked += new EventHandler(this.CmbEditButtonClicked);
			this.cmbHyperlink.ValueChanged += new EventHandler(this.CmbHyperlinkChannelValueChanged);
			// 
			// cmbFunction
			// 
			this.cmbFunction.Dock = DockStyle.Top;
			this.cmbFunction.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbFunction.FormattingEnabled = true;
			this.cmbFunction.Location = new Point(104, 146);
			this.cmbFunction.Name = "cmbFunction";
			this.cmbFunction.Size = new Size(198, 21);
			this.cmbFunction.TabIndex = 13;
			this.cmbFunction.SelectedIndexChanged += new EventHandler(this.cmbMenuItemFunction_SelectedIndexChanged);
			// 
			// lblChannel
			// 
			this.lblChannel.AutoSize = true;
			this.lblChannel.FlatStyle = FlatStyle.System;
			this.lblChannel.Location = new Point(3, 176);
			this.lblChannel.Margin = new Padding(3, 6, 3, 0);
			this.lblChannel.Name = "lblChannel";
			this.lblChannel.Size = new Size(85, 13);
			this.lblChannel.TabIndex = 14;
			this.lblChannel.Text = "Display channel:";
			// 
			// cmbChannel
			// 
			this.cmbChannel.BackColor = Color.Transparent;
			this.cmbChannel.Dock = DockStyle.Top;
			this.cmbChannel.Location = new Point(104, 173);
			this.cmbChannel.MnemonicControl = null;
			this.cmbChannel.Name = "cmbChannel";
			this.cmbChannel.Size = new Size(198, 23);
			this.cmbChannel.TabIndex = 15;
			this.cmbChannel.EditButton_Clicked += new EventHandler(this.CmbEditButtonClicked);
			this.cmbChannel.ValueChanged += new EventHandler(this.CmbMenuItemChannelValueChanged);
			// 
			// lblDisplayType
			// 
			this.lblDisplayType.AutoSize = true;
			this.lblDisplayType.FlatStyle = FlatStyle.System;
			this.lblDisplayType.Location = new Point(3, 205);
			this.lblDisplayType.Margin = new Padding(3, 6, 3, 0);
			this.lblDisplayType.Name = "lblDisplayType";
			this.lblDisplayType.Size = new Size(67, 13);
			this.lblDisplayType.TabIndex = 16;
			this.lblDisplayType.Text = "Display type:";
			// 
			// cmbDisplayType
			// 
			this.cmbDisplayType.Dock = DockStyle.Top;
			this.cmbDisplayType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbDisplayType.FlatStyle = FlatStyle.System;
			this.cmbDisplayType.FormattingEnabled = true;
			this.cmbDisplayType.Location = new Point(104, 202);
			this.cmbDisplayType.Name = "cmbDisplayType";
			this.cmbDisplayType.Size = new Size(198, 21);
			this.cmbDisplayType.TabIndex = 17;
			this.cmbDisplayType.SelectedIndexChanged += new EventHandler(this.CmbDisplayTypeSelectedIndexChanged);
			// 
			// lblDecimalPlaces
			// 
			this.lblDecimalPlaces.AutoSize = true;
			this.lblDecimalPlaces.FlatStyle = FlatStyle.System;
			this.lblDecimalPlaces.Location = new Point(3, 232);
			this.lblDecimalPlaces.Margin = new Padding(3, 6, 3, 0);
			this.lblDecimalPlaces.Name = "lblDecimalPlaces";
			this.lblDecimalPlaces.Size = new Size(82, 13);
			this.lblDecimalPlaces.TabIndex = 18;
			this.lblDecimalPlaces.Text = "Decimal places:";
			// 
			// nudDecimalPlaces
			// 
			this.nudDecimalPlaces.Dock = DockStyle.Top;
			this.nudDecimalPlaces.Location = new Point(104, 229);
			this.nudDecimalPlaces.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
			this.nudDecimalPlaces.Name = "nudDecimalPlaces";
			this.nudDecimalPlaces.Size = new Size(198, 20);
			this.nudDecimalPlaces.TabIndex = 19;
			this.nudDecimalPlaces.Validated += new EventHandler(this.NudDecimalPlacesValidated);
			// 
			// lblABSFile
			// 
			this.lblABSFile.AutoSize = true;
			this.lblABSFile.FlatStyle = FlatStyle.System;
			this.lblABSFile.Location = new Point(3, 93);
			this.lblABSFile.Margin = new Padding(3, 6, 3, 0);
			this.lblABSFile.Name = "lblABSFile";
			this.lblABSFile.Size = new Size(68, 13);
			this.lblABSFile.TabIndex = 5;
			this.lblABSFile.Text = "Error text file:";
			// 
			// tbABSFileName
			// 
			this.tbABSFileName.BackColor = SystemColors.Window;
			this.tbABSFileName.BorderStyle = BorderStyle.FixedSingle;
			this.tlpMenuItem.SetColumnSpan(this.tbABSFileName, 2);
			this.tbABSFileName.Dock = DockStyle.Top;
			this.tbABSFileName.Location = new Point(104, 91);
			this.tbABSFileName.Margin = new Padding(3, 4, 3, 3);
			this.tbABSFileName.Name = "tbABSFileName";
			this.tbABSFileName.Size = new Size(334, 20);
			this.tbABSFileName.TabIndex = 6;
			// 
			// btnABSBrowse
			// 
			this.btnABSBrowse.AutoSize = true;
			this.btnABSBrowse.Location = new Point(444, 90);
			this.btnABSBrowse.Name = "btnABSBrowse";
			this.btnABSBrowse.Size = new Size(26, 23);
			this.btnABSBrowse.TabIndex = 7;
			this.btnABSBrowse.Text = "...";
			this.btnABSBrowse.UseVisualStyleBackColor = true;
			this.btnABSBrowse.Click += new EventHandler(this.btnABSBrowse_Click);
			// 
			// cmbABSBus
			// 
			this.cmbABSBus.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbABSBus.FlatStyle = FlatStyle.System;
			this.cmbABSBus.FormattingEnabled = true;
			this.cmbABSBus.Location = new Point(104, 119);
			this.cmbABSBus.Name = "cmbABSBus";
			this.cmbABSBus.Size = new Size(168, 21);
			this.cmbABSBus.Sorted = true;
			this.cmbABSBus.TabIndex = 9;
			this.cmbABSBus.SelectionChangeCommitted += new EventHandler(this.cmbABSBus_SelectionChangeCommitted);
			// 
			// lblABSBus
			// 
			this.lblABSBus.AutoSize = true;
			this.lblABSBus.FlatStyle = FlatStyle.System;
			this.lblABSBus.Location = new Point(3, 122);
			this.lblABSBus.Margin = new Padding(3, 6, 3, 0);
			this.lblABSBus.Name = "lblABSBus";
			this.lblABSBus.Size = new Size(53, 13);
			this.lblABSBus.TabIndex = 8;
			this.lblABSBus.Text = "CAN Bus:";
			// 
			// errorProvider
			// 
			this.errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
			this.errorProvider.ContainerControl = this;
			// 
			// MenuItemEditPanel
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.tlpMenuItem);
			this.Name = "MenuItemEditPanel";
			this.Size = new Size(474, 360);
			tlpInfo.ResumeLayout(false);
			tlpInfo.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbxHyperlinkChannelInfo)).EndInit();
			this.tlpMenuItem.ResumeLayout(false);
			this.tlpMenuItem.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pnlHyperlinkChannelInfo)).EndInit();
			this.pnlHyperlinkChannelInfo.ResumeLayout(false);
			this.pnlHyperlinkChannelInfo.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudDecimalPlaces)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
