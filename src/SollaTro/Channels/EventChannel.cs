/*
 * Provides an event channel on an A2L array element whose name is not stored but derived from its
 * parent: "ev_" plus the parent's name, or just "ev_" without a parent. Setting Name only raises a
 * change notification, and name uniqueness and validation are switched off. Editing requests are
 * passed to the parent. After the parent is renamed, AdjustDependentNames rebuilds the old name
 * and lets each box element that depends on names update its references.
 */
using App.Properties;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Model;
using RaceCon.Model.Events;
using RaceCon.Model.UndoRedo;
using RaceCon.Resources;
using System.Drawing;

namespace SollaTro.Channels
{
	public class EventChannel : A2LArrayChannel
	{
		public new const string Prefix = "ev_";

		#region static functions

		public new static string getDisplayTypeName() { return Resources.strChannel; }

		public static string GetNameWithParentName(string parentName)
        {
			if (string.IsNullOrEmpty(parentName) == false)
				return Prefix + parentName;
			return Prefix;
        }
		#endregion

		#region Properties


		public override string Name
        {
            get
            {
                if (Parent != null)
                    return GetNameWithParentName(Parent.Name);
                return GetNameWithParentName(string.Empty);
            }
            set
            {
				// The assigned value is ignored, because the name always follows the parent.
				changedBoxElementName(this);
            }
        }

        protected override RaceCon.FunctionLayer.BoxModel.NameUniqueType NameUniqueType => RaceCon.FunctionLayer.BoxModel.NameUniqueType.None;
		protected override bool NameValidationEnabled => false;


		#endregion

		public override Image getImageSmall2D()
		{
			if (isLinked() == false)
				return Resources.event_channel;

			return Resources.event_channel_linked;
		}

		public override string getDefaultStringForBoxElement()
		{
			return Resources.strChannel;
		}


		#region Function derived Channel and GaugeBaseElement

		public override Image getImageForDataGridFilter()
		{
			return Resources.event_channel;
		}

		public override FilterElementType getFilterType() { return FilterElementType.EventChannel; }

		#endregion

		public override bool RequestEditing(object sender)
		{
			if(Parent != null)
				return Parent.RequestEditing(sender);

            // Without a parent, editing is refused.
            return false;
		}

		public void AdjustDependentNames(string oldParentName)
        {
			// The new name is read from Name, so this works only after the parent already carries
			// its new name. For example, a parent renamed from "A" to "B" maps "ev_A" to "ev_B".
			var oldName = GetNameWithParentName(oldParentName);
			var newName = Name;
			foreach (var bElement in BoxElement.enumerate(BoxElement.mBox))
			{
				if (bElement is IDependingOnNameChange dependingOnNameChange)
					dependingOnNameChange.adjustDependentNames(this, oldName, newName);
			}
		}
	}
}
