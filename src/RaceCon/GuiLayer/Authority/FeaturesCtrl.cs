/*
 * Lists features in a read-only grid, one row each, with a lock-state icon, short name and
 * description. The owner fills it with addFeature, empties it with clearFeatures, and subscribes
 * to UnlockFeature. Pressing Return on a row, or double-clicking a cell's content, raises that
 * event with the byte feature number stored in the row's Tag.
 */
using System;
using System.Windows.Forms;

namespace RaceCon.GuiLayer.Authority
{
    #region Class Features
    //=====================================================================
    #region Class Features
    /// <summary>This user control displays, if useable features at "PRI_K04" stand alone device by the use of
    /// the ethernet interface.</summary>
    //=====================================================================
    internal partial class FeaturesCtrl : UserControl
    {
        #region Features
        /// <summary>
        /// Only Locked selects the locked icon; any other value shows the unlocked one.
        /// </summary>
        internal enum States : int
        {
            Locked = 0,
            Unlocked = 1,
        };

        internal class FeatureArgs : EventArgs
        {
            public byte FeatureNo;
            internal FeatureArgs(byte featNumber)
            {
                FeatureNo = featNumber;
            }
        }

        /// <summary>
        /// Raised from the grid's key and double-click handlers with the current row's feature
        /// number.
        /// </summary>
        internal event EventHandler<FeatureArgs> UnlockFeature; 
        #endregion

        #region FeaturesCtrl Members
        #region Public Members
        public FeaturesCtrl()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            // Performs necessary actions if required
            base.OnLoad(e);

            // The header height is fixed in the designer and switched to AutoSize once the control
            // loads.
            dgvFeatures.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        }
        #endregion

        #region Functional Service Members
        /// <summary>
        /// Adds one row at the end and fills it in the column order image, Name, Description. The
        /// row Tag holds featNumber as a boxed byte, which the handlers unbox with a byte cast, so
        /// it must stay a byte.
        /// </summary>
        internal void addFeature(byte featNumber, String name, String longName, States state)
        {
            dgvFeatures.RowCount++;
            DataGridViewRow row = dgvFeatures.Rows[dgvFeatures.RowCount - 1];

            row.Cells[0].Value = (state == States.Locked) ? (App.Properties.CachedResources.FeatLocked) : 
                                                            (App.Properties.CachedResources.FeatUnlocked);
            // The state is kept on the icon cell; nothing in this control reads it back.
            row.Cells[0].Tag = state;
            row.Cells[1].Value = name;
            row.Cells[2].Value = longName;
            row.Tag = featNumber;
        }

        internal void clearFeatures()
        {
            dgvFeatures.Rows.Clear();
        }
        #endregion

        #region Private Members
        private void OnUnlockFeature(FeatureArgs args)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            EventHandler<FeatureArgs> temp = UnlockFeature;
            if (temp != null)
            {
                temp(this, args);
            }
        }
        #endregion

        #region Event Handler
        private void dgvFeatures_KeyDown(object sender, KeyEventArgs e)
        {
            // An empty grid, such as one just cleared, has no current row to report.
            if (dgvFeatures.CurrentRow == null)
            {
                return;
            }

            if (e.KeyCode == Keys.Return)
            {
                // not handled by current form.
                e.Handled = true;
                // Marking the key handled keeps the grid from also acting on Return, so the
                // reported row is the one the user pressed it on.
                OnUnlockFeature(new FeatureArgs((byte)dgvFeatures.CurrentRow.Tag));
            }
        }

        private void dgvFeatures_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report an index of -1, so clicks on them are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || dgvFeatures.CurrentRow == null)
            {
                return;
            }

            // With full-row selection the double-clicked row is the current one, so its Tag gives
            // the feature number.
            OnUnlockFeature(new FeatureArgs((byte)dgvFeatures.CurrentRow.Tag));
        }
        #endregion
        #endregion
    } 
    #endregion
    #endregion
}
