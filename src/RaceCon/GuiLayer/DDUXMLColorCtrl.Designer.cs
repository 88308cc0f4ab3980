using System;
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
   internal partial class DDUXMLColorCtrl : UserControl
   {
      public delegate void ExtendedHandler(bool isExtended, Size size);
      public event ExtendedHandler OnExtendedClick;

      XmlDisplayElementBase.DecoStyleType mDecoStyleType;
      XmlDisplayChannelSourceElement mElement;
      XmlDisplayChannelSourceElement mClonedElement;
      BaseDecoType mElementDecoType;
      BaseDecoType mClonedElementDecoType;
      Boolean mShowExtendedColor = false;
      Int32 mMaxColorCtrlHeight = 0;
      Boolean mInitialized = false;

      public DDUXMLColorCtrl()
      {
         InitializeComponent();

         cbxElementBack.EditValueChanged += new EventHandler(cbxElementBack_ValueChanged);
         cbxElementFore.EditValueChanged += new EventHandler(cbxElementFore_ValueChanged);
         cbxTitleBack.EditValueChanged += new EventHandler(cbxTitleBack_ValueChanged);
         cbxTitleFore.EditValueChanged += new EventHandler(cbxTitleFore_ValueChanged);
         cbxBorderBack.EditValueChanged += new EventHandler(cbxBorderBack_ValueChanged);
         cbxBorderFore.EditValueChanged += new EventHandler(cbxBorderFore_ValueChanged);
         cbxTextBack.EditValueChanged += new EventHandler(cbxTextBack_ValueChanged);
         cbxTextFore.EditValueChanged += new EventHandler(cbxTextFore_ValueChanged);
         cbxBargraphBack.EditValueChanged += new EventHandler(cbxBargraphBack_ValueChanged);
         cbxBargraphFore.EditValueChanged += new EventHandler(cbxBargraphFore_ValueChanged);
         cbxBargraphTicCol.EditValueChanged += new EventHandler(cbxBargraphTicCol_ValueChanged);
      }

      protected override void OnLoad(EventArgs e)
      {
         base.OnLoad(e);
         mShowExtendedColor = false;
         setControlSize();
      }

      private void setDecoTypeOfElement()
      {
         DecoType elementDecoType = null;
         DecoType clonedElementDecoType = null;
         switch (mDecoStyleType)
         {
            case XmlDisplayElementBase.DecoStyleType.Standard:
               elementDecoType = mElement.Deco;
               clonedElementDecoType = mClonedElement.Deco;
               break;
            case XmlDisplayElementBase.DecoStyleType.LowerLimit:
               elementDecoType = mElement.LowerLimitDeco;
               clonedElementDecoType = mClonedElement.LowerLimitDeco;
               break;
            case XmlDisplayElementBase.DecoStyleType.UpperLimit:
               elementDecoType = mElement.UpperLimitDeco;
               clonedElementDecoType = mClonedElement.UpperLimitDeco;
               break;
         }
         if (elementDecoType.AlphaNumDeco != null)
         {
            mElementDecoType = elementDecoType.AlphaNumDeco;
            mClonedElementDecoType = clonedElementDecoType.AlphaNumDeco;
         }
         else if (elementDecoType.BarGraphDeco != null)
         {
            mElementDecoType = elementDecoType.BarGraphDeco;
            mClonedElementDecoType = clonedElementDecoType.BarGraphDeco;
         }
      }

      internal void initializeCtrl(XmlDisplayElementBase.DecoStyleType decoStyleType, XmlDisplayChannelSourceElement element, XmlDisplayChannelSourceElement clonedElement)
      {
         mDecoStyleType = decoStyleType;
         mElement = element;
         mClonedElement = clonedElement;
         mInitialized = false;
         setDecoTypeOfElement();

         cbxElementBack.EditValue = mElementDecoType.BorderBGCol.ToColor();
         cbxElementFore.EditValue = mElementDecoType.BorderFGCol.ToColor();
         cbxTitleBack.EditValue = mElementDecoType.TitleBGCol.ToColor();
         cbxTitleFore.EditValue = mElementDecoType.TitleFGCol.ToColor();
         cbxBorderBack.EditValue = mElementDecoType.BorderBGCol.ToColor();
         cbxBorderFore.EditValue = mElementDecoType.BorderFGCol.ToColor();

         mMaxColorCtrlHeight = pnlBasicExColors.Location.Y + pnlBasicExColors.Height;

         if (mElement is XmlDisplayAlphaNumericElement || mElement is XmlDisplayLabelElement)
         {
            pnlExAlphaNumeric.Visible = true;
            mMaxColorCtrlHeight = pnlExAlphaNumeric.Location.Y + grBxText.Height;
            cbxTextBack.EditValue = ((AlphaNumDecoType)mElementDecoType).TextBGCol.ToColor();
            cbxTextFore.EditValue = ((AlphaNumDecoType)mElementDecoType).TextFGCol.ToColor();
         }
         else if (mElement is XmlDisplayBargraphElement)
         {
            pnlExBargraph.Visible = true;
            mMaxColorCtrlHeight = pnlExBargraph.Location.Y + grBxBargraph.Height;
            cbxBargraphBack.EditValue = ((BarGraphDecoType)mElementDecoType).BarBGCol.ToColor();
            cbxBargraphFore.EditValue = ((BarGraphDecoType)mElementDecoType).BarFGCol.ToColor();
            cbxBargraphTicCol.EditValue = ((BarGraphDecoType)mElementDecoType).TicksCol.ToColor();
         }
         mInitialized = true;
      }

      private void setControlSize()
      {
         Size = mShowExtendedColor
                ? new Size(Width, mMaxColorCtrlHeight + 5)
                : new Size(Width, lblExtendedColor.Location.Y + lblExtendedColor.Height);

         pnlBasicExColors.Enabled = pnlExAlphaNumeric.Enabled = pnlExBargraph.Enabled = mShowExtendedColor;
         if (OnExtendedClick != null)
         {
            OnExtendedClick(mShowExtendedColor, this.Size);
         }
      }

      public Boolean isElementChanged()
      {
         if (mElementDecoType == null || mClonedElementDecoType == null)
            return false;

         if (mElementDecoType.style != mClonedElementDecoType.style
             || mElementDecoType.BGCol.ToColor() != mClonedElementDecoType.BGCol.ToColor()
             || mElementDecoType.BorderBGCol.ToColor() != mClonedElementDecoType.BorderBGCol.ToColor()
             || mElementDecoType.BorderFGCol.ToColor() != mClonedElementDecoType.BorderFGCol.ToColor()
             || mElementDecoType.TitleBGCol.ToColor() != mClonedElementDecoType.TitleBGCol.ToColor()
             || mElementDecoType.TitleFGCol.ToColor() != mClonedElementDecoType.TitleFGCol.ToColor())
            return true;
         if (mElement is XmlDisplayAlphaNumericElement || mElement is XmlDisplayLabelElement)
         {
            if (((AlphaNumDecoType)mElementDecoType).TextBGCol.ToColor() != ((AlphaNumDecoType)mClonedElementDecoType).TextBGCol.ToColor()
                || ((AlphaNumDecoType)mElementDecoType).TextFGCol.ToColor() != ((AlphaNumDecoType)mClonedElementDecoType).TextFGCol.ToColor())
               return true;
         }
         if (mElement is XmlDisplayBargraphElement)
         {
            if (((BarGraphDecoType)mElementDecoType).BarBGCol.ToColor() != ((BarGraphDecoType)mClonedElementDecoType).BarBGCol.ToColor()
                || ((BarGraphDecoType)mElementDecoType).BarFGCol.ToColor() != ((BarGraphDecoType)mClonedElementDecoType).BarFGCol.ToColor()
                || ((BarGraphDecoType)mElementDecoType).TicksCol.ToColor() != ((BarGraphDecoType)mClonedElementDecoType).TicksCol.ToColor())
               return true;
         }
         return false;
      }

      internal void setToolTips(ToolTip tooltip, XmlDisplayElementBase.DecoStyleType decoType)
      {
         tooltip.SetToolTip(cbxElementBack, String.Format(App.Properties.Resources.strToolTipComColor, EnumDesc.GetDescription(decoType), String.Empty, App.Properties.Resources.strColorBackground));
         tooltip.SetToolTip(cbxElementFore, String.Format(App.Properties.Resources.strToolTipComColor, EnumDesc.GetDescription(decoType), String.Empty, App.Properties.Resources.strColorForeground));
         tooltip.SetToolTip(cbxTitleBack, String.Format(App.Properties.Resources.strToolTipComColor, EnumDesc.GetDescription(decoType), " title", App.Properties.Resources.strColorBackground));
         tooltip.SetToolTip(cbxTitleFore, String.Format(App.Properties.Resources.strToolTipComColor, EnumDesc.GetDescription(decoType), " title", App.Properties.Resources.strColorForeground));
         tooltip.SetToolTip(cbxBorderBack, String.Format(App.Properties.Resources.strToolTipComColor, EnumDesc.GetDescription(decoType), " border", App.Properties.Resources.strColorBackground));
         tooltip.SetToolTip(cbxBorderFore, String.Format(App.Properties.Resources.strToolTipComColor, EnumDesc.GetDescription(decoType), " border", App.Properties.Resources.strColorForeground));
         tooltip.SetToolTip(cbxTextBack, String.Format(App.Properties.Resources.strToolTipComColor, EnumDesc.GetDescription(decoType), " text", App.Properties.Resources.strColorBackground));
         tooltip.SetToolTip(cbxTextFore, String.Format(App.Properties.Resources.strToolTipComColor, EnumDesc.GetDescription(decoType), " text", App.Properties.Resources.strColorForeground));
         tooltip.SetToolTip(cbxBargraphBack, String.Format(App.Properties.Resources.strToolTipComColor, EnumDesc.GetDescription(decoType), " bargraph", App.Properties.Resources.strColorBackground));
         tooltip.SetToolTip(cbxBargraphFore, String.Format(App.Properties.Resources.strToolTipComColor, EnumDesc.GetDescription(decoType), " bargraph", App.Properties.Resources.strColorForeground));
         tooltip.SetToolTip(cbxBargraphTicCol, String.Format(App.Properties.Resources.strToolTipComColor, EnumDesc.GetDescription(decoType), " tic", String.Empty));
      }

      private void lblExtendedColor_StateChanged(Object sender, EventArgs e)
      {
         mShowExtendedColor = !mShowExtendedColor;
         setControlSize();
      }

      private void cbxBorderBack_ValueChanged(Object sender, EventArgs e)
      {
         if (!mInitialized)
            return;
         if (mElementDecoType.BorderBGCol.ToColor() != (Color)cbxBorderBack.EditValue)
         {
            mElementDecoType.BorderBGCol = new ColorType((Color)cbxBorderBack.EditValue);
         }
      }

      private void cbxBorderFore_ValueChanged(Object sender, EventArgs e)
      {
         if (!mInitialized)
            return;
         if (mElementDecoType.BorderFGCol.ToColor() != (Color)cbxBorderFore.EditValue)
         {
            mElementDecoType.BorderFGCol = new ColorType((Color)cbxBorderFore.EditValue);
         }
      }

      private void cbxTextBack_ValueChanged(Object sender, EventArgs e)
      {
         if (!mInitialized)
            return;
         if (((AlphaNumDecoType)mElementDecoType).TextBGCol.ToColor() != (Color)cbxTextBack.EditValue)
         {
            ((AlphaNumDecoType)mElementDecoType).TextBGCol = new ColorType((Color)cbxTextBack.EditValue);
         }
      }

      private void cbxTextFore_ValueChanged(Object sender, EventArgs e)
      {
         if (!mInitialized)
            return;
         if (((AlphaNumDecoType)mElementDecoType).TextFGCol.ToColor() != (Color)cbxTextFore.EditValue)
         {
            ((AlphaNumDecoType)mElementDecoType).TextFGCol = new ColorType((Color)cbxTextFore.EditValue);
         }
      }

      private void cbxTitleBack_ValueChanged(Object sender, EventArgs e)
      {
         if (!mInitialized)
            return;
         if (mElementDecoType.TitleBGCol.ToColor() != (Color)cbxTitleBack.EditValue)
         {
            mElementDecoType.TitleBGCol = new ColorType((Color)cbxTitleBack.EditValue);
         }
      }

      private void cbxTitleFore_ValueChanged(Object sender, EventArgs e)
      {
         if (!mInitialized)
            return;
         if (mElementDecoType.TitleFGCol.ToColor() != (Color)cbxTitleFore.EditValue)
         {
            mElementDecoType.TitleFGCol = new ColorType((Color)cbxTitleFore.EditValue);
         }
      }

      private void cbxBargraphFore_ValueChanged(Object sender, EventArgs e)
      {
         if (!mInitialized)
            return;
         if (((BarGraphDecoType)mElementDecoType).BarFGCol.ToColor() != (Color)cbxBargraphFore.EditValue)
         {
            ((BarGraphDecoType)mElementDecoType).BarFGCol = new ColorType((Color)cbxBargraphFore.EditValue);
         }
      }

      private void cbxBargraphBack_ValueChanged(Object sender, EventArgs e)
      {
         if (!mInitialized)
            return;
         if (((BarGraphDecoType)mElementDecoType).BarBGCol.ToColor() != (Color)cbxBargraphBack.EditValue)
         {
            ((BarGraphDecoType)mElementDecoType).BarBGCol = new ColorType((Color)cbxBargraphBack.EditValue);
         }
      }

      private void cbxBargraphTicCol_ValueChanged(Object sender, EventArgs e)
      {
         if (!mInitialized)
            return;
         if (((BarGraphDecoType)mElementDecoType).TicksCol.ToColor() != (Color)cbxBargraphTicCol.EditValue)
         {
            ((BarGraphDecoType)mElementDecoType).TicksCol = new ColorType((Color)cbxBargraphTicCol.EditValue);
         }
      }

      private void cbxElementFore_ValueChanged(Object sender, EventArgs e)
      {
         if (!mInitialized)
            return;
         ColorType mDecoSetColorType = mElementDecoType.BorderFGCol;
         if (mDecoSetColorType.ToColor() != (Color)cbxElementFore.EditValue)
         {
            mElementDecoType.BorderFGCol =
               mElementDecoType.TitleFGCol = mDecoSetColorType = new ColorType((Color)cbxElementFore.EditValue);

            if (mElementDecoType is BarGraphDecoType)
               ((BarGraphDecoType)mElementDecoType).TicksCol =
                  ((BarGraphDecoType)mElementDecoType).BarFGCol = mDecoSetColorType = mElementDecoType.TitleFGCol;
            else
               ((AlphaNumDecoType)mElementDecoType).TextFGCol = mElementDecoType.TitleFGCol;
         }
         initializeCtrl(mDecoStyleType, mElement, mClonedElement);
      }

      private void cbxElementBack_ValueChanged(Object sender, EventArgs e)
      {
         if (!mInitialized)
            return;
         ColorType mDecoSetColorType = mElementDecoType.BorderBGCol;
         if (mDecoSetColorType.ToColor() != (Color)cbxElementBack.EditValue)
         {
            mElementDecoType.BorderBGCol =
            mElementDecoType.TitleBGCol = mDecoSetColorType = new ColorType((Color)cbxElementBack.EditValue);

            if (mElementDecoType is BarGraphDecoType)
               ((BarGraphDecoType)mElementDecoType).BarBGCol = mElementDecoType.TitleBGCol;
            else
               ((AlphaNumDecoType)mElementDecoType).TextBGCol = mElementDecoType.TitleBGCol;
         }
         initializeCtrl(mDecoStyleType, mElement, mClonedElement);
      }
   }
}
