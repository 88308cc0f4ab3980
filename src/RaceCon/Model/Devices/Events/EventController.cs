/*
 * Drives an add-or-edit form for an Event under a parent BoxElement, without owning any view. One
 * of two factory methods picks the mode: the add mode builds a fresh Event with a new unique id,
 * and the edit mode wraps an existing Event. The form binds to the public properties and reads
 * validation errors. It then asks GetChangeSet for a list of ICmd commands, which the caller
 * applies. The shared eventControllerMapping ties five event values to five controller properties,
 * both to fill the form and to detect edits.
 */
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.FunctionLayer.BoxModel.Utils;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaceCon.Model.Devices.Events
{
    /// <summary>
    /// Almost a MVC Controller, but without a view, sort of.
    /// </summary>
    public class EventController
    {
        /// <summary>
        /// Description strings of each enum value, built once and shared by every controller as the
        /// choices the form offers.
        /// </summary>
        private static readonly string[] edges = EnumDesc.GetDescriptionArray(typeof(Event.TriggerEdge));
        private static readonly string[] categories = EnumDesc.GetDescriptionArray(typeof(Event.EventCategory));
        public static EventController MakeControllerForAddingNewEvent(BoxElement parent)
        {
            return new EventController(parent);
        }

        public static EventController MakeControllerForEditingExistingEvent(Event eventToEdit)
        {
            return new EventController(eventToEdit.Parent, eventToEdit);
        }

        public string[] AvailableCategories { get; } = categories;

        public string[] AvailableEdges { get; } = edges;

        private EventController(BoxElement parent, Event targetEvent)
        {
            // A null parent or event throws here, so every later member can dereference both
            // without checks.
            Parent = parent ?? throw new ArgumentNullException(nameof(parent));
            TargetEvent = targetEvent ?? throw new ArgumentNullException(nameof(targetEvent));
            ChangeSetGenerator = () => GetEditChangeSet().ToList();
            // With no IDeviceDynConfig ancestor the list is empty rather than null; otherwise
            // channels whose parent is the event itself are left out.
            AvailableChannels = parent.getParent<IDeviceDynConfig>()?.
                getAvailableInputBooleanChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, true, null).Where(x => x.Parent != targetEvent) ?? Enumerable.Empty<BoxElement>();

            ViewTitle = App.Properties.Resources.strEditEventTitle;
            ViewHeader = App.Properties.Resources.strEditEventTitle;
            ViewDescription = App.Properties.Resources.strEditEventInstructions;
            eventControllerMapping.Assign(this, targetEvent);
            SelectedChannel = targetEvent.getRefElement<BoxElement>();
        }

        /// <summary>
        /// The chained edit constructor runs first, so the assignments below replace its edit-mode
        /// change-set generator, texts and mapped Name.
        /// </summary>
        private EventController(BoxElement parent) : this(parent, new Event(Generator.UniqueId()))
        {
            ChangeSetGenerator = () => GetAddChangeSet().ToList();
            ViewTitle = App.Properties.Resources.strAddEventTitle;
            ViewHeader = App.Properties.Resources.strAddEventTitle;
            ViewDescription = App.Properties.Resources.strAddEventInstructions;
            Name = string.Empty;
        }

        public string ViewTitle { get; }

        public string ViewHeader { get; }

        public string ViewDescription { get; }

        public IEnumerable<BoxElement> AvailableChannels { get; }

        public string Name { get; set; }

        public string EventDescription { get; set; }

        public Event.EventCategory SelectedCategory { get; set; }

        public BoxElement SelectedChannel { get; set; }

        public int ResetDelay { get; set; }

        public Event.TriggerEdge SelectedEdge { get; set; }

        private Func<List<ICmd>> ChangeSetGenerator { get; }

        public BoxElement Parent { get; }

        private Event TargetEvent { get; }

        /// <summary>
        /// Errors come back as (property name, message) pairs. The name check's exception is caught
        /// first and yielded afterwards because C# forbids yield return inside a try block that has
        /// a catch clause. An empty sequence means the form is valid.
        /// </summary>
        public IEnumerable<Tuple<string, string>> GetValidationErrors()
        {
            string nameError = null;
            try
            {
                TargetEvent.ValidateName(Name, Parent);
            }
            catch (Exception e)
            {
                nameError = e.Message;
            }
            if (nameError != null)
            {
                yield return Tuple.Create(nameof(Name), nameError);
            }
            if (SelectedChannel == null)
            {
                yield return Tuple.Create(nameof(SelectedChannel), App.Properties.Resources.strEventChannelCannotBeEmpty);
            }
        }

        public bool ShouldClosingBeCancelled()
        {
            return GetValidationErrors().Any();
        }

        /// <summary>
        /// Each call rebuilds the commands from the current property values; ToList forces the lazy
        /// iterator, so its side effects happen at this point.
        /// </summary>
        public List<ICmd> GetChangeSet()
        {
            return ChangeSetGenerator();
        }

        private IEnumerable<ICmd> GetAddChangeSet()
        {
            // Runs only when the iterator is enumerated, so the new event takes the form's values
            // just before its add command is produced.
            eventControllerMapping.Assign(TargetEvent, this);
            yield return new CmdAddNode(Parent, TargetEvent);
            if (SelectedChannel != null)
            {
                yield return new CmdAddLink(TargetEvent, SelectedChannel);
            }
        }

        /// <summary>
        /// Value-change commands come before link commands. The link is swapped only when the
        /// selection differs, with removal first: old A and new B gives Remove(A), Add(B); no old
        /// link and new B gives only Add(B); the same channel gives no link command.
        /// </summary>
        private IEnumerable<ICmd> GetEditChangeSet()
        {
            foreach (var command in
                eventControllerMapping.GetChangedMappings(TargetEvent, this).Select(m => new CmdValueChanged(m, TargetEvent, this)))
            {
                yield return command;
            }
            var boxElement = TargetEvent.getRefElement<BoxElement>();
            if (!Equals(boxElement, SelectedChannel))
            {
                if (boxElement != null)
                {
                    yield return new CmdRemoveLink(TargetEvent, boxElement);
                }
                if (SelectedChannel != null)
                {
                    yield return new CmdAddLink(TargetEvent, SelectedChannel);
                }
            }
        }

        /// <summary>
        /// Turns a description string from AvailableCategories back into its enum value; the edge
        /// pair below does the same for trigger edges.
        /// </summary>
        public Event.EventCategory DisplayToCategory(string value)
        {
            return EnumDesc.GetValue<Event.EventCategory>(value);
        }

        public string CategoryToDisplay(Event.EventCategory value)
        {
            return EnumDesc.GetDescription(value);
        }

        public Event.TriggerEdge DisplayToEdge(string value)
        {
            return EnumDesc.GetValue<Event.TriggerEdge>(value);
        }

        public string EdgeToDisplay(Event.TriggerEdge value)
        {
            return EnumDesc.GetDescription(value);
        }
        /// <summary>
        /// Both arrays list their values in the same order, for example the event's Description
        /// beside the controller's EventDescription, so adding a mapped value means adding it at
        /// the same place in both.
        /// </summary>
        private static readonly PropertyMapper<Event, EventController> eventControllerMapping = new PropertyMapper<Event, EventController>(
e => new object[]
{
                e.Name,
                e.Description,
                e.Category,
                e.Edge,
                e.ResetDelay
},
c => new object[]
{
                c.Name,
                c.EventDescription,
                c.SelectedCategory,
                c.SelectedEdge,
                c.ResetDelay
});

    }

}
