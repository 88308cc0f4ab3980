/*
 * Shows and edits one selected menu element in a WinForms panel: for a menu item, its name,
 * function, displayed channel, display type and decimal places; for a menu page, its name and
 * hyperlink channel. Selection arrives through ElementSelect, which passes the first selected
 * element to UpdateContent. ElementUpdate only raises a flag, which OnIdle later turns into a
 * single refresh of the same element. Each user edit is compared with the element's current value
 * and, if it differs, is pushed onto CmdStack as a command instead of being written to the
 * element. The channel combo boxes are filled from the platform device, refilled each time they
 * drop down, and carry extra entries that create new condition channels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Properties;
using TorleTo.Display.Menu;
using TorleTo.Display.Menu.Controls;
using TorleTo.Display.Menu.Functions;
using GardeVik;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.Signals;
using MenuItem = TorleTo.Display.Menu.MenuItem;

namespace DisplayCtrl.GuiLayer.UserControls.Menu
{
    [System.ComponentModel.DesignTimeVisible(false)]
    internal sealed partial class MenuItemEditPanel : UserControl, IElementChanged
    {
        /// <summary>
        /// The element currently shown; null means nothing is selected. Handlers cast it to
        /// MenuItem or MenuPage and ignore the edit when the cast fails.
        /// </summary>
        private MenuElement item;
        /// <summary>
        /// Supplies the channel lists and creates new condition sources. While it is null, the
        /// channel lists hold only the empty entry and adding a condition does nothing.
        /// </summary>
        private IPlatform platformDevice;
        /// <summary>
        /// Set by ElementUpdate and cleared by OnIdle, so any number of updates between two idle
        /// calls cause only one refresh.
        /// </summary>
        private bool updateRequired;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tblMenuItem;
        private System.Windows.Forms.Label lblConfiguration;
        private System.Windows.Forms.Label lblMenuItemChannel;
        private System.Windows.Forms.Label lblMenuItemFunction;
        private GardeVik.MSRTextBox txtMenuItemName;
        private System.Windows.Forms.ComboBox cmbMenuItemFunction;
        private GardeVik.ComboBoxEdit cmbMenuItemChannel;
        private System.Windows.Forms.Label lblDisplayType;
        private System.Windows.Forms.Label lblDecimalPlaces;
        private System.Windows.Forms.ComboBox cmbDisplayType;
        private System.Windows.Forms.NumericUpDown nudDecimalPlaces;
        private GardeVik.ComboBoxEdit cmbHyperlink;
        /// <summary>
        /// Hosts the edit control of the current item's function; UpdateContent swaps its content
        /// and OnHandleDestroyed empties it.
        /// </summary>
        private System.Windows.Forms.Panel pnlFunctionProperties;
        private System.Windows.Forms.PictureBox pbxHyperlinkChannelInfo;
        private DevExpress.XtraEditors.LabelControl lblHyperlinkChannelInfo;
        private System.Windows.Forms.Label lblMenuItemName;
        private System.Windows.Forms.Label lblHyperlink;
        private DevExpress.XtraEditors.PanelControl pnlHyperlinkChannelInfo;

        public MenuItemEditPanel()
        {
            this.InitializeComponent();
        }

        #region IBEGuiObserver

        /// <inheritdoc />
        public bool WantsToBeNotified { get { return true; } }

        /// <inheritdoc />
        public void ElementUpdate(BoxElement element, BoxElementAction action)
        {
            // Only marks the panel as stale, so a burst of element changes does not rebuild the
            // controls once per change.
            this.updateRequired = true;
        }

        /// <inheritdoc />
        public void ElementSelect(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            // Only the first element of the selection is shown; a first key that is not a
            // MenuElement becomes null and empties the panel.
            this.UpdateContent(boxElementSet.getFirstKey() as MenuElement);
        }
        #endregion

        /// <inheritdoc />
        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Detaches the drop-down refill handlers that InitializeChannelComboBox attaches.
            this.cmbMenuItemChannel.DropDown -= this.FillMenuItemChannelCombobox;
            this.cmbHyperlink.DropDown -= this.FillMenuItemChannelCombobox;
            // Controls.Clear removes the hosted function editor without disposing it, so a later
            // Dispose of this panel does not dispose a control that belongs to the item's
            // function.
            this.pnlFunctionProperties.Controls.Clear();
            base.OnHandleDestroyed(e);
        }

        /// <inheritdoc />
        public void OnIdle()
        {
            if (this.updateRequired)
            {
                // Cleared before the refresh, so an update raised during UpdateContent marks the
                // panel stale again instead of being lost.
                this.updateRequired = false;
                this.UpdateContent(this.item);
            }
        }

        /// <summary>
        ///   Adds a new <see cref="ConditionSourceEvaluation"/> to the Channel object.
        /// </summary>
        /// <param name="sender"> The object creating this event. </param>
        /// <param name="e"> The details of this event. </param>
        private void AddChannelCondition(object sender, EventArgs e)
        {
            // The click may come from the searchable list inside the drop-down; in that case, the
            // combo box that owns the list is the one to refill.
            var combobox = sender as TorvirixSearchableListBox;
            if (combobox != null) sender = combobox.DropDownControl;
            this.AddChannelCondition<ConditionSourceEvaluation>(sender as ComboBoxEdit);
        }

        /// <summary>
        ///   Adds a new <see cref="ConditionSourceCombination"/> to the Channel object.
        /// </summary>
        /// <param name="sender"> The object creating this event. </param>
        /// <param name="e"> The details of this event. </param>
        private void AddChannelConditionCombination(object sender, EventArgs e)
        {
            var combobox = sender as TorvirixSearchableListBox;
            if (combobox != null) sender = combobox.DropDownControl;
            this.AddChannelCondition<ConditionSourceCombination>(sender as ComboBoxEdit);
        }

        /// <summary>
        ///   Adds a new channel condition to the specified channel.
        /// </summary>
        /// <typeparam name="T"> A ConditionSourceEvaluation or a ConditionSourceCombination type. </typeparam>
        /// <param name="channelCombobox"> The expression combo box. </param>
        private void AddChannelCondition<T>(ComboBoxEdit channelCombobox) where T : ConditionSourceBase
        {
            // Add the element
            var newConditionSource = this.platformDevice?.addPinlessSource<T>(this.ParentForm);
            // With no platform device, or when addPinlessSource returns null, the combo box is
            // left unchanged.
            if (newConditionSource == null)
            {
                return;
            }

            // Make it visible
            this.FillChannelCombobox(channelCombobox);
            // The list is refilled first so that the new source's channel is among the items
            // before it is selected.
            channelCombobox.SelectedItem = newConditionSource.getDirectBoxElement<Channel>();
        }

        /// <summary>
        ///   Fills the channel comboboxes with all available input channels and the display type combobox with its modes.
        /// </summary>
        private void InitializeChannelComboBox()
        {
            // Both boxes get the two entries that create a condition or a condition combination;
            // the hyperlink list is limited to boolean channels.
            this.FillChannelCombobox(this.cmbMenuItemChannel, new List<ClickListItem>
                {
                    new ClickListItem(Resources.strAddCondition, this.AddChannelCondition, Resources.add_condition_channel),
                    new ClickListItem(Resources.strAddConditionCombination, this.AddChannelConditionCombination, Resources.add_condition_channel)
                });
            this.FillChannelCombobox(this.cmbHyperlink, new List<ClickListItem>
                {
                    new ClickListItem(Resources.strAddCondition, this.AddChannelCondition, Resources.add_condition_channel),
                    new ClickListItem(Resources.strAddConditionCombination, this.AddChannelConditionCombination, Resources.add_condition_channel)
                },
                true);
            // Refilling on every drop-down picks up channels added or removed since the last fill.
            this.cmbMenuItemChannel.DropDown += this.FillMenuItemChannelCombobox;
            this.cmbHyperlink.DropDown += this.FillMenuItemChannelCombobox;

            this.cmbDisplayType.Items.Clear();
            // The items are the enum descriptions in array order. The display-type handler treats
            // the selected index as the enum's numeric value, so index 2 must describe the member
            // whose value is 2.
            this.cmbDisplayType.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(XmlDisplayAlphaNumericElement.UserDisplayMode)));
        }

        /// <summary>
        ///   Fills the menu item channel combobox with all available input channels.
        /// </summary>
        private void FillMenuItemChannelCombobox(object sender, EventArgs e)
        {
            // The hyperlink box is recognised by reference, so it keeps its boolean-only filter on
            // each refill; no click items are passed here.
            this.FillChannelCombobox(sender as ComboBoxEdit, null, sender == this.cmbHyperlink);
        }

        /// <summary>
        /// Builds the list for fillItemList from the platform's channels (all input channels, or
        /// only boolean ones), puts an empty string first, and appends any click items given.
        /// </summary>
        private void FillChannelCombobox(ComboBoxEdit channelCombobox, List<ClickListItem> clickListItems = null, bool onlyBooleanChannels = false)
        {
            List<object> items = new List<object>();
            if (this.platformDevice != null)
            {
                if (onlyBooleanChannels)
                {
                    items.AddRange(this.platformDevice.getAvailableInputBooleanChannels(AvailableChannelsMode.AllChannelsAndChannelConditionsAllowed, false, true, null).ToArray());
                }
                else
                {
                    items.AddRange(this.platformDevice.getAvailableInputChannels(AvailableChannelsMode.AllChannelsAndChannelConditionsAllowed, false, true, null).ToArray());
                }
            }
            // The empty string at index 0 is the entry for no channel. It is present even without
            // a platform device, where it is the only item.
            items.Insert(0, string.Empty);
            if (clickListItems == null)
            {
                channelCombobox.fillItemList(items);
            }
            else
            {
                channelCombobox.fillItemList(items, clickListItems.ToArray());
            }
        }

        /// <summary>
        ///   Updates the content of this control to display the specified menu item. If it is null, this user control will be empty.
        /// </summary>
        /// <param name="menuitem"> The item to display. </param>
        private void UpdateContent(MenuElement menuitem)
        {
            // Stored before the null check, so a null selection also clears the item that the
            // handlers and OnIdle work on.
            this.item = menuitem;
            if (this.item == null)
            {
                this.lblConfiguration.Text = Resources.strMenuItemEditorDescriptionNoItem;
                this.SetControlEditState(EditState.None);
                return;
            }

            this.lblConfiguration.Text = string.Format(Resources.strMenuItemEditorDescription, this.item.Name);

            // Name
            this.txtMenuItemName.Text = this.item.Name;

            // MenuItem is tested first. An element that is neither a MenuItem nor a MenuPage gets
            // only its description and name shown, and the edit state is left unchanged.
            MenuItem value = this.item as MenuItem;
            if (value != null)
            {
                // Function
                this.cmbMenuItemFunction.Text = value.Function.ToString();
                this.cmbMenuItemChannel.SelectedItem = value.ChannelToDisplay;
                this.cmbDisplayType.SelectedItem = EnumDesc.GetDescription(value.DisplayType);
                this.nudDecimalPlaces.Value = value.DecimalCount;

                // Editor
                Control control = value.Function.EditControl as Control;
                // A function without an edit control leaves the properties panel empty.
                if (control == null)
                {
                    this.pnlFunctionProperties.Controls.Clear();
                }
                else
                {
                    // The hosted control is replaced only when it differs, so refreshing the same
                    // function keeps it in place. Initialize still runs on every call, so the
                    // editor reflects the current item.
                    if (!this.pnlFunctionProperties.Controls.Contains(control))
                    {
                        this.pnlFunctionProperties.Controls.Clear();
                        this.pnlFunctionProperties.Controls.Add(control);
                        control.Dock = DockStyle.Fill;
                    }
                    ((IEditControl)control).Initialize(this.item as MenuItem);
                }

                this.SetControlEditState(EditState.MenuItem);
                return;
            }

            MenuPage page = this.item as MenuPage;
            if (page != null)
            {
                // Pages expose only the hyperlink channel besides the name.
                this.cmbHyperlink.SelectedItem = page.HyperlinkChannel;
                this.SetControlEditState(EditState.MenuPage);
            }
        }

        /// <summary>
        ///   Occurs when the txtMenuItemName loses the focus. Executes the change command.
        /// </summary>
        /// <param name="sender"> The object creating this event. </param>
        /// <param name="e"> The details of this event. </param>
        private void TxtMenuItemNameValidated(object sender, EventArgs e)
        {
            // When the text matches the current name, no command is pushed, so leaving the box
            // without editing adds nothing to the command stack.
            if (this.item != null && !Equals(this.item.Name, this.txtMenuItemName.Text))
            {
                // The rename is recorded with its old and new values, so it goes through the
                // command stack rather than setting Name directly.
                CmdStack.add(new CmdValueChanged(this.item, "Name", this.item.Name, this.txtMenuItemName.Text), true);
            }
        }
    
        /// <summary>
        ///   Occurs when the cmbMenuItemChannel index has changed. Executes the change command.
        /// </summary>
        /// <param name="sender"> The object creating this event. </param>
        /// <param name="e"> The details of this event. </param>
        private void CmbMenuItemChannelValueChanged(object sender, EventArgs e)
        {
            // Only a MenuItem has a channel to display. For a page or an empty selection the
            // change is ignored, and picking the current channel pushes nothing.
            var localItem = this.item as MenuItem;
            if (localItem != null && !Equals(localItem.ChannelToDisplay, this.cmbMenuItemChannel.SelectedItem))
            {
                CmdStack.add(new CmdValueChanged(this.item, "ChannelToDisplay", localItem.ChannelToDisplay, this.cmbMenuItemChannel.SelectedItem), true);
            }
        }

        private void CmbHyperlinkChannelValueChanged(object sender, EventArgs e)
        {
            // Same pattern as the channel handler, applied to a MenuPage's hyperlink channel; the
            // pattern match both tests and casts the element.
            if (this.item is MenuPage localItem && !Equals(localItem.HyperlinkChannel, this.cmbHyperlink.SelectedItem))
            {
                CmdStack.add(new CmdValueChanged(this.item, "HyperlinkChannel", localItem.HyperlinkChannel, this.cmbHyperlink.SelectedItem), true);
            }
        }

        /// <summary>
        /// Shared by the edit buttons of both channel boxes. It opens the selected element for
        /// editing and redraws the box only when RequestEditing returns true.
        /// </summary>
        private void CmbEditButtonClicked(object sender, EventArgs e)
        {
            var cb = sender as ComboBoxEdit;
            // A selected empty string or null is not a BoxElement and is ignored.
            if (cb?.SelectedItem is BoxElement element && element.RequestEditing(sender))
            {
                cb.Refresh();
            }
        }

        /// <summary>
        ///   Occurs when the cmbMenuItemFunction index has changed. Executes the change command.
        /// </summary>
        /// <param name="sender"> The object creating this event. </param>
        /// <param name="e"> The details of this event. </param>
        private void cmbMenuItemFunction_SelectedIndexChanged(object sender, EventArgs e)
        {
            MenuItem localItem = this.item as MenuItem;
            if (localItem != null)
            {
                // When the chosen text equals the current function, nothing is pushed.
                // UpdateContent then redisplays the item, including re-initialising the function's
                // editor.
                if (this.cmbMenuItemFunction.Text.Equals(localItem.Function.ToString()))
                {
                    this.UpdateContent(this.item);
                    return;
                }
                // The selected entry is cast to MenuFunction, and GetDefaultInstance supplies the
                // new value; a null instance pushes nothing.
                MenuFunction function = ((MenuFunction)this.cmbMenuItemFunction.SelectedItem).GetDefaultInstance();
                if (function != null)
                {
                    List<ICmd> commands = new List<ICmd>
                    {
                        new CmdValueChanged(this.item, "Function", localItem.Function, function, string.Format(Resources.strMenuFunctionChanged, function)),
                    };

                    if (commands.Count > 0)
                    {
                        // The function change is passed with the item's parent Menu to
                        // SynchronizeMenuTriggeredChannels. The returned commands are pushed
                        // together as one CmdActionList whose description names the new function.
                        List<ICmd> result = MenuElement.SynchronizeMenuTriggeredChannels(((BoxElement)localItem).getParent<TorleTo.Display.Menu.Menu>(), commands);
                        CmdStack.add(new CmdActionList(result.ToArray(), String.Format(Resources.strMenuFunctionTriggerEventChangedExecute, function)), true);
                    }
                }
            }
        }

        /// <summary>
        ///   Occurs when the cmbDisplayType index has changed. Executes the change command.
        /// </summary>
        /// <param name="sender"> The object creating this event. </param>
        /// <param name="e"> The details of this event. </param>
        private void CmbDisplayTypeSelectedIndexChanged(object sender, System.EventArgs e)
        {
            var localItem = this.item as MenuItem;
            if (localItem != null)
            {
                // The index is compared with the enum's numeric value. For example, DisplayType
                // value 1 with index 1 selected counts as no change and just redisplays the item.
                if (this.cmbDisplayType.SelectedIndex.Equals((int)localItem.DisplayType))
                {
                    this.UpdateContent(this.item);
                    return;
                }
                // The index is cast back to the enum for the new value, and the box's text becomes
                // part of the command description.
                CmdStack.add(new CmdValueChanged(this.item, "DisplayType", localItem.DisplayType, (XmlDisplayAlphaNumericElement.UserDisplayMode)this.cmbDisplayType.SelectedIndex, string.Format(Resources.strUimMenuItemDisplayTypeChanged, this.cmbDisplayType.Text)), true);
            }
        }

        /// <summary>
        ///   Occurs when the nudDecimalPlaces loses the focus. Executes the change command.
        /// </summary>
        /// <param name="sender"> The object creating this event. </param>
        /// <param name="e"> The details of this event. </param>
        private void NudDecimalPlacesValidated(object sender, System.EventArgs e)
        {
            var localItem = this.item as MenuItem;
            if (localItem != null)
            {
                // The control ranges from 0 to 5 (Maximum set in InitializeComponent); an
                // unchanged value just redisplays the item.
                if (this.nudDecimalPlaces.Value.Equals(localItem.DecimalCount))
                {
                    this.UpdateContent(this.item);
                    return;
                }
                CmdStack.add(new CmdValueChanged(this.item, "DecimalCount", localItem.DecimalCount, (int) this.nudDecimalPlaces.Value, string.Format(Resources.strUimMenuItemDecimalCountChanged, this.nudDecimalPlaces.Value)), true);
            }
        }

        /// <summary>
        ///   Occurs when a key is pressed in the txtMenuItemName. 
        /// </summary>
        /// <param name="sender"> The object creating this event. </param>
        /// <param name="e"> The details of this event. </param>
        private void TxtMenuItemNameKeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the name at once, without waiting for focus to leave; SuppressKeyPress
            // keeps the key from reaching the text box.
            if (e.KeyCode.Equals(Keys.Return))
            {
                e.SuppressKeyPress = true;
                this.TxtMenuItemNameValidated(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Besides releasing designer components, this drops the references to the element and the
        /// platform device.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            this.item = null;
            this.platformDevice = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a two-column table: the left column takes the remaining width and the right one
        /// is fixed at 260 pixels. Rows 0 to 13 size to their content and row 14 takes the rest.
        /// The function properties panel sits in the right column from row 6, spanning nine rows,
        /// beside the function, channel, display-type and decimal controls. The header, name,
        /// hyperlink and info controls span both columns.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMenuItemName = new System.Windows.Forms.Label();
            this.lblHyperlink = new System.Windows.Forms.Label();
            this.tblMenuItem = new System.Windows.Forms.TableLayoutPanel();
            this.pnlHyperlinkChannelInfo = new DevExpress.XtraEditors.PanelControl();
            this.pbxHyperlinkChannelInfo = new System.Windows.Forms.PictureBox();
            this.lblHyperlinkChannelInfo = new DevExpress.XtraEditors.LabelControl();
            this.pnlFunctionProperties = new System.Windows.Forms.Panel();
            this.cmbHyperlink = new GardeVik.ComboBoxEdit();
            this.lblConfiguration = new System.Windows.Forms.Label();
            this.lblMenuItemChannel = new System.Windows.Forms.Label();
            this.lblMenuItemFunction = new System.Windows.Forms.Label();
            this.txtMenuItemName = new GardeVik.MSRTextBox();
            this.cmbMenuItemFunction = new System.Windows.Forms.ComboBox();
            this.cmbMenuItemChannel = new GardeVik.ComboBoxEdit();
            this.lblDisplayType = new System.Windows.Forms.Label();
            this.lblDecimalPlaces = new System.Windows.Forms.Label();
            this.cmbDisplayType = new System.Windows.Forms.ComboBox();
            this.nudDecimalPlaces = new System.Windows.Forms.NumericUpDown();
            System.Windows.Forms.TableLayoutPanel tlpInfo = new System.Windows.Forms.TableLayoutPanel();
            this.tblMenuItem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlHyperlinkChannelInfo)).BeginInit();
            tlpInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxHyperlinkChannelInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDecimalPlaces)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMenuItemName
            // 
            this.lblMenuItemName.AutoSize = true;
            this.tblMenuItem.SetColumnSpan(this.lblMenuItemName, 2);
            this.lblMenuItemName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblMenuItemName.Location = new System.Drawing.Point(3, 19);
            this.lblMenuItemName.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblMenuItemName.Name = "lblMenuItemName";
            this.lblMenuItemName.Size = new System.Drawing.Size(38, 13);
            this.lblMenuItemName.TabIndex = 1;
            this.lblMenuItemName.Text = "Name:";
            // 
            // lblHyperlink
            // 
            this.lblHyperlink.AutoSize = true;
            this.lblHyperlink.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblHyperlink.Location = new System.Drawing.Point(3, 64);
            this.lblHyperlink.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblHyperlink.Name = "lblHyperlink";
            this.lblHyperlink.Size = new System.Drawing.Size(54, 13);
            this.lblHyperlink.TabIndex = 11;
            this.lblHyperlink.Text = "Hyperlink:";
            // 
            // tblMenuItem
            // 
            this.tblMenuItem.AutoSize = true;
            this.tblMenuItem.ColumnCount = 2;
            this.tblMenuItem.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblMenuItem.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 260F));
            this.tblMenuItem.Controls.Add(this.pnlHyperlinkChannelInfo, 0, 5);
            this.tblMenuItem.Controls.Add(this.pnlFunctionProperties, 1, 6);
            this.tblMenuItem.Controls.Add(this.cmbHyperlink, 0, 4);
            this.tblMenuItem.Controls.Add(this.lblConfiguration, 0, 0);
            this.tblMenuItem.Controls.Add(this.lblMenuItemName, 0, 1);
            this.tblMenuItem.Controls.Add(this.lblMenuItemChannel, 0, 8);
            this.tblMenuItem.Controls.Add(this.lblMenuItemFunction, 0, 6);
            this.tblMenuItem.Controls.Add(this.txtMenuItemName, 0, 2);
            this.tblMenuItem.Controls.Add(this.cmbMenuItemFunction, 0, 7);
            this.tblMenuItem.Controls.Add(this.cmbMenuItemChannel, 0, 9);
            this.tblMenuItem.Controls.Add(this.lblDisplayType, 0, 10);
            this.tblMenuItem.Controls.Add(this.lblDecimalPlaces, 0, 12);
            this.tblMenuItem.Controls.Add(this.cmbDisplayType, 0, 11);
            this.tblMenuItem.Controls.Add(this.nudDecimalPlaces, 0, 13);
            this.tblMenuItem.Controls.Add(this.lblHyperlink, 0, 3);
            this.tblMenuItem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblMenuItem.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tblMenuItem.Location = new System.Drawing.Point(0, 0);
            this.tblMenuItem.Name = "tblMenuItem";
            this.tblMenuItem.RowCount = 15;
            this.tblMenuItem.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMenuItem.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMenuItem.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMenuItem.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMenuItem.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMenuItem.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMenuItem.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMenuItem.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMenuItem.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMenuItem.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMenuItem.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMenuItem.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMenuItem.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMenuItem.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMenuItem.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblMenuItem.Size = new System.Drawing.Size(745, 498);
            this.tblMenuItem.TabIndex = 0;
            // 
            // pnlHyperlinkChannelInfo
            // 
            this.pnlHyperlinkChannelInfo.Appearance.BackColor = System.Drawing.SystemColors.Info;
            this.pnlHyperlinkChannelInfo.Appearance.Options.UseBackColor = true;
            this.tblMenuItem.SetColumnSpan(this.pnlHyperlinkChannelInfo, 2);
            this.pnlHyperlinkChannelInfo.Controls.Add(tlpInfo);
            this.pnlHyperlinkChannelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHyperlinkChannelInfo.Location = new System.Drawing.Point(3, 109);
            this.pnlHyperlinkChannelInfo.LookAndFeel.UseDefaultLookAndFeel = false;
            this.pnlHyperlinkChannelInfo.LookAndFeel.UseWindowsXPTheme = true;
            this.pnlHyperlinkChannelInfo.MinimumSize = new System.Drawing.Size(0, 54);
            this.pnlHyperlinkChannelInfo.Name = "pnlHyperlinkChannelInfo";
            this.pnlHyperlinkChannelInfo.Size = new System.Drawing.Size(739, 60);
            this.pnlHyperlinkChannelInfo.TabIndex = 15;
            // 
            // tlpInfo
            // 
            tlpInfo.ColumnCount = 2;
            tlpInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tlpInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpInfo.Controls.Add(this.pbxHyperlinkChannelInfo, 0, 0);
            tlpInfo.Controls.Add(this.lblHyperlinkChannelInfo, 1, 0);
            tlpInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpInfo.Location = new System.Drawing.Point(4, 4);
            tlpInfo.Name = "tlpInfo";
            tlpInfo.RowCount = 1;
            tlpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 56F));
            tlpInfo.Size = new System.Drawing.Size(731, 51);
            tlpInfo.TabIndex = 0;
            // 
            // pbxHyperlinkChannelInfo
            // 
            this.pbxHyperlinkChannelInfo.Location = new System.Drawing.Point(2, 2);
            this.pbxHyperlinkChannelInfo.Margin = new System.Windows.Forms.Padding(2, 2, 2, 27);
            this.pbxHyperlinkChannelInfo.Name = "pbxHyperlinkChannelInfo";
            this.pbxHyperlinkChannelInfo.Size = new System.Drawing.Size(16, 16);
            this.pbxHyperlinkChannelInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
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
            this.lblHyperlinkChannelInfo.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblHyperlinkChannelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHyperlinkChannelInfo.Location = new System.Drawing.Point(23, 3);
            this.lblHyperlinkChannelInfo.Name = "lblHyperlinkChannelInfo";
            this.lblHyperlinkChannelInfo.Size = new System.Drawing.Size(705, 45);
            this.lblHyperlinkChannelInfo.TabIndex = 1;
            // 
            // pnlFunctionProperties
            // 
            this.pnlFunctionProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFunctionProperties.Location = new System.Drawing.Point(488, 175);
            this.pnlFunctionProperties.Name = "pnlFunctionProperties";
            this.tblMenuItem.SetRowSpan(this.pnlFunctionProperties, 9);
            this.pnlFunctionProperties.Size = new System.Drawing.Size(254, 320);
            this.pnlFunctionProperties.TabIndex = 14;
            // 
            // cmbHyperlink
            // 
            this.cmbHyperlink.BackColor = System.Drawing.Color.Transparent;
            this.tblMenuItem.SetColumnSpan(this.cmbHyperlink, 2);
            this.cmbHyperlink.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbHyperlink.EditingControlDataGridView = null;
            this.cmbHyperlink.EditingControlFormattedValue = null;
            this.cmbHyperlink.EditingControlRowIndex = 0;
            this.cmbHyperlink.EditingControlValueChanged = false;
            this.cmbHyperlink.Location = new System.Drawing.Point(3, 80);
            this.cmbHyperlink.MnemonicControl = null;
            this.cmbHyperlink.Name = "cmbHyperlink";
            this.cmbHyperlink.Size = new System.Drawing.Size(739, 23);
            this.cmbHyperlink.TabIndex = 12;
            this.cmbHyperlink.UseLabelTooltip = true;
            this.cmbHyperlink.EditButton_Clicked += new System.EventHandler(this.CmbEditButtonClicked);
            this.cmbHyperlink.ValueChanged += new System.EventHandler(this.CmbHyperlinkChannelValueChanged);
            // 
            // lblConfiguration
            // 
            this.lblConfiguration.AutoSize = true;
            this.tblMenuItem.SetColumnSpan(this.lblConfiguration, 2);
            this.lblConfiguration.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblConfiguration.Location = new System.Drawing.Point(3, 0);
            this.lblConfiguration.Name = "lblConfiguration";
            this.lblConfiguration.Size = new System.Drawing.Size(322, 13);
            this.lblConfiguration.TabIndex = 0;
            this.lblConfiguration.Text = "Please add or select a menu page or item to show its configuration.";
            // 
            // lblMenuItemChannel
            // 
            this.lblMenuItemChannel.AutoSize = true;
            this.lblMenuItemChannel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblMenuItemChannel.Location = new System.Drawing.Point(3, 224);
            this.lblMenuItemChannel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblMenuItemChannel.Name = "lblMenuItemChannel";
            this.lblMenuItemChannel.Size = new System.Drawing.Size(96, 13);
            this.lblMenuItemChannel.TabIndex = 5;
            this.lblMenuItemChannel.Text = "Channel to display:";
            // 
            // lblMenuItemFunction
            // 
            this.lblMenuItemFunction.AutoSize = true;
            this.lblMenuItemFunction.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblMenuItemFunction.Location = new System.Drawing.Point(3, 178);
            this.lblMenuItemFunction.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblMenuItemFunction.Name = "lblMenuItemFunction";
            this.lblMenuItemFunction.Size = new System.Drawing.Size(51, 13);
            this.lblMenuItemFunction.TabIndex = 3;
            this.lblMenuItemFunction.Text = "Function:";
            // 
            // txtMenuItemName
            // 
            this.tblMenuItem.SetColumnSpan(this.txtMenuItemName, 2);
            this.txtMenuItemName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMenuItemName.Location = new System.Drawing.Point(3, 35);
            this.txtMenuItemName.Name = "txtMenuItemName";
            this.txtMenuItemName.Size = new System.Drawing.Size(739, 20);
            this.txtMenuItemName.TabIndex = 2;
            this.txtMenuItemName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtMenuItemNameKeyDown);
            this.txtMenuItemName.Validated += new System.EventHandler(this.TxtMenuItemNameValidated);
            // 
            // cmbMenuItemFunction
            // 
            this.cmbMenuItemFunction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbMenuItemFunction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMenuItemFunction.FormattingEnabled = true;
            this.cmbMenuItemFunction.Location = new System.Drawing.Point(3, 194);
            this.cmbMenuItemFunction.Name = "cmbMenuItemFunction";
            this.cmbMenuItemFunction.Size = new System.Drawing.Size(479, 21);
            this.cmbMenuItemFunction.TabIndex = 4;
            this.cmbMenuItemFunction.SelectedIndexChanged += new System.EventHandler(this.cmbMenuItemFunction_SelectedIndexChanged);
            // 
            // cmbMenuItemChannel
            // 
            this.cmbMenuItemChannel.BackColor = System.Drawing.Color.Transparent;
            this.cmbMenuItemChannel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbMenuItemChannel.EditingControlDataGridView = null;
            this.cmbMenuItemChannel.EditingControlFormattedValue = null;
            this.cmbMenuItemChannel.EditingControlRowIndex = 0;
            this.cmbMenuItemChannel.EditingControlValueChanged = false;
            this.cmbMenuItemChannel.Location = new System.Drawing.Point(3, 240);
            this.cmbMenuItemChannel.MnemonicControl = null;
            this.cmbMenuItemChannel.Name = "cmbMenuItemChannel";
            this.cmbMenuItemChannel.Size = new System.Drawing.Size(479, 23);
            this.cmbMenuItemChannel.TabIndex = 6;
            this.cmbMenuItemChannel.UseLabelTooltip = true;
            this.cmbMenuItemChannel.EditButton_Clicked += new System.EventHandler(this.CmbEditButtonClicked);
            this.cmbMenuItemChannel.ValueChanged += new System.EventHandler(this.CmbMenuItemChannelValueChanged);
            // 
            // lblDisplayType
            // 
            this.lblDisplayType.AutoSize = true;
            this.lblDisplayType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblDisplayType.Location = new System.Drawing.Point(3, 272);
            this.lblDisplayType.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblDisplayType.Name = "lblDisplayType";
            this.lblDisplayType.Size = new System.Drawing.Size(67, 13);
            this.lblDisplayType.TabIndex = 7;
            this.lblDisplayType.Text = "Display type:";
            // 
            // lblDecimalPlaces
            // 
            this.lblDecimalPlaces.AutoSize = true;
            this.lblDecimalPlaces.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblDecimalPlaces.Location = new System.Drawing.Point(3, 318);
            this.lblDecimalPlaces.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblDecimalPlaces.Name = "lblDecimalPlaces";
            this.lblDecimalPlaces.Size = new System.Drawing.Size(82, 13);
            this.lblDecimalPlaces.TabIndex = 9;
            this.lblDecimalPlaces.Text = "Decimal places:";
            // 
            // cmbDisplayType
            // 
            this.cmbDisplayType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbDisplayType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDisplayType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbDisplayType.FormattingEnabled = true;
            this.cmbDisplayType.Location = new System.Drawing.Point(3, 288);
            this.cmbDisplayType.Name = "cmbDisplayType";
            this.cmbDisplayType.Size = new System.Drawing.Size(479, 21);
            this.cmbDisplayType.TabIndex = 8;
            this.cmbDisplayType.SelectedIndexChanged += new System.EventHandler(this.CmbDisplayTypeSelectedIndexChanged);
            // 
            // nudDecimalPlaces
            // 
            this.nudDecimalPlaces.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nudDecimalPlaces.Location = new System.Drawing.Point(3, 334);
            this.nudDecimalPlaces.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
            this.nudDecimalPlaces.Name = "nudDecimalPlaces";
            this.nudDecimalPlaces.Size = new System.Drawing.Size(479, 20);
            this.nudDecimalPlaces.TabIndex = 10;
            this.nudDecimalPlaces.Validated += new System.EventHandler(this.NudDecimalPlacesValidated);
            // 
            // MenuItemEditPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tblMenuItem);
            this.MinimumSize = new System.Drawing.Size(0, 360);
            this.Name = "MenuItemEditPanel";
            this.Size = new System.Drawing.Size(745, 498);
            this.tblMenuItem.ResumeLayout(false);
            this.tblMenuItem.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlHyperlinkChannelInfo)).EndInit();
            tlpInfo.ResumeLayout(false);
            tlpInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxHyperlinkChannelInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDecimalPlaces)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// UpdateContent passes these to SetControlEditState: MenuItem for a menu item, MenuPage
        /// for a page, and None when nothing is selected.
        /// </summary>
        enum EditState
        {
            MenuItem,
            MenuPage,
            None
        }
    }
}
