using System;
using RaceCon.Common;

namespace RaceCon.Model.DisplayElements
{
    /// <summary>
    /// Replaces a display element by a new element of another type at the same place of the same
    /// page, with the same name, bounds and linked channel, and supports undo.
    /// </summary>
    public sealed class CmdChangeDisplayElementType : CmdBase
    {
        private readonly XmlDisplayElementBase mOldElement;
        private readonly XmlDisplayElementBase mNewElement;
        private readonly BoxElement mParent;
        private readonly int mIndex;

        public CmdChangeDisplayElementType(XmlDisplayElementBase element, Type newType)
            : base("Changed type of display element \"" + element.Name + "\"")
        {
            mOldElement = element;
            mParent = element.Parent;
            mIndex = element.getParentIndex<XmlDisplayElementBase>();
            mNewElement = (XmlDisplayElementBase)Activator.CreateInstance(newType);
            mNewElement.Name = element.Name;
            mNewElement.Bounds = element.Bounds;
            if (element is XmlDisplayChannelSourceElement oldSource && mNewElement is XmlDisplayChannelSourceElement newSource)
            {
                newSource.LinkedChannel = oldSource.LinkedChannel;
            }
        }

        public override void Execute() => Swap(mOldElement, mNewElement);

        public override void Undo() => Swap(mNewElement, mOldElement);

        private void Swap(XmlDisplayElementBase remove, XmlDisplayElementBase add)
        {
            mParent.removeBoxElement(new BoxElement[] { remove });
            mParent.AddBoxElement(new BoxElement[] { add }, false, mIndex);
            BoxElement.mBox?.selectedBoxElement(this, add);
        }
    }
}
