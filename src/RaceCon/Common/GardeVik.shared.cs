using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Common.Logging;
using DevExpress.XtraEditors;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraTab.ViewInfo;

namespace RaceCon.Common
{
    #region GardeVikExtensions
    public static class GardeVikExtensions
    {
        /*
         * HelperClass to Prevent Flickering while refreshing items.
         */

        private const Int32 WM_SETREDRAW = 0x000B;

        [DllImport("user32.dll", EntryPoint = "SendMessageA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern Int32 SendMessage(IntPtr hwnd, Int32 wMsg, Int32 wParam, Int32 lParam);

#if OTHER_COPY_BUILT // other copy built: 022_GardeVik/src/RaceCon/GuiLayer/UIExtensions.cs
        #region Doc-Interface

        #region GetDocumentViewInfo
        /// <summary>
        /// Get the TabviewInfo of the currently active document tab.
        /// </summary>
        public static BaseTabPageViewInfo GetDocumentTabViewInfo(this BaseDocument document)
        {
            // The members read here are non-public, so this depends on DevExpress internals. A
            // null result from any GetProperty or GetValue in this chain throws
            // NullReferenceException rather than returning null.
            var infoProp = document.GetType().GetProperty("Info", BindingFlags.Instance | BindingFlags.NonPublic);
            var infoValue = infoProp.GetValue(document, null);

            // An explicitly implemented interface property is stored under its interface-qualified
            // name and is non-public, so it can only be found by that full name.
            var tabControlProp = infoValue.GetType().GetProperty("DevExpress.XtraTab.IXtraTabPage.TabControl", BindingFlags.Instance | BindingFlags.NonPublic);
            var tabControlValue = tabControlProp.GetValue(infoValue, null);

            var viewInfoProp = tabControlValue.GetType().GetProperty("DevExpress.XtraTab.IXtraTab.ViewInfo", BindingFlags.Instance | BindingFlags.NonPublic);
            var viewInfoValue = viewInfoProp.GetValue(tabControlValue, null);

            var headerInfo = viewInfoValue.GetType().GetProperty("HeaderInfo").GetValue(viewInfoValue, null);
            var visiblePagesProp = headerInfo.GetType().GetProperty("VisiblePages").GetValue(headerInfo, null);


            // The result is null when the visible pages are not a PageViewInfoCollection, when the
            // collection is empty, or when no page is in the active state.
            if (visiblePagesProp is PageViewInfoCollection collection)
            {
                if (collection.Count > 0)
                {
                    foreach (BaseTabPageViewInfo item in collection)
                    {
                        if (item.IsActiveState)
                        {
                            return item;
                        }
                    }
                }
            }

            return null;
        }
        #endregion
        #endregion

#endif
        #region NormalizeQuotesAndNewLines
        public static string NormalizeQuotesAndNewLines(this string columnValue)
        {
            // Each doubled quote collapses to one, e.g. a""b becomes a"b, and each "\n" becomes
            // the platform newline. A null value throws.
            return System.Text.RegularExpressions.Regex.Replace(columnValue, @"[""]{2}", "\"")
                .Replace("\n", Environment.NewLine);
        }

        public const string SingleQuote = "\"";
        #endregion

#if OTHER_COPY_BUILT // other copy built: 022_GardeVik/src/RaceCon/GuiLayer/UIExtensions.cs
        #region RedrawingHelpers
        public static void SuspendDrawing(this Control target)
        {
            // Redrawing stays off until ResumeDrawing is called on the same control, so every call
            // must be paired, e.g. in a finally block. Reading Handle creates the window handle if
            // it does not exist yet.
            SendMessage(target.Handle, WM_SETREDRAW, 0, 0);
        }

        public static void ResumeDrawing(this Control target, bool redraw = true)
        {
            // Turning redraw back on does not repaint by itself, so Refresh is needed to show
            // changes made while suspended.
            SendMessage(target.Handle, WM_SETREDRAW, 1, 0);
            if (redraw)
            {
                target.Refresh();
            }
        }
        #endregion

        #region SetCurrentCellInvoked

        private delegate void SetCurrentCellDelegate(DataGridView dgv, DataGridViewCell cell);

        public static void SetCurrentCellInvoked(this DataGridView dgv,DataGridViewCell cell)
        {
            // BeginInvoke posts the change to the UI thread so it runs after the current event,
            // such as a mouse down, has finished. It throws if the grid has no handle yet.
            dgv.BeginInvoke(new SetCurrentCellDelegate(SetCurrentCell), dgv, cell);
        }

        private static void SetCurrentCell(this DataGridView dgv, DataGridViewCell cell)
        {
            // By the time the posted call runs, the grid may have been closed or disposed.
            if ((!dgv.IsHandleCreated) || dgv.IsDisposed)
                return;
            //when mouse down was invoked, we need to finish edit mode
            if (dgv.IsCurrentCellInEditMode)
            {
                // If the pending edit cannot be committed, the current cell is left unchanged.
                if (!dgv.EndEdit())
                    return;
            }

            // there is a chance, that the invoke is to late for the datagridview, 
            // which has fired the invoke. Because the cell comes from the other grid,
            // it is not a member of this grid. The result would be an exception.
            if (cell == null || object.Equals(cell.DataGridView, dgv))
                dgv.CurrentCell = cell;
        }
        #endregion

        #region ComboBox
        /// <summary>
        /// Remove an item from the given combobox. 
        /// </summary>
        public static void RemoveItem(this ComboBox cmbBox, object item)
        {
            if (item == null)
            {
                return;
            }
            if (cmbBox.Items.Contains(item))
            {
                cmbBox.Items.Remove(item);
            }
        }
        #endregion

        #region Serailization - DockManager
        public static string SerializeToString(this DockManager manager)
        {
            try
            {
                using (var stream = new MemoryStream())
                {
                    manager.SaveLayoutToStream(stream);
                    // SaveLayoutToStream leaves the position at the end. Without rewinding,
                    // ReadToEnd would return an empty string.
                    stream.Position = 0;
                    using (var sr = new StreamReader(stream))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                RcLogger.Error(typeof(DockManager),
                    "An error occurred while serializing the current docking layout.", ex);
            }
            // On failure the empty string is returned, and DeserializeFromString treats that as
            // nothing to restore.
            return String.Empty;
        }
        public static void DeserializeFromString(this DockManager manager, string layout)
        {
            // A null manager or an empty layout leaves the current layout untouched.
            if (manager == null || String.IsNullOrEmpty(layout))
            {
                return;
            }

            try
            {
                using (var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(layout)))
                {
                    manager.RestoreLayoutFromStream(stream);
                }
            }
            catch (Exception ex)
            {
                // Restore errors are logged and not rethrown, so callers cannot tell whether the
                // layout was applied.
                RcLogger.Error(typeof(DockManager),
                    "An error occurred while loading the default docking layout from XML.", ex);
            }
        }
        #endregion
#endif
    }
    #endregion

#if OTHER_COPY_BUILT // other copy built: 012_RaceCon/src/RaceCon/Common/ApplicationPaths.cs, 012_RaceCon/src/RaceCon/Common/WeakDataObject.cs
    #region ApplicationPaths
    public class ApplicationPaths : GuiLayer.ApplicationPaths
    {
        private static readonly DriveInfo mTempDriveInfo;
        public static bool IsTempDriveAvailable(IWin32Window parentWnd, bool showMessageBox)
        {
            // The non-short-circuit & is harmless since both operands are plain flags. When
            // running under a unit test or with showMessageBox false, no dialog appears and every
            // failing check returns false, including the low-space case.
            bool showMsgBox(Func<bool> doShow) => !UnitTestDetector.IsRunningFromUnitTest &
                                                                   showMessageBox &&
                                                                   doShow();

            // This only feeds the message text. The drive checked is the one captured in the
            // static constructor.
            string tempDrive = Path.GetPathRoot(GetTemporaryDirectory());
            if (mTempDriveInfo == null)
            {
                return showMsgBox(() =>
                    {
                        RaceCon.GuiLayer.TaskDialog.MessageBox(parentWnd, ProductName,
                            App.Properties.Resources.strTempDriveFailedMain,
                            string.Format(App.Properties.Resources.strTempDriveNotAvailDesc, tempDrive),
                            RaceCon.GuiLayer.TaskDialogButtons.OK, RaceCon.GuiLayer.SysIcons.Error);
                        return false;
                    });
            }
            // The low-space branch returns before the write test below, so a nearly full drive is
            // never probed for writability.
            if (mTempDriveInfo.AvailableFreeSpace < MIN_FREE_SPACE)
            {
                // 1073741824 / 1073741824 = 1, so the message reports "1" GB. Integer division
                // drops any fraction.
                const long freeSpaceInGB = MIN_FREE_SPACE / (1024 * 1024 * 1024);
                // The warning is logged whether or not a dialog is shown.
                RcLogger.Warn(typeof(ApplicationPaths), string.Format(
                    App.Properties.Resources.strTempDriveFullDesc, tempDrive, freeSpaceInGB));

                // Without a parent window the user only gets an OK notice and the call reports
                // true. With a parent the user chooses Yes or No.
                if (parentWnd == null)
                {
                    return showMsgBox(() =>
                        {
                            RaceCon.GuiLayer.TaskDialog.MessageBox(parentWnd, Application.ProductName,
                                App.Properties.Resources.strTemporaryDriveIsLowOnDiskSpace, string.Format(
                                    App.Properties.Resources.strTempDriveFullDesc, tempDrive, freeSpaceInGB),
                                RaceCon.GuiLayer.TaskDialogButtons.OK, RaceCon.GuiLayer.SysIcons.Warning);
                            return true;
                        });
                }
                return showMsgBox(() =>
                    {
                        var res = RaceCon.GuiLayer.TaskDialog.MessageBox(parentWnd, Application.ProductName,
                            App.Properties.Resources.strTemporaryDriveIsLowOnDiskSpace, 
                            string.Format(
                                App.Properties.Resources.strTempDriveFullDesc + " " +
                                App.Properties.Resources.strTheRequestedActionMayFailDueToInsufficientDiskSpaceWouldYouLikeToProceedAnyway,
                                tempDrive, freeSpaceInGB),
                            RaceCon.GuiLayer.TaskDialogButtons.YesNo, RaceCon.GuiLayer.SysIcons.Warning);
                        return (res == DialogResult.Yes);
                    });
            }


            try
            {
                // GetTempFileName creates a zero-byte file, so creating and deleting it proves the
                // temp directory accepts writes. Only IOException becomes a false result; other
                // exceptions reach the caller.
                var tempFileName = Path.GetTempFileName();
                File.Delete(tempFileName);
            }
            catch (IOException ex)
            {
                return showMsgBox(() =>
                    {
                        RaceCon.GuiLayer.TaskDialog.MessageBox(parentWnd, ProductName,
                            App.Properties.Resources.strTempDriveFailedMain,
                            string.Format(App.Properties.Resources.strTempDriveNotUsable, tempDrive, ex.Message),
                            RaceCon.GuiLayer.TaskDialogButtons.OK, RaceCon.GuiLayer.SysIcons.Error);
                        return false;
                    });
            }

            return true;
        }

        public static bool IsTempDriveAvailable(IWin32Window parentWnd)
        {
            return IsTempDriveAvailable(parentWnd, true);
        }

        public static bool IsTempDriveAvailable()
        {
            return IsTempDriveAvailable(RaceCon.GuiLayer.TaskDialog.MainFormHandle, true);
        }

        /// <summary>
        /// The dialogs below are single shared instances. Each getter resets only the properties it
        /// assigns; anything else a previous caller set, such as InitialDirectory, is kept.
        /// </summary>
        [global::CoverageExcludeAttribute]
        public static OpenFileDialog GetOpenFileDlg()
        {
            if (mOpenFileDlg == null)
            {
                mOpenFileDlg = new OpenFileDialog();
            }

            mOpenFileDlg.Title = string.Empty;
            mOpenFileDlg.FileName = string.Empty;
            mOpenFileDlg.Filter = App.Properties.Resources.strDefaultFileFilter;
            mOpenFileDlg.FilterIndex = 0;

            return mOpenFileDlg;
        }
        [global::CoverageExcludeAttribute]
        public static SaveFileDialog GetSaveFileDlg()
        {
            if (mSaveFileDlg == null)
            {
                mSaveFileDlg = new SaveFileDialog();
            }

            mSaveFileDlg.Title = string.Empty;
            mSaveFileDlg.FileName = string.Empty;
            mSaveFileDlg.Filter = App.Properties.Resources.strDefaultFileFilter;
            mSaveFileDlg.FilterIndex = 0;
            mSaveFileDlg.DefaultExt = string.Empty;

            return mSaveFileDlg;
        }
        private static OpenFileDialog mOpenFileDlg;
        private static SaveFileDialog mSaveFileDlg;

        [global::CoverageExcludeAttribute]
        public static FolderBrowserDialog GetFolderBrowsDialog()
        {
            if (mFolderBrowserDlg == null)
            {
                mFolderBrowserDlg = new FolderBrowserDialog();
            }

            mFolderBrowserDlg.Description = string.Empty;
            mFolderBrowserDlg.ShowNewFolderButton = true;

            return mFolderBrowserDlg;
        }
        private static FolderBrowserDialog mFolderBrowserDlg;


        [global::CoverageExcludeAttribute]
        public static PrintDialog GetPrintDialog()
        {
            // The print dialog is created once and never reset, so settings from a previous use
            // carry over.
            if (mPrintDlg == null)
            {
                mPrintDlg = new PrintDialog();
                mPrintDlg.UseEXDialog = true;
            }
            return mPrintDlg;
        }
        private static PrintDialog mPrintDlg = null;

        private const long MIN_FREE_SPACE = 1024L * 1024L * 1024L * 1L; // 1 GB



        static ApplicationPaths()
        {
            try
            {
                // Only the drive letter is passed, e.g. "C:\" becomes "C". A root without a
                // letter, such as a UNC share, makes DriveInfo throw. The field then stays null,
                // and IsTempDriveAvailable reports the drive as unavailable.
                mTempDriveInfo = new DriveInfo(Path.GetPathRoot(GetTemporaryDirectory()).Substring(0, 1));
            }
            catch (Exception ex)
            {
                RcLogger.Error(typeof(ApplicationPaths),
                    "Error while getting getting information about the temporary drive to use.", ex);
            }
        }
    }
    #endregion

    #region WeakDataObject
    /// <summary>
    /// An IDataObject that holds its data only weakly.
    /// </summary>
    public class WeakDataObject : IDataObject
    {
        private readonly WeakReference reference;
        /// <summary>
        /// The table keeps the wrapping DataObject alive only as long as the data itself is alive,
        /// so this object never extends the data's lifetime.
        /// </summary>
        private readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, DataObject> table =
            new System.Runtime.CompilerServices.ConditionalWeakTable<object, DataObject>();

        public WeakDataObject(object data)
        {
            reference = new WeakReference(data);
            // ConditionalWeakTable rejects a null key, so a null data argument fails here.
            table.Add(data, new DataObject(data));
        }

        public object GetData(string format, bool autoConvert)
        {
            return MaybeExecute<object>(null, d => d.GetData(format, autoConvert));
        }

        public object GetData(string format)
        {
            return MaybeExecute<object>(null, d => d.GetData(format));
        }

        public object GetData(Type format)
        {
            return MaybeExecute<object>(null, d => d.GetData(format));
        }

        public bool GetDataPresent(string format, bool autoConvert)
        {
            return MaybeExecute(false, d => d.GetDataPresent(format, autoConvert));
        }

        public bool GetDataPresent(string format)
        {
            return MaybeExecute(false, d => d.GetDataPresent(format));
        }

        public bool GetDataPresent(Type format)
        {
            return MaybeExecute(false, d => d.GetDataPresent(format));
        }

        public string[] GetFormats(bool autoConvert)
        {
            return MaybeExecute(new string[0], d => d.GetFormats(autoConvert));
        }

        public string[] GetFormats()
        {
            return MaybeExecute(new string[0], d => d.GetFormats());
        }

        public void SetData(string format, bool autoConvert, object data)
        {
            MaybeExecute(d => d.SetData(format, autoConvert, data));
        }

        public void SetData(string format, object data)
        {
            MaybeExecute(d => d.SetData(format, data));
        }

        public void SetData(Type format, object data)
        {
            MaybeExecute(d => d.SetData(format, data));
        }

        public void SetData(object data)
        {
            MaybeExecute(d => d.SetData(data));
        }

        private T MaybeExecute<T>(T defaultValue, Func<DataObject, T> f)
        {
            object target = reference.Target;
            DataObject dataObject;
            // The IsAlive test must come before TryGetValue, because TryGetValue throws on the
            // null key a collected target would give. Holding the target in a local keeps it
            // reachable between the two calls.
            if (!reference.IsAlive || !table.TryGetValue(target, out dataObject))
            {
                // Once the data has been collected, getters return null, false or an empty array,
                // and setters do nothing.
                return defaultValue;
            }
            return f(dataObject);
        }

        private void MaybeExecute(Action<DataObject> f)
        {
            MaybeExecute<object>(null, d =>
            {
                f(d);
                return null;
            });
        }
    }
    #endregion
#endif
}

#if OTHER_COPY_BUILT // other copy built: 012_RaceCon/src/RaceCon/GuiLayer/DefineConstantDlg.cs
namespace RaceCon.GuiLayer
{
    public sealed class DefineConstantDlg : GardeVik.DialogForm
    {
        private IContainer components;
        private Label lblName;
        private GardeVik.MSRTextBox txtName;
        private GardeVik.MSRNumericTextBox txtValue;
        private Label lblValue;
        private GardeVik.MSRErrorProvider dorrovikErrorProvider1;

