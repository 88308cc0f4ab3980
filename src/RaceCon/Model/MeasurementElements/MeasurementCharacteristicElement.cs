/*
 * Keeps obsolete characteristic display elements loadable by turning each one into a
 * MeasurementCharsContainer when an older project is loaded, and defines an obsolete diagnostic
 * element that accepts no drag types. For files older than mRCVersion1_4_0_21, each characteristic
 * element removes itself from its parent's child list and adds a container that keeps its Id,
 * name, bounds and missing links, uses white-on-dark header colors and gets the linked
 * characteristic ids. The three characteristic classes carry the same conversion code.
 */
using System;
using System.Collections.Generic;
using RaceCon.GuiLayer;
using System.Xml.Serialization;
using RaceCon.Licensing;
using System.Drawing.Design;
using System.CodeDom;
using RaceCon.Model.MeasurementElements;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace RaceCon.Model.MeasurementElements
{
    /// <summary>
    /// This element is for Tableview/Chart view compatibility, this may be removed in future
    /// </summary>
    [Obsolete("Use MeasurementCharsContainer instead")]
    [CoverageExclude]
    public sealed class MeasurementCharacteristicElement : MeasurementElement
    {
        /// <summary>
        /// Header colors are computed as ARGB ints when the element is created and are handed to
        /// the replacement container.
        /// </summary>
        private readonly int mHeaderForeColor = System.Drawing.Color.White.ToArgb();
        private readonly int mHeaderBackColor = GuiLayer.IxdalinColors.getDarkBackgroundColor().ToArgb();
        /// <summary>
        /// Starts as an empty list, and the getter recreates the list if it is set to null.
        /// </summary>
        private List<RaceCon.Model.Signals.CharacteristicECU> mLinkedCharacteristics = new List<RaceCon.Model.Signals.CharacteristicECU>();

        /// <summary>
        /// Returning null means no drag types are accepted; MeasurementDiagnosticEcuElement returns
        /// an empty array instead.
        /// </summary>
        public override DragType[] getSupportedDragDropTypes()
        {
            return null;
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            var boxElementBase = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            var baseElementDirty = false;

            // Conversion runs only for files written before mRCVersion1_4_0_21.
            if (versionLastWritten < mRCVersion1_4_0_21)
            {
                baseElementDirty = convertTo14Database(parentElement, calledFromImport);
            }

            // Returns true if either the base check or the conversion changed something.
            return boxElementBase || baseElementDirty;
        }

        public List<RaceCon.Model.Signals.CharacteristicECU> LinkedCharacteristics
        {
            get
            {
                // Replaces a null list so callers always get a list.
                if (mLinkedCharacteristics == null)
                {
                    mLinkedCharacteristics = new List<RaceCon.Model.Signals.CharacteristicECU>();
                }
                return mLinkedCharacteristics;
            }
            set
            {
                mLinkedCharacteristics = value;
                // Assigning a new list reports the element as changed.
                changedBoxElementValue(this);
            }
        }

        private bool convertTo14Database(BoxElement parentElement, bool calledFromImport)
        {
            var characteristics = LinkedCharacteristics;
            var signalIds = new List<sId>();
            // During import no ids are copied, so the container starts with an empty id list.
            if (!calledFromImport)
            {
                // Walks from last to first, so the ids end up reversed: characteristics [A, B, C]
                // give ids [C, B, A].
                for (var i = characteristics.Count - 1; i >= 0; i--)
                {
                    signalIds.Add(characteristics[i].Id); // adding here manually, because database conversion happens after links are resolved
                }
            }

            // The element removes itself from its parent before the replacement is added, so
            // afterwards the parent holds the container in its place.
            parentElement.ChildElements.Remove(this);
            // The container reuses this element's Id, so other references by id now resolve to the
            // container.
            var newElement = new MeasurementCharsContainer(Id, mName, mBoundsPixel, mHeaderForeColor, mHeaderBackColor, signalIds)
            {
                ParentId = parentElement.Id,
                MissingLinks = MissingLinks
            };
            parentElement.ChildElements.Add(newElement);
            // Always returns true once the replacement has been made.
            return true;
        }
    }

    [Obsolete("Use MeasurementDiagnosticEcuElement is unsupported since v1.7")]
    [CoverageExclude]
    public sealed class MeasurementDiagnosticEcuElement : MeasurementElementTitled
    {
        public override DragType[] getSupportedDragDropTypes()
        {
            // Returns an empty array rather than null, so no drag types are accepted.
            return new DragType[0];
        }
    }

    /// <summary>
    /// This element is for Mapviewer compatibility, this may be removed in future
    /// </summary>
    [Obsolete("Use MeasurementCharsContainer instead")]
    [CoverageExclude]
    public sealed class MeasurementMapElement : MeasurementElement
    {
        private readonly int mHeaderForeColor = System.Drawing.Color.White.ToArgb();
        private readonly int mHeaderBackColor = GuiLayer.IxdalinColors.getDarkBackgroundColor().ToArgb();

        public override DragType[] getSupportedDragDropTypes()
        {
            return null;
        }

        /// <summary>
        /// Same version check and conversion as MeasurementCharacteristicElement.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            var boxElementBase = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            var baseElementDirty = false;

            if (versionLastWritten < mRCVersion1_4_0_21)
            {
                baseElementDirty = convertTo14Database(parentElement, calledFromImport);
            }

            return boxElementBase || baseElementDirty;
        }

        /// <summary>
        /// No initializer here, so the list stays null until the getter first creates it.
        /// </summary>
        private List<RaceCon.Model.Signals.CharacteristicECU> mLinkedCharacteristics;
        public List<RaceCon.Model.Signals.CharacteristicECU> LinkedCharacteristics
        {
            get
            {
                if (mLinkedCharacteristics == null)
                {
                    mLinkedCharacteristics = new List<RaceCon.Model.Signals.CharacteristicECU>();
                }
                return mLinkedCharacteristics;
            }
            set
            {
                mLinkedCharacteristics = value;
                changedBoxElementValue(this);
            }
        }
        /// <summary>
        /// Same replacement as in MeasurementCharacteristicElement: the ids are reversed, no ids
        /// are copied on import, and the method always returns true.
        /// </summary>
        private bool convertTo14Database(BoxElement parentElement, bool calledFromImport)
        {
            var characteristics = LinkedCharacteristics;
            var signalIds = new List<sId>();
            if (!calledFromImport)
            {
                for (var i = characteristics.Count - 1; i >= 0; i--)
                {
                    signalIds.Add(characteristics[i].Id); // adding here manually, because database conversion happens after links are resolved
                }
            }

            parentElement.ChildElements.Remove(this);
            var newElement = new MeasurementCharsContainer(Id, mName, mBoundsPixel, mHeaderForeColor, mHeaderBackColor, signalIds)
            {
                ParentId = parentElement.Id,
                MissingLinks = MissingLinks
            };
            parentElement.ChildElements.Add(newElement);
            return true;
        }
    }

    /// <summary>
    /// This element is for valueblock compatibility, this may be removed in future
    /// </summary>
    [Obsolete("Use MeasurementCharsContainer instead")]
    [CoverageExclude]
    public class MeasurementValueBlockElement : MeasurementElement
    {
        private readonly int mHeaderForeColor = System.Drawing.Color.White.ToArgb();
        private readonly int mHeaderBackColor = GuiLayer.IxdalinColors.getDarkBackgroundColor().ToArgb();

        public override DragType[] getSupportedDragDropTypes()
        {
            return null;
        }

        /// <summary>
        /// Same version check and conversion as MeasurementCharacteristicElement.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            var boxElementBase = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            var baseElementDirty = false;

            if (versionLastWritten < mRCVersion1_4_0_21)
            {
                baseElementDirty = convertTo14Database(parentElement, calledFromImport);
            }

            return boxElementBase || baseElementDirty;
        }

        /// <summary>
        /// Null until the getter first creates it.
        /// </summary>
        private List<RaceCon.Model.Signals.CharacteristicECU> mLinkedCharacteristics;
        public List<RaceCon.Model.Signals.CharacteristicECU> LinkedCharacteristics
        {
            get
            {
                if (mLinkedCharacteristics == null)
                {
                    mLinkedCharacteristics = new List<RaceCon.Model.Signals.CharacteristicECU>();
                }
                return mLinkedCharacteristics;
            }
            set
            {
                mLinkedCharacteristics = value;
                changedBoxElementValue(this);
            }
        }
        /// <summary>
        /// Same replacement as in MeasurementCharacteristicElement; the class is not sealed, but
        /// the method is private and subclasses cannot override it.
        /// </summary>
        private bool convertTo14Database(BoxElement parentElement, bool calledFromImport)
        {
            var characteristics = LinkedCharacteristics;
            var signalIds = new List<sId>();
            if (!calledFromImport)
            {
                for (var i = characteristics.Count - 1; i >= 0; i--)
                {
                    signalIds.Add(characteristics[i].Id); // adding here manually, because database conversion happens after links are resolved
                }
            }

            parentElement.ChildElements.Remove(this);
            var newElement = new MeasurementCharsContainer(Id, mName, mBoundsPixel, mHeaderForeColor, mHeaderBackColor, signalIds)
            {
                ParentId = parentElement.Id,
                MissingLinks = MissingLinks
            };
            parentElement.ChildElements.Add(newElement);
            return true;
        }
    }
}
