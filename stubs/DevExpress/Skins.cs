// Stand-in for the outside DevExpress WinForms suite (not the suite's code): only what RaceCon calls.
// Skins are named sets of properties; an assembly registers its skins by the string arrays
// (name, description) that its DevExpress.UserSkins classes offer as SkinInfo properties.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using DevExpress.LookAndFeel;

namespace DevExpress.Skins
{
    /// <summary>The properties of a skin, by name; a missing one reads as null.</summary>
    public class SkinProperties
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public object this[string name]
        {
            get => name != null && values.TryGetValue(name, out var v) ? v : null;
            set => values[name] = value;
        }
    }

    /// <summary>A part of a skin, such as a button.</summary>
    public class SkinElement
    {
        internal SkinElement(Skin owner, string name) { Owner = owner; ElementName = name; }
        public Skin Owner { get; }
        public string ElementName { get; }
        public SkinProperties Properties { get; } = new SkinProperties();
    }

    public class Skin
    {
        private readonly Dictionary<string, SkinElement> elements = new Dictionary<string, SkinElement>();
        internal Skin(string name, string description) { Name = name; Description = description; }
        public string Name { get; }
        public string Description { get; }
        public SkinProperties Properties { get; } = new SkinProperties();
        public SkinElement this[string elementName]
            => elements.TryGetValue(elementName, out var e) ? e : (elements[elementName] = new SkinElement(this, elementName));
    }

    /// <summary>Keeps the skins that are registered.</summary>
    public class SkinManager
    {
        public const string DefaultSkinName = "DevExpress Style";
        private readonly List<Skin> skins = new List<Skin> { new Skin(DefaultSkinName, string.Empty) };

        public static SkinManager Default { get; } = new SkinManager();

        public IList<Skin> Skins => skins.AsReadOnly();

        /// <summary>Registers the skins the classes of namespace DevExpress.UserSkins in the assembly describe.</summary>
        public void RegisterAssembly(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(t => t.Namespace == "DevExpress.UserSkins" && t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
            {
                var props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.Name.StartsWith("SkinInfo", StringComparison.Ordinal) && p.PropertyType == typeof(string[]) && p.CanRead).ToArray();
                if (props.Length == 0) continue;
                var instance = Activator.CreateInstance(type);
                foreach (var p in props)
                {
                    var info = (string[])p.GetValue(instance);
                    if (info == null || info.Length == 0 || string.IsNullOrEmpty(info[0]) || GetSkin(info[0]) != null) continue;
                    skins.Add(new Skin(info[0], info.Length > 1 ? info[1] : string.Empty));
                }
            }
        }

        public Skin GetSkin(string name) => skins.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));

        internal Skin GetSkin(object provider)
            => GetSkin((provider as UserLookAndFeel)?.ActiveSkinName ?? DefaultSkinName) ?? skins[0];
    }

    /// <summary>How a skin element is drawn in a place: its bounds and which of its images.</summary>
    public class SkinElementInfo
    {
        public SkinElementInfo(SkinElement element) { Element = element; }
        public SkinElementInfo(SkinElement element, Rectangle bounds) : this(element) { Bounds = bounds; }
        public SkinElement Element { get; }
        public Rectangle Bounds { get; set; }
        public int ImageIndex { get; set; } = -1;
    }

    /// <summary>The elements of the ribbon part of a skin.</summary>
    public static class RibbonSkins
    {
        public const string SkinButton = "Button";
        public static Skin GetSkin(object provider) => SkinManager.Default.GetSkin(provider);
    }

    /// <summary>The elements of the form part of a skin.</summary>
    public static class FormSkins
    {
        public static Skin GetSkin(object provider) => SkinManager.Default.GetSkin(provider);
    }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    /// <summary>A control with look settings of its own.</summary>
    public interface ISupportLookAndFeel
    {
        UserLookAndFeel LookAndFeel { get; }
    }

    /// <summary>The look settings of a control: the skin it uses.</summary>
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        public bool UseDefaultLookAndFeel { get; set; } = true;
        public bool UseWindowsXPTheme { get; set; }
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
        public string SkinName { get; set; }
        public string ActiveSkinName => UseDefaultLookAndFeel && this != Default ? Default.ActiveSkinName : SkinName ?? DevExpress.Skins.SkinManager.DefaultSkinName;
        public void SetSkinStyle(string skinName) { SkinName = skinName; UseDefaultLookAndFeel = false; Style = LookAndFeelStyle.Skin; }
    }
}