        public string ConstantName
        {
            get
            {
                return txtName.Text;
            }
        }

        public float ConstantValue
        {
            get
            {
                float value = 0;
                // An unparsable value yields 0, so read this only after the dialog closed with OK.
                GardeVik.Parsers.TryParse(txtValue.Text, out value);
                return value;
            }
        }

        private bool checkForValidInput()
        {
            dorrovikErrorProvider1.Clear();
            // The checks run in order: name format, then uniqueness, then value. Only the first
            // failure is shown.
            if (!FileWriter.ConstantItemCollection.IsValid(txtName.Text))
            {
                dorrovikErrorProvider1.SetError((GardeVik.IMnemonicControl)txtName, App.Properties.Resources.strConstantNameNotValid);
                return false;
            }
            if (FileWriter.ConstantItemCollection.Contains(txtName.Text))
            {
                dorrovikErrorProvider1.SetError((GardeVik.IMnemonicControl)txtName, App.Properties.Resources.strConstantNameNotUnique);
                return false;
            }
            float value = 0;
            if (!GardeVik.Parsers.TryParse(txtValue.Text, out value))
            {
                dorrovikErrorProvider1.SetError((GardeVik.IMnemonicControl)txtValue, App.Properties.Resources.strConstantValueInvalid);
                return false;
            }
            return true;
        }

