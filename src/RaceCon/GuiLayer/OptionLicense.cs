/*
 * Lists the license files found in the license folder, plus an entry standing for the standard
 * license, and lets the user add, remove or request license files and pick the active one. Edits
 * act directly on the license folder, after a copy of it is saved to a temporary folder. A named
 * mutex lets only one instance edit at a time. When the handle is destroyed, the backup is either
 * moved back (changes made but the owning form did not close with OK) or deleted. apply() stores
 * the chosen file name in the settings and reports whether the project must be reloaded.
 */
namespace RaceCon.GuiLayer
{
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.IO;
   using System.Linq;
   using System.Threading;
   using System.Windows.Forms;
   using Common;
   using GardeVik;
   using Licensing;
   using Properties = App.Properties;

   internal sealed partial class OptionLicense : UserControl, IOptionView
   {
      /// <summary>
      /// Path of the backup copy of the license folder; stays null when another instance already
      /// holds the mutex, so OnHandleDestroyed then restores and deletes nothing.
      /// </summary>
      private readonly string TempDir;
      /// <summary>
      /// Set whenever a file is copied into or deleted from the license folder; apply() clears it
      /// once the selection is accepted.
      /// </summary>
      private bool IsChanged;
      /// <summary>
      /// Held for the control's lifetime and disposed in OnHandleDestroyed; null when the mutex
      /// already existed.
      /// </summary>
      private readonly Mutex EditMutex;

      public OptionLicense()
      {
         this.InitializeComponent();
         // The entry with a null FileName stands for "no license file" and is selected by default
         // unless a listed file matches the stored setting.
         var noLicense = new LicensePropertiesCtrl.LicenseAndFile(null, Licensing.LicenseProperties.MakeStandardLicense());
         this.cmbLicense.BeginUpdate();
         this.cmbLicense.Items.Add(noLicense);
         var licFiles = Directory.GetFiles(ApplicationPaths.LicensePath, "*.lic");
         foreach (var licFile in licFiles)
         {
            // Files that fail GetAndCheckLicense are skipped and never appear in the list.
            var license = LicenseVerifier.GetAndCheckLicense(licFile);
            if (license != null)
            {
               var fileName = Path.GetFileName(licFile);
               var lic = new LicensePropertiesCtrl.LicenseAndFile(fileName, license);
               var idx = this.cmbLicense.Items.Add(lic);
               // Compared case-insensitively; on a match the local is reused to hold the item to
               // select.
               if (fileName.Equals(RcSettings.Default.LicenseFile, StringComparison.OrdinalIgnoreCase))
               {
                  noLicense = lic;
               }
            }
         }
         this.cmbLicense.SelectedItem = noLicense;
         this.cmbLicense.EndUpdate();

         // A second instance built with the same product and control name finds the mutex already
         // created and falls back to read-only.
         var mutexName = Application.ProductName + "_" + this.Name;
         var editMutex = new Mutex(initiallyOwned: true, name: mutexName, createdNew: out var createdNew);
         if (!createdNew)
         {
            // Disabling the group box blocks add, remove and selection changes, so nothing on disk
            // is touched.
            this.DisableEdit(string.Format(Properties.Resources.strLicOptionInUse, Application.ProductName));
            editMutex?.Dispose();
            return;
         }
         this.EditMutex = editMutex;
         try
         {
            IOOperation.EnsureDiretoryWriteable(ApplicationPaths.LicensePath);
            // A random subfolder name under the app data path keeps each backup separate.
            this.TempDir = Path.Combine(ApplicationPaths.UnversionedAppDataPath, Path.GetRandomFileName());
            if (!IOOperation.SaveDirectoryCopy(ApplicationPaths.LicensePath, this.TempDir, recursive: true).IsSuccess)
            {
               // Any failure, whether an unwritable license folder or a failed copy, lands in the
               // catch and disables editing.
               throw new Exception();
            }
         }
         catch
         {
            this.DisableEdit(Properties.Resources.strInvalidOptionSource);
         }
      }

      private void DisableEdit(string message)
      {
         this.gbApp.Enabled = false;
         this.lblMessage.Text = message;
         this.lblMessage.Visible = true;
      }

