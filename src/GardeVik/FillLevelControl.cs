/*
 * A self-painted bar fills left to right in proportion to CurrentValue / MaxValue with a
 * green-to-red gradient. It has a grey border and the centred caption "name current / max".
 * CurrentValue, MaxValue and setValue all repaint through Invalidate, and setValue changes both
 * values with a single invalidation. The Text setter stores only the item name, while the getter
 * builds the caption from the name and both values. Default background erasing is skipped, and
 * OnPaint fills BackColor itself with double buffering turned on.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GardeVik
{
    public class FillLevelControl : UserControl
    {
        /// <summary>
        /// At 85% of the width the colour has moved only 15% of the way toward red, so the bar
        /// stays mostly green and turns red near the end.
        /// </summary>
        private const float mBlendPosition = 0.85f;
        private const float mBlendFactor = 0.15f;
        private string mItemName;
        private System.ComponentModel.IContainer components = null;
        private int mCurrentValue = 1;
        private int mMaxValue = 10;
        public FillLevelControl()
        {
            // ResizeRedraw repaints the whole control on resize, because the bar width and the
            // caption position depend on the size.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
        }

        public FillLevelControl(string itemName) : this()
        {
            mItemName = itemName;
        }

        [Localizable(true)]
        [System.ComponentModel.SettingsBindable(true)]
        public override string Text
        {
            // For item "Tank" with values 3 and 10 this gives "Tank 3 / 10". The numbers always
            // appear, even when the name is null.
            get { return $"{mItemName} {mCurrentValue} / {mMaxValue}"; }
            set
            {
                if (!Equals(mItemName, value))
                {
                    mItemName = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Left empty because OnPaint paints the whole client area, starting with BackColor.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Brush g = new SolidBrush(BackColor))
            {
                e.Graphics.FillRectangle(g, ClientRectangle);
            }

            var ratio = 0.0;
            // A zero MaxValue would divide by zero, so the ratio stays 0 and no bar is drawn. For
            // 3 of 10 on a 200 px control, the ratio is 0.3 and the bar is 60 px wide.
            if(MaxValue != 0 && CurrentValue != 0)
            {
                ratio = (double)CurrentValue / MaxValue;
            }
            // Values above the maximum are capped so the bar never passes the border, for example
            // 15 of 10 gives 1.
            if(ratio > 1)
            {
                ratio = 1;
            }

            // The gradient spans the whole client rectangle, not just the filled part. The colour
            // at a pixel therefore depends on its x position, so a short bar shows only green.
            using(var outerBrush = new LinearGradientBrush(ClientRectangle, Color.LightGreen, Color.Red, LinearGradientMode.Horizontal))
            {
                var blend = new Blend();
                blend.Positions = new[] { 0f, mBlendPosition, 1f };
                blend.Factors = new[] { 0f, mBlendFactor, 1f };
                outerBrush.Blend = blend;
                e.Graphics.FillRectangle(outerBrush, 
                    ClientRectangle.X, ClientRectangle.Y, 
                    (int)(ClientRectangle.Width*ratio), ClientRectangle.Height-1);
            }
            // The border is drawn after the fill so it stays on top.
            e.Graphics.DrawRectangle(SystemPens.GrayText, ClientRectangle.X, ClientRectangle.Y, 
                ClientRectangle.Width - 1, ClientRectangle.Height - 1);

            if (!string.IsNullOrEmpty(Text))
            {
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, SystemColors.WindowText, 
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }


        [DefaultValue(1)]
        [Category("FillLevelControl")]
        [Description("Current fill level value.")]
        public int CurrentValue {
            get { return mCurrentValue; }
            set { mCurrentValue = value;  Invalidate(); }
        }

        [DefaultValue(10)]
        [Category("FillLevelControl")]
        [Description("Max fill level value.")]
        public int MaxValue {
            get { return mMaxValue; }
            set { mMaxValue = value; Invalidate(); }
        }

        /// <summary>
        /// Sets both values before the single Invalidate, so no repaint sees a mix of old and new
        /// values.
        /// </summary>
        public void setValue(int max, int current)
        {
            mMaxValue = max;
            mCurrentValue = current;
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
