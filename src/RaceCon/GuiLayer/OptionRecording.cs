/*
 * Loads the saved recording settings into the controls when constructed and writes them back on
 * apply, using one of two destination modes: a folder on disk or a stream address of the form
 * server/car. In folder mode the pattern, counter, format and project/sheet names are combined
 * into a live filename preview that refreshes whenever any input changes. canApply must pass
 * before apply is called, since only canApply checks the stream address.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using RaceCon.Common;
using RaceCon.DeviceLayer;
using App.Properties;


namespace RaceCon.GuiLayer
{
	public sealed partial class OptionRecording : UserControl, IOptionView
	{
		private const string UrlValidationRegex =
			"^[a-zA-Z0-9\\-\\._~]+" +   // <server>
			"/" +
			"[a-zA-Z0-9\\-\\._~]+$";  // <car>

		/// <summary>
		/// Pattern read from settings at construction; Reset restores it even after the user has
		/// edited the box.
		/// </summary>
		private readonly string mResetPattern;

		/// <summary>
		/// Stay null until setProjectAndSheet is called, so earlier previews are built without
		/// them.
		/// </summary>
		private string mProjectName;
		private string mSheetName;

		public OptionRecording()
		{
			InitializeComponent();

			lblInfo.Text = App.Properties.Resources.strSvPatternInfo;

			this.tbPath.Text = ApplicationPaths.AppLastRecordingPath;
			// Puts the caret after the last character of the path.
			tbPath.SelectionStart = tbPath.Text.Length;

			this.cbType.Items.AddRange( EnumDesc.GetDescriptionArray( typeof(RecordingType) ) );
			// The stored index is used directly, so it must lie within the described RecordingType
			// values.
			this.cbType.SelectedIndex = RcSettings.Default.RecordingFormat;

			this.tbComment.Text = RcSettings.Default.RecordingComment;

			this.lvPattern.BeginUpdate();
			var patternDescriptions = EnumDesc.GetDescriptionArray( typeof(PatternGenerator.Patterns), 0, 12 );
			this.lvPattern.Items.AddRange( patternDescriptions.Select( x => new ListViewItem( x ) ).ToArray() );
			// A width of -1 sizes the column to its longest item.
			this.lvPattern.Columns[0].Width = -1;
			this.lvPattern.EndUpdate();

			this.tbPattern.Text = mResetPattern = RcSettings.Default.RecordingFilePattern;

			// Maximum is raised first because assigning a Value above the current Maximum throws.
			this.nudCount.Maximum = uint.MaxValue;
			this.nudCount.Value = RcSettings.Default.RecordingCount;

			this.cmbDest.SelectedIndex = RcSettings.Default.UseWdsServerStreamForRecording ? 1 : 0;
			// Setting SelectedIndex in code does not raise SelectionChangeCommitted, so the
			// handler is called directly to set up the path box and control states.
			cmbDest_SelectionChangeCommitted( this, EventArgs.Empty );
		}

		/// <summary>
		/// Only the stream address is checked; folder mode always passes.
		/// </summary>
		public bool canApply()
		{
			if( this.cmbDest.SelectedIndex != 0 )
			{
				string url = this.tbPath.Text.Trim();
				if( !Regex.IsMatch( url, UrlValidationRegex ) )
				{
					TaskDialog.MessageBox( this, Application.ProductName,
						App.Properties.Resources.strWdServerAddressInvalidMain,
						string.Format( App.Properties.Resources.strWdServerAddressInvalidDesc, Environment.NewLine ),
						TaskDialogButtons.Ok, SysIcons.Error );
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Stream mode saves only the address and the mode flag, leaving the stored pattern,
		/// format, comment and counter unchanged.
		/// </summary>
		public OptionRequirement apply()
		{
			switch( this.cmbDest.SelectedIndex )
			{
				case 0:        // IsRecordingToFile()
					ApplicationPaths.AppLastRecordingPath = this.tbPath.Text;
					RcSettings.Default.UseWdsServerStreamForRecording = false;
					RcSettings.Default.RecordingFilePattern= this.tbPattern.Text;
					RcSettings.Default.RecordingFormat = this.cbType.SelectedIndex;
					RcSettings.Default.RecordingComment = this.tbComment.Text;
					RcSettings.Default.RecordingCount = this.nudCount.Value;
					break;

				default:     // isRecordingToStream()
					RcSettings.Default.LastUsedRecordingUrl = this.tbPath.Text;
					RcSettings.Default.UseWdsServerStreamForRecording = true;
					break;
			}

			return OptionRequirement.None;
		}

		public void setProjectAndSheet( string projectName, string sheetName )
		{
			this.mProjectName = projectName;
			this.mSheetName = sheetName;
			Pattern_Changed( this, EventArgs.Empty );
		}

		/// <summary>
		/// Stream mode also enables btnReset, which starts out disabled in the designer.
		/// </summary>
		private void cmbDest_SelectionChangeCommitted( object sender, EventArgs e )
		{
			switch( this.cmbDest.SelectedIndex )
			{
				case 0:     // IsRecordingToFile()
					this.tbPath.ReadOnly = true;
					this.tbPath.PromptText = string.Empty;
					lblPrefix.Visible = false;
					this.tbPath.Text = ApplicationPaths.AppLastRecordingPath;
					break;

				default:     // isRecordingToStream()
					this.tbPath.ReadOnly = false;
					this.tbPath.Text = RcSettings.Default.LastUsedRecordingUrl;
					this.tbPath.PromptText = "<server>/<car>";
					lblPrefix.Visible = true;
					break;
			}

			bool enable = this.cmbDest.SelectedIndex == 0;

			this.btnPath.Enabled =
			this.lvPattern.Enabled =
			this.lblCount.Enabled =
			this.nudCount.Enabled =
			this.lblPattern.Enabled =
			this.tbPattern.Enabled =
			this.btnReset.Enabled =
			this.lblInfo.Enabled =
			this.lblPreview.Enabled =
			this.tbPreview.Enabled = enable;

			Pattern_Changed( this, EventArgs.Empty );
		}

		private void btnPath_Click( object sender, EventArgs e )
		{
			var folderDialog = ApplicationPaths.GetFolderBrowsDialog();
			folderDialog.Description = "Select a path to write recordings to...";
			folderDialog.SelectedPath = ApplicationPaths.AppLastRecordingPath;
			if( DialogResult.OK != folderDialog.ShowDialog( this ) )
			{
				return;
			}
			// The chosen folder is saved at once, before apply runs.
			this.tbPath.Text = ApplicationPaths.AppLastRecordingPath = folderDialog.SelectedPath;
		}

		private void btnReset_Click( object sender, EventArgs e )
		{
			this.tbPattern.Text = mResetPattern;
			this.nudCount.Value = 0;
		}

		private void lvPattern_ItemActivate( object sender, EventArgs e )
		{
			if( this.lvPattern.SelectedIndices.Count > 0 )
			{
				var description = this.lvPattern.SelectedItems[0].Text;
				// Appends the bracketed enum value name for the activated description to the end
				// of the pattern.
				this.tbPattern.Text += string.Format( "[{0}]", EnumDesc.GetValue<PatternGenerator.Patterns>( description ) );
			}
		}

		private void lvPattern_ItemDrag( object sender, ItemDragEventArgs e )
		{
			if( this.lvPattern.SelectedIndices.Count > 0 )
			{
				var description = this.lvPattern.SelectedItems[0].Text;
				// The drag carries the description text, which tbPattern maps back to an enum
				// value.
				this.DoDragDrop( description, DragDropEffects.Copy );
			}
		}

		private void tbPattern_DragOver( object sender, DragEventArgs e )
		{
			try
			{
				// If the data is not a string or the lookup throws, the catch refuses the drop.
				var description = (string)e.Data.GetData( typeof(string) );
				var pattern = EnumDesc.GetValue<PatternGenerator.Patterns>( description );

				e.Effect = DragDropEffects.Copy;
			}
			catch
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void tbPattern_DragDrop( object sender, DragEventArgs e )
		{
			// Relies on DragOver having accepted only descriptions that resolve.
			var description = e.Data.GetData( typeof(string) ) as string;
			var pattern = EnumDesc.GetValue<PatternGenerator.Patterns>( description );

			this.tbPattern.Text += string.Format( "[{0}]", pattern );
		}

		private void Pattern_Changed( object sender, EventArgs e )
		{
			// A local copy is passed by ref, so changes the generator makes to it never reach
			// nudCount.
			uint counter = (uint)this.nudCount.Value;
			this.tbPreview.Text = PatternGenerator.createFilenameFromPattern(
				this.tbPattern.Text, ref counter, ((RecordingType)this.cbType.SelectedIndex).ToString(),
				Path.GetFileNameWithoutExtension( mProjectName ), mSheetName, null );
		}

		private void tbPath_Validating( object sender, CancelEventArgs e )
		{
			if( this.cmbDest.SelectedIndex != 0 && tbPath.Text.StartsWith( "wds://" ) )
			{
				tbPath.Text = tbPath.Text.Substring( 6 ); // cut off leading "wds://"
			}
		}
	}
}
