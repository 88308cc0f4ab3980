/*
 * Builds the color editor's layout: element background and foreground editors with the Extended
 * button on top, a title and border panel below, then text and bargraph panels stacked at one
 * spot. The other partial file hooks the editors' value-changed events after InitializeComponent
 * runs and sizes the control from these panels' positions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using GardeVik;

using RaceCon.Common;
using RaceCon.DisplayRenderer;
using RaceCon.Model.DisplayElements;
using RaceCon.DisplayRenderer.DecoTypes;

namespace RaceCon.GuiLayer
{
   internal sealed partial class DDUXMLColorCtrl : UserControl
	{
      /// <summary>
      /// Disposes only the designer container; the ColorEdit and panel children are disposed by the
      /// base UserControl through the Controls collection.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

		/// <summary>
		/// Both extended panels sit at Y 230 and start hidden; initializeCtrl shows only the one
		/// matching the element type. The collapsed height is the bottom of lblExtendedColor, 55 +
		/// 23 = 78.
		/// </summary>
		private void InitializeComponent()
		{
         this.grBxText = new System.Windows.Forms.GroupBox();
         this.cbxTextBack = new DevExpress.XtraEditors.ColorEdit();
         this.cbxTextFore = new DevExpress.XtraEditors.ColorEdit();
         this.pnlBasicExColors = new System.Windows.Forms.Panel();
         this.grBxTitle = new System.Windows.Forms.GroupBox();
         System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
         this.cbxTitleBack = new DevExpress.XtraEditors.ColorEdit();
         this.cbxTitleFore = new DevExpress.XtraEditors.ColorEdit();
         this.grBxBorder = new System.Windows.Forms.GroupBox();
         this.cbxBorderBack = new DevExpress.XtraEditors.ColorEdit();
         this.cbxBorderFore = new DevExpress.XtraEditors.ColorEdit();
         this.pnlExAlphaNumeric = new System.Windows.Forms.Panel();
         this.pnlExBargraph = new System.Windows.Forms.Panel();
         this.grBxBargraph = new System.Windows.Forms.GroupBox();
         System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
         System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
         this.cbxBargraphTicCol = new DevExpress.XtraEditors.ColorEdit();
         this.cbxBargraphFore = new DevExpress.XtraEditors.ColorEdit();
         this.cbxBargraphBack = new DevExpress.XtraEditors.ColorEdit();
         this.lblExtendedColor = new DetailsButton();
         this.cbxElementBack = new DevExpress.XtraEditors.ColorEdit();
         this.cbxElementFore = new DevExpress.XtraEditors.ColorEdit();
         System.Windows.Forms.Label lblElementFore = new System.Windows.Forms.Label();
         System.Windows.Forms.Label lblTitleFore = new System.Windows.Forms.Label();
         System.Windows.Forms.Label lblTitleBack = new System.Windows.Forms.Label();
         System.Windows.Forms.Label lblElementBack = new System.Windows.Forms.Label();
         System.Windows.Forms.Label lblBorderFore = new System.Windows.Forms.Label();
         System.Windows.Forms.Label lblBorderBack = new System.Windows.Forms.Label();
         System.Windows.Forms.Label lblTextFore = new System.Windows.Forms.Label();
         System.Windows.Forms.Label lblTextBack = new System.Windows.Forms.Label();
         this.grBxText.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.cbxTextBack.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbxTextFore.Properties)).BeginInit();
         this.pnlBasicExColors.SuspendLayout();
         this.grBxTitle.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.cbxTitleBack.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbxTitleFore.Properties)).BeginInit();
         this.grBxBorder.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.cbxBorderBack.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbxBorderFore.Properties)).BeginInit();
         this.pnlExAlphaNumeric.SuspendLayout();
         this.pnlExBargraph.SuspendLayout();
         this.grBxBargraph.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.cbxBargraphTicCol.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbxBargraphFore.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbxBargraphBack.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbxElementBack.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbxElementFore.Properties)).BeginInit();
         this.SuspendLayout();
         // 
         // grBxText
         // 
         this.grBxText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.grBxText.Controls.Add(lblTextBack);
         this.grBxText.Controls.Add(lblTextFore);
         this.grBxText.Controls.Add(this.cbxTextBack);
         this.grBxText.Controls.Add(this.cbxTextFore);
         this.grBxText.Location = new System.Drawing.Point(3, 3);
         this.grBxText.Name = "grBxText";
         this.grBxText.Size = new System.Drawing.Size(269, 65);
         this.grBxText.TabIndex = 0;
         this.grBxText.TabStop = false;
         this.grBxText.Text = "Text";
         // 
         // cbxTextBack
         // 
         this.cbxTextBack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.cbxTextBack.EditValue = System.Drawing.Color.Empty;
         this.cbxTextBack.Location = new System.Drawing.Point(94, 14);
         this.cbxTextBack.Name = "cbxTextBack";
         this.cbxTextBack.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
         this.cbxTextBack.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
         this.cbxTextBack.Properties.LookAndFeel.UseWindowsXPTheme = true;
         this.cbxTextBack.Properties.ShowSystemColors = false;
         this.cbxTextBack.Properties.ShowWebColors = false;
         this.cbxTextBack.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
         this.cbxTextBack.Size = new System.Drawing.Size(168, 20);
         this.cbxTextBack.TabIndex = 1;
         // 
         // cbxTextFore
         // 
         this.cbxTextFore.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.cbxTextFore.EditValue = System.Drawing.Color.Empty;
         this.cbxTextFore.Location = new System.Drawing.Point(94, 39);
         this.cbxTextFore.Name = "cbxTextFore";
         this.cbxTextFore.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
         this.cbxTextFore.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
         this.cbxTextFore.Properties.LookAndFeel.UseWindowsXPTheme = true;
         this.cbxTextFore.Properties.ShowSystemColors = false;
         this.cbxTextFore.Properties.ShowWebColors = false;
         this.cbxTextFore.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
         this.cbxTextFore.Size = new System.Drawing.Size(168, 20);
         this.cbxTextFore.TabIndex = 3;
         // 
         // pnlBasicExColors
         // 
         this.pnlBasicExColors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.pnlBasicExColors.Controls.Add(this.grBxTitle);
         this.pnlBasicExColors.Controls.Add(this.grBxBorder);
         this.pnlBasicExColors.Location = new System.Drawing.Point(0, 88);
         this.pnlBasicExColors.Name = "pnlBasicExColors";
         this.pnlBasicExColors.Size = new System.Drawing.Size(272, 139);
         this.pnlBasicExColors.TabIndex = 5;
         // 
         // grBxTitle
         // 
         this.grBxTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.grBxTitle.Controls.Add(lblTitleBack);
         this.grBxTitle.Controls.Add(lblTitleFore);
         this.grBxTitle.Controls.Add(this.cbxTitleBack);
         this.grBxTitle.Controls.Add(this.cbxTitleFore);
         this.grBxTitle.Location = new System.Drawing.Point(3, 2);
         this.grBxTitle.Name = "grBxTitle";
         this.grBxTitle.Size = new System.Drawing.Size(269, 65);
         this.grBxTitle.TabIndex = 0;
         this.grBxTitle.TabStop = false;
         this.grBxTitle.Text = "Title";
         // 
         // label1
         // 
         label1.AutoSize = true;
         label1.Location = new System.Drawing.Point(6, 18);
         label1.Name = "label1";
         label1.Size = new System.Drawing.Size(68, 13);
         label1.TabIndex = 0;
         label1.Text = "Background:";
         // 
         // cbxTitleBack
         // 
         this.cbxTitleBack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.cbxTitleBack.EditValue = System.Drawing.Color.Empty;
         this.cbxTitleBack.Location = new System.Drawing.Point(94, 14);
         this.cbxTitleBack.Name = "cbxTitleBack";
         this.cbxTitleBack.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
         this.cbxTitleBack.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
         this.cbxTitleBack.Properties.LookAndFeel.UseWindowsXPTheme = true;
         this.cbxTitleBack.Properties.ShowSystemColors = false;
         this.cbxTitleBack.Properties.ShowWebColors = false;
         this.cbxTitleBack.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
         this.cbxTitleBack.Size = new System.Drawing.Size(168, 20);
         this.cbxTitleBack.TabIndex = 1;
         // 
         // cbxTitleFore
         // 
         this.cbxTitleFore.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.cbxTitleFore.EditValue = System.Drawing.Color.Empty;
         this.cbxTitleFore.Location = new System.Drawing.Point(94, 39);
         this.cbxTitleFore.Name = "cbxTitleFore";
         this.cbxTitleFore.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
         this.cbxTitleFore.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
         this.cbxTitleFore.Properties.LookAndFeel.UseWindowsXPTheme = true;
         this.cbxTitleFore.Properties.ShowSystemColors = false;
         this.cbxTitleFore.Properties.ShowWebColors = false;
         this.cbxTitleFore.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
         this.cbxTitleFore.Size = new System.Drawing.Size(168, 20);
         this.cbxTitleFore.TabIndex = 3;
         // 
         // grBxBorder
         // 
         this.grBxBorder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.grBxBorder.Controls.Add(lblBorderBack);
         this.grBxBorder.Controls.Add(lblBorderFore);
         this.grBxBorder.Controls.Add(this.cbxBorderBack);
         this.grBxBorder.Controls.Add(this.cbxBorderFore);
         this.grBxBorder.Location = new System.Drawing.Point(3, 73);
         this.grBxBorder.Name = "grBxBorder";
         this.grBxBorder.Size = new System.Drawing.Size(269, 65);
         this.grBxBorder.TabIndex = 1;
         this.grBxBorder.TabStop = false;
         this.grBxBorder.Text = "Border";
         // 
         // cbxBorderBack
         // 
         this.cbxBorderBack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.cbxBorderBack.EditValue = System.Drawing.Color.Empty;
         this.cbxBorderBack.Location = new System.Drawing.Point(94, 14);
         this.cbxBorderBack.Name = "cbxBorderBack";
         this.cbxBorderBack.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
         this.cbxBorderBack.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
         this.cbxBorderBack.Properties.LookAndFeel.UseWindowsXPTheme = true;
         this.cbxBorderBack.Properties.ShowSystemColors = false;
         this.cbxBorderBack.Properties.ShowWebColors = false;
         this.cbxBorderBack.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
         this.cbxBorderBack.Size = new System.Drawing.Size(168, 20);
         this.cbxBorderBack.TabIndex = 1;
         // 
         // cbxBorderFore
         // 
         this.cbxBorderFore.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.cbxBorderFore.EditValue = System.Drawing.Color.Empty;
         this.cbxBorderFore.Location = new System.Drawing.Point(94, 39);
         this.cbxBorderFore.Name = "cbxBorderFore";
         this.cbxBorderFore.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
         this.cbxBorderFore.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
         this.cbxBorderFore.Properties.LookAndFeel.UseWindowsXPTheme = true;
         this.cbxBorderFore.Properties.ShowSystemColors = false;
         this.cbxBorderFore.Properties.ShowWebColors = false;
         this.cbxBorderFore.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
         this.cbxBorderFore.Size = new System.Drawing.Size(168, 20);
         this.cbxBorderFore.TabIndex = 3;
         // 
         // pnlExAlphaNumeric
         // 
         this.pnlExAlphaNumeric.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.pnlExAlphaNumeric.Controls.Add(this.grBxText);
         this.pnlExAlphaNumeric.Location = new System.Drawing.Point(0, 230);
         this.pnlExAlphaNumeric.Name = "pnlExAlphaNumeric";
         this.pnlExAlphaNumeric.Size = new System.Drawing.Size(272, 73);
         this.pnlExAlphaNumeric.TabIndex = 6;
         this.pnlExAlphaNumeric.Visible = false;
         // 
         // pnlExBargraph
         // 
         this.pnlExBargraph.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.pnlExBargraph.Controls.Add(this.grBxBargraph);
         this.pnlExBargraph.Location = new System.Drawing.Point(0, 230);
         this.pnlExBargraph.Name = "pnlExBargraph";
         this.pnlExBargraph.Size = new System.Drawing.Size(272, 100);
         this.pnlExBargraph.TabIndex = 7;
         this.pnlExBargraph.Visible = false;
         // 
         // grBxBargraph
         // 
         this.grBxBargraph.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.grBxBargraph.Controls.Add(label3);
         this.grBxBargraph.Controls.Add(label1);
         this.grBxBargraph.Controls.Add(label2);
         this.grBxBargraph.Controls.Add(this.cbxBargraphTicCol);
         this.grBxBargraph.Controls.Add(this.cbxBargraphFore);
         this.grBxBargraph.Controls.Add(this.cbxBargraphBack);
         this.grBxBargraph.Location = new System.Drawing.Point(3, 3);
         this.grBxBargraph.Name = "grBxBargraph";
         this.grBxBargraph.Size = new System.Drawing.Size(269, 92);
         this.grBxBargraph.TabIndex = 0;
         this.grBxBargraph.TabStop = false;
         this.grBxBargraph.Text = "Bargraph";
         // 
         // label2
         // 
         label2.AutoSize = true;
         label2.Location = new System.Drawing.Point(7, 41);
         label2.Name = "label2";
         label2.Size = new System.Drawing.Size(64, 13);
         label2.TabIndex = 2;
         label2.Text = "Foreground:";
         // 
         // label3
         // 
         label3.AutoSize = true;
         label3.Location = new System.Drawing.Point(7, 65);
         label3.Name = "label3";
         label3.Size = new System.Drawing.Size(51, 13);
         label3.TabIndex = 4;
         label3.Text = "Tic color:";
         // 
         // cbxBargraphTicCol
         // 
         this.cbxBargraphTicCol.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.cbxBargraphTicCol.EditValue = System.Drawing.Color.Empty;
         this.cbxBargraphTicCol.Location = new System.Drawing.Point(94, 65);
         this.cbxBargraphTicCol.Name = "cbxBargraphTicCol";
         this.cbxBargraphTicCol.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
         this.cbxBargraphTicCol.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
         this.cbxBargraphTicCol.Properties.LookAndFeel.UseWindowsXPTheme = true;
         this.cbxBargraphTicCol.Properties.ShowSystemColors = false;
         this.cbxBargraphTicCol.Properties.ShowWebColors = false;
         this.cbxBargraphTicCol.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
         this.cbxBargraphTicCol.Size = new System.Drawing.Size(168, 20);
         this.cbxBargraphTicCol.TabIndex = 5;
         // 
         // cbxBargraphFore
         // 
         this.cbxBargraphFore.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.cbxBargraphFore.EditValue = System.Drawing.Color.Empty;
         this.cbxBargraphFore.Location = new System.Drawing.Point(94, 39);
         this.cbxBargraphFore.Name = "cbxBargraphFore";
         this.cbxBargraphFore.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
         this.cbxBargraphFore.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
         this.cbxBargraphFore.Properties.LookAndFeel.UseWindowsXPTheme = true;
         this.cbxBargraphFore.Properties.ShowSystemColors = false;
         this.cbxBargraphFore.Properties.ShowWebColors = false;
         this.cbxBargraphFore.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
         this.cbxBargraphFore.Size = new System.Drawing.Size(168, 20);
         this.cbxBargraphFore.TabIndex = 3;
         // 
         // cbxBargraphBack
         // 
         this.cbxBargraphBack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.cbxBargraphBack.EditValue = System.Drawing.Color.Empty;
         this.cbxBargraphBack.Location = new System.Drawing.Point(94, 14);
         this.cbxBargraphBack.Name = "cbxBargraphBack";
         this.cbxBargraphBack.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
         this.cbxBargraphBack.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
         this.cbxBargraphBack.Properties.LookAndFeel.UseWindowsXPTheme = true;
         this.cbxBargraphBack.Properties.ShowSystemColors = false;
         this.cbxBargraphBack.Properties.ShowWebColors = false;
         this.cbxBargraphBack.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
         this.cbxBargraphBack.Size = new System.Drawing.Size(168, 20);
         this.cbxBargraphBack.TabIndex = 1;
         // 
         // lblExtendedColor
         // 
         this.lblExtendedColor.Location = new System.Drawing.Point(6, 55);
         this.lblExtendedColor.Name = "lblExtendedColor";
         this.lblExtendedColor.Size = new System.Drawing.Size(81, 23);
         this.lblExtendedColor.TabIndex = 4;
         this.lblExtendedColor.Text = "Extended";
         this.lblExtendedColor.StateChanged += new System.EventHandler(this.lblExtendedColor_StateChanged);
         // 
         // cbxElementBack
         // 
         this.cbxElementBack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.cbxElementBack.EditValue = System.Drawing.Color.Empty;
         this.cbxElementBack.Location = new System.Drawing.Point(95, 0);
         this.cbxElementBack.Name = "cbxElementBack";
         this.cbxElementBack.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
         this.cbxElementBack.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
         this.cbxElementBack.Properties.LookAndFeel.UseWindowsXPTheme = true;
         this.cbxElementBack.Properties.ShowSystemColors = false;
         this.cbxElementBack.Properties.ShowWebColors = false;
         this.cbxElementBack.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
         this.cbxElementBack.Size = new System.Drawing.Size(170, 20);
         this.cbxElementBack.TabIndex = 1;
         // 
         // cbxElementFore
         // 
         this.cbxElementFore.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.cbxElementFore.EditValue = System.Drawing.Color.Empty;
         this.cbxElementFore.Location = new System.Drawing.Point(95, 25);
         this.cbxElementFore.Name = "cbxElementFore";
         this.cbxElementFore.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
         this.cbxElementFore.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
         this.cbxElementFore.Properties.LookAndFeel.UseWindowsXPTheme = true;
         this.cbxElementFore.Properties.ShowSystemColors = false;
         this.cbxElementFore.Properties.ShowWebColors = false;
         this.cbxElementFore.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
         this.cbxElementFore.Size = new System.Drawing.Size(170, 20);
         this.cbxElementFore.TabIndex = 3;
         // 
         // lblElementFore
         // 
         lblElementFore.AutoSize = true;
         lblElementFore.Location = new System.Drawing.Point(6, 28);
         lblElementFore.Name = "lblElementFore";
         lblElementFore.Size = new System.Drawing.Size(64, 13);
         lblElementFore.TabIndex = 2;
         lblElementFore.Text = "Foreground:";
         // 
         // lblTitleFore
         // 
         lblTitleFore.AutoSize = true;
         lblTitleFore.Location = new System.Drawing.Point(7, 41);
         lblTitleFore.Name = "lblTitleFore";
         lblTitleFore.Size = new System.Drawing.Size(64, 13);
         lblTitleFore.TabIndex = 2;
         lblTitleFore.Text = "Foreground:";
         // 
         // lblTitleBack
         // 
         lblTitleBack.AutoSize = true;
         lblTitleBack.Location = new System.Drawing.Point(6, 18);
         lblTitleBack.Name = "lblTitleBack";
         lblTitleBack.Size = new System.Drawing.Size(68, 13);
         lblTitleBack.TabIndex = 0;
         lblTitleBack.Text = "Background:";
         // 
         // lblElementBack
         // 
         lblElementBack.AutoSize = true;
         lblElementBack.Location = new System.Drawing.Point(6, 3);
         lblElementBack.Name = "lblElementBack";
         lblElementBack.Size = new System.Drawing.Size(68, 13);
         lblElementBack.TabIndex = 0;
         lblElementBack.Text = "Background:";
         // 
         // lblBorderFore
         // 
         lblBorderFore.AutoSize = true;
         lblBorderFore.Location = new System.Drawing.Point(7, 41);
         lblBorderFore.Name = "lblBorderFore";
         lblBorderFore.Size = new System.Drawing.Size(64, 13);
         lblBorderFore.TabIndex = 2;
         lblBorderFore.Text = "Foreground:";
         // 
         // lblBorderBack
         // 
         lblBorderBack.AutoSize = true;
         lblBorderBack.Location = new System.Drawing.Point(6, 18);
         lblBorderBack.Name = "lblBorderBack";
         lblBorderBack.Size = new System.Drawing.Size(68, 13);
         lblBorderBack.TabIndex = 0;
         lblBorderBack.Text = "Background:";
         // 
         // lblTextFore
         // 
         lblTextFore.AutoSize = true;
         lblTextFore.Location = new System.Drawing.Point(7, 41);
         lblTextFore.Name = "lblTextFore";
         lblTextFore.Size = new System.Drawing.Size(64, 13);
         lblTextFore.TabIndex = 2;
         lblTextFore.Text = "Foreground:";
         // 
         // lblTextBack
         // 
         lblTextBack.AutoSize = true;
         lblTextBack.Location = new System.Drawing.Point(6, 18);
         lblTextBack.Name = "lblTextBack";
         lblTextBack.Size = new System.Drawing.Size(68, 13);
         lblTextBack.TabIndex = 0;
         lblTextBack.Text = "Background:";
         // 
         // DDUXMLColorCtrl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.pnlExAlphaNumeric);
         this.Controls.Add(this.pnlExBargraph);
         this.Controls.Add(this.pnlBasicExColors);
         this.Controls.Add(lblElementBack);
         this.Controls.Add(lblElementFore);
         this.Controls.Add(this.lblExtendedColor);
         this.Controls.Add(this.cbxElementBack);
         this.Controls.Add(this.cbxElementFore);
         this.Name = "DDUXMLColorCtrl";
         this.Size = new System.Drawing.Size(272, 335);
         this.grBxText.ResumeLayout(false);
         this.grBxText.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.cbxTextBack.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbxTextFore.Properties)).EndInit();
         this.pnlBasicExColors.ResumeLayout(false);
         this.grBxTitle.ResumeLayout(false);
         this.grBxTitle.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.cbxTitleBack.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbxTitleFore.Properties)).EndInit();
         this.grBxBorder.ResumeLayout(false);
         this.grBxBorder.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.cbxBorderBack.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbxBorderFore.Properties)).EndInit();
         this.pnlExAlphaNumeric.ResumeLayout(false);
         this.pnlExBargraph.ResumeLayout(false);
         this.grBxBargraph.ResumeLayout(false);
         this.grBxBargraph.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.cbxBargraphTicCol.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbxBargraphFore.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbxBargraphBack.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbxElementBack.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.cbxElementFore.Properties)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

		}

		#region Private Variables
		/// <summary>
		/// Null unless the designer adds components, so Dispose checks it first.
		/// </summary>
		private System.ComponentModel.IContainer components;
      private System.Windows.Forms.GroupBox grBxText;
      private System.Windows.Forms.Panel pnlBasicExColors;
      private System.Windows.Forms.Panel pnlExAlphaNumeric;
      /// <summary>
      /// The expanded height for a bargraph is 230 + 92 = 322, plus a 5-pixel margin, giving 327.
      /// For text it is 230 + 65 + 5 = 300.
      /// </summary>
      private System.Windows.Forms.Panel pnlExBargraph;

      private System.Windows.Forms.GroupBox grBxBargraph;
      private System.Windows.Forms.GroupBox grBxTitle;
      private System.Windows.Forms.GroupBox grBxBorder;
      private DetailsButton lblExtendedColor;
      private ColorEdit cbxTitleBack;
      /// <summary>
      /// A change here copies one color to the border, title and the text or bar background, then
      /// reruns initializeCtrl to refresh the other editors.
      /// </summary>
      private ColorEdit cbxElementBack;
      private ColorEdit cbxElementFore;
      private ColorEdit cbxTitleFore;

      private ColorEdit cbxBorderBack;
      private ColorEdit cbxBorderFore;
      private ColorEdit cbxBargraphTicCol;
      private ColorEdit cbxBargraphFore;
      private ColorEdit cbxBargraphBack;
      private ColorEdit cbxTextBack;
      private ColorEdit cbxTextFore;
      #endregion
   }
}
