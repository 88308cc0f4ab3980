/*
 * A tab control for measurement sheets. It orders tabs by the parent index of each sheet's box
 * element and hands the newly shown sheet's selection to the shared box when the page changes.
 * While the selected tab holds a NORREFENMeasurementSheet, a key goes first to that sheet, then to
 * the page shortcuts, then to F2 renaming, and only after that to base processing.
 */
using System;
using System.Windows.Forms;
using RaceCon.Model;
using RaceCon.GuiLayer.DocView;
using DevExpress.XtraTab;

namespace RaceCon.GuiLayer
{
    public sealed class MeasurementViewTabControl : DragableTabControl
	{
		public override int Compare(BaseTabPage x, BaseTabPage y)
		{
			// Both pages must hold BaseSheets to be ordered by parent index; otherwise the base
			// comparison decides.
			var boxElementA = x.GetSheet(true) as BaseSheet;
			var boxElementB = y.GetSheet(true) as BaseSheet;
			if (boxElementA != null && boxElementB != null)
			{
				return boxElementA.BoxElement.getParentIndex().CompareTo(boxElementB.BoxElement.getParentIndex());
			}
			return base.Compare(x, y);
		}

		protected override void OnSelectedPageChanged(object sender, DevExpress.XtraTab.ViewInfo.ViewInfoTabPageChangedEventArgs e)
		{
			// Without a parent, the page change is dropped without base handling.
			if (Parent == null)
				return;

			try
			{
				// The wait cursor is reset in the finally block even if base handling or the
				// selection push throws.
				Cursor.Current = Cursors.WaitCursor;

				base.OnSelectedPageChanged(sender, e);

				BaseTabPage basePage = this.SelectedTabPage as BaseTabPage;
				if (basePage != null)
				{
					// Only measurement sheets push their current selection to the box; other
					// sheets leave the box selection unchanged.
					var measurementBaseSheet = basePage.GetSheet(true) as MeasurementBaseSheet;
					if (measurementBaseSheet != null)
						BoxElement.mBox.selectedBoxElementSet(measurementBaseSheet, measurementBaseSheet.getSelection());
				}
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

		}

		#region Shortcuts
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
            BaseTabPage seletedTabPage = this.SelectedTabPage as BaseTabPage;
            if (seletedTabPage != null)
            {
                NORREFENMeasurementSheet tempSheet = seletedTabPage.GetSheet(true) as NORREFENMeasurementSheet;
                if (tempSheet != null)
                {
                    // When the sheet handles the key, processing ends here with false, so page
                    // shortcuts, renaming and base processing never see it.
                    if (tempSheet.processShortCut(keyData)) return false;
                    if (OpenMeasurementSheetByShortCut(new KeyEventArgs(keyData))) return true;
                    if (keyData == Keys.F2 && StartTabRenaming()) return true;
                }
            }		
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private bool OpenMeasurementSheetByShortCut(KeyEventArgs e)
		{
			for (int i = 0; i < this.TabPages.Count; i++)
			{
			    MeasurementPage page = GetMeasurementPage(this.TabPages[i]);
			    // Only keys with Control or Alt held are compared, so a plain key such as F2 never
			    // switches pages here.
			    if (page != null && (e.KeyData & (Keys.Control | Keys.Alt)) > 0)
			    {
			        // The whole key data, modifiers included, is cast to Shortcuts, and the first
			        // tab in order with a matching page wins.
			        if (page.Shortcut == (Shortcuts)e.KeyData)
			        {
			            this.SelectedTabPage = this.TabPages[i];
			            return true;
			        }
			    }
			}
			return false;
		}

		private MeasurementPage GetMeasurementPage(XtraTabPage tabPage)
		{
			BaseTabPage basePage = tabPage as BaseTabPage;
			// A tab that is not a BaseTabPage, has no BaseSheet, or whose element is not a
			// MeasurementPage gives null and is skipped.
			if (basePage == null)
				return null;

			BaseSheet sheet = basePage.GetSheet(false) as BaseSheet;
			if (sheet == null)
				return null;

			return sheet.BoxElement as MeasurementPage;
		}
		#endregion
	}
}