      protected override void OnHandleDestroyed(EventArgs e)
      {
         try
         {
            this.EditMutex?.Dispose();
            if (!string.IsNullOrEmpty(this.TempDir) && Directory.Exists(this.TempDir))
            {
               // Restoring replaces the whole license folder with the backup, undoing every add
               // and remove made while the control was open.
               if (this.IsChanged && this.getParent<Form>().DialogResult != DialogResult.OK)
               {
                  Directory.Delete(ApplicationPaths.LicensePath, true);
                  new DirectoryInfo(this.TempDir).MoveTo(ApplicationPaths.LicensePath);
                  return;
               }
               else
               {
                  Directory.Delete(this.TempDir, recursive: true);
               }
            }
         }
         catch
         {
         }
         base.OnHandleDestroyed(e);
      }

      private void cmbLicense_SelectedIndexChanged(object sender, EventArgs e)
      {
         var item = (LicensePropertiesCtrl.LicenseAndFile)this.cmbLicense.SelectedItem;
         // The "no license file" entry has no file on disk, so it cannot be removed.
         this.btnRemove.Enabled = item.FileName != null;
         this.pnlProps.UpdateProperties(item);
      }

      /// <summary>
      ///    Question the user for a license file and add it to the list, if it's a valid license, and the user allows it,
      ///    renaming the license if there's a conflict in the file name
      /// </summary>
      /// <returns>the item added, null if not valid or user refuses</returns>
      private LicensePropertiesCtrl.LicenseAndFile AddLicFile(string filePath = null)
      {
         // A null path means the user is asked through an open dialog; drag and drop passes the
         // dropped path instead.
         if (filePath == null)
         {
            var dlgOpenLicense = ApplicationPaths.GetOpenFileDlg();
            dlgOpenLicense.Title = string.Format(Properties.Resources.strSelectFile, this.gbApp.Text);
            dlgOpenLicense.Filter = Properties.Resources.strLicenseFileFilter;
            dlgOpenLicense.InitialDirectory = RcSettings.Default.AppLastLicenseFilePath;
            if (DialogResult.OK != dlgOpenLicense.ShowDialog(this))
            {
               return null;
            }
            filePath = dlgOpenLicense.FileName;
            RcSettings.Default.AppLastLicenseFilePath = Path.GetDirectoryName(dlgOpenLicense.FileName);
         }
         var licFileName = Path.GetFileName(filePath);
         var license = LicenseVerifier.GetAndCheckLicense(filePath);
         if (license == null)
         {
            MessageBox.Show(this, string.Format(Properties.Resources.strInvalidLicFile, licFileName),
                            Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
         }
         else
         {
            var items = this.cmbLicense.Items.Cast<LicensePropertiesCtrl.LicenseAndFile>();
            // find if already exists a license with the same name
            var existLicense = items.FirstOrDefault(x => (x.FileName?.Equals(licFileName, StringComparison.OrdinalIgnoreCase) ?? false));
            if (existLicense != null)
            {
               // existing license has the same name, so rename the new one
               var renameDlg = new LicensePropertiesCtrl.RenameDlg(items, licFileName);
               if (DialogResult.OK != renameDlg.ShowDialog(this))
               {
                  return null;
               }
               // The rename dialog gets all current items, and the extension is appended to the
               // name it returns.
               licFileName = renameDlg.LicenseName + ".lic";
            }

            try
            {
               var totalLicPath = Path.Combine(ApplicationPaths.LicensePath, licFileName);
               // With overwrite false, an existing target file throws and the user only sees the
               // failure message.
               File.Copy(filePath, totalLicPath, overwrite: false);
               var attrs = File.GetAttributes(totalLicPath);
               // A read-only attribute copied from the source is cleared so that a later
               // File.Delete in btnRemove_Click does not fail.
               if ((attrs & FileAttributes.ReadOnly) > 0)
               {
                  File.SetAttributes(totalLicPath, attrs & ~FileAttributes.ReadOnly);
               }
               this.IsChanged = true;
               return new LicensePropertiesCtrl.LicenseAndFile(licFileName, license);
            }
            catch (Exception ex)
            {
               MessageBox.Show(this, string.Format(Properties.Resources.strFailedToHandleFile, licFileName,
                                                   "copy", ex.Message, Application.ProductName,
                                                   MessageBoxButtons.OK, MessageBoxIcon.Warning));
            }
         }
         return null;
      }

      private void btnAdd_Click(object sender, EventArgs e)
      {
         var item = this.AddLicFile();
         if (item != null)
         {
            var idx = this.cmbLicense.Items.Add(item);
            this.cmbLicense.SelectedIndex = idx;
         }
      }

      private void OnDragEnter(object sender, DragEventArgs e)
      {
         // Only the first dropped file is checked, and it is fully parsed and verified on every
         // drag enter.
         e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) &&
                    LicenseVerifier.GetAndCheckLicense(((string[])e.Data.GetData(DataFormats.FileDrop)).First()) != null
                    ? DragDropEffects.Copy
                  : DragDropEffects.None;
      }

