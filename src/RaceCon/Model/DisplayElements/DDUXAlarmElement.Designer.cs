using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Xml;
using DraroTorRaceCon.DDUXEditor;
using DraroTorRaceCon.DDUXEditor.Model;
using RaceCon.Model.Devices;

namespace RaceCon.Model.DisplayElements
{
    [CoverageExcludeAttribute]
    public sealed class DDUXAlarmElement:DDUXElement
    {
        public override bool canExport() { return true; }
        public DDUXAlarmElement() { }

        public DDUXAlarmElement(PropertyDictionary properties, BoxElement parentUsedForValidName)
            : base(properties, parentUsedForValidName) { }

        public override string NamePrefix { get { return "a"; } }

        public override System.Drawing.Image getImageSmall2D() { return App.Properties.Resources.alert_16; }

        public override System.Drawing.Rectangle Bounds { 
            get { return new Rectangle(((ElementProperty<ushort>)Properties["posx"]).Value, ((ElementProperty<ushort>)Properties["posy"]).Value, ((ElementProperty<ushort>)Properties["posw"]).Value, ((ElementProperty<ushort>)Properties["posh"]).Value); }
        }

        public override System.Drawing.Size MinSize { get { return Size.Empty; } }

        public override System.Drawing.Size MaxSize { 
            get { 
                DisplayAlarmArea parent = getParent<DisplayAlarmArea>(); 
                if (parent == null) return Size.Empty;
                else return parent.Bounds.Size;
            }
        }

        /// <seealso cref="DDUXElement.SerializeTo"/>
        public override void SerializeTo(XmlWriter tw, int index)
        {
            tw.WriteStartElement("Control");
            tw.WriteAttributeString("template", ((ElementProperty<string>)Properties["TemplateOfCtrl"]).Value);
            tw.WriteAttributeString("idx", index.ToString());
            tw.WriteAttributeString("name", Name);
            foreach (string key in Properties.Keys)
                if(!TypesToIgnoreOnSerializing.Contains(key))
                    Properties[key].ToXml(tw);
            tw.WriteEndElement();
        }

        #region cut/copy/paste

        public override void paste(List<BoxElement> elements)
        {
            DisplayAlarmArea parent = getParent<DisplayAlarmArea>();
            if (parent != null) parent.paste(elements);
        }

        #endregion // cut/copy/paste

        public override T Accept<T>(IImportVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