        private void DefineConstantDlg_ButtonClicked(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            // Every button raising ButtonClicked must be a Button whose Tag holds a ButtonsType,
            // or this cast throws.
            GardeVik.DialogForm.ButtonsType btnType = (GardeVik.DialogForm.ButtonsType)btn.Tag;
            if (btnType == GardeVik.DialogForm.ButtonsType.Ok)
            {
                // DialogResult.None keeps the dialog open so the user can correct the input.
                DialogResult = checkForValidInput() ? DialogResult.OK : DialogResult.None;
            }
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            // Editing a field clears its error marker straight away, without waiting for the next
            // OK.
            dorrovikErrorProvider1.SetError((GardeVik.IMnemonicControl)txtName, string.Empty);
        }

        private void txtValue_TextChanged(object sender, EventArgs e)
        {
            dorrovikErrorProvider1.SetError((GardeVik.IMnemonicControl)txtValue, string.Empty);
        }

        public DefineConstantDlg()
        {
            InitializeComponent();
            HeaderImage = App.Properties.Resources.pi;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblName = new Label();
            this.txtName = new GardeVik.MSRTextBox();
            this.txtValue = new GardeVik.MSRNumericTextBox();
            this.lblValue = new Label();
            this.dorrovikErrorProvider1 = new GardeVik.MSRErrorProvider(this.components);
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(9, 69);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(35, 13);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "&Name";
            // 
            // txtName
            // 
            this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtName.Location = new Point(12, 85);
            this.txtName.MnemonicControl = this.lblName;
            this.txtName.Name = "txtName";
            this.txtName.PromptText = "Enter an unique name";
            this.txtName.Size = new Size(370, 20);
            this.txtName.TabIndex = 2;
            this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);
            // 
            // txtValue
            // 
            this.txtValue.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtValue.DecimalMax = 4294967295L;
            this.txtValue.DecimalMin = 0L;
            this.txtValue.Location = new Point(12, 135);
            this.txtValue.MnemonicControl = this.lblValue;
            this.txtValue.Name = "txtValue";
            this.txtValue.NumType = GardeVik.MSRNumericTextBox.NumberType.Double;
            this.txtValue.Size = new Size(370, 20);
            this.txtValue.TabIndex = 4;
            this.txtValue.TextChanged += new EventHandler(this.txtValue_TextChanged);
            // 
            // lblValue
            // 
            this.lblValue.AutoSize = true;
            this.lblValue.Location = new Point(9, 119);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new Size(34, 13);
            this.lblValue.TabIndex = 3;
            this.lblValue.Text = "&Value";
            // 
            // DefineConstantDlg
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(394, 213);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.DescriptionText = "Enter the name and the corresponding value for the constant.";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.HeaderText = "";
            this.MinimumSize = new Size(201, 100);
            this.ButtonClicked += new EventHandler(this.DefineConstantDlg_ButtonClicked);
            this.Name = "DefineConstantDlg";
            this.Text = "Define a new constant";
            this.Controls.SetChildIndex(this.lblName, 0);
            this.Controls.SetChildIndex(this.txtName, 0);
            this.Controls.SetChildIndex(this.txtValue, 0);
            this.Controls.SetChildIndex(this.lblValue, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
#endif
namespace RaceCon.GuiLayer.Ribbon
{
    /// <summary>
    /// A PopupContainerControl with an integrated SearchableListCtrl.
    /// </summary>
    public sealed class PopupContainerChannelControl : PopupContainerControl
    {
        public PopupContainerChannelControl()
        {
            var lstCtrl = new GardeVik.SearchableListCtrl();
            lstCtrl.Dock = DockStyle.Fill;
            lstCtrl.ItemDoubleClicked += ctrl_ItemDoubleClicked;

            // The list must stay at Controls[0]; the members below find it by that index.
            Controls.Add(lstCtrl);
        }

        protected override void SetOwnerEdit(PopupContainerEdit ownerEdit)
        {
            // The same-owner check prevents a second subscription when the same edit is assigned
            // again.
            if (!ReferenceEquals(this.OwnerEdit, ownerEdit))
            {
                if (!ReferenceEquals(this.OwnerEdit, null))
                {
                    this.OwnerEdit.QueryResultValue -= edit_QueryResultValue;
                }
                if (!ReferenceEquals(ownerEdit, null))
                {
                    ownerEdit.QueryResultValue += edit_QueryResultValue;
                }
            }
            base.SetOwnerEdit(ownerEdit);
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing here stops the owner edit from calling into a disposed control.
            if (!ReferenceEquals(this.OwnerEdit, null))
            {
                this.OwnerEdit.QueryResultValue -= edit_QueryResultValue;
            }
            base.Dispose(disposing);
        }

        public void fillChannelList(object[] items, object value = null)
        {
            // The items are copied, so later changes to the caller's array do not affect the list.
            // A null array throws.
            var list = new List<object>(items);
            (Controls[0] as GardeVik.SearchableListCtrl).fillItemList(list, value: value, sort: true);
        }

        public void clearChannelList()
        {
            var list = new List<object>();
            (Controls[0] as GardeVik.SearchableListCtrl).fillItemList(list, value: null, sort: true);
        }

        private void ctrl_ItemDoubleClicked(object sender, EventArgs e)
        {
            // Closing the popup makes the owner raise QueryResultValue, which picks up the
            // selected item.
            OwnerEdit?.ClosePopup();
        }

        private void edit_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            e.Value = (Controls[0] as GardeVik.SearchableListCtrl).SelectedItem;
        }
    }
}
namespace RaceCon.Common
{
    using RaceCon.Licensing;

