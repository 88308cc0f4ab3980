/*
 * A drop-down that hosts a SearchableListCtrl filled from the given items and value. Opening it
 * clears the search text, a double-click closes it with reason ItemClicked, and SelectedItem reads
 * the list's current selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GardeVik.Controls.ToolStrips
{
	public sealed class ToolStripChannelSelector : ToolStripDropDown
	{
		/// <summary>
		/// Re-exposes the base collection with attributes so the designer serializes its contents.
		/// </summary>
		[MergableProperty(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public override ToolStripItemCollection Items
		{
			get { return base.Items; }
		}

		protected override void OnOpened(EventArgs e)
		{
			base.OnOpened(e);
			mSearchableListCtrl.setSearchText(null);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				mSearchableListCtrl.ItemDoubleClicked -= SearchableListCtrlItemDoubleClicked;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SelectedItem
		{
			get { return mSearchableListCtrl.SelectedItem; }
		}

		private void SearchableListCtrlItemDoubleClicked(object sender, EventArgs e)
		{
			Close(ToolStripDropDownCloseReason.ItemClicked);
		}

		/// <summary>
		/// Created with the instance, before the constructor body runs, so the constructor can
		/// configure it and wrap it in a ToolStripControlHost.
		/// </summary>
		readonly SearchableListCtrl mSearchableListCtrl = new SearchableListCtrl();

		public ToolStripChannelSelector(List<object> items, object value)
		{
			mSearchableListCtrl.MinimumSize = new Size(480,240);
			mSearchableListCtrl.DrawBorder = false;
			mSearchableListCtrl.ItemDoubleClicked += SearchableListCtrlItemDoubleClicked;
			mSearchableListCtrl.fillItemList(items, value, true);
			Items.Add(new ToolStripControlHost(mSearchableListCtrl));

		}
	}
}