      private void OnDragDrop(object sender, DragEventArgs drgevent)
      {
         // The dropped file is handled in a lambda passed through BeginInvoke, so any dialogs
         // AddLicFile shows are opened outside the drop event handler.
         this.BeginInvoke(drgevent, (o, e) =>
         {
            // The effect chosen in OnDragEnter decides whether the drop is handled; None means the
            // file was not a valid license.
            if (e.Effect == DragDropEffects.Copy)
            {
               var filePath = ((string[])e.Data.GetData(DataFormats.FileDrop)).First();
               var item = this.AddLicFile(filePath);
               if (item != null)
               {
                  var idx = this.cmbLicense.Items.Add(item);
                  this.cmbLicense.SelectedIndex = idx;
               }
            }
         });
      }

      private void btnRemove_Click(object sender, EventArgs e)
      {
         var item = (LicensePropertiesCtrl.LicenseAndFile)this.cmbLicense.SelectedItem;
         try
         {
            var totalPath = Path.Combine(ApplicationPaths.LicensePath, item.FileName);
            // The file is deleted before the item leaves the list, so a failed delete leaves both
            // in place.
            File.Delete(totalPath);
            this.IsChanged = true;
            this.cmbLicense.Items.Remove(item);
            this.cmbLicense.SelectedIndex = 0;  // none
         }
         catch (Exception ex)
         {
            MessageBox.Show(this, string.Format(Properties.Resources.strFailedToHandleFile, item.FileName,
                                                "delete", ex.Message, Application.ProductName,
                                                MessageBoxButtons.OK, MessageBoxIcon.Warning));
         }
      }

      private void btnRequest_Click(object sender, EventArgs e)
      {
         using (var dlg = new LicenseRequestDlg())
         {
            dlg.ShowDialog(this);
         }
      }

      /// <summary>
      /// Acts only when files were changed or the selection differs from the stored setting, either
      /// null versus non-null or names differing case-insensitively. Example: setting "a.lic",
      /// selection "A.LIC", nothing changed gives OptionRequirement.None with no prompt.
      /// </summary>
      OptionRequirement IOptionView.apply()
      {
         var item = (LicensePropertiesCtrl.LicenseAndFile)this.cmbLicense.SelectedItem;
         bool nullActiveLic = item.FileName == null, nullCurrentLic = RcSettings.Default.LicenseFile == null;
         if (this.IsChanged || nullActiveLic != nullCurrentLic
            || (item.FileName != null && RcSettings.Default.LicenseFile != null
            && !item.FileName.Equals(RcSettings.Default.LicenseFile, StringComparison.OrdinalIgnoreCase)))
         {
            // If the selected file is already the one the verifier has active, only the setting is
            // updated and no reload is needed.
            if (LicenseVerifier.ActiveLicenseFileName == item.FileName)
            {
               // license changed in useless way
               this.IsChanged = false;
               RcSettings.Default.LicenseFile = item.FileName;
               return OptionRequirement.None;
            }
            var mainView = Application.OpenForms["MainView"] as IMainView;
            // With no project open, the new license is taken without asking and a reload is
            // requested.
            if (string.IsNullOrEmpty(mainView?.Controller.OpenProjectFileName))
            {
               // no project open, changed stuff easily
               this.IsChanged = false;
               RcSettings.Default.LicenseFile = item.FileName;
               return OptionRequirement.ReloadProject;
            }
            // question if to reopen project with new license
            switch(MessageBox.Show(this, string.Format(Properties.Resources.strLicCondition, item),
                                   Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
            {
               case DialogResult.OK:
                  RcSettings.Default.LicenseFile = item.FileName;
                  this.IsChanged = false;
                  return OptionRequirement.ReloadProject;
               case DialogResult.Cancel:
                  // Cancel keeps the option dialog open and leaves IsChanged set, so the user can
                  // still change the selection.
                  this.getParent<Form>().DialogResult = DialogResult.None;  // don't close option dialog
                  return OptionRequirement.None;
            }
         }
         this.IsChanged = false;
         return OptionRequirement.None;
      }

      bool IOptionView.canApply() => true;
   }
}