    #region LicenseVerifier
    public class LicenseVerifier : Common.Licensing.LicenseVerifier
    {

        /// <summary>
        /// Like isAllowedDataFile(filename, useBlockingGUI), and the file's encryption, by its
        /// extension, must also be the one the file usage forces.
        /// </summary>
        public static bool isAllowedDataFile(string filename, bool useBlockingGUI, FileUsageType usage)
        {
            if (!isAllowedDataFile(filename, useBlockingGUI))
            {
                return false;
            }

            bool encrypted = isEncryptedFileName(filename);
            string failText = null;
            if (usage == FileUsageType.ForceEncrypted && !encrypted)
            {
                failText = App.Properties.Resources.strLicensePreventUnencryptedFiles;
            }
            else if (usage == FileUsageType.ForceUnencrypted && encrypted)
            {
                failText = App.Properties.Resources.strLicensePreventEncryptedFiles;
            }

            if (failText != null && useBlockingGUI)
            {
                RaceCon.GuiLayer.TaskDialog.MessageBox(RaceCon.GuiLayer.TaskDialog.MainFormHandle
                    , App.Properties.Resources.strLicenseViolation
                    , failText
                    , string.Empty
                    , RaceCon.GuiLayer.TaskDialogButtons.OK
                    , RaceCon.GuiLayer.SysIcons.Error);
            }

            return failText == null;
        }

