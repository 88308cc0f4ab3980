/*
 * Edits a label display element live. The constructor clones the element as a snapshot, fills the
 * combo boxes with enum descriptions, loads the current values, and then attaches change handlers
 * that write each edit straight into the live element. When the dialog ends, setElementChanges
 * compares the live element with the snapshot. OK turns every detected difference into one
 * undoable command list, while Cancel or Close copies the snapshot's values back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.DisplayRenderer;
using RaceCon.Model;
using RaceCon.Model.DisplayElements;
using GardeVik;
using App.Properties;

namespace RaceCon.GuiLayer
{
  public sealed partial class DDUXMLLabelWizard : DialogForm
  {
    #region Member variables
    private readonly XmlDisplayLabelElement mElement;
    /// <summary>
    /// Snapshot taken before any edit. It supplies the old values for the recorded commands and the
    /// values restored on revert.
    /// </summary>
    private readonly XmlDisplayLabelElement mClonedElement;
    /// <summary>
    /// Designer height of the Format group box, restored when the colour control collapses.
    /// </summary>
    private readonly int mFormatGrBxHeight;
    #endregion
    #region Constructors
    public DDUXMLLabelWizard(XmlDisplayLabelElement element)
    {
      InitializeComponent();
      this.HeaderImage = Resources.LabelElement_48;
      mElement = element;
      mClonedElement = element.Clone() as XmlDisplayLabelElement;
      mFormatGrBxHeight = grBxFormat.Height;
      // 
      // Init combo boxes
      // 
      this.cbxFontSize.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(FontSize)));
      this.cbxAlignment.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(ContentAlignment)));
      this.cbxBorderStyle.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(StyleType)));
      // 
      // Setting tooltips
      // 
      toolTip.SetToolTip(tbxTitle, Resources.strToolTipTitle);
      toolTip.SetToolTip(tbxText, Resources.strToolTipLabelElementText);
      toolTip.SetToolTip(cbxFontSize, Resources.strToolTipFontSize);
      toolTip.SetToolTip(cbxAlignment, Resources.strToolTipAlignment);
      toolTip.SetToolTip(cbxBorderStyle, String.Format(Resources.strToolTipBorderstyle, EnumDesc.GetDescription((XmlDisplayElementBase.DecoStyleType.Standard))));        

      // Runs before the handlers below are attached, so loading the initial values into the
      // controls does not trigger them.
      initializeDlg();

      tbxTitle.TextChanged += tbxTitle_TextChanged;
      tbxText.TextChanged += tbxText_TextChanged;
      cbxFontSize.SelectedIndexChanged += cbxFontSize_SelectedIndexChanged;
      cbxAlignment.SelectedIndexChanged += cbxAlignment_ValueChanged;
      cbxBorderStyle.SelectedIndexChanged += cbxBorderStyle_SelectedIndexChanged;
      dduxmlColorCtrl1.OnExtendedClick += dduxmlColorCtrl1_OnExtendedClick;
    }
    #endregion
    #region Public methods
    private void initializeDlg()
    {
      // Gets both the live element and the snapshot so that isElementChanged can later tell
      // whether the decoration was edited.
      dduxmlColorCtrl1.initializeCtrl(XmlDisplayElementBase.DecoStyleType.Standard, mElement, mClonedElement);
      dduxmlColorCtrl1.setToolTips(toolTip, XmlDisplayElementBase.DecoStyleType.Standard);

      tbxTitle.Text = mElement.Title;
      tbxText.Text = mElement.Format;
      cbxFontSize.SelectedItem = EnumDesc.GetDescription(mElement.FontSize);
      cbxAlignment.SelectedItem = EnumDesc.GetDescription(mElement.Alignment); ;
      cbxBorderStyle.SelectedItem = EnumDesc.GetDescription(mElement.Deco.AlphaNumDeco.style);
    }

    /// <summary>
    /// With revertChanges true, each changed property is set back from the snapshot and nothing is
    /// recorded. With false, the live element already holds the new values, so each command records
    /// the snapshot value as old and the live value as new.
    /// </summary>
    public void setElementChanges(Boolean revertChanges)
    {
      List<ICmd> changes = new List<ICmd>();
      if (mElement.Title != mClonedElement.Title)
      {
        if (revertChanges)
          mElement.Title = mClonedElement.Title;
        else
          changes.Add(new CmdValueChanged(mElement, "Title", mClonedElement.Title, mElement.Title));
      }

      if (mElement.Format != mClonedElement.Format)
      {
        if (revertChanges)
          mElement.Format = mClonedElement.Format;
        else
          changes.Add(new CmdValueChanged(mElement, "Format", mClonedElement.Format, mElement.Format));
      }

      if (mElement.FontSize != mClonedElement.FontSize)
      {
        if (revertChanges)
          mElement.FontSize = mClonedElement.FontSize;
        else
          changes.Add(new CmdValueChanged(mElement, "FontSize", mClonedElement.FontSize, mElement.FontSize));
      }

      if (mElement.Alignment != mClonedElement.Alignment)
      {
        if (revertChanges)
          mElement.Alignment = mClonedElement.Alignment;
        else
          changes.Add(new CmdValueChanged(mElement, "Alignment", mClonedElement.Alignment, mElement.Alignment));
      }


      // Decoration differences are detected by the colour control, not by direct comparison.
      // Reverting or recording replaces the whole Deco object.
      if(dduxmlColorCtrl1.isElementChanged())
      {
        if (revertChanges)
          mElement.Deco = mClonedElement.Deco;
        else
          changes.Add(new CmdValueChanged(mElement, "Deco", mClonedElement.Deco, mElement.Deco));
      }

      // Nothing is pushed to the command stack when no property differs, so a dialog closed
      // without edits leaves no undo entry.
      if (changes.Count == 0)
        return;

      // All differences go in as one action list, so they are undone together as a single step.
      CmdStack.add(new CmdActionList(changes, string.Format(Resources.strDisplayElementChanged, mElement.Name)), true);
    }
    #endregion
    #region UI methonds
    /// <summary>
    /// For example, with the colour control at Y=102 and an extended height of 150, the group box
    /// grows to 102+150+3=255. Collapsing restores the height captured in the constructor.
    /// </summary>
    void dduxmlColorCtrl1_OnExtendedClick(bool isExtended, Size size)
    {
      if (!isExtended)
        grBxFormat.Size = new Size(grBxFormat.Width, mFormatGrBxHeight);
      else
        grBxFormat.Size = new Size(grBxFormat.Width, (dduxmlColorCtrl1.Location.Y + size.Height) + 3);

      this.Invalidate();
    }

    void cbxBorderStyle_SelectedIndexChanged(object sender, EventArgs e)
    {
      // SelectedItem holds the description text shown in the list, and EnumDesc.GetValue maps it
      // back to the enum member.
      StyleType sType = (StyleType)EnumDesc.GetValue(typeof(StyleType), cbxBorderStyle.SelectedItem.ToString());
      if (mElement.BorderStyle != sType)
        mElement.BorderStyle = sType;
    }

    void cbxAlignment_ValueChanged(object sender, EventArgs e)
    {
      ContentAlignment cAlignment = (ContentAlignment)EnumDesc.GetValue(typeof(ContentAlignment), cbxAlignment.SelectedItem.ToString());
      if (!mElement.Alignment.Equals(cAlignment))
        mElement.Alignment = cAlignment;
    }

    void cbxFontSize_SelectedIndexChanged(object sender, EventArgs e)
    {
      FontSize fSize = (FontSize)EnumDesc.GetValue(typeof(FontSize), cbxFontSize.SelectedItem.ToString());
      if (mElement.FontSize != fSize)
        mElement.FontSize = fSize;
    }

    void tbxText_TextChanged(object sender, EventArgs e)
    {
      if (mElement.Format != tbxText.Text)
        mElement.Format = tbxText.Text;
    }

    void tbxTitle_TextChanged(object sender, EventArgs e)
    {
      if (mElement.Title != tbxTitle.Text)
        mElement.Title = tbxTitle.Text;
    }

    private void DDUXMLLabelWizard_ButtonClicked(object sender, EventArgs e)
    {
      // Each dialog button carries its ButtonsType in Tag, which selects the action here.
      switch ((DialogForm.ButtonsType)(sender as Button).Tag)
      {
        case ButtonsType.OK:
          setElementChanges(false);
          break;
        // Cancel and Close both undo the live edits by copying the snapshot's values back.
        case ButtonsType.Cancel:
        case ButtonsType.Close:
          setElementChanges(true);
          break;
        // Extra and any other button leave the element as currently edited.
        case ButtonsType.Extra:
          break;
        default:
          break;
      }
    }
    #endregion
  }
}
