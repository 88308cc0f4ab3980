// Stand-in for Infragistics.Win (the shared part of the Infragistics WinForms controls): appearances,
// defaultable booleans and the UI element tree that creation filters and mouse events hand out.
// Appearance values only hold what the designer or the program sets.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }

    public enum Alpha { Default, UseAlphaLevel, Opaque, Transparent }

    public enum GradientStyle { Default, None, Vertical, Horizontal, BackwardDiagonal, ForwardDiagonal, Elliptical, Rectangular, Circular, VerticalBump, HorizontalBump }

    public enum DropDownStyle { Default, DropDown, DropDownList }

    public enum HAlign { Default, Left, Center, Right }

    public enum VAlign { Default, Top, Middle, Bottom }

    public enum UIElementInputType { MouseEnter, MouseLeave, MouseDown, MouseUp, MouseHover, MouseMove, ToolTip }

    public enum UIElementButtonType { Standard, Toggle, StateButton }

    [Flags]
    public enum AppearancePropFlags : long
    {
        BackColor = 1, ForeColor = 2, BackColor2 = 4, BackGradientStyle = 8, FontBold = 16, FontItalic = 32, Image = 64, BorderColor = 128,
        AllRender = 0xFFFF
    }

    public class Appearance
    {
        public Appearance() { }
        public Appearance(string key) { Key = key; }

        public string Key { get; set; }
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public Color BackColorDisabled { get; set; }
        public Color ForeColorDisabled { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Alpha ThemedElementAlpha { get; set; }
        public Alpha BackColorAlpha { get; set; }
        public object Image { get; set; }
        public HAlign TextHAlign { get; set; }
        public VAlign TextVAlign { get; set; }
        public HAlign ImageHAlign { get; set; }
        public VAlign ImageVAlign { get; set; }
        public FontData FontData { get; } = new FontData();
        public Cursor Cursor { get; set; }

        public void ResetBackColor() => BackColor = Color.Empty;

        public void ResetForeColor() => ForeColor = Color.Empty;

        public void Reset()
        {
            // Reset clears only these properties here. Alignments, alphas, the cursor, the
            // disabled colors and the font name, size and underline keep their values, unlike
            // Infragistics, where Reset restores every property.
            BackColor = BackColor2 = ForeColor = BorderColor = Color.Empty;
            BackGradientStyle = GradientStyle.Default;
            Image = null;
            FontData.Bold = FontData.Italic = DefaultableBoolean.Default;
        }
    }

    public class FontData
    {
        public DefaultableBoolean Bold { get; set; }
        public DefaultableBoolean Italic { get; set; }
        public DefaultableBoolean Underline { get; set; }
        public string Name { get; set; }
        public float SizeInPoints { get; set; }
    }

    public struct AppearanceData
    {
        public Color BackColor;
        public Color BackColor2;
        public Color ForeColor;
        public Color BorderColor;
        public GradientStyle BackGradientStyle;
        public Image Image;
        public Image ImageBackground;
        public Alpha ThemedElementAlpha;
    }

    /// <summary>A part of a control's surface (a cell, a header, a button), with its children.</summary>
    public class UIElement
    {
        private readonly List<UIElement> children = new List<UIElement>();

        public UIElement(UIElement parent) : this(parent, Rectangle.Empty, null) { }

        public UIElement(UIElement parent, Rectangle rect, object context)
        {
            Parent = parent;
            Rect = rect;
            Context = context;
            Control = parent?.Control;
        }

        internal UIElement(Control control, Rectangle rect, object context)
        {
            Control = control;
            Rect = rect;
            Context = context;
        }

        public UIElement Parent { get; }
        public Rectangle Rect { get; set; }
        public Rectangle RectInvalid => Rect;
        public Rectangle RectInsideBorders => Rectangle.Inflate(Rect, -1, -1);
        public Control Control { get; internal set; }
        public List<UIElement> ChildElements => children;
        public bool Enabled { get; set; } = true;
        internal object Context { get; set; }

        public object GetContext(Type type) => GetContext(type, true);

        public object GetContext(Type type, bool checkParentElementContexts)
        {
            for (UIElement e = this; e != null; e = checkParentElementContexts ? e.Parent : null)
            {
                if (e.Context != null && (type == null || type.IsInstanceOfType(e.Context)))
                    return e.Context;
                if (!checkParentElementContexts)
                    break;
            }
            return null;
        }

        public object GetContext() => Context;

        public UIElement GetAncestor(Type type)
        {
            for (UIElement e = Parent; e != null; e = e.Parent)
                if (type.IsInstanceOfType(e))
                    return e;
            return null;
        }

        public UIElement GetDescendant(Type type)
        {
            foreach (UIElement c in children)
            {
                if (type.IsInstanceOfType(c))
                    return c;
                UIElement d = c.GetDescendant(type);
                if (d != null)
                    return d;
            }
            return null;
        }

        public UIElement ElementFromPoint(Point point)
        {
            foreach (UIElement c in children)
                if (c.Rect.Contains(point))
                    return c.ElementFromPoint(point) ?? c;
            return Rect.Contains(point) ? this : null;
        }

        public virtual void Invalidate() => Control?.Invalidate(Rect);

        public IToolTipItem ToolTipItem { get; set; }

        public virtual void DrawElement(ref UIElementDrawParams drawParams) { }

        protected virtual void PositionChildElements() { }

        protected virtual void DrawBackColor(ref UIElementDrawParams drawParams) { }

        protected virtual bool WantsInputNotification(UIElementInputType inputType, Point point) => true;

        protected virtual void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps) { }
    }

    public struct UIElementDrawParams
    {
        public Graphics Graphics;
        public AppearanceData AppearanceData;
        public Rectangle ElementDrawingRect;
    }

    public class ButtonUIElement : UIElement
    {
        public ButtonUIElement(UIElement parent) : base(parent) { }

        public UIElementButtonType ButtonType { get; set; }

        public event UIElementEventHandler ElementClick;

        public void PerformClick() => ElementClick?.Invoke(this, new UIElementEventArgs(this));
    }

    public class TextUIElement : UIElement
    {
        public TextUIElement(UIElement parent, string text) : base(parent) { Text = text; }

        public string Text { get; set; }
    }

    public class UIElementEventArgs : EventArgs
    {
        public UIElementEventArgs(UIElement element) { Element = element; }
        public UIElement Element { get; }
    }

    public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);

    /// <summary>Lets a program change the elements a control builds for a part before it is drawn.</summary>
    public interface IUIElementCreationFilter
    {
        void AfterCreateChildElements(UIElement parent);
        bool BeforeCreateChildElements(UIElement parent);
    }

    public interface IToolTipItem
    {
        ToolTipInfo GetToolTipInfo(Point mousePosition, UIElement element, UIElement previousToolTipElement, ToolTipInfo toolTipInfoDefault);
    }

    public class ToolTipInfo
    {
        public string ToolTipText { get; set; }
        public string ToolTipTitle { get; set; }
        public Point DisplayPosition { get; set; }
        public ToolTipImage ToolTipImage { get; set; }
        public int AutoPopDelay { get; set; }
    }

    public enum ToolTipImage { Default, None, Error, Info, Warning }
}