        /// <summary>
        /// Checks, if the given filename is not violating the allowed file format of the current license.
        /// </summary>
        /// <param name="filename">The absolute path (including filename and extension)</param>
        /// <param name="useBlockingGUI">Define, if the blocking dialog should be displayed if any issue occurred</param>
        /// <returns>true, if the given file is allowed. Otherwise false.</returns>
        public static bool isAllowedDataFile(string filename, bool useBlockingGUI)
        {
            bool bIsAllowed = false;
            // Lower-casing makes ".HEX" and ".hex" match alike. A null filename throws here, and a
            // name without an extension falls to the default branch.
            string extension = System.IO.Path.GetExtension(filename).ToLower();
            string failText = string.Empty;

            switch (extension)
            {
                case ".hex":
                    // HasFlag is true only if the license includes this format's bit.
                    bIsAllowed = LicenseProperties.AllowedFileExtensions.HasFlag(FileExtensions.HEX);
                    failText = App.Properties.Resources.strLicensePreventHEXFiles;
                    break;
                case ".s19":
                    bIsAllowed = LicenseProperties.AllowedFileExtensions.HasFlag(FileExtensions.S19);
                    failText = App.Properties.Resources.strLicensePreventS19Files;
                    break;
                case ".hexv":
                    bIsAllowed = LicenseProperties.AllowedFileExtensions.HasFlag(FileExtensions.HEXV);
                    failText = App.Properties.Resources.strLicensePreventEncryptedHEXFiles;
                    break;
                case ".s19v":
                    bIsAllowed = LicenseProperties.AllowedFileExtensions.HasFlag(FileExtensions.S19V);
                    failText = App.Properties.Resources.strLicensePreventEncryptedS19Files;
                    break;
                case ".par":
                    bIsAllowed = LicenseProperties.AllowedFileExtensions.HasFlag(FileExtensions.PAR);
                    failText = App.Properties.Resources.strLicensePreventPARFiles;
                    break;
                case ".pav":
                    bIsAllowed = LicenseProperties.AllowedFileExtensions.HasFlag(FileExtensions.PAV);
                    failText = App.Properties.Resources.strLicensePreventEncryptedPARFiles;
                    break;
                case ".pav2":
                    bIsAllowed = LicenseProperties.AllowedFileExtensions.HasFlag(FileExtensions.PAV2);
                    failText = App.Properties.Resources.strLicensePreventAESEncryptedPARFiles;
                    break;
                case ".dcm":
                    bIsAllowed = LicenseProperties.AllowedFileExtensions.HasFlag(FileExtensions.DCM);
                    failText = App.Properties.Resources.strLicensePreventDCMFiles;
                    break;
                case ".dcv":
                    bIsAllowed = LicenseProperties.AllowedFileExtensions.HasFlag(FileExtensions.DCV);
                    failText = App.Properties.Resources.strLicensePreventEncryptedDCMFiles;
                    break;
                case ".dcv2":
                    bIsAllowed = LicenseProperties.AllowedFileExtensions.HasFlag(FileExtensions.DCV2);
                    failText = App.Properties.Resources.strLicensePreventAESEncryptedDCMFiles;
                    break;
                default:
                    // only master licenses are allowed to read old RaceCon file extensions
                    if (LicenseProperties.IsMasterLicense && isOldFileExtension(extension))
                    {
                        // failText stays empty here, but because bIsAllowed is true the message
                        // below is never shown.
                        bIsAllowed = true;
                    }
                    else
                    {
                        if (useBlockingGUI)
                        {
                            RaceCon.GuiLayer.TaskDialog.MessageBox(RaceCon.GuiLayer.TaskDialog.MainFormHandle
                                , App.Properties.Resources.strLicenseViolation
                                , string.Format(App.Properties.Resources.strDataFileSourceWrongExtMain, Path.GetFileName(filename))
                                , App.Properties.Resources.strDataFileWrongExtDesc
                                , RaceCon.GuiLayer.TaskDialogButtons.OK
                                , RaceCon.GuiLayer.SysIcons.Error);
                        }
                        return false;
                    }
                    break;
            }

            // A known extension that the license does not include gets its format-specific
            // message.
            if (useBlockingGUI && !bIsAllowed)
            {
                RaceCon.GuiLayer.TaskDialog.MessageBox(RaceCon.GuiLayer.TaskDialog.MainFormHandle
                    , App.Properties.Resources.strLicenseViolation
                    , failText
                    , string.Empty
                    , RaceCon.GuiLayer.TaskDialogButtons.OK
                    , RaceCon.GuiLayer.SysIcons.Error);
            }

            return bIsAllowed;

        }
    }
    #endregion
}


namespace GardeVik
{
    public interface IPriorityContainer
    {
        event EventHandler DisableControls;
        event EventHandler EnableControls;

        void AddNewItem();
        void DeleteSelectedItem();
        void MoveSelectedItemUp();
        void MoveSelectedItemDown();
    }
}
