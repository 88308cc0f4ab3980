// Stand-in for the outside DevExpress WinForms suite (not the suite's code): only what RaceCon calls.
// Appearance settings hold what is set; tooltips are shown with a Windows Forms ToolTip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum ToolTipIconType { None, Application, Error, Exclamation, Hand, Information, Question, Warning, Asterisk, WindLogo }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
    public enum DefaultBoolean { True, False, Default }
    public enum HKeyPrefix { Default, None, Show, Hide }
    public enum ToolTipType { Default, Standard, SuperTip, Flyout }
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }
    public enum ToolTipLocation { Default, BottomLeft, BottomCenter, BottomRight, TopLeft, TopCenter, TopRight, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom }

    /// <summary>Text layout settings of an appearance.</summary>
    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
        public Trimming Trimming { get; set; }
        public HKeyPrefix HotkeyPrefix { get; set; }
    }

    /// <summary>Which appearance settings are in use.</summary>
    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseImageAlign { get; set; }
    }

    /// <summary>Colours, font, image and text layout of a part of a control.</summary>
    public class AppearanceObject
    {
        public event EventHandler Changed;
        private Color backColor, foreColor, borderColor, backColor2;
        private Font font;
        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        public Color BackColor { get => backColor; set { backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); } }
        public Color ForeColor { get => foreColor; set { foreColor = value; OnChanged(); } }
        public Color BorderColor { get => borderColor; set { borderColor = value; OnChanged(); } }
        public Font Font { get => font ?? Control.DefaultFont; set { font = value; Options.UseFont = value != null; OnChanged(); } }
        public Image Image { get; set; }
        public ContentAlignment ImageAlign { get; set; }
        public TextOptions TextOptions { get; } = new TextOptions();
        public AppearanceOptions Options { get; } = new AppearanceOptions();

        public void ResetBackColor() => BackColor = Color.Empty;
        public void ResetForeColor() => ForeColor = Color.Empty;
        public void Reset() { backColor = foreColor = borderColor = Color.Empty; font = null; Image = null; OnChanged(); }
        public void Assign(AppearanceObject other)
        {
            backColor = other.backColor; foreColor = other.foreColor; borderColor = other.borderColor; font = other.font; Image = other.Image;
            OnChanged();
        }

        /// <summary>Gives a control the colours and font set here.</summary>
        internal void ApplyTo(Control c)
        {
            if (!backColor.IsEmpty) c.BackColor = backColor;
            if (!foreColor.IsEmpty) c.ForeColor = foreColor;
            if (font != null) c.Font = font;
        }
    }

    /// <summary>An appearance that is saved with the designer's settings.</summary>
    public class SerializableAppearanceObject : AppearanceObject { }

    /// <summary>A line of a super tooltip.</summary>
    public class ToolTipItem
    {
        private Font font;
        public string Text { get; set; }
        public Image Image { get; set; }
        public int LeftIndent { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public Font Font { get => font ?? Control.DefaultFont; set => font = value; }
        public override string ToString() => Text;
    }

    public class ToolTipTitleItem : ToolTipItem { }

    public class ToolTipSeparatorItem : ToolTipItem { }

    /// <summary>A part of a SuperToolTipSetupArgs.</summary>
    public class ToolTipItemInfo
    {
        public string Text { get; set; }
        public Image Image { get; set; }
        public Font Font { get; set; }
    }

    /// <summary>The title, contents and footer that SuperToolTip.Setup builds items from.</summary>
    public class SuperToolTipSetupArgs
    {
        public ToolTipItemInfo Title { get; } = new ToolTipItemInfo();
        public ToolTipItemInfo Contents { get; } = new ToolTipItemInfo();
        public ToolTipItemInfo Footer { get; } = new ToolTipItemInfo();
        public bool ShowFooterSeparator { get; set; }
    }

    public class ToolTipItemCollection : CollectionBase
    {
        public ToolTipItem this[int index] => (ToolTipItem)List[index];
        public int Add(ToolTipItem item) => List.Add(item);
        public ToolTipItem Add(string text) { var i = new ToolTipItem { Text = text }; List.Add(i); return i; }
        public ToolTipTitleItem AddTitle(string text) { var i = new ToolTipTitleItem { Text = text }; List.Add(i); return i; }
        public ToolTipSeparatorItem AddSeparator() { var i = new ToolTipSeparatorItem(); List.Add(i); return i; }
        public void Remove(ToolTipItem item) => List.Remove(item);
        internal IEnumerable<ToolTipItem> Items => List.Cast<ToolTipItem>();
    }

    /// <summary>A tooltip of several lines: title, contents, separators and footer.</summary>
    public class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();

        /// <summary>Replaces the items by those the args describe.</summary>
        public void Setup(SuperToolTipSetupArgs args)
        {
            Items.Clear();
            if (!string.IsNullOrEmpty(args.Title.Text)) Items.Add(new ToolTipTitleItem { Text = args.Title.Text, Image = args.Title.Image });
            if (!string.IsNullOrEmpty(args.Contents.Text)) Items.Add(new ToolTipItem { Text = args.Contents.Text, Image = args.Contents.Image });
            if (!string.IsNullOrEmpty(args.Footer.Text))
            {
                if (args.ShowFooterSeparator) Items.Add(new ToolTipSeparatorItem());
                Items.Add(new ToolTipTitleItem { Text = args.Footer.Text });
            }
        }

        /// <summary>The lines of text, as a plain tooltip shows them.</summary>
        public override string ToString()
            => string.Join(Environment.NewLine, Items.Items.Where(i => !(i is ToolTipSeparatorItem) && !string.IsNullOrEmpty(i.Text)).Select(i => i.Text));
    }

    /// <summary>What a tooltip shows for an object under the mouse.</summary>
    public class ToolTipControlInfo
    {
        public ToolTipControlInfo() { }
        public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
        /// <summary>
        /// The icon type is dropped in this stub, unlike DevExpress, where it sets the icon of the
        /// tooltip shown for the object.
        /// </summary>
        public ToolTipControlInfo(object obj, string text, ToolTipIconType iconType) : this(obj, text) { }
        public ToolTipControlInfo(object obj, string text, string title) : this(obj, text) { Title = title; }
        public object Object { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        /// <summary>
        /// The control is ignored in this stub, so these args give no way to tell which control
        /// asked, unlike DevExpress, which exposes it as SelectedControl.
        /// </summary>
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, Point controlMousePosition) { ControlMousePosition = controlMousePosition; }
        public Point ControlMousePosition { get; }
        public ToolTipControlInfo Info { get; set; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    /// <summary>Shows tooltips for controls, with a Windows Forms ToolTip.</summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip toolTip = new ToolTip();
        private readonly Dictionary<Control, string> texts = new Dictionary<Control, string>();
        private readonly Dictionary<Control, string> titles = new Dictionary<Control, string>();
        private readonly Dictionary<Control, ToolTipIconType> icons = new Dictionary<Control, ToolTipIconType>();
        private readonly HashSet<Control> watched = new HashSet<Control>();

        public ToolTipController() { toolTip.Popup += OnToolTipPopup; }
        public ToolTipController(IContainer container) : this() { container?.Add(this); }

        /// <summary>
        /// These three settings are only stored in this stub; the Windows Forms ToolTip it shows
        /// ignores them, unlike DevExpress, where AllowHtmlText turns on HTML formatting and
        /// ToolTipType picks between standard and super tooltips.
        /// </summary>
        public bool AllowHtmlText { get; set; }
        public bool KeepWhileHovered { get; set; }
        public ToolTipType ToolTipType { get; set; }

        /// <summary>Asks for the tooltip of the object under the mouse.</summary>
        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        public void SetToolTip(Control control, string text) { texts[control] = text; toolTip.SetToolTip(control, text); }
        public string GetToolTip(Control control) => texts.TryGetValue(control, out var t) ? t : null;
        public void SetTitle(Control control, string title) { titles[control] = title; Refresh(control); }
        public string GetTitle(Control control) => titles.TryGetValue(control, out var t) ? t : null;
        public void SetToolTipIconType(Control control, ToolTipIconType type) { icons[control] = type; Refresh(control); }
        public ToolTipIconType GetToolTipIconType(Control control) => icons.TryGetValue(control, out var t) ? t : ToolTipIconType.None;

        /// <summary>Lets the controller ask GetActiveObjectInfo when the mouse rests on the control.</summary>
        internal void Watch(Control control)
        {
            if (!watched.Add(control)) return;
            control.MouseMove += (s, e) =>
            {
                if (GetActiveObjectInfo == null) return;
                var args = new ToolTipControllerGetActiveObjectInfoEventArgs(control, e.Location);
                GetActiveObjectInfo(this, args);
                var text = args.Info == null ? null : (args.Info.Title == null ? args.Info.Text : args.Info.Title + Environment.NewLine + args.Info.Text);
                if (toolTip.GetToolTip(control) != (text ?? string.Empty)) toolTip.SetToolTip(control, text);
            };
        }

        private void Refresh(Control control)
        {
            if (!texts.ContainsKey(control)) toolTip.SetToolTip(control, GetTitle(control));
        }

        private void OnToolTipPopup(object sender, PopupEventArgs e)
        {
            if (e.AssociatedControl == null) return;
            toolTip.ToolTipTitle = GetTitle(e.AssociatedControl) ?? string.Empty;
            switch (GetToolTipIconType(e.AssociatedControl))
            {
                case ToolTipIconType.Error: case ToolTipIconType.Hand: toolTip.ToolTipIcon = ToolTipIcon.Error; break;
                case ToolTipIconType.Warning: case ToolTipIconType.Exclamation: toolTip.ToolTipIcon = ToolTipIcon.Warning; break;
                case ToolTipIconType.Information: case ToolTipIconType.Asterisk: case ToolTipIconType.Question: toolTip.ToolTipIcon = ToolTipIcon.Info; break;
                default: toolTip.ToolTipIcon = ToolTipIcon.None; break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A list of images, kept as an ImageList.</summary>
    public class ImageCollection : Component
    {
        public ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }
        public ImageList ImageList { get; } = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
        public Size ImageSize { get => ImageList.ImageSize; set => ImageList.ImageSize = value; }
        public ImageList.ImageCollection Images => ImageList.Images;
        public int Count => ImageList.Images.Count;
        public void AddImage(Image image) => ImageList.Images.Add(image);
        public void AddImage(Image image, string key) => ImageList.Images.Add(key, image);
        public Image this[int index] => ImageList.Images[index];
    }

    /// <summary>A key combination.</summary>
    public class KeyShortcut
    {
        public static readonly KeyShortcut Empty = new KeyShortcut(Keys.None);
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
        public bool IsExist => Key != Keys.None;
        public override string ToString() => Key == Keys.None ? string.Empty : new KeysConverter().ConvertToString(Key);
    }
}
