using System;
using System.Collections.Generic;
using RaceCon.Common;
using RaceCon.Model.Signals;

namespace RaceCon.Model.MeasurementElements
{
    /// <summary>
    /// Replaces a measurement element by a new element of another type at the same place of the
    /// same page, with the same name and location and linked to the same channels; supports undo.
    /// </summary>
    public sealed class CmdChangeMeasurementElementType : CmdBase
    {
        private readonly MeasurementElement mOldElement;
        private readonly MeasurementElement mNewElement;
        private readonly BoxElement mParent;
        private readonly int mIndex;
        private readonly List<Channel> mChannels;

        public CmdChangeMeasurementElementType(MeasurementElement element, Type newType)
            : base("Changed type of measurement element \"" + element.Name + "\"")
        {
            mOldElement = element;
            mParent = element.Parent;
            // Index and linked channels are captured once, so Execute and Undo both reinsert at
            // the same position and restore the same links.
            mIndex = element.getParentIndex<MeasurementElement>();
            mChannels = element.getLinkedElements<Channel>();
            mNewElement = (MeasurementElement)Activator.CreateInstance(newType);
            // Defaults are applied first, so they do not overwrite the name and location copied
            // below.
            mNewElement.setUserDefaults();
            mNewElement.Name = element.Name;
            mNewElement.Location = element.Location;
        }

        public override void Execute() => Swap(mOldElement, mNewElement);

        public override void Undo() => Swap(mNewElement, mOldElement);

        private void Swap(MeasurementElement remove, MeasurementElement add)
        {
            mParent.removeBoxElement(new BoxElement[] { remove });
            mParent.AddBoxElement(new BoxElement[] { add }, false, mIndex);
            var linked = add.getLinkedElements<Channel>();
            foreach (Channel channel in mChannels)
            {
                // Links the added element already holds are skipped, so repeated Execute and Undo
                // never link a channel twice.
                if (!linked.Contains(channel))
                {
                    new CmdAddLink(add, channel).Execute();
                }
            }
            BoxElement.mBox?.selectedBoxElement(this, add);
        }
    }
}
