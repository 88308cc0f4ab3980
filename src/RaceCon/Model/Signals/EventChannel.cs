/*
 * Models an array channel whose name is always derived from its parent and is never stored.
 * Assigning Name only triggers changedBoxElementName, and name uniqueness and validation are
 * switched off. Editing is passed to the parent. AdjustDependentNames lets elements that implement
 * IDependingOnNameChange update references after the parent is renamed.
 */
using System;
using System.Drawing;
using App.Properties;
using RaceCon.FunctionLayer.BoxModel;
using A2LDataTypes = RaceCon.A2L.DataTypes;


namespace RaceCon.Model.Signals
{
    public sealed class EventChannel : A2LArrayChannel
    {
        #region Constants
        public const String Prefix = "ev_";
        #endregion


        #region Initializers
        #endregion


        #region Private Members
        #endregion


        #region Public Properties
        public override string Name
        {
            get
            {
                if (Parent != null)
                {
                    // For example, a parent named "Gear" gives "ev_Gear".
                    return GetNameWithParentName(Parent.Name);
                }
                // Without a parent the name is just "ev_".
                return GetNameWithParentName(string.Empty);
            }
            set
            {
                // The assigned value is discarded; this only signals that the derived name may
                // have changed.
                changedBoxElementName(new BoxElement[] { this });
            }
        }

        protected override NameUniqueType NameUniqueType
        {
            get { return NameUniqueType.None; }
        }

        protected override bool NameValidationEnabled
        {
            get { return false; }
        }

        public override Image getImageSmall2D()
        {
            if (!isLinked())
            {
                return Resources.event_channel;
            }
            else
            {
                return Resources.event_channel_linked;
            }
        }
        #endregion


        #region Public Methods
        public static string getDisplayTypeName()
        {
            return Resources.strChannel;
        }

        public override FilterElementType getFilterType()
        {
            return FilterElementType.EventChannel;
        }

        public static string GetNameWithParentName(string parentName)
        {
            return (!String.IsNullOrEmpty(parentName)) ? Prefix + parentName : Prefix;
        }

        #region editing

        protected override bool RequestEditingInternal(object sender)
        {
            return Parent?.RequestEditing(sender) ?? false;
        }
        #endregion editing

        /// <summary>
        /// Call this after the parent has been renamed, passing the parent's old name, because
        /// newName is read from the current parent. For example, renaming "Gear" to "GearPos"
        /// rewrites "ev_Gear" to "ev_GearPos" in every IDependingOnNameChange element under
        /// BoxElement.mBox.
        /// </summary>
        public void AdjustDependentNames(string oldParentName)
        {
            string oldName = GetNameWithParentName(oldParentName);
            string newName = this.Name;
            foreach (BoxElement element in BoxElement.enumerate(BoxElement.mBox))
            {
                IDependingOnNameChange dependingOnNameChange = element as IDependingOnNameChange;
                if (dependingOnNameChange != null)
                {
                    dependingOnNameChange.adjustDependentNames(this, oldName, newName);
                }
            }
        }
        #endregion
    }
}
