// A context menu whose entries edit properties of an object and call its actions (NORREFEN.Controls).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace NORREFEN.Controls
{
    /// <summary>
    /// A context menu built when it opens: each property entry edits a property of the component
    /// (a colour through the colour dialog), each method entry calls a method of the menu.
    /// </summary>
    public class ActionListContextMenuStrip : ContextMenuStrip
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public ActionListContextMenuStrip(object component)
        {
            Component = component;
        }

        /// <summary>The object whose properties the entries edit.</summary>
        public object Component { get; }

        protected override void OnOpening(CancelEventArgs e)
        {
            Items.Clear();
            BuildSortedActionList();
            base.OnOpening(e);
            e.Cancel = Items.Count == 0;
        }

        /// <summary>Adds the entries; derived menus add theirs after those of the base.</summary>
        protected virtual void BuildSortedActionList() { }

        /// <summary>Adds an entry that edits a property of the component.</summary>
        protected ToolStripItem AddProperty(string propertyName, string text)
        {
            var property = Component.GetType().GetProperty(propertyName, Members);
            var item = new ToolStripMenuItem(text);
            item.Click += (s, e) => EditProperty(property);
            Items.Add(item);
            return item;
        }

        /// <summary>Adds an entry that calls a method of this menu.</summary>
        protected ToolStripItem AddMethod(string methodName, string text)
        {
            var method = GetType().GetMethod(methodName, Members, null, Type.EmptyTypes, null);
            var item = new ToolStripMenuItem(text);
            item.Click += (s, e) => method.Invoke(this, null);
            Items.Add(item);
            return item;
        }

        protected void AddSeparator() { Items.Add(new ToolStripSeparator()); }

        private void EditProperty(PropertyInfo property)
        {
            if (property.PropertyType == typeof(Color))
            {
                using (var dialog = new ColorDialog { Color = (Color)property.GetValue(Component), FullOpen = true })
                    if (dialog.ShowDialog() == DialogResult.OK)
                        property.SetValue(Component, dialog.Color);
                return;
            }
            using (var form = new Form { Text = property.Name, Width = 400, Height = 300, StartPosition = FormStartPosition.CenterParent })
            {
                form.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = Component });
                form.ShowDialog();
            }
        }
    }
}
