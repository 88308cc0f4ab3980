/*
 * Holds the abstract base for project tree elements. Each element has a numeric id, a parent and
 * an ordered child list. Most notifications (added, removed, value, name and configuration
 * changes) and link queries are passed up the Parent chain until an override on an ancestor
 * handles them. All elements share a static id counter, a weak id-to-element map, the static mBox
 * root and a static deserializing flag; while that flag is set, constructors draw no ids and
 * setters send no notifications. On top of that tree the class handles licence-based protection
 * and visibility, name validation and uniqueness, and clipboard, delete and visibility-file
 * actions built as undoable command lists for CmdStack. An HTML print path walks the tree and
 * renders properties as nested tables.
 */
using Common;
using GardeVik;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Core.LicenseRoles;
using RaceCon.Core.MathSourceModule;
using RaceCon.Core.Variables;
using RaceCon.DeviceLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.LicenseRoles;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace RaceCon.Model
{
    /// <summary>
    /// The class implements ICustomTypeDescriptor, so a property grid asks GetProperties, and
    /// through it prepareProperties, which filters and wraps descriptors by data visibility.
    /// Equality and hashing use only the numeric id, which ties this class to the id rules set out
    /// below.
    /// </summary>
    public abstract class BoxElement : ICloneable, IComparable, IExportPartialConfig,
        ICustomTypeDescriptor, IImageProvider, IImageListObject, IToolTipProvider, IProjectTreeNode,
        IVisualDrag, MathSourceChannelModel
    {
        public const string strNoEntry = "---";
        public const uint mAdrPIDMask = 0xffffff;

        /// <summary>
        /// Matches a percent sign, a run of digits, any one character and another run of digits.
        /// For example "%8.3" captures 8 and 3. The middle character is matched but not captured,
        /// so "%8,3" captures the same groups.
        /// </summary>
        public static Regex mFormatMatcher = new Regex("%(\\d+)(?:.)(\\d+)");

        /// <summary>
        /// Shared root read by static helpers and by fallbacks in this class: getVehicle, addLink,
        /// the link lookups, name uniqueness, restorePreviousLinks and HTML printing. It starts as
        /// null, so those paths need it assigned before they run.
        /// </summary>
        public static BoxElement mBox = null;

        //----------------------------------------------------------
        //----- license members
        //----------------------------------------------------------
        private static LicenseRolesController mlicenseRolesController = null;
        public static LicenseRolesController LicenseRolesController
        {
            // Created on the first read from the current licence properties and mBox cast to Box.
            // The cast throws if mBox holds an element that is not a Box. Until
            // ClearLicenseRolesController drops the instance, every read returns the same object.
            get => mlicenseRolesController ??
                   (mlicenseRolesController = new LicenseRolesController(LicenseVerifier.LicenseProperties, (Box)mBox));
        }

        /// <summary>
        /// The static constructor calls this on every licence change, so the next role check builds
        /// a controller against the new licence.
        /// </summary>
        public static void ClearLicenseRolesController()
        {
            mlicenseRolesController = null;
        }

        //----------------------------------------------------------
        //----- filter categories
        //----------------------------------------------------------
        private protected const string mChannelCat = "Channel properties";
        private protected const string mDatatCat = "Data ";
        private protected const string mAppearanceCat = "Appearance ";
        private protected const string mColorsCat = "Colors";

        //----------------------------------------------------------
        //----- version settings
        //----------------------------------------------------------
        private protected static readonly ApplicationVersion mRCVersion1_3_0_82 = new ApplicationVersion("1.3.0.82");
        /// <summary>
        /// Version thresholds compared with the version a project file was last written with.
        /// checkProjectLoadState here reads mRCVersion1_6_0_8. The list is not in version order, so
        /// look a threshold up by its name.
        /// </summary>
        private protected static readonly ApplicationVersion mRCVersion1_3_0 = new ApplicationVersion("1.3.0.0");
        private protected static readonly ApplicationVersion mRCVersion1_4_0 = new ApplicationVersion("1.4.0.0");
        private protected static readonly ApplicationVersion mRCVersion1_4_0_21 = new ApplicationVersion("1.4.0.21");
        private protected static readonly ApplicationVersion mRCVersion1_4_0_27 = new ApplicationVersion("1.4.0.27");
        private protected static readonly ApplicationVersion mRCVersion1_4_1_7 = new ApplicationVersion("1.4.1.7");
        private protected static readonly ApplicationVersion mRCVersion1_2_1_5 = new ApplicationVersion("1.2.1.5");
        private protected static readonly ApplicationVersion mRCVersion1_5_0_0 = new ApplicationVersion("1.5.0.0");
        private protected static readonly ApplicationVersion mRCVersion1_5_0_28 = new ApplicationVersion("1.5.0.28");
        private protected static readonly ApplicationVersion mRCVersion1_5_0_31 = new ApplicationVersion("1.5.0.31");
        private protected static readonly ApplicationVersion mRCVersion1_5_0_35 = new ApplicationVersion("1.5.0.35");
        private protected static readonly ApplicationVersion mRCVersion1_5_0_36 = new ApplicationVersion("1.5.0.36");
        private protected static readonly ApplicationVersion mRCVersion1_6_0_0 = new ApplicationVersion("1.6.0.0");
        private protected static readonly ApplicationVersion mRCVersion1_6_0_8 = new ApplicationVersion("1.6.0.8");
        private protected static readonly ApplicationVersion mRCVersion1_6_0_14 = new ApplicationVersion("1.6.0.14");
        private protected static readonly ApplicationVersion mRCVersion1_6_1_5 = new ApplicationVersion("1.6.1.5");
        private protected static readonly ApplicationVersion mRCVersion1_7_0_0 = new ApplicationVersion("1.7.0.0");
        private protected static readonly ApplicationVersion mRCVersion1_7_0_7 = new ApplicationVersion("1.7.0.7");
        private protected static readonly ApplicationVersion mRCVersion1_7_0_9 = new ApplicationVersion("1.7.0.9");
        private protected static readonly ApplicationVersion mRCVersion1_7_0_18 = new ApplicationVersion("1.7.0.18");
        private protected static readonly ApplicationVersion mRCVersion1_7_5_11 = new ApplicationVersion("1.7.5.11");
        private protected static readonly ApplicationVersion mRCVersion2_0_0_0 = new ApplicationVersion("2.0.0.0");
        private protected static readonly ApplicationVersion mRCVersion2_0_0_7 = new ApplicationVersion("2.0.0.7");
        private protected static readonly ApplicationVersion mRCVersion2_0_0_11 = new ApplicationVersion("2.0.0.11");
        private protected static readonly ApplicationVersion mRCVersion2_0_0_13 = new ApplicationVersion("2.0.0.13");
        private protected static readonly ApplicationVersion mRCVersion2_1_0_0 = new ApplicationVersion("2.1.0.0");
        private protected static readonly ApplicationVersion mRCVersion2_1_0_26 = new ApplicationVersion("2.1.0.26");
        private protected static readonly ApplicationVersion mRCVersion2_1_0_40 = new ApplicationVersion("2.1.0.40");
        private protected static readonly ApplicationVersion mRCVersion2_1_0_57 = new ApplicationVersion("2.1.0.57");
        private protected static readonly ApplicationVersion mRCVersion2_2_0_0 = new ApplicationVersion("2.2.0.0");
        private protected static readonly ApplicationVersion mRCVersion2_1_0_59 = new ApplicationVersion("2.1.0.59");
        private protected static readonly ApplicationVersion mRCVersion2_2_0_4 = new ApplicationVersion("2.2.0.4");
        private protected static readonly ApplicationVersion mRCVersion2_2_0_12 = new ApplicationVersion("2.2.0.12");
        private protected static readonly ApplicationVersion mRCVersion2_3_0_0 = new ApplicationVersion("2.3.0.0");
        private protected static readonly ApplicationVersion mRCVersion2_3_0_8 = new ApplicationVersion("2.3.0.8");
        private protected static readonly ApplicationVersion mRCVersion2_3_3_0 = new ApplicationVersion("2.3.3.0");
        private protected static readonly ApplicationVersion mRCVersion2_4_0_0 = new ApplicationVersion("2.4.0.0");
        private protected static readonly ApplicationVersion mRCVersion2_4_0_7 = new ApplicationVersion("2.4.0.7");
        private protected static readonly ApplicationVersion mRCVersion2_4_0_10 = new ApplicationVersion("2.4.0.10");
        private protected static readonly ApplicationVersion mRCVersion2_5_0_0 = new ApplicationVersion("2.5.0.0");
        private protected static readonly ApplicationVersion mRCVersion2_5_0_200 = new ApplicationVersion("2.5.0.200");
        private protected static readonly ApplicationVersion mRCVersion2_5_0_400 = new ApplicationVersion("2.5.0.400");
        private protected static readonly ApplicationVersion mRCVersion2_5_0_300 = new ApplicationVersion("2.5.0.300");
        private protected static readonly ApplicationVersion mRCVersion2_5_0_1001 = new ApplicationVersion("2.5.0.1001");
        private protected static readonly ApplicationVersion mRCVersion2_5_0_2000 = new ApplicationVersion("2.5.0.2000");
        private protected static readonly ApplicationVersion mRCVersion2_5_0_2002 = new ApplicationVersion("2.5.0.2002");
        private protected static readonly ApplicationVersion mRCVersion2_5_1_200 = new ApplicationVersion("2.5.1.200");
        private protected static readonly ApplicationVersion mRCVersion2_5_1_300 = new ApplicationVersion("2.5.1.300");
        private protected static readonly ApplicationVersion mRCVersion2_5_1_500 = new ApplicationVersion("2.5.1.500");
        private protected static readonly ApplicationVersion mRCVersion2_5_1_1501 = new ApplicationVersion("2.5.1.1501");
        private protected static readonly ApplicationVersion mRCVersion2_5_1_1700 = new ApplicationVersion("2.5.1.1700");
        private protected static readonly ApplicationVersion mRCVersion2_5_2_400 = new ApplicationVersion("2.5.2.400");
        private protected static readonly ApplicationVersion mRCVersion2_5_4828_04 = new ApplicationVersion("2.5.4828.04");
        private protected static readonly ApplicationVersion mRCVersion2_5_5_0 = new ApplicationVersion("2.5.5.0");
        private protected static readonly ApplicationVersion mRCVersion2_5_5_6 = new ApplicationVersion("2.5.5.6");

        private protected static readonly ApplicationVersion rCVersion2_6_0_4 = new ApplicationVersion("2.6.0.4");

        private protected static readonly ApplicationVersion rCVersion2_6_1_3 = new ApplicationVersion("2.6.1.3");
        private protected static readonly ApplicationVersion rCVersion2_6_1_4 = new ApplicationVersion("2.6.1.4");

        private protected static readonly ApplicationVersion rCVersion2_8_1_1 = new ApplicationVersion("2.8.1.1");

        private protected static readonly ApplicationVersion rCVersion2_10_0_300 = new ApplicationVersion("2.10.0.300");

        //----------------------------------------------------------
        //----- static members
        //----------------------------------------------------------
        private protected static DialogResult HandleDeleteResult { get; private set; }

        /// <summary>
        /// Ordered children. This order is the sibling order that OrderIndex reports, that move up
        /// and down change, and that printing sorts from. Its list type indexes items by reference,
        /// so IndexOf and Contains are dictionary lookups.
        /// </summary>
        protected BoxElementList mChildElements = new BoxElementList();
        /// <summary>
        /// Read by constructors, SetValue, Parent, Print and copy to switch off id drawing,
        /// notifications and cascades during loading.
        /// </summary>
        public static bool IsDeserializing => mDeserializingState;
        /// <summary>
        /// XmlIgnore keeps the queue out of saved projects. IProjectTreeNode.GetChanges drains it.
        /// </summary>
        [XmlIgnore] public readonly List<ProjectTreeNodeChange> ChangesSinceLastUpdate = new List<ProjectTreeNodeChange>();
        /// <summary>
        /// Last id handed out. New ids are pre-incremented from here, so if this counter stayed
        /// below ids already in use, new elements would repeat them.
        /// </summary>
        private protected static sId mNextId = sId.Empty;
        private const string CONTEXT_PATH_SEPERATOR = "/";
        /// <summary>
        /// Name of the public static method that getTypeName and GetTypeName look up by reflection.
        /// </summary>
        public const string DisplayTypeName = "getDisplayTypeName";

        private const int MAX_VERSION_STRING_LENGTH = 256;

        /// <summary>
        /// One flag for the whole process, not per element. setDeserializingState writes it, and
        /// copy sets and resets it around each property.
        /// </summary>
        private static bool mDeserializingState;
        /// <summary>
        /// The position read from the file, or -1 when none was stored. checkProjectLoadState
        /// compares it with the actual position, and OrderIndexRelationalComparer sorts on it.
        /// </summary>
        private int orderIndex = -1;

        /// <summary>
        /// Static lookup from id to element, used by getBoxElement. Entries are added every time
        /// mId is assigned, so several elements can share one id (copies, clones); callers must
        /// filter the candidates.
        /// </summary>
        private static readonly WeakMap<sId, BoxElement> idToBoxElementMap =
            new WeakMap<sId, BoxElement>(be => be.Id);

        /// <summary>
        /// Used only by checkProjectLoadState to reorder children by their saved order index.
        /// </summary>
        private static Comparer<BoxElement> OrderIndexComparer { get; } = new OrderIndexRelationalComparer();

        //----------------------------------------------------------
        //----- data members
        //----------------------------------------------------------
        protected bool mIsExport;
        /// <summary>
        /// New elements print by default. The Print setter spreads changes down to children and up
        /// to ancestors.
        /// </summary>
        protected bool mPrint = true;
        /// <summary>
        /// Written to the file as VisibleTo, DataVisibleTo and ElementProtected. The property
        /// setters go through SetValue, so a change sends a value-changed notification unless a
        /// project is loading.
        /// </summary>
        private ulong elementVisibleTo;
        private ulong elementDataVisibleTo;
        private ulong elementProtected;
        /// <summary>
        /// Read through Version, which returns an empty string while this is null.
        /// </summary>
        protected string mVersion;

        /// <summary>
        /// Every write goes through this setter so the element is registered in idToBoxElementMap
        /// under its new id. Assigning the backing field directly would leave the element
        /// unreachable through getBoxElement.
        /// </summary>
        private sId mId
        {
            get => __mIdBackend_DoNotUseThisField__;
            set
            {
                // The backing field must hold the new id before Add runs, because the map reads
                // each element's key through its Id.
                __mIdBackend_DoNotUseThisField__ = value;
                // Each assignment adds an entry; none is removed here. That is why getBoxElement
                // has to check its candidates.
                idToBoxElementMap.Add(this);
            }
        }

        private sId __mIdBackend_DoNotUseThisField__;
        /// <summary>
        /// mParentId is the link saved with the project. mParent caches the object, and Parent
        /// fills it in lazily from mParentId through mBox.
        /// </summary>
        private sId mParentId;
        private BoxElement mParent;
        private State mState;
        private BrokenLinkLabel[] mBrokenLinkLabels;
        /// <summary>
        /// Labels of links that could not be restored. MissingLinks, RemoveMissingLinkLabel and the
        /// undoable removal command set it back to null when it empties.
        /// </summary>
        private HashSet<MissingLink> mMissingLinks;
        private Link[] mCopyLinkList;
        private uint mCopyDeviceId;
        public static readonly char[] PropertyTrimChars = new[] { ' ', '\0' };
        public static readonly char[] EPKTrimChars = new[] { '\0', '?', '"' };
        /// <summary>
        /// Runs at the start of recreateResources, before the children are rebuilt.
        /// </summary>
        internal Action AdditionalRecreateResourcesLogic;

        public const string mPrintDir = "PrintData";
        /// <summary>
        /// Computed once, when the class is first used, from the temporary directory plus
        /// PrintData.
        /// </summary>
        public static readonly string mPrintDirPath = Path.Combine(ApplicationPaths.GetTemporaryDirectory(), mPrintDir);

        static BoxElement()
        {
            // Subscribed once per process. The handler ignores both arguments and only drops the
            // cached controller.
            LicenseVerifier.LicenseChanged += (_, _) => ClearLicenseRolesController();
        }

        protected BoxElement()
        {
            // While deserializing, ids come from the file, so no new id is drawn. Drawing one
            // would shift mNextId and collide with loaded ids.
            if (false == IsDeserializing)
            {
                // Assigning through mId registers the element in idToBoxElementMap straight away.
                mId = ++mNextId;
            }
        }

        /// <summary>
        /// Copy constructor. It shares the id, the parent reference and the child elements (in a
        /// new list holding the same instances), so the copy compares Equal to the source and is
        /// registered under the same id.
        /// </summary>
        private protected BoxElement(BoxElement element)
        {
            // Assigning through mId registers the copy under the source's id, so the map holds
            // both. getBoxElement's candidate check tells them apart by tree membership.
            mId = element.mId;
            mParentId = element.mParentId;
            mParent = element.mParent;
            // A new list object holding the same child instances. Adding or removing a child on
            // one list does not change the other, but the children themselves are shared.
            mChildElements = new BoxElementList(element.mChildElements);
            mState = element.mState;
            mIsExport = element.mIsExport;
            // The old Protected and Visibility flags are carried over so a later migration step
            // still sees them on the copy.
            Protected_MIGRATION_USE_ONLY = element.Protected_MIGRATION_USE_ONLY;
            Visibility_MIGRATION_USE_ONLY = element.Visibility_MIGRATION_USE_ONLY;

            // Role masks are copied as raw fields, bypassing SetValue, so the copy sends no change
            // notifications. Print, Version, order index, missing links and copy-link data are not
            // set here and keep their field defaults.
            elementVisibleTo = element.elementVisibleTo;
            elementDataVisibleTo = element.elementDataVisibleTo;
            elementProtected = element.elementProtected;
        }

        /// <summary>
        /// Lets derived types skip id creation when they assign the id themselves.
        /// </summary>
        private protected BoxElement(bool doNotCreateId)
        {
            // Both conditions must hold: derived types that pass true assign the id themselves,
            // and a project load supplies it from the file.
            if (false == doNotCreateId && false == IsDeserializing)
            {
                mId = ++mNextId;
            }
        }

        /// <summary>
        /// Ids are taken from one static counter shared by all elements. Pre-increment means the
        /// first id handed out is one above sId.Empty.
        /// </summary>
        public static sId getNewId()
        {
            return ++mNextId;
        }

        public static void setDeserializingState(bool deserializingState)
        {
            // Whoever sets this to true must reset it. copy does so in a finally block so an
            // exception cannot leave the whole model silent.
            mDeserializingState = deserializingState;
        }

        /// <summary>
        /// Measurement sources and logging channels can only be moved, never copied. A set that
        /// contains none of them can only be copied. A mixed set therefore allows Move only.
        /// </summary>
        public static DragDropEffects getPossibleDragDropEffect(BoxElementSet data)
        {
            // Starts with both effects and clears bits. Any measurement source or logging channel
            // clears Copy, and a set with neither clears Move. An empty set therefore yields Copy
            // only.
            DragDropEffects effects = DragDropEffects.Copy | DragDropEffects.Move;
            bool hasSourceElement = false;
            foreach (BoxElement element in data.Keys)
            {
                if (element is MeasurementSourceBase || element is LoggingChannel)
                {
                    effects &= ~DragDropEffects.Copy;
                    hasSourceElement = true;
                }
            }

            if (!hasSourceElement)
            {
                effects &= ~DragDropEffects.Move;
            }

            return effects;
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not shift elements that have not been checked yet. The
        /// passed list is modified in place and also returned.
        /// </summary>
        public static List<T> removeInvisibleObjectsForGUI<T>(VisibilityType type, List<T> list) where T : BoxElement
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                T element = list[i];
                // Applies both the view filter and the licence visibility check that
                // IsVisibleObjectsForGUI combines.
                if (!IsVisibleObjectsForGUI(element, type))
                {
                    list.RemoveAt(i);
                }
            }

            return list;
        }

        public static bool IsVisibleObjectsForGUI<T>(T element, VisibilityType type) where T : BoxElement
        {
            // The base getVisibilityType ignores testHidden and depends only on
            // isObjectVisible(true).
            VisibilityType elementType = element.getVisibilityType(true);
            // VisibilityType is a flag set. A type of None or lower means no filter by view;
            // otherwise the element must share at least one flag with the requested type.
            if (type > VisibilityType.None && (type & elementType) == 0)
            {
                return false;
            }

            // checkLicense is true, so a master licence passes this check for every element.
            if (!element.isObjectVisible(true))
            {
                return false;
            }

            return true;
        }

        public static void removeInvisibleObjectsFromList<T>(List<T> list) where T : BoxElement
        {
            // Unlike removeInvisibleObjectsForGUI, no view filter is applied and isObjectVisible
            // is not called separately; only a None visibility type removes the element.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].getVisibilityType(true) == VisibilityType.None)
                {
                    list.RemoveAt(i);
                }
            }
        }

        public static int boxElementCompare(BoxElement be1, BoxElement be2)
        {
            // == is reference equality here because the class overloads no operator. Other pairs
            // are ordered by their sort strings with string.CompareTo, which is culture-sensitive.
            if (be1 == be2)
            {
                return 0;
            }

            return be1.getSortString().CompareTo(be2.getSortString());
        }

        /// <summary>
        /// Post-order traversal: all descendants come before the element itself. The children are
        /// copied first so the caller may remove elements from the tree while enumerating.
        /// </summary>
        public static IEnumerable<BoxElement> enumerate(BoxElement element)
        {
            // With a parent A whose child B has child C, the order is C, B, A.
            var children = new BoxElementList(element.ChildElements);
            foreach (BoxElement child in children)
            {
                foreach (BoxElement descendant in enumerate(child))
                {
                    yield return descendant;
                }
            }

            // The root comes last, so a caller deleting while it iterates can still reach the
            // parents it needs.
            yield return element;
        }

        /// <summary>
        /// Removes links for the given elements and their whole subtrees from the global link list.
        /// The parentElement argument is not used.
        /// </summary>
        private protected static void dbConvertRemoveElementLinksFromDatabase(BoxElement parentElement, BoxElement[] elements)
        {
            // The link list is taken from the global root, whatever element the call starts from.
            LinkDict links = mBox.LinkList;
            for (int i = elements.Length - 1; i >= 0; i--)
            {
                dbConvertRemoveLinks(links, elements[i]);
            }
        }

        private static void dbConvertRemoveLinks(LinkDict links, BoxElement element)
        {
            // An element's own links are removed before recursing, so a parent's links go before
            // its children's, last child first.
            links.removeLinks(element.Id);
            for (int i = element.ChildElements.Count - 1; i >= 0; i--)
            {
                dbConvertRemoveLinks(links, element.ChildElements[i]);
            }
        }

        /// <summary>
        /// Reflection-based shallow clone. It creates the runtime type through its (possibly
        /// non-public) parameterless constructor, then copies readable and writable public
        /// properties that are not marked XmlIgnore.
        /// </summary>
        private static T copy<T>(T source) where T : BoxElement
        {
            Type sourceType = source.GetType();
            // nonPublic is true, so protected or private parameterless constructors work; a type
            // without any parameterless constructor throws. The constructor runs before the flag
            // is set below, so if no load is in progress it draws a fresh id from mNextId.
            T result = Activator.CreateInstance(sourceType, true) as T;

            // Id is public, writable and not XmlIgnore, so it is among the copied properties.
            // ParentId and Parent carry XmlIgnore and are skipped, so the clone starts without a
            // parent.
            PropertyInfo[] properties = sourceType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
            for (int i = properties.Length - 1; i >= 0; i--)
            {
                PropertyInfo property = properties[i];
                // Read-only and write-only properties cannot be round-tripped, so they keep the
                // values the clone's constructor gave them.
                if (!property.CanWrite || !property.CanRead)
                {
                    continue;
                }

                if (property.GetCustomAttributes(typeof(XmlIgnoreAttribute), false).Length != 0)
                {
                    continue;
                }

                try
                {
                    // Deserializing state is set so that property setters skip change
                    // notifications, and so the constructor does not draw a new id. It is reset in
                    // finally even when a property throws.
                    setDeserializingState(true);

                    // A continue inside try still runs the finally block, so the flag is reset on
                    // every path, including null values.
                    object value = property.GetValue(source, null);
                    if (value == null)
                    {
                        continue;
                    }

                    // Properties that reference other elements must carry XmlIgnore. Copying them
                    // would make the clone share tree nodes with the source, so this throws
                    // instead.
                    if (value is BoxElement)
                    {
                        throw new ApplicationException(string.Format(
                            "Missing XMLIgnore attribute on property {0}, element {1}({2})(reference to another BoxElement)",
                            property.Name, source, source.Id.Id));
                    }

                    Type valueType = value.GetType();
                    // ICloneable values are deep-cloned, lists that are not cloneable are skipped,
                    // and every other value (value types, strings, immutable objects) is assigned
                    // as is.
                    if (valueType.GetInterface("ICloneable") != null)
                    {
                        // ChildElements is a BoxElementList, which is both ICloneable and an
                        // IList. This check comes first, so the list is cloned item by item
                        // through copy, which gives a deep copy of the subtree whose children have
                        // no parent links set. MakeSureParentPointersAreCorrect can rebuild them.
                        property.SetValue(result, (value as ICloneable).Clone(), null);
                    }
                    else if (valueType.GetInterface("IList") == null)
                    {
                        property.SetValue(result, value, null);
                    }
                }
                finally
                {
                    setDeserializingState(false);
                }
            }

            return result;
        }

        /// <summary>
        /// Rebuilds parent links from the ChildElements lists, iteratively so a deep tree cannot
        /// overflow the stack. A Box is always a root: a Box child found under another element
        /// keeps its place in the list but loses its parent link.
        /// </summary>
        public static void MakeSureParentPointersAreCorrect(BoxElement root)
        {
            // An explicit stack replaces recursion. The order of visits does not matter, because
            // each child is fixed from its own parent.
            var stack = new Stack<BoxElement>();
            stack.Push(root);

            while (stack.Any())
            {
                BoxElement parent = stack.Pop();
                foreach (BoxElement child in parent.ChildElements)
                {
                    // A Box child is left in the list; only its parent fields are cleared.
                    if (child is Box)
                    {
                        if (child.ParentId != sId.Empty)
                        {
                            RcLogger.Warn(child, string.Format(
                                "Unexpected Parent id {0:x} for a box received, repairing to parentId == sid.Empty",
                                child.mParentId.Id));
                            child.mParentId = sId.Empty;
                            child.mParent = null;
                        }
                    }
                    else
                    {
                        // Fields are written directly, not through Parent, so this repair triggers
                        // no recreateResources or freeResources calls.
                        child.mParentId = parent.mId;
                        child.mParent = parent;
                    }

                    // Only children that have children are pushed. Leaves are handled entirely
                    // during their parent's pass.
                    if (child.ChildElements.Any())
                    {
                        stack.Push(child);
                    }
                }
            }
        }

        /// <summary>
        /// Only children whose visibility type includes the ProjectView flags are exposed to the
        /// project tree.
        /// </summary>
        IEnumerable<IProjectTreeNode> IProjectTreeNode.ChildNodes => ChildElements.Where(e => e.IsVisibleOnTree());

        /// <summary>
        /// The id is cast to int, so values above int.MaxValue become negative identities.
        /// </summary>
        [XmlIgnore] int IProjectTreeNode.Identity => (int)mId.Id;

        /// <summary>
        /// Returns the recorded changes once and then clears them. An element with no recorded
        /// changes that is given a parent reports itself as newly added.
        /// </summary>
        IEnumerable<ProjectTreeNodeChange> IProjectTreeNode.GetChanges(IProjectTreeNode since, IProjectTreeNode parent)
        {
            if (ChangesSinceLastUpdate.Any())
            {
                // ToList copies the changes before Clear, so the returned sequence keeps them.
                var changes = ChangesSinceLastUpdate.ToList();
                ChangesSinceLastUpdate.Clear();
                return changes;
            }

            // This case only arises after the queue has been drained once and still holds nothing.
            if (parent != null)
            {
                return new[] { new ProjectTreeNodeChange.Added(this, parent) };
            }

            return Enumerable.Empty<ProjectTreeNodeChange>();
        }

        [XmlIgnore]
        public abstract string Name { get; set; }

        public abstract DocumentType getDocumentType();

        /// <summary>
        /// Apart from GetProperties, which goes through prepareProperties, and GetPropertyOwner,
        /// which returns this element, these ICustomTypeDescriptor members pass straight through to
        /// TypeDescriptor.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(GetType());
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(GetType());
        }

        public string GetComponentName()
        {
            // Passing true for noCustomTypeDesc stops TypeDescriptor from calling back into this
            // descriptor, which would recurse.
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(GetType());
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(GetType());
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(GetType());
        }

        public object GetEditor(Type editorBaseType)
        {
            // Same non-recursive lookup as GetComponentName.
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(GetType(), attributes);
        }

        public EventDescriptorCollection GetEvents()
        {
            // The parameterless overload uses the instance with noCustomTypeDesc; the filtered
            // overload above uses the type.
            return TypeDescriptor.GetEvents(this, true);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored; the grid always gets the full result of
            // prepareProperties.
            return GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return prepareProperties();
        }

        /// <summary>
        /// Image of the owning device, shown next to the element. It returns null when the element
        /// is the device itself or has no device.
        /// </summary>
        Image IImageListObject.SourceSmallImage
        {
            get
            {
                // getParent includes this element, so a Device returns itself here; the d != this
                // test then yields null.
                Device d = getParent<Device>();
                if (d != null && d != this)
                {
                    return d.getImageSmall2D();
                }
                return null;
            }
        }

        Image IImageListObject.SmallImage => getImageSmall2D();

        string IImageListObject.getSourceName()
        {
            // This uses the virtual getDevice, which follows the parent chain, while
            // SourceSmallImage uses getParent<Device>. Overrides can make the two differ.
            BoxElement d = getDevice();
            if (d != null && d != this)
            {
                return d.Name;
            }
            return null;
        }

        bool IImageListObject.IsProtected => IsProtected();

        /// <summary>
        /// Elements whose data alone is unlicensed still count as visible in image lists.
        /// </summary>
        bool IImageListObject.IsVisible => getVisibilityState() != VisibilityState.NotLicensed;

        public virtual string getListToolTipText()
        {
            // Base elements have no list tooltip.
            return null;
        }

        /// <summary>
        /// When this cache is set, restorePreviousLinks reads from it instead of scanning the whole
        /// box on every call. An empty dictionary disables restoring entirely, which
        /// SuppressRestorePreviousLinks relies on.
        /// </summary>
        private static Dictionary<string, List<BoxElement>> RestorePreviousLinksCache = null;

        /// <summary>
        /// Take the snapshot once and reuse it until the returned object is disposed. Elements
        /// created while the scope is open will not see missing links recorded after it was taken.
        /// </summary>
        public static IDisposable UseRestorePreviousLinksCache()
        {
            // This replaces any cache already open. Disposing either scope sets the field to null,
            // so an inner scope's dispose also ends the outer one.
            RestorePreviousLinksCache = MakeRestorePreviousLinksCache();

            return new RaceCon.Common.DelegateDisposable(() => RestorePreviousLinksCache = null);
        }

        public static IDisposable SuppressRestorePreviousLinks()
        {
            // An empty dictionary makes restorePreviousLinks return at once, and disposing the
            // scope restores the default of building a snapshot per call.
            RestorePreviousLinksCache = new Dictionary<string, List<BoxElement>>();

            return new RaceCon.Common.DelegateDisposable(() => RestorePreviousLinksCache = null);
        }

        /// <summary>
        /// Maps each missing-link label to every element still waiting for it, including the single
        /// label exposed through IMissingLinkString.
        /// </summary>
        private protected static Dictionary<string, List<BoxElement>> MakeRestorePreviousLinksCache()
        {
            // getBoxElementList on mBox includes mBox itself and every element below it.
            return mBox.getBoxElementList<BoxElement>()
                .SelectMany(element =>
                {
                    var missingLinks =
                        element.MissingLinks?.Select(ml => (ml.Label, element)) ??
                        Enumerable.Empty<(string Label, BoxElement element)>();

                    if (!(element is IMissingLinkString missingLinkString) || missingLinkString.MissingLinkString == null)
                    {
                        return missingLinks;
                    }

                    return missingLinks.Append((missingLinkString.MissingLinkString, element));
                })
                .GroupBy(x => x.Item1, x => x.Item2)
                .ToDictionary(x => x.Key, x => x.ToList());
        }

        /// <summary>
        /// For every element under this one whose link target label matches a missing link, the
        /// link is created and the missing link is taken off the waiting elements. A label is
        /// removed from the dictionary after its first match, so only one new element receives it.
        /// When a shared cache is in use, this also changes that cache.
        /// </summary>
        public void restorePreviousLinks()
        {
            // Without an open cache, the whole box is scanned again on every call.
            var missingLinkLabels = RestorePreviousLinksCache ?? MakeRestorePreviousLinksCache();

            if (missingLinkLabels.Count == 0)
            {
                return;
            }

            // The list includes this element and every element below it.
            List<BoxElement> elements = getBoxElementList<BoxElement>();
            foreach (BoxElement newElement in elements)
            {
                // The label this element would have as a link target is looked up among the
                // waiting labels.
                string newElementLabel = LinkTargetGenerator.MakeLinkTarget(newElement);

                if (missingLinkLabels.TryGetValue(newElementLabel, out var previousLinkedElements))
                {
                    missingLinkLabels.Remove(newElementLabel);
                    // Compared with Equals against each waiting element's entries below.
                    var restoredMissingLink = new MissingLink(newElementLabel);

                    foreach (BoxElement previousLinkedElement in previousLinkedElements)
                    {
                        // The restored element is the source of the new link and the waiting
                        // element is its target.
                        addLink(newElement, previousLinkedElement);

                        if (previousLinkedElement.MissingLinks != null &&
                            previousLinkedElement.MissingLinks.Contains(restoredMissingLink))
                        {
                            // The setter turns an empty result into null, so an element with no
                            // labels left serializes nothing.
                            previousLinkedElement.MissingLinks = previousLinkedElement.MissingLinks
                                .Where(x => !x.Equals(restoredMissingLink)).ToArray();
                        }
                    }
                }
            }
        }

        public MissingLink createMissingLink()
        {
            Device ownDevice = getDevice();

            // Outside any device, family and device name fall back to empty strings.
            return new MissingLink(Name, ownDevice?.getDeviceFamily() ?? string.Empty, ownDevice?.Name ?? string.Empty);
        }

        public virtual string GetToolTipString()
        {
            return string.Empty;
        }

        public virtual int getStateImageIndex()
        {
            return 0;
        }

        public virtual string getImageKey()
        {
            // By default the image key is the runtime type name, so each subclass gets its own
            // key.
            return GetType().Name;
        }

        // ReSharper disable once UnusedParameter.Global
        public virtual void CreateDragImage(Graphics grfx, Point offset, Font font)
        {
            // If the text has no size, nothing is drawn. The icon is centred vertically on the
            // text line: (textHeight - imgHeight) >> 1, e.g. (20 - 16) >> 1 = 2. The text starts a
            // quarter of an icon width after the icon.
            Size measureSize = Size.Round(grfx.MeasureString(DisplayName, font));
            if (measureSize.Width <= 0 || measureSize.Height <= 0)
            {
                return;
            }

            Image img = getImageSmall2D();

            grfx.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            grfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            grfx.DrawImageUnscaled(img, offset.X, offset.Y + ((measureSize.Height - img.Height) >> 1));
            grfx.DrawString(DisplayName, font, SystemBrushes.ControlText,
                offset.X + img.Width + (img.Width >> 2), offset.Y);
        }

        public virtual Image getImageSmall2D()
        {
            // The Tag marks the image as the empty placeholder for the image list.
            Bitmap image = App.Properties.Resources.empty_16;
            image.Tag = RaceCon.GuiLayer.RCImageList.EmptyImageTag;
            return image;
        }


        public object Clone()
        {
            // The runtime type is kept, because copy creates an instance of source.GetType() and
            // not of BoxElement.
            return copy<BoxElement>(this);
        }

        public virtual int CompareTo(object obj)
        {
            // obj must be a BoxElement; anything else throws at the cast. Elements sort by Name
            // with culture-sensitive string comparison.
            return Name.CompareTo(((BoxElement)obj).Name);
        }

        public virtual bool showInImportGui()
        {
            return true;
        }

        public virtual void BeforeCorrespondingDocumentOpen()
        {
        }

        /// <summary>
        /// Identity is the id alone. Copies that keep the id are equal and hash the same, which
        /// matters for HashSet and dictionary lookups.
        /// </summary>
        public override int GetHashCode()
        {
            // Changing Id while the element is a key in a hash set or dictionary leaves it filed
            // under the old hash.
            return (int)mId.Id;
        }

        public override bool Equals(object obj)
        {
            if (obj is BoxElement)
            {
                // Only the numeric part of the id is compared; any other data an sId carries is
                // ignored.
                return mId.Id == ((BoxElement)obj).mId.Id;
            }
            return false;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// GetParentsToRemove reads this on a parent to decide whether the parent goes along with
        /// its last child.
        /// </summary>
        public virtual bool RemoveWhenRemovingLastChild => false;

        public virtual bool ProvidesDataInfos => false;

        /// <summary>
        /// Reading returns the live position among the siblings. Writing only stores a value from
        /// the file, which checkProjectLoadState uses to restore the saved order.
        /// </summary>
        [XmlAttribute]
        public int OrderIndex
        {
            // IndexOf is a by-reference dictionary lookup in BoxElementList. An element that is
            // not in its parent's list, or has no parent, yields -1.
            get => mParent?.ChildElements.IndexOf(this) ?? -1;
            set => orderIndex = value;
        }

        [XmlAttribute, DefaultValue(""), Browsable(false)]
        public virtual string Version
        {
            // Null is reported as an empty string. The setter calls Truncate on value directly.
            get => mVersion ?? string.Empty;

            // Stored versions are cut to 256 characters.
            set => mVersion = value.Truncate(MAX_VERSION_STRING_LENGTH);
        }

        [XmlIgnore]
        [Browsable(false)]
        public virtual int SortLevel => int.MaxValue;

        [XmlIgnore]
        [Browsable(false)]
        public virtual string Functions => String.Empty;

        [XmlIgnore]
        [ReadOnly(true)]
        public virtual string Annotations => String.Empty;

        [MeasurementExclude]
        [Browsable(false)]
        [DefaultValue(null)]
        public BrokenLinkLabel[] BrokenLinkLabels
        {
            get => mBrokenLinkLabels;
            set => mBrokenLinkLabels = value;
        }

        [MeasurementExclude]
        [Browsable(false)]
        [DefaultValue(null)]
        public MissingLink[] MissingLinks
        {
            // An empty set is reported as null and an empty array is stored as null, so nothing is
            // serialized when there are no missing links. The getter returns a new array on each
            // call.
            get => mMissingLinks?.Count > 0 ? new List<MissingLink>(mMissingLinks).ToArray() : null;
            set => mMissingLinks = value?.Length > 0 ? new HashSet<MissingLink>(value) : null;
        }

        [DisplayName("Protected")]
        [Category("Project Security")]
        [Filter(FilterKind.CustomFilterEditor)]
        public string ElementProtectionState => IsProtected(true).ToString();

        [DisplayName("Visibility")]
        [Category("Project Security")]
        [Filter(FilterKind.CustomFilterEditor)]
        public string ElementVisibilityState => getVisibilityState().ToString();

        [XmlElement("Protected"), DefaultValue(false)]
        public bool Protected_MIGRATION_USE_ONLY { get; set; }

        [XmlElement("Visibility"), DefaultValue(VisibilityState.Full)]
        public VisibilityState Visibility_MIGRATION_USE_ONLY { get; set; }

        [XmlAttribute("VisibleTo"), DefaultValue(0f)]
        public ulong ElementVisibleTo
        {
            get => elementVisibleTo;
            // SetValue returns early for an unchanged mask and sends notifications only outside
            // deserialization.
            set => SetValue(ref elementVisibleTo, value);
        }

        [XmlAttribute("DataVisibleTo"), DefaultValue(0f)]
        public ulong ElementDataVisibleTo
        {
            get => elementDataVisibleTo;
            set => SetValue(ref elementDataVisibleTo, value);
        }

        [XmlAttribute, DefaultValue(0f)]
        public ulong ElementProtected
        {
            get => elementProtected;
            set => SetValue(ref elementProtected, value);
        }

        [Browsable(false)]
        public virtual bool CanChangeVisibility => false;

        [Browsable(false)]
        public virtual bool CanChangeProtectionState => false;

        [XmlIgnore, Browsable(false), DefaultValue(false)]
        public virtual bool IsExport
        {
            get => mIsExport;
            set => mIsExport = value;
        }

        /// <summary>
        /// DisplayName equals Name unless a subclass overrides it. Drag images and the math source
        /// view show this value.
        /// </summary>
        public virtual string DisplayName => Name;

        [XmlIgnore, Browsable(false)]
        public sId ParentId
        {
            get => mParentId;
            set => mParentId = value;
        }

        [MeasurementExclude]
        [Browsable(true)]
        public sId Id
        {
            get => mId;
            set
            {
                // An unchanged id returns early, so the element is not added to the map a second
                // time.
                if (mId == value)
                {
                    return;
                }
                // Children store their parent's id, so they are re-pointed whenever the id
                // changes.
                mId = value;

                // Make sure that the children properly point to the new id if the id is changed.
                for (int i = mChildElements.Count - 1; i >= 0; i--)
                {
                    mChildElements[i].ParentId = mId;
                }
            }
        }

        [XmlIgnore, Browsable(false)]
        public BoxElement Parent
        {
            get
            {
                // Just in time loading of parents where missing, so parents can
                // be set after children are loaded. In general this should not happen,
                // as parents are set during deserialization.
                if (mParent == null && mParentId != sId.Empty && false == IsDeserializing)
                {
                    // The lookup goes through the global box. For an element outside mBox's tree
                    // it returns null, mParent stays null, and the lookup is tried again on the
                    // next read.
                    mParent = mBox.getBoxElement(mParentId);
                }

                return mParent;
            }

            set
            {
                mParent = value;
                // The id is taken from the field, not from Id, so no lazy lookup runs on the new
                // parent.
                mParentId = mParent != null ? mParent.mId : sId.Empty;

                // Attaching rebuilds resources (not while deserializing). Detaching always frees
                // them.
                if (value != null)
                {
                    if (!IsDeserializing)
                    {
                        // recreateResources also walks the children, so the whole attached subtree
                        // is rebuilt.
                        recreateResources();
                    }
                }
                else
                {
                    // freeResources walks the children too, so detaching releases the whole
                    // subtree.
                    freeResources();
                }
            }
        }

        [Browsable(false), MeasurementExclude]
        public BoxElementList ChildElements
        {
            get => mChildElements;
            set => mChildElements = value;
        }

        [XmlIgnore, Browsable(false)]
        public virtual LinkDict LinkList
        {
            // The base has no link store, and assignments are discarded.
            // dbConvertRemoveElementLinksFromDatabase reads this property on mBox.
            get => null;
            set { }
        }

        [XmlIgnore, Browsable(false)]
        [DisplayName("Byte Order")]
        [TypeConverter(typeof(EnumDesc))]
        public virtual ByteOrders ByteOrder
        {
            // Byte order is unknown by default, and assignments are ignored unless a subclass
            // overrides the property.
            get => ByteOrders.UNKNOWN;
            set { }
        }

        [Browsable(false), MeasurementExclude, DefaultValue(null)]
        public Link[] CopyLinkList
        {
            get => mCopyLinkList;
            set => mCopyLinkList = value;
        }

        [XmlIgnore]
        public NumberRolesConverter CopyNumberRolesConverter { get; set; }

        [Browsable(false), MeasurementExclude, DefaultValue(0)]
        public uint CopyDeviceId
        {
            get => mCopyDeviceId;
            set => mCopyDeviceId = value;
        }

        [XmlIgnore]
        public List<BoxElement> LinkedElements => getLinkedElements();

        /// <summary>
        /// These settings are read by ValidateName, GetValidName and GetUniqueName. With the
        /// defaults (None, None, false, '_' and true), no uniqueness check finds a clash, and
        /// GetValidName only replaces an empty name.
        /// </summary>
        [XmlIgnore]
        protected virtual NameUniqueType NameUniqueType => NameUniqueType.None;

        [XmlIgnore]
        protected virtual Common.NameValidationType NameValidationType => Common.NameValidationType.None;

        [XmlIgnore]
        protected virtual bool NameCanNotBeReservedName => false;

        [XmlIgnore]
        protected virtual char NameDelimiter => '_';

        [XmlIgnore]
        protected virtual bool NameValidationEnabled => true;

        /// <summary>
        /// Whatever is read from a file or assigned, the state is always reset to valid.
        /// </summary>
        [XmlAttribute]
        private State State
        {
            get => mState;
            // ReSharper disable once ValueParameterNotUsed
            set => mState = State.valid;
        }

        [XmlIgnore, Browsable(false)]
        public string DotNetType => GetType().FullName;

        /// <summary>
        /// A bypass licence makes every element unprotected unless ignoreBypassLicense is set. The
        /// property grid passes true so it shows the real state.
        /// </summary>
        public bool IsProtected(bool ignoreBypassLicense = false)
        {
            // Checked first, so under a bypass licence the role controller is not consulted at
            // all.
            if (!ignoreBypassLicense && LicenseVerifier.LicenseProperties.BypassProtection)
            {
                return false;
            }

            // Creating the role controller on first use needs mBox to be set.
            return LicenseRolesController.IsProtected(this);
        }

        public VisibilityState getVisibilityState()
        {
            // Passes true, as GetBoxElementForegroundColor does by default. isObjectVisible and
            // isDataVisible below pass false.
            if (!LicenseRolesController.IsVisible(this, true))
            {
                return VisibilityState.NotLicensed;
            }

            if (!LicenseRolesController.IsDataVisible(this, true))
            {
                return VisibilityState.DataNotLicensed;
            }

            return VisibilityState.Full;
        }

        /// <summary>
        /// A master licence sees everything when checkLicense is true. Otherwise the role
        /// controller is asked without impersonation.
        /// </summary>
        public bool isDataVisible(bool checkLicense = true)
        {
            // Passing false skips the master shortcut, so the role controller decides even for a
            // master licence.
            if (checkLicense && LicenseVerifier.LicenseProperties.IsMasterLicense)
            {
                return true;
            }

            return LicenseRolesController.IsDataVisible(this, false);
        }

        public bool isObjectVisible(bool checkLicense = true)
        {
            if (checkLicense && LicenseVerifier.LicenseProperties.IsMasterLicense)
            {
                return true;
            }

            return LicenseRolesController.IsVisible(this, false);
        }

        public Color GetForegroundColor(bool considerImpersonatedRole = true)
        {
            // Maps the state to a drawing colour: grey for protected or data-invisible elements,
            // red for invisible ones, the normal window text colour otherwise.
            return MapBoxElementForegroundColor(GetBoxElementForegroundColor(considerImpersonatedRole));
        }

        /// <summary>
        /// The checks run in priority order. Protection outranks both kinds of invisibility, so a
        /// protected element that is also invisible is still drawn grey, not red.
        /// </summary>
        public BoxElementForegroundColor GetBoxElementForegroundColor(bool considerImpersonatedRole = true)
        {
            if (LicenseRolesController.ShouldElementBeDrawnGreyDueToProtection(this))
            {
                return BoxElementForegroundColor.Protected;
            }

            if (!LicenseRolesController.IsVisible(this, considerImpersonatedRole))
            {
                return BoxElementForegroundColor.Invisible;
            }

            if (!LicenseRolesController.IsDataVisible(this, considerImpersonatedRole))
            {
                return BoxElementForegroundColor.DataInvisible;
            }

            return BoxElementForegroundColor.Regular;
        }

        public static Color MapBoxElementForegroundColor(BoxElementForegroundColor foregroundColor)
        {
            switch (foregroundColor)
            {
                // Protected and data-invisible elements share the grey text colour, so the colour
                // alone does not tell them apart.
                case BoxElementForegroundColor.Protected:
                case BoxElementForegroundColor.DataInvisible:
                    return SystemColors.GrayText;
                // Invisible elements are drawn red, which the link menu also uses for invisible
                // targets.
                case BoxElementForegroundColor.Invisible:
                    return Color.Red;
                default:
                    return SystemColors.WindowText;
            }
        }

        /// <summary>
        /// True if this element or any element below it is protected. getBoxElementList includes
        /// this element, so it is checked a second time.
        /// </summary>
        public bool isDownwardsProtected()
        {
            if (IsProtected())
            {
                return true;
            }

            List<BoxElement> boxElements = getBoxElementList<BoxElement>();
            for (int i = boxElements.Count - 1; i >= 0; i--)
            {
                if (boxElements[i].IsProtected())
                {
                    return true;
                }
            }

            return false;
        }

        public virtual string GetDeleteMessageName()
        {
            return Name;
        }

        /// <summary>
        /// Walks to the topmost parent. A top element that still has a parent id means a parent
        /// link is broken, so this throws.
        /// </summary>
        public BoxElement getRootElement()
        {
            BoxElement boxElement = this;
            // Parent may resolve a missing parent lazily through mBox, so walking up can fill in
            // cached parents on the way.
            while (boxElement.Parent != null)
            {
                boxElement = boxElement.Parent;
            }

            if (boxElement.ParentId != sId.Empty)
            {
                throw new ApplicationException($"inconsistent root: {boxElement.Name}");
            }

            return boxElement;
        }

        /// <summary>
        /// Empty hook for subclasses to initialise themselves from A2L data.
        /// </summary>
        internal virtual void initFromA2l()
        {
        }

        private protected virtual string getSortString()
        {
            return Name;
        }

        public virtual FilterElementType getFilterType()
        {
            return FilterElementType.Unfiltered;
        }

        public virtual LinkType getLinkType()
        {
            return LinkType.None;
        }

        public bool isLinked()
        {
            // An element without a parent has no links, because getLinks returns an empty list for
            // it.
            return getLinks().Count > 0;
        }

        //------------------------------------------------------------
        //--- indicates that one or more objects within the config has been changed
        //------------------------------------------------------------
        /// <summary>Every part of the device's configuration changed.</summary>
        public void deviceConfigurationChanged() => deviceConfigurationChanged(DeviceConfigPart.All);

        public virtual void deviceConfigurationChanged(DeviceConfigPart configParts)
        {
            // These notifications bubble up to the root. Subclasses override them to react at
            // their level.
            if (Parent != null)
            {
                mParent.deviceConfigurationChanged(configParts);
            }
        }

        //------------------------------------------------------------
        //--- notify that the parameter ConfigurationEnabled is changed
        //------------------------------------------------------------
        public virtual void configurationChanged()
        {
            // Passed up unchanged until an ancestor overrides the method.
            if (Parent != null)
            {
                mParent.configurationChanged();
            }
        }

        /// <summary>
        /// The element to add is passed up unchanged; a root without an override drops it.
        /// </summary>
        public virtual void addElementToLibrary(BoxElement element)
        {
            if (Parent != null)
            {
                mParent.addElementToLibrary(element);
            }
        }

        public virtual bool hasPropertyMenuItem()
        {
            return true;
        }

        public virtual bool isNameEditable()
        {
            // Uses the bypass-aware check, so under a bypass licence every element's name is
            // editable unless a subclass says otherwise.
            return !IsProtected();
        }

        /// <summary>
        /// Function that checks, whether the linkCount of this BoxElement should be checked for deleting it
        /// </summary>
        /// <returns>whether linkCount should be checked</returns>
        public virtual bool deleteWhenLinkCount0()
        {
            return false;
        }

        public virtual bool hasDocument()
        {
            // The master-licence shortcut applies, because checkLicense is true.
            return isDataVisible(true);
        }

        /// <summary>The element whose document a double click in the system overview opens: the element itself.</summary>
        public virtual BoxElement GetElementToOpenInSystemOverview() => this;

        /// <summary>
        /// Editing is refused for protected elements and for elements that are not fully visible to
        /// the real role (without impersonation) before the subclass is asked.
        /// </summary>
        public bool RequestEditing(object sender)
        {
            if (IsProtected())
            {
                return false;
            }

            // Passes false here, unlike getVisibilityState, so an impersonated role does not widen
            // editing rights.
            if (!LicenseRolesController.IsVisible(this, false))
            {
                return false;
            }

            if (!LicenseRolesController.IsDataVisible(this, false))
            {
                return false;
            }

            // The base RequestEditingInternal returns false, so only subclasses that override it
            // can ever be edited.
            return RequestEditingInternal(sender);
        }

        // ReSharper disable once UnusedParameter.Global
        protected virtual bool RequestEditingInternal(object sender)
        {
            return false;
        }


        public virtual bool canCopy()
        {
            return false;
        }

        public virtual bool canCut()
        {
            // Cutting needs both the delete and the copy permission.
            return canDelete() && canCopy();
        }

        public virtual bool canExport()
        {
            return false;
        }

        public virtual bool canImport()
        {
            // By default importing is allowed exactly where exporting is.
            return canExport();
        }

        public bool canPaste()
        {
            // Returns false when the clipboard holds no ClipboardData or nothing is selected.
            ClipboardData cData = SafeClipboard.GetData<ClipboardData>();
            if (cData != null && SelectionController.SelectedElements.Count > 0)
            {
                var visitorData = new ImportVisitorData();
                // The rule visitor is built once and reused for the clicked element and for its
                // parent.
                var initialVisitor = CanPasteRules.Make(visitorData);

                // Elements that do not implement IImportElement are ignored. A null clipboard list
                // counts as empty.
                var beList = cData.getBoxElementList()?.OfType<IImportElement>() ?? Enumerable.Empty<IImportElement>();
                
                // Test whether any of the elements in the clipboard can be pasted into the clicked element and/or its parent
                BoxElement clickedElement = SelectionController.SelectedElements.getFirstKey();
                // The first selected element is tested here, not this element.
                if (clickedElement is IImportElement clickedImportElement)
                {
                    var elementRules = clickedImportElement.Accept(initialVisitor);
                    // A single element that the rules accept is enough to allow pasting.
                    if (beList.Any(x => x.Accept(elementRules).IsSuccess))
                    {
                        return true;
                    }
                }

                // If the clicked element itself cannot take the data, pasting into its parent is
                // allowed too, which matches the redirect in PasteClipboardData.
                if (clickedElement.Parent is IImportElement clickedParentImportElement)
                {
                    var elementRules = clickedParentImportElement.Accept(initialVisitor);
                    if (beList.Any(x => x.Accept(elementRules).IsSuccess))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public virtual bool canDelete()
        {
            return false;
        }

        public virtual bool canMoveUp()
        {
            return false;
        }

        public virtual bool canMoveDown()
        {
            return false;
        }


        public IReadOnlyList<Link> getLinks()
        {
            // The parent answers GetLinks for this element; overrides higher up supply the real
            // links.
            if (Parent != null)
            {
                return mParent.GetLinks(this);
            }

            // A new empty list on each call, so callers may change it freely.
            return new List<Link>();
        }


        // ReSharper disable once NotDeclaredCorrectly
        public virtual void getLinksRecursive(LinkDict linkList)
        {
            // Only adds links not already in the list, so links shared between elements of the
            // subtree appear once.
            IReadOnlyList<Link> links = GetLinks(this);
            // Going through this element's own GetLinks means an override on this class answers
            // first.
            for (int i = links.Count - 1; i >= 0; i--)
            {
                Link link = links[i];
                if (!linkList.Contains(link))
                {
                    linkList.Add(link);
                }
            }

            for (int j = mChildElements.Count - 1; j >= 0; j--)
            {
                // Children are visited last-first, after this element's own links.
                mChildElements[j].getLinksRecursive(linkList);
            }
        }


        // ReSharper disable once NotDeclaredCorrectly
        public virtual void GetCopyLinksRecursive(List<Link> linkList)
        {
            IReadOnlyList<Link> links = GetLinks(this);
            for (int i = links.Count - 1; i >= 0; i--)
            {
                Link link = links[i];
                if (!linkList.Contains(link))
                {
                    // Keeps only links whose opposite end is a source element, because those are
                    // the links a copied element needs.
                    BoxElement sourceBoxElement = mBox.getBoxElement(link.getLinkedId(Id));
                    if (sourceBoxElement != null && sourceBoxElement.getLinkType() == LinkType.Source)
                    {
                        linkList.Add(link);
                    }
                }
            }

            for (int j = mChildElements.Count - 1; j >= 0; j--)
            {
                // Each child's subtree is collected with the same source-end filter.
                mChildElements[j].GetCopyLinksRecursive(linkList);
            }
        }
        public void TellAllPlatformLoggersToUpdateConfigurations()
        {
            // getDirectBoxElementList looks only at this element and its direct children, so
            // loggers deeper in the tree are not told.
            this.getDirectBoxElementList<PlatformLogger>()
                .ToList()
                .ForEach(pl => pl.deviceConfigurationChanged(DeviceConfigPart.RecordingOrDisplayConfig));
        }

        protected virtual IReadOnlyList<Link> GetLinks(BoxElement source)
        {
            // Passes the original source unchanged while bubbling, so the element that answers
            // knows whose links are asked for.
            if (Parent != null)
            {
                return mParent.GetLinks(source);
            }

            return new List<Link>();
        }


        public virtual List<BoxElement> getLinkedElements()
        {
            if (Parent != null)
            {
                // The parent answers for this element; without a parent the list is empty.
                return mParent.getLinkedElements(this);
            }

            return new List<BoxElement>();
        }

        public List<T> getLinkedElements<T>() where T : BoxElement
        {
            if (Parent != null)
            {
                List<BoxElement> list = mParent.getLinkedElements(this);
                List<T> l = new List<T>();
                foreach (BoxElement b in list)
                {
                    // The type filter keeps subclasses of T; the parent's order is preserved.
                    if (b is T)
                    {
                        l.Add(b as T);
                    }
                }

                return l;
            }

            return new List<T>();
        }

        public List<T> getLinkedElements<T>(BoxElement source) where T : BoxElement
        {
            if (source == null)
            {
                return new List<T>();
            }
            // A null source gives an empty list instead of throwing.
            return source.getLinkedElements<T>();
        }

        public T getLinkedElement<T>() where T : BoxElement
        {
            if (Parent != null)
            {
                List<BoxElement> list = mParent.getLinkedElements(this);
                foreach (BoxElement b in list)
                {
                    // The first linked element of type T in the parent's order is returned.
                    if (b is T)
                    {
                        return b as T;
                    }
                }
            }
            return null;
        }


        public T getLinkedElement<T>(BoxElement source) where T : BoxElement
        {
            if (source == null)
            {
                return null;
            }
            // A null source gives null instead of throwing.
            return source.getLinkedElement<T>();
        }


        public virtual List<BoxElement> getSuccessors(BoxElement element)
        {
            if (Parent != null)
            {
                // The element is passed up unchanged; a root without an override returns an empty
                // list.
                return mParent.getSuccessors(element);
            }
            return new List<BoxElement>();
        }

        protected virtual List<BoxElement> getLinkedElements(BoxElement source)
        {
            if (Parent != null)
            {
                return mParent.getLinkedElements(source);
            }
            return new List<BoxElement>();
        }

        /// <summary>
        /// Returns this element if it matches, otherwise the first match found in a depth-first
        /// search. Descendants of a child are searched before the child itself.
        /// </summary>
        public T getBoxElement<T>() where T : BoxElement
        {
            // A matching element returns itself before any child is looked at.
            if (this is T)
            {
                return this as T;
            }

            List<T> list = new List<T>();
            // recursive and returnFirstHit are both true, so the search stops at the first match
            // anywhere below.
            getBoxElementListDepthFirst(list, true, true);
            if (0 < list.Count)
            {
                return list[0];
            }
            return null;
        }

        public T getDirectBoxElement<T>() where T : BoxElement
        {
            List<T> list = new List<T>();
            // This element is tested first; only when it does not match are the direct children
            // searched.
            if (this is T)
            {
                list.Add(this as T);
            }
            else
            {
                // Without recursion, only direct children are tested.
                getBoxElementListDepthFirst(list, false, true);
            }
            if (0 < list.Count)
            {
                return list[0];
            }
            return null;
        }

        public List<T> getBoxElementList<T>() where T : BoxElement
        {
            List<T> list = new List<T>();

            // This element comes first in the result when it matches.
            if (this is T)
            {
                list.Add(this as T);
            }

            // For children A (with child A1) and B, the order after this element is A1, A, B: each
            // child's subtree comes before the child itself.
            getBoxElementListDepthFirst(list, true, false);

            return list;
        }

        public List<T> getDirectBoxElementList<T>() where T : BoxElement
        {
            List<T> list = new List<T>();

            if (this is T)
            {
                list.Add(this as T);
            }

            // Only direct children are added after this element.
            getBoxElementListDepthFirst(list, false, false);

            return list;
        }

        public List<T> GetDirectBoxElementListSorted<T>(Comparison<T> comparer) where T : BoxElement
        {
            var list = getDirectBoxElementList<T>();
            // The list is fresh, so sorting it does not change the child order.
            list.Sort(comparer);
            return list;
        }

        /// <summary>
        /// Children are searched depth first, and a child's subtree is visited before the child is
        /// tested. With returnFirstHit, the first match stops the search.
        /// </summary>
        private void getBoxElementListDepthFirst<T>(List<T> list, bool recursive, bool returnFirstHit) where T : BoxElement
        {
            if (mChildElements.Count == 0)
            {
                return;
            }

            for (int i = 0; i < mChildElements.Count; i++)
            {
                BoxElement element = mChildElements[i];

                // With recursive false, no subtree is searched and only direct children are
                // tested.
                if (recursive && element.mChildElements.Count > 0)
                {
                    element.getBoxElementListDepthFirst(list, recursive, returnFirstHit);

                    // A match found deeper ends the search before the current child itself is
                    // tested.
                    if (returnFirstHit && list.Count > 0)
                    {
                        return;
                    }
                }

                T castElement = element as T;
                if (castElement != null)
                {
                    list.Add(castElement);
                    if (returnFirstHit)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Position of this element among siblings of type T, counting from zero. It returns -1
        /// when there is no parent or this element is not of type T.
        /// </summary>
        public int getParentIndex<T>() where T : BoxElement
        {
            // For siblings [T1, X, this] with this of type T, the counter goes 0 at T1 and 1 at
            // this, so the result is 1; X is not counted.
            int indexOfThis = -1;
            bool thisFound = false;
            if (Parent != null)
            {
                BoxElementList siblings = mParent.ChildElements;

                for (int i = 0; i < siblings.Count; i++)
                {
                    BoxElement element = siblings[i];
                    // Only siblings of type T advance the counter, so the result is a position
                    // among T siblings only.
                    if (element is T)
                    {
                        indexOfThis++;

                        if (this == element)
                        {
                            thisFound = true;
                            break;
                        }
                    }
                }
            }

            // Reached with no parent, or when this element is not of type T, since it is then
            // never counted.
            if (false == thisFound)
            {
                return -1;
            }

            return indexOfThis;
        }

        /// <summary>
        /// Index of the first sibling after this one that is of type T, counting from this
        /// element's own position. The parent must not be null.
        /// </summary>
        public int GetNextIndex<T>() where T : BoxElement
        {
            BoxElementList siblings = mParent.ChildElements;
            int indexOfThis = mParent.ChildElements.IndexOf(this);
            for (int i = indexOfThis; i < siblings.Count; i++)
            {
                if (siblings[i] is T)
                {
                    if (!Equals(this, siblings[i]))
                    {
                        break;
                    }

                    indexOfThis++;
                }
            }

            return indexOfThis;
        }

        /// <summary>
        /// Counts back from the end to this element's position and gives the resulting index. The
        /// parent must not be null.
        /// </summary>
        public int GetPreviousIndex<T>() where T : BoxElement
        {
            BoxElementList siblings = mParent.ChildElements;
            int indexOfThis = mParent.ChildElements.IndexOf(this);
            int nextIndex = indexOfThis;
            for (int i = siblings.Count - 1; i >= indexOfThis; i--)
            {
                if (siblings[i] is T)
                {
                    nextIndex--;

                    if (!Equals(this, siblings[i]))
                    {
                        break;
                    }
                }
            }

            return nextIndex;
        }

        public T getParent<T>() where T : class
        {
            // The walk includes this element. T may be an interface, because the constraint only
            // asks for a class.
            for (BoxElement box = this; box != null; box = box.Parent)
            {
                if (box is T)
                {
                    return box as T;
                }
            }
            return null;
        }

        /// <summary>
        /// Collection that keeps an identity-based index map next to the items, so IndexOf and
        /// Contains are dictionary lookups instead of linear scans. Every change must also update
        /// Indexes.
        /// </summary>
        public class BoxElementListBase<T> : System.Collections.ObjectModel.Collection<T>, IList<T>, ICollection<T>, IEnumerable<T>, IEnumerable
        {
            /// <summary>
            /// Matches by reference, not by Equals. Two copies that share an id (and so compare
            /// Equal) are still told apart.
            /// </summary>
            private readonly Dictionary<T, int> Indexes = new Dictionary<T, int>((IEqualityComparer<T>)(object)ReferenceEqualityComparer<object>.Comparer);

            protected override void ClearItems()
            {
                // Both the items and the index map are emptied, which Sort relies on before it
                // adds the sorted items back.
                base.ClearItems();
                Indexes.Clear();
            }

            protected override void InsertItem(int index, T item)
            {
                // Null items are silently dropped, so Add(null) leaves Count unchanged.
                if (item is null)
                {
                    return;
                }

                // Collection.Add ends up here with index equal to Count, so the loop below
                // rewrites just the new item's entry.
                base.InsertItem(index, item);

                // Inserting shifts every later item, so their indexes are rewritten. That costs
                // O(n) per insert.
                for (var i = index; i < Count; i++)
                {
                    // For an insert at position 1 in a list of 5, the entries for positions 1 to 5
                    // are rewritten.
                    Indexes[this[i]] = i;
                }
            }

            protected override void RemoveItem(int index)
            {
                // An index past the end is ignored instead of throwing.
                if (index >= Count)
                {
                    return;
                }

                // The map entry is removed while this[index] still holds the outgoing item.
                Indexes.Remove(this[index]);
                base.RemoveItem(index);

                for (var i = index; i < Count; i++)
                {
                    Indexes[this[i]] = i;
                }
            }

            protected override void SetItem(int index, T item)
            {
                // Setting an item to null removes it, so the list gets shorter by one.
                if (item is null)
                {
                    // RemoveItem also rewrites the indexes of the items that shift down.
                    RemoveItem(index);
                    return;
                }

                // A replacement keeps every other position, so only the old and new item entries
                // change.
                Indexes.Remove(this[index]);
                base.SetItem(index, item);
                Indexes[item] = index;
            }

            public void AddRange(IEnumerable<T> elements)
            {
                // Goes through Add, so each element is indexed and null entries are skipped.
                foreach (T element in elements)
                {
                    Add(element);
                }
            }

            /// <summary>
            /// Sorting rebuilds the list through Clear and AddRange so the index map stays
            /// consistent.
            /// </summary>
            public void Sort()
            {
                // For BoxElement items the default comparer uses CompareTo, which orders by Name.
                var list = this.ToList();
                list.Sort();
                Clear();
                AddRange(list);
            }

            public void Sort(IComparer<T> comparer)
            {
                // List.Sort is not stable, so items the comparer treats as equal may change their
                // relative order.
                var list = this.ToList();
                list.Sort(comparer);
                Clear();
                AddRange(list);
            }

            /// <summary>
            /// Hides Collection.IndexOf with the dictionary lookup. Both the class and the IList
            /// view go through the map.
            /// </summary>
            public new int IndexOf(T item)
            {
                // Returns -1 for items not in the list, just as the base class would.
                return Indexes.TryGetValue(item, out var i) ? i : -1;
            }

            int IList<T>.IndexOf(T item)
            {
                return Indexes.TryGetValue(item, out var i) ? i : -1;
            }

            public new bool Contains(T item)
            {
                // Membership is by reference, so an element that is equal to a member by id but is
                // a different object is not contained.
                return Indexes.ContainsKey(item);
            }

            bool ICollection<T>.Contains(T item)
            {
                return Indexes.ContainsKey(item);
            }
        }


        public sealed class BoxElementList : BoxElementListBase<BoxElement>, ICloneable
        {
            public BoxElementList()
            {
            }

            public BoxElementList(IEnumerable<BoxElement> source)
            {
                // Nulls in the source are dropped by InsertItem.
                AddRange(source);
            }

            public object Clone()
            {
                // Each child is cloned through BoxElement.Clone, which in turn clones the child's
                // own child list, so the whole subtree is duplicated.
                BoxElementList result = new BoxElementList();
                for (int i = 0; i < Count; i++)
                {
                    result.Add(this[i].Clone() as BoxElement);
                }
                return result;
            }

            /// <summary>The direct child of type T with that name.</summary>
            public T find<T>(string nodeName) where T : BoxElement => find<T>(nodeName, false);

            public T find<T>(string nodeName, bool recursive) where T : BoxElement
            {
                return find<T>(nodeName, false, recursive);
            }

            /// <summary>
            /// This level is checked first, from the end, and only then are subtrees searched. A
            /// nearer match wins over a deeper one. The recursive call always compares
            /// case-sensitively.
            /// </summary>
            public T find<T>(string nodeName, bool caseInsensitive, bool recursive) where T : BoxElement
            {
                // When several direct children match, the last one in the list wins, because the
                // loop runs from the end. A direct child named X is found before any grandchild
                // named X.
                for (int i = Count - 1; i >= 0; i--)
                {
                    BoxElement element = this[i];
                    if (element is T && string.Compare(element.Name, nodeName, caseInsensitive) == 0)
                    {
                        return element as T;
                    }
                }

                // A call without recursion never looks below this level.
                if (recursive == false)
                {
                    return null;
                }

                for (int i = Count - 1; i >= 0; i--)
                {
                    BoxElement boxElement = this[i];
                    if (boxElement.ChildElements.Count != 0)
                    {
                        T t = null;
                        if ((t = boxElement.ChildElements.find<T>(nodeName, recursive)) != null)
                        {
                            return t;
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Unlike find, this keeps caseInsensitive on the recursive calls and collects every
            /// match. Results are appended level by level: this level's matches from the end, then
            /// each subtree's, last child first.
            /// </summary>
            public void findAll<T>(List<T> listResults, string nodeName, bool caseInsensitive, bool recursive) where T : BoxElement
            {
                for (int i = Count - 1; i >= 0; i--)
                {
                    BoxElement element = this[i];
                    if (element is T && string.Compare(element.Name, nodeName, caseInsensitive) == 0)
                    {
                        listResults.Add(element as T);
                    }
                }

                // The caller's list is only appended to; it is never cleared.
                if (recursive == false)
                {
                    return;
                }

                for (int i = Count - 1; i >= 0; i--)
                {
                    BoxElement boxElement = this[i];
                    if (boxElement.ChildElements.Count != 0)
                    {
                        // Children without children are not descended into.
                        boxElement.ChildElements.findAll(listResults, nodeName, caseInsensitive, recursive);
                    }
                }
            }

            /// <summary>
            /// True if any ancestor of the element is in this list. Deleting or copying the
            /// ancestor already takes the element with it.
            /// </summary>
            public bool containsParent(BoxElement element)
            {
                // GetAncestors starts at the parent, so the element itself being in the list does
                // not count.
                foreach (BoxElement e in element.GetAncestors())
                {
                    if (Contains(e))
                    {
                        return true;
                    }
                }

                return false;
            }

            public BoxElement Find(Func<BoxElement, bool> predicate)
            {
                // Returns the first element in list order for which the predicate holds, or null.
                return this.FirstOrDefault(predicate);
            }
        }

        public static void ClearIdCache()
        {
            // Afterwards getBoxElement finds only the element it is called on, through its own id,
            // until ids are assigned again.
            idToBoxElementMap.Clear();
        }

        public BoxElement getBoxElement(sId id)
        {
            // An element whose own id is Empty never matches itself here, so a search for Empty
            // goes to the map.
            if (sId.Empty != mId && id == mId)
            {
                return this;
            }

            // More than one registered element can carry the same id, for example a clone or a
            // clipboard copy. A candidate only counts if this element is one of its ancestors and
            // every link on the path really lists the child in its parent's ChildElements, so
            // stale or detached copies that still point at a parent are rejected.
            bool CheckCandidate(BoxElement candidate)
            {
                // The path starts at the candidate and follows its Parent chain upward until this
                // element is reached.
                var pathToTop = new List<BoxElement> { candidate };
                bool foundItself = false;
                foreach (BoxElement be in candidate.GetAncestors())
                {
                    pathToTop.Add(be);
                    if (this == be)
                    {
                        foundItself = true;
                        break;
                    }
                }

                if (!foundItself)
                {
                    return false;
                }

                // Pairs each path entry with the next one, e.g. [c, p, this] gives (c,p) and
                // (p,this). Any pair where the parent no longer contains the child breaks the
                // chain.
                return !pathToTop.Zip(pathToTop.Skip(1), Tuple.Create)
                    .Any(childParentTuple =>
                    {
                        BoxElement child = childParentTuple.Item1;
                        BoxElement parent = childParentTuple.Item2;
                        return !parent.ChildElements.Contains(child);
                    });
            }

            // Candidates are tried in the order the map returns them, and the first one that
            // passes wins.
            return idToBoxElementMap
                .GetValues(id)
                .FirstOrDefault(CheckCandidate);
        }

        public void GetContextPath(StringBuilder contextPath)
        {
            // The path is inserted at the front, so text already in the builder ends up after it.
            contextPath.Insert(0, GetContextPath());
        }

        /// <summary>
        /// A vehicle path is just its name. A parentless element starts with "/". Otherwise the
        /// parent's path and this name are joined, e.g. "Car/Logger/Ch1".
        /// </summary>
        public string GetContextPath()
        {
            // called very often --> not nice code but fast code
            if (this is Vehicle)
            {
                // A vehicle's path has no leading separator and ignores anything above it.
                return Name;
            }
            else if (Parent == null)
            {
                // An element without a parent gives "/Name".
                return CONTEXT_PATH_SEPERATOR + Name;
            }
            return Parent.GetContextPath() + CONTEXT_PATH_SEPERATOR + Name;
        }


        /// <summary>
        /// Elements without an id get one, then are attached and placed at index + i, clamped to
        /// the list bounds. For example index 2 with 3 elements gives 2, 3, 4. Names are made
        /// unique only after insertion so the new siblings count in the check. The added
        /// notification is sent once at the end for the whole batch.
        /// </summary>
        public virtual void AddBoxElement(BoxElement[] elements, bool isFromImport = false, int index = -1)
        {
            BoxElement[] addedElements = new BoxElement[elements.Length];
            for (int i = 0; i < elements.Length; i++)
            {
                BoxElement element = elements[i];

                if (sId.Empty == element.Id)
                {
                    // Going through mId registers the element in the id map. Elements that arrive
                    // with an id keep it.
                    element.mId = ++mNextId;
                }

                // The parent fields are set directly instead of through Parent, so
                // recreateResources is not started there; it runs once, explicitly, after the name
                // is fixed.
                element.mParentId = mId;
                element.mParent = this;

                if (index == -1)
                {
                    mChildElements.Add(element);
                }
                else
                {
                    // With index 5 on a list of 3, the first element goes to 3, the end. A
                    // negative index other than -1 clamps to 0.
                    int trueIndex = index + i > mChildElements.Count ?
                        mChildElements.Count :
                        index + i < 0 ? 0 : index + i;
                    mChildElements.Insert(trueIndex, element);
                }

                // The element is already in the list when its name is checked, and the uniqueness
                // checks skip the element itself.
                element.SetValidName(this);

                // Resources are rebuilt after the element is attached, so any lookups through
                // Parent already see the new parent.
                element.recreateResources();
                // Opens no cache of its own, so without an open scope each added element rescans
                // the whole box.
                element.restorePreviousLinks();

                addedElements[i] = element;
            }

            // A single added notification for the batch goes up the parent chain. isFromImport is
            // passed on for observers to read.
            addedBoxElement(addedElements, isFromImport);
        }

        /// <summary>
        /// Applies to the whole subtree, because child names may have to be unique across a region
        /// wider than their direct parent.
        /// </summary>
        private void SetValidName(BoxElement parent)
        {
            // Name is assigned through the property, so any notification the subclass setter
            // raises is sent here.
            Name = GetValidName(Name, parent);

            foreach (var child in mChildElements)
            {
                // Children are checked against this element as their parent, so the names they
                // must avoid come from their new surroundings.
                child.SetValidName(this);
            }
        }

        public void AddBoxElement(BoxElement element, bool isFromImport = false, int index = -1)
        {
            // The element is wrapped in an array, so it takes the batch path.
            AddBoxElement(new[] { element }, isFromImport, index);
        }

        /// <summary>Adds the elements at the end, as the user or the program adds them (not from an import).</summary>
        public void AddBoxElement(params BoxElement[] elements)
        {
            // The index defaults to -1, so the elements are appended in the order given.
            AddBoxElement(elements, false);
        }

        /// <summary>
        /// Detaches each element from its old parent (with notification) and inserts it here. An
        /// out-of-range index appends. Every element uses the same index, so a batch ends up in
        /// reverse order. All() is used only as a loop; the lambda always returns true.
        /// </summary>
        internal void moveToBoxElement(BoxElement[] elements, int index = -1)
        {
            // fix tree and parenting
            elements.All((x) =>
            {
                // The removal is taken from the old parent's list first, so the element is never
                // in two child lists at once.
                var oldSiblings = x.Parent.ChildElements;
                oldSiblings.Remove(x);
                // The old parent gets the single-element notice while the element's fields still
                // point to it.
                x.Parent.removedBoxElement(x);
                x.mParentId = mId;
                x.mParent = this;

                // An index of -1, or any index past the end, appends the element instead.
                if (index >= mChildElements.Count || index < 0)
                {
                    mChildElements.Add(x);
                }
                else
                {
                    mChildElements.Insert(index, x);
                }

                // Links are kept, and restorePreviousLinks is not called, unlike in AddBoxElement.
                x.SetValidName(this);
                x.recreateResources();
                return true;
            });

            // One move notification for the whole batch goes up from the new parent.
            movedToBoxElement(elements);
        }

        public void removeBoxElement(BoxElement element) => removeBoxElement(new[] { element });

        /// <summary>
        /// Links are removed while the parent is still set. Resources are freed only after
        /// observers have been told about the removal.
        /// </summary>
        public virtual void removeBoxElement(BoxElement[] elements)
        {
            for (int i = 0; i < elements.Length; i++)
            {
                BoxElement element = elements[i];
                // Elements without a parent skip unlinking, but they are still part of the
                // notification and are still freed.
                if (element.Parent != null)
                {
                    // removeAllLinks bubbles from the element to its ancestors, so the ancestor
                    // that owns the links removes them.
                    element.removeAllLinks(element);
                    element.mParent.mChildElements.Remove(element);
                }
            }
            // The notification starts at this element and bubbles upward, not from each removed
            // element's old parent.
            removedBoxElement(elements);
            foreach (BoxElement element in elements)
            {
                // Freeing happens last, once observers have seen the removed elements.
                element.freeResources();
            }
        }

        /// <summary>
        /// These notification methods do nothing at this level except pass the call to the parent.
        /// The chain ends at the first element without a parent, so an override on any ancestor
        /// receives every event from below.
        /// </summary>
        public virtual void addedBoxElement(BoxElement[] elements, bool isFromImport)
        {
            if (Parent != null)
            {
                mParent.addedBoxElement(elements, isFromImport);
            }
        }

        public virtual void movedToBoxElement(BoxElement[] elements)
        {
            if (Parent != null)
            {
                mParent.movedToBoxElement(elements);
            }
        }

        /// <summary>
        /// The batch form and the single-element overload below are separate chains;
        /// moveToBoxElement uses the single one.
        /// </summary>
        public virtual void removedBoxElement(BoxElement[] elements)
        {
            if (Parent != null)
            {
                mParent.removedBoxElement(elements);
            }
        }

        /// <summary>
        /// An override of the array form does not catch calls to this overload.
        /// </summary>
        public virtual void removedBoxElement(BoxElement element)
        {
            if (Parent != null)
            {
                mParent.removedBoxElement(element);
            }
        }

        /// <summary>
        /// The sender is passed up unchanged, so the handler can tell which view made the
        /// selection.
        /// </summary>
        public virtual void selectedBoxElement(object sender, BoxElement element)
        {
            if (Parent != null)
            {
                mParent.selectedBoxElement(sender, element);
            }
        }


        public virtual void selectedBoxElementSet(object sender, BoxElementSet elementSet)
        {
            if (Parent != null)
            {
                mParent.selectedBoxElementSet(sender, elementSet);
            }
        }

        /// <summary>
        /// Hidden and shown notices bubble like the others and do nothing at the root.
        /// </summary>
        public virtual void hiddenBoxElement(BoxElement[] elements)
        {
            if (Parent != null)
            {
                mParent.hiddenBoxElement(elements);
            }
        }

        public virtual void shownBoxElement(BoxElement[] elements)
        {
            if (Parent != null)
            {
                mParent.shownBoxElement(elements);
            }
        }

        /// <summary>
        /// Keeps this element's state at least as bad as its worst child's (valid &lt; expired &lt;
        /// corrupt). When a changed element is better than this one, the state is recomputed from
        /// the children; when it is worse, it is taken over directly.
        /// </summary>
        private void updateState(BoxElement[] elements)
        {
            foreach (BoxElement be in elements)
            {
                if (this != be)
                {
                    if (be.mState != mState)
                    {
                        if (mState < be.mState)
                        {
                            State state = State.valid;
                            for (int i = mChildElements.Count - 1; i >= 0; i--)
                            {
                                BoxElement child = mChildElements[i];
                                if (child.mState > state)
                                {
                                    state = child.mState;
                                }
                            }
                            if (mState != state)
                            {
                                State = state;
                            }
                        }
                        else
                        {
                            State = be.mState;
                        }
                    }
                }
            }
        }

        public void changedBoxElementValue(BoxElement element) => changedBoxElementValue(new[] { element });

        public virtual void changedBoxElementValue(BoxElement[] elements)
        {
            if (Parent != null)
            {
                // The state is updated at each level on the way up before the call goes on; a root
                // element does neither.
                updateState(elements);
                mParent.changedBoxElementValue(elements);
            }
        }

        public void changedBoxElementValueNoDB(BoxElement element) => changedBoxElementValueNoDB(new[] { element });

        /// <summary>
        /// Same path as changedBoxElementValue, but through a separate override chain, so an
        /// ancestor can handle the two differently.
        /// </summary>
        public virtual void changedBoxElementValueNoDB(BoxElement[] elements)
        {
            if (Parent != null)
            {
                updateState(elements);
                mParent.changedBoxElementValueNoDB(elements);
            }
        }


        public void changedBoxElementName(BoxElement element) => changedBoxElementName(new[] { element });

        /// <summary>
        /// Name changes bubble without any state update.
        /// </summary>
        public virtual void changedBoxElementName(BoxElement[] elements)
        {
            if (Parent != null)
            {
                mParent.changedBoxElementName(elements);
            }
        }

        /// <summary>
        /// Index change notices bubble unchanged.
        /// </summary>
        public virtual void changedBoxElementIndex(BoxElement[] elements)
        {
            if (Parent != null)
            {
                mParent.changedBoxElementIndex(elements);
            }
        }

        /// <summary>
        /// Dependents anywhere in the box are told about the old and new name after the name is
        /// set. A validation failure shows a dialog and returns false with nothing changed.
        /// </summary>
        public virtual bool setNewName(string newName)
        {
            try
            {
                ValidateName(newName, Parent);

                var originalName = Name;
                Name = newName;

                // enumerate covers mBox and everything below it, children before parents. Name is
                // read back after the set, so a setter that changes the value passes on the name
                // actually stored.
                foreach (var element in enumerate(mBox))
                {
                    (element as IDependingOnNameChange)?.adjustDependentNames(this, originalName, Name);
                }

                return true;
            }
            catch (NameValidationException ex)
            {
                TaskDialog.MessageBox(ex.Title, ex.Description, TaskDialogButtons.OK, SysIcons.Error);
            }

            return false;
        }

        public bool addLink(Link link)
        {
            // Adds with LinkAction.Added and without element notification.
            return addLink(link, LinkAction.Added);
        }

        public bool addLink(Link link, LinkAction type)
        {
            return addLink(link, type, false);
        }

        public virtual bool addLink(Link link, LinkAction type, bool notifyElements)
        {
            // Links live in the box. If this element is not attached, the global box is used.
            return (getBox() ?? mBox).addLink(link, type, notifyElements);
        }

        protected bool addLink(sId sourceId, sId targetId)
        {
            return addLink(new Link(sourceId, targetId));
        }

        public virtual bool addLink(BoxElement src, BoxElement target)
        {
            // An element outside any box uses the global box, just like the Link overload.
            return (getBox() ?? mBox).addLink(src, target);
        }

        public virtual bool replaceLink(sId sourceId, sId oldTargetId, sId newTargetId)
        {
            // A root without an override reports that nothing was replaced.
            if (Parent == null)
            {
                return false;
            }

            return mParent.replaceLink(sourceId, oldTargetId, newTargetId);
        }

        public virtual bool removeLink(BoxElement src, BoxElement target)
        {
            if (Parent == null)
            {
                return false;
            }

            return mParent.removeLink(src, target);
        }

        // ReSharper disable once NotDeclaredCorrectly
        internal void getTypes(HashSet<Type> typesHash)
        {
            // The set ends up holding the distinct runtime types of this element and its whole
            // subtree.
            typesHash.Add(GetType());

            for (int i = mChildElements.Count - 1; i >= 0; i--)
            {
                mChildElements[i].getTypes(typesHash);
            }
        }

        public bool isChild(BoxElement boxElement)
        {
            // True when boxElement is any ancestor, false for the element itself.
            if (Parent == boxElement)
            {
                return true;
            }

            // isChild(null) returns true, because the walk always ends at an element whose Parent
            // is null.
            return Parent != null && mParent.isChild(boxElement);
        }

        public virtual BoxElement getBox()
        {
            if (Parent != null)
            {
                // Null unless some ancestor overrides this method.
                return mParent.getBox();
            }

            return null;
        }

        /// <summary>
        /// With no parent, falls back to the first vehicle directly under the global box.
        /// </summary>
        public virtual Vehicle getVehicle()
        {
            if (Parent != null)
            {
                return mParent.getVehicle();
            }
            // Fallback for a parentless element: the first vehicle directly under the global box,
            // or null if there is none.
            return mBox.getDirectBoxElement<Vehicle>();
        }

        public virtual Device getDevice()
        {
            if (Parent != null)
            {
                // Null unless an ancestor overrides this; the other device and controller lookups
                // below work the same way.
                return mParent.getDevice();
            }

            return null;
        }

        public virtual Device GetMeasuringDevice()
        {
            if (Parent != null)
            {
                return mParent.GetMeasuringDevice();
            }

            return null;
        }

        public virtual DeviceConfiguration GetDeviceConfiguration()
        {
            // The null-conditional gives null at the root.
            return Parent?.GetDeviceConfiguration();
        }

        public virtual IDeviceController GetDeviceController()
        {
            if (Parent != null)
            {
                return mParent.GetDeviceController();
            }
            return null;
        }

        public virtual BoxElement GetEngineController()
        {
            if (Parent != null)
            {
                return mParent.GetEngineController();
            }

            return null;
        }

        public virtual List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            // A new empty list; subclasses add their own entries and then getBasicCMItems.
            return new List<ToolStripItem>();
        }

        public virtual Image getImageSmall3D()
        {
            return null;
        }

        public virtual Image getImageRibbonLarge()
        {
            // Placeholder large image used until a subclass supplies its own.
            return App.Properties.Resources.rcfl_missing_px32;
        }

        /// <summary>
        /// Unlike canPaste, this checks this element itself and not the first selected element.
        /// </summary>
        public bool IsClipboardPastePossible()
        {
            IImportElement self = this as IImportElement;
            ClipboardData clipboardData;
            // Needs this element to be importable, at least one selected element, and
            // ClipboardData on the clipboard.
            if (self == null || SelectionController.SelectedElements.Count < 1 ||
                (clipboardData = SafeClipboard.GetData<ClipboardData>()) == null)
            {
                return false;
            }

            var beList = clipboardData.getBoxElementList()?.OfType<IImportElement>() ?? Enumerable.Empty<IImportElement>();

            // The same rule visitor is used for this element and for its parent.
            var initialVisitor = CanPasteRules.Make(new ImportVisitorData());

            {
                var elementRules = self.Accept(initialVisitor);

                if (beList.Any(x => x.Accept(elementRules).IsSuccess))
                {
                    return true;
                }
            }

            {
                // Without an importable parent, NotAllowed rules make every candidate fail this
                // second check.
                var elementRules = (Parent is IImportElement parentBoxElement)
                    ? parentBoxElement.Accept(initialVisitor)
                    : CanInsertRules.NotAllowed();

                if (beList.Any(x => x.Accept(elementRules).IsSuccess))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first failure against the parent's rules so the caller can show why the
        /// paste is refused. It returns success when the clipboard is empty too.
        /// </summary>
        public ImportReturnType GetClipboardPastePossibleAsImportReturnType()
        {
            IImportElement self = this as IImportElement;
            ClipboardData clipboardData;
            if (self == null || SelectionController.SelectedElements.Count < 1 ||
                (clipboardData = SafeClipboard.GetData<ClipboardData>()) == null)
            {
                // The failure result carries no reason for a non-importable element, an empty
                // selection or an empty clipboard.
                return ImportReturnType.FromBoolean(false);
            }

            var beList = clipboardData.getBoxElementList()?.OfType<IImportElement>() ?? Enumerable.Empty<IImportElement>();

            var initialVisitor = CanPasteRules.Make(new ImportVisitorData());

            {
                var elementRules = self.Accept(initialVisitor);

                if (beList.Any(x => x.Accept(elementRules).IsSuccess))
                {
                    return ImportReturnType.FromBoolean(true);
                }
            }

            {
                var elementRules = (Parent is IImportElement parentBoxElement)
                    ? parentBoxElement.Accept(initialVisitor)
                    : CanInsertRules.NotAllowed();

                // Only the first refusing element is reported, and Accept runs once more on it to
                // build the returned result.
                var failedElement = beList.FirstOrDefault(c => !c.Accept(elementRules).IsSuccess);
                if (failedElement != null)
                {
                    return failedElement.Accept(elementRules);
                }
            }

            return ImportReturnType.FromBoolean(true);
        }

        /// <summary>
        /// Appends the standard entries in a fixed order: cut and copy, paste, load and save
        /// visibilities, export, import, properties, delete, then move up and down. taskSet bits
        /// choose some groups, the can* methods decide each entry, and repeated separators are
        /// removed at the end.
        /// </summary>
        protected virtual void getBasicCMItems(BasicBoxElementTasks taskSet, List<ToolStripItem> toolStrips)
        {
            bool propertiesPresent = false;
            bool importPresent = false;
            bool exportPresent = false;
            bool deletePresent = false;
            bool loadVisibilitiesPresent = false;
            bool saveVisibilitiesPresent = false;

            // Items are recognized by their text, so entries a subclass already added are not
            // added again.
            foreach (ToolStripItem ts in toolStrips)
            {
                // Texts are compared exactly with the resource strings, so a subclass item with
                // different wording does not stop a second entry.
                if (ts.Text == App.Properties.Resources.strMenuProperties)
                {
                    propertiesPresent = true;
                }
                else if (ts.Text == App.Properties.Resources.strMenuExport)
                {
                    exportPresent = true;
                }
                else if (ts.Text == App.Properties.Resources.strMenuImport)
                {
                    importPresent = true;
                }
                else if (ts.Text == App.Properties.Resources.strMenuDelete)
                {
                    deletePresent = true;
                }
                else if (ts.Text == App.Properties.Resources.strLoadVisibilities)
                {
                    loadVisibilitiesPresent = true;
                }
                else if (ts.Text == App.Properties.Resources.strSaveVisibilities)
                {
                    saveVisibilitiesPresent = true;
                }
            }

            // taskSet is a flag set, and each group is offered only when its bit is set. Cut and
            // copy are not checked against entries already present.
            if (0 < ((int)taskSet & (int)BasicBoxElementTasks.CutAndCopy))
            {
                if (canCut())
                {
                    ToolStripMenuItem menuItem = new ToolStripMenuItem(
                      App.Properties.Resources.strMenuCut,
                      App.Properties.CachedResources.Cut,
                      menuHandlerCut) { Tag = BasicBoxElementTasks.CutAndCopy };
                    toolStrips.Add(menuItem);
                }
                // A copy entry is added even when cut was refused, as long as copying is allowed.
                if (canCopy())
                {
                    ToolStripMenuItem menuItem = new ToolStripMenuItem(
                      App.Properties.Resources.strMenuCopy,
                      App.Properties.CachedResources.Copy,
                      menuHandlerCopy) { Tag = BasicBoxElementTasks.CutAndCopy };
                    toolStrips.Add(menuItem);
                }
            }

            // The paste entry depends on the clipboard check for this element, not for the first
            // selected one.
            if (0 < ((int)taskSet & (int)BasicBoxElementTasks.PasteAndImport) && IsClipboardPastePossible())
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem(
                  App.Properties.Resources.strMenuPaste,
                  App.Properties.CachedResources.Paste,
                  menuHandlerPaste) { Tag = BasicBoxElementTasks.Paste };
                toolStrips.Add(menuItem);
            }

            // The load and save visibility entries are only offered to users who may impersonate
            // at least one role.
            bool canImpersonate = LicenseRolesController.RolesUserCanImpersonate.Any();
            // canImpersonate is worked out once and applies to both the load and the save entry.
            bool loadVisibilitiesNewItems = !loadVisibilitiesPresent && canImpersonate;
            bool saveVisibilitiesNewItems = !saveVisibilitiesPresent && canImpersonate;

            // One separator goes in front of the two visibility entries.
            if (loadVisibilitiesNewItems || saveVisibilitiesNewItems)
            {
                toolStrips.Add(new ToolStripSeparator());
            }

            if (loadVisibilitiesNewItems)
            {
                // Message titles reused by the load handler below.
                const string title = "Load Visibilities File";
                const string errTitle = "Loading visibilities failed";

                toolStrips.Add(new ToolStripMenuItem(App.Properties.Resources.strLoadVisibilities, null,
                    delegate
                    {
                        // The file must exist, only one may be picked, and the dialog opens in the
                        // folder last used for visibilities.
                        using var openFileDialog = new OpenFileDialog()
                        {
                            Title = title,
                            Filter = App.Properties.Resources.strCSVFileFilter,
                            FilterIndex = 0,
                            CheckFileExists = true,
                            Multiselect = false,
                            InitialDirectory = ApplicationPaths.AppLastVisibilitiesPath
                        };

                        // Cancelling the dialog ends the handler with nothing changed.
                        if (openFileDialog.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK)
                        {
                            return;
                        }

                        string[] allLines;
                        try
                        {
                            // FileNotFoundException is caught before IOException because it
                            // derives from it; in the other order its own message would never
                            // show.
                            allLines = File.ReadAllLines(openFileDialog.FileName);
                        }
                        catch (FileNotFoundException)
                        {
                            TaskDialog.MessageBox(errTitle, "File does not exist.", TaskDialogButtons.OK, SysIcons.Error);
                            return;
                        }
                        catch (IOException ex)
                        {
                            TaskDialog.MessageBox(errTitle, ex.Message, TaskDialogButtons.OK, SysIcons.Error);
                            return;
                        }

                        // An empty file is refused before the header is parsed.
                        if (allLines.Length == 0)
                        {
                            TaskDialog.MessageBox(errTitle, "File is empty", TaskDialogButtons.OK, SysIcons.Error);
                            return;
                        }

                        ValidationResult<(VisibilityFile.HeaderInfo headerInfo, IEnumerable<string> lines), string> headerResult =
                            VisibilityFile.ParseHeader(allLines);
                        // Header errors are joined one per line in a single message box.
                        if (!headerResult.IsSuccess)
                        {
                            TaskDialog.MessageBox(
                                errTitle,
                                string.Join(Environment.NewLine, headerResult.ForceError()),
                                TaskDialogButtons.OK,
                                SysIcons.Error
                            );
                            return;
                        }

                        // The folder is remembered only after the header parsed.
                        ApplicationPaths.AppLastVisibilitiesPath = Path.GetDirectoryName(openFileDialog.FileName);
                        var (headerInfo, visibilitiesLines) = headerResult.Force();

                        // Uses getVehicle, which falls back to the box's first vehicle for an
                        // element without a parent.
                        var currentVehicle = getVehicle().Name;

                        // The device name is the first ancestor, from the top down including this
                        // element, that is neither a vehicle nor a box. It is empty for the
                        // vehicle itself.
                        var currentDevice = this.GetAncestors()
                                .Reverse()
                                .Concat(new[] { this })
                                .Where(x => !(x is Vehicle) && !(x is Box))
                                .Select(x => x.Name)
                                .FirstOrDefault()
                            ?? string.Empty;

                        // For a channel under Box/V/D/G, the ancestors reversed with the channel
                        // appended give Box, V, D, G, channel. Dropping the vehicle and the box
                        // leaves D first, so the device name is D.
                        string warningMessage = null;

                        // An empty level-two prefix means the file covers a whole project. Before
                        // the prompt the prefixes are rewritten to this project or device so the
                        // paths match, and the user is asked when the names differ.
                        if (headerInfo.LevelTwoPrefix == "" && headerInfo.LevelOnePrefix != currentVehicle)
                        {
                            warningMessage = "The provided visibilities file contains visibilities for an entire project called " + headerInfo.LevelOnePrefix + ".\nThis seems to be a different project. Are you sure you want to proceed?";
                            headerInfo = headerInfo with { LevelOnePrefix = currentVehicle };
                        }
                        else if (headerInfo.LevelTwoPrefix != "" && this is Vehicle && headerInfo.LevelOnePrefix != currentVehicle)
                        {
                            // A device file loaded on a vehicle only has its project prefix
                            // rewritten; the device prefix stays as in the file.
                            warningMessage = "The provided visibilities file contains visibilities for device " + headerInfo.LevelTwoPrefix + " in project " + headerInfo.LevelOnePrefix + ".\nThis seems to be a different project. Are you sure you want to proceed?";
                            headerInfo = headerInfo with { LevelOnePrefix = currentVehicle };
                        }
                        else if (headerInfo.LevelTwoPrefix != "" && this is not Vehicle)
                        {
                            // On a device or below, a mismatch in either prefix replaces both with
                            // this project and device.
                            if (headerInfo.LevelOnePrefix != currentVehicle || headerInfo.LevelTwoPrefix != currentDevice)
                            {
                                warningMessage = "The provided visibilities file contains visibilities for device " + headerInfo.LevelTwoPrefix + " in project " + headerInfo.LevelOnePrefix + ".\nThis seems to be a different project/device. Are you sure you want to proceed?";
                                headerInfo = headerInfo with { LevelOnePrefix = currentVehicle, LevelTwoPrefix = currentDevice};
                            }
                        }

                        // When no branch set a warning, the names agree and loading goes on
                        // without asking, including a device file loaded on a vehicle with the
                        // same project name.
                        if (warningMessage != null)
                        {
                            DialogResult result = TaskDialog.MessageBox("Loading visibilities", warningMessage,
                                TaskDialogButtons.YesNo, SysIcons.Warning);
                            if (result == DialogResult.No)
                            {
                                return;
                            }
                        }

                        // The lines are parsed against the rewritten prefixes, so paths resolve
                        // within this project.
                        ValidationResult<List<(string, List<VisibilityState>)>, string> visibilitiesParseResult =
                            VisibilityFile.ParseVisibilityLines(headerInfo, visibilitiesLines);

                        if (!visibilitiesParseResult.IsSuccess)
                        {
                            using var textMsgDlg = new TextBoxMsgDlg(title, errTitle,
                                visibilitiesParseResult.ForceError(), string.Empty, App.Properties.Resources.errors);
                            textMsgDlg.ShowDialog(TaskDialog.MainFormHandle);
                            return;
                        }

                        List<(string unprefixedPath, List<VisibilityState> visibilities)> parsedVisibilities =
                            visibilitiesParseResult.Force();

                        // The result carries commands and warnings. An error stops the handler
                        // before anything is added to CmdStack.
                        var processResult =
                            VisibilityFileSetter.ProcessVisibilities(LicenseRolesController, headerInfo,
                                parsedVisibilities, this);
                        // A processing error shows its single message and leaves the model
                        // unchanged.
                        if (!processResult.IsSuccess)
                        {
                            TaskDialog.MessageBox(errTitle, processResult.ErrorMessage, TaskDialogButtons.OK,
                                SysIcons.Error);
                            return;
                        }

                        // All changes go in as one undoable action. Warnings are shown only after
                        // the change has been applied.
                        CmdStack.add(new CmdActionList(processResult.Commands.ToArray(),
                            "Loaded visibilities from file"));

                        // Null and empty warning lists both count as none.
                        if (processResult.Warnings?.Any() ?? false)
                        {
                            using var textMsgDlg = new TextBoxMsgDlg(title,
                                "Loading visibilities succeeded with warnings", processResult.Warnings, "", null);
                            textMsgDlg.ShowDialog(TaskDialog.MainFormHandle);
                        }
                    }));
            }

            if (saveVisibilitiesNewItems)
            {
                // The save entry writes from the current selection, not from this element alone.
                toolStrips.Add(new ToolStripMenuItem(App.Properties.Resources.strSaveVisibilities, null,
                    delegate
                    {
                        // A save dialog with an extra check box whose state is read after it
                        // closes.
                        using var saveFileDialog = new NORREFEN.A2L.Design.CheckBoxSaveFileDialog()
                        {
                            CheckBoxText = "Include visible elements",
                            CheckBoxEnabled = true,
                            FileDlgCaption = "Save Visibilities File",
                            FileDlgFilter = App.Properties.Resources.strCSVFileFilter,
                            FileDlgFilterIndex = 0,
                            FileDlgDefaultExt = "csv",
                            FileDlgType = Win32Types.FileDialogType.FileSave,
                            FileDlgCheckFileExists = false,
                            FileDlgInitialDirectory = ApplicationPaths.AppLastVisibilitiesPath
                        };

                        // The tooltip is disposed together with the dialog when the handler ends.
                        using var toolTip = new ToolTip();

                        // The check box is found among the dialog's controls. If there is none,
                        // the dialog still works, only without a tooltip.
                        var checkBox = saveFileDialog.Controls.OfType<CheckBox>().FirstOrDefault();
                        if (checkBox != null)
                        {
                            toolTip.SetToolTip(checkBox,
                                "If checked, visibilities of all elements will be saved."
                                + "\nIf unchecked, only visibilities of object invisible and data invisible elements will be saved (i.e. visible elements will be skipped).");
                        }

                        // Cancelling writes nothing and keeps the remembered folder.
                        if (saveFileDialog.ShowDialog(TaskDialog.MainFormHandle) != DialogResult.OK)
                        {
                            return;
                        }

                        // The check box chooses between writing every element and writing only
                        // elements that are not fully visible.
                        var allLines = VisibilityFile.Serialize(LicenseRolesController, saveFileDialog.CheckBoxChecked,
                            SelectionController.SelectedElements.Keys).ToArray();

                        try
                        {
                            // Any exception while writing is shown in a message box. The folder is
                            // remembered only after a successful write.
                            File.WriteAllLines(saveFileDialog.FileDlgFileName, allLines);
                            ApplicationPaths.AppLastVisibilitiesPath =
                                Path.GetDirectoryName(saveFileDialog.FileDlgFileName);
                        }
                        catch (Exception ex)
                        {
                            TaskDialog.MessageBox("Saving visibilities failed", ex.Message, TaskDialogButtons.OK,
                                SysIcons.Error);
                        }
                    }));
            }

            bool newExportItems = false;
            // Export brings its own separator; newExportItems records this so import does not add
            // a second one.
            if (!exportPresent && canExport())
            {
                toolStrips.Add(new ToolStripSeparator());
                newExportItems = true;
                ToolStripMenuItem menuItem = new ToolStripMenuItem(
                  App.Properties.Resources.strMenuExport,
                  App.Properties.CachedResources.Export,
                  menuHandlerExport);
                toolStrips.Add(menuItem);
            }

            // Import is not offered on protected elements, even where canImport allows it.
            if (!importPresent && !IsProtected() && canImport())
            {
                // The separator is needed only when export did not add one just before.
                if (!newExportItems)
                {
                    toolStrips.Add(new ToolStripSeparator());
                }
                ToolStripMenuItem menuItem = new ToolStripMenuItem(
                  App.Properties.Resources.strMenuImport,
                  App.Properties.CachedResources.Import,
                  menuHandlerImport);
                toolStrips.Add(menuItem);
            }

            // The main view is found by its form name. Its flag is read only when the earlier
            // conditions have all held.
            IMainView mainView = Application.OpenForms["MainView"] as IMainView;
            if (!propertiesPresent &&
                0 < ((int)taskSet & (int)BasicBoxElementTasks.Properties) &&
                hasPropertyMenuItem() &&
                mainView.AddPropertiesItemToContextMenu)
            {
                // A separator is added only when the previous item is not one, so no separators
                // appear twice.
                if (toolStrips.Count > 0 && !(toolStrips[toolStrips.Count - 1] is ToolStripSeparator))
                {
                    toolStrips.Add(new ToolStripSeparator());
                }
                ToolStripMenuItem menuItem = new ToolStripMenuItem(
                  App.Properties.Resources.strMenuProperties,
                  App.Properties.CachedResources.Properties,
                  menuHandlerProperties);
                toolStrips.Add(menuItem);
            }
            // Delete is offered only when the Delete bit is set and canDelete agrees.
            if (!deletePresent && 0 < ((int)taskSet & (int)BasicBoxElementTasks.Delete) && canDelete())
            {
                // A separator is added whenever the list is not empty; repeated separators are
                // removed at the end.
                if (toolStrips.Count > 0)
                {
                    toolStrips.Add(new ToolStripSeparator());
                }
                ToolStripMenuItem menuItem = new ToolStripMenuItem(
                    App.Properties.Resources.strMenuDelete,
                    App.Properties.CachedResources.Delete,
                    menuHandlerDelete);
                // The item gets a Name and a Tag, so callers can find the delete entry in the
                // menu.
                menuItem.Name = App.Properties.Resources.strMenuDelete;
                menuItem.Tag = BasicBoxElementTasks.Delete;
                toolStrips.Add(menuItem);
            }

            // The move items are collected apart and added only when at least one of them exists.
            if (0 < ((int)taskSet & (int)BasicBoxElementTasks.MoveUpDown))
            {
                var moveItems = new List<ToolStripItem>();
                moveItems.Add(new ToolStripSeparator());

                if (canMoveUp())
                {
                    ToolStripMenuItem menuItem = new ToolStripMenuItem(
                        App.Properties.Resources.strMenuMoveUp,
                        App.Properties.CachedResources.arrow_grey_up,
                        menuHandlerMoveUp) { Tag = BasicBoxElementTasks.MoveUpDown };
                    moveItems.Add(menuItem);
                }
                if (canMoveDown())
                {
                    ToolStripMenuItem menuItem = new ToolStripMenuItem(
                        App.Properties.Resources.strMenuMoveDown,
                        App.Properties.CachedResources.arrow_grey_down,
                        menuHandlerMoveDown) { Tag = BasicBoxElementTasks.MoveUpDown };
                    moveItems.Add(menuItem);
                }

                // The list always starts with a separator, so Count > 1 means at least one move
                // entry exists.
                if (moveItems.Count > 1)
                {
                    toolStrips.AddRange(moveItems);
                }
            }

            // A final pass removes separators that ended up next to each other.
            GardeVik.DynamicContextMenuStrip.removeDuplicateSeparators(toolStrips);
        }

        public virtual double toPhysical(double rawValue)
        {
            // The base conversion yields 0 for every value, so getQuantisation returns 0 unless a
            // subclass overrides this.
            return 0.0;
        }

        protected virtual bool checkProjectLoadState(ApplicationVersion versionLastWritten,
          BoxElement parentElement, bool calledFromImport)
        {
            bool updated = false;

            if (versionLastWritten < mRCVersion1_6_0_8 && mBrokenLinkLabels != null)
            {
                mMissingLinks = new HashSet<MissingLink>();

                for (int i = mBrokenLinkLabels.Length - 1; i >= 0; i--)
                {
                    BrokenLinkLabel label = mBrokenLinkLabels[i];
                    // Each label carries its name, source device class and source device name into
                    // the new form.
                    var missingLink = new MissingLink(label.LabelName, label.SourceDeviceClass, label.SourceDeviceName);

                    mMissingLinks.Add(missingLink);
                }
                // Clearing the field stops the old labels from being saved again.
                mBrokenLinkLabels = null;
            }

            bool childChangeHitOrder = false;

            // Children are checked last-first and recurse before this element decides on sorting.
            for (int i = mChildElements.Count - 1; i >= 0; i--)
            {
                BoxElement element = mChildElements[i];
                // Any child that reports an update marks the whole load as updated.
                if (element.checkProjectLoadState(versionLastWritten, this, calledFromImport))
                {
                    updated = true;
                }
                // A saved order index that differs from the loaded position triggers a sort by
                // order index. Elements without one keep -1 and sort first.
                if ((element.orderIndex >= 0) && (i != element.orderIndex))
                {
                    childChangeHitOrder = true;
                }
            }

            // For example, children loaded as A (saved 1) and B (saved 0) both differ from their
            // positions, so the sort gives B, A.
            if (childChangeHitOrder)
            {
                mChildElements.Sort(OrderIndexComparer);
            }

            return updated;
        }

        public bool CheckProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement,
          bool calledFromImport)
        {
            // Public entry point for the virtual check, so callers outside the hierarchy can start
            // the walk.
            return checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
        }

        /// <summary>
        /// Gets the visibility type of a RC object
        /// </summary>
        /// <param name="testHidden"></param>
        /// <returns></returns>
        public virtual VisibilityType getVisibilityType(bool testHidden = true)
        {
            // The base ignores testHidden; any element the licence lets the user see is shown in
            // both the project view and the data view.
            bool visible = isObjectVisible(true);
            if (visible)
            {
                return VisibilityType.ProjectAndDataView;
            }
            return VisibilityType.None;
        }

        public virtual List<string> getReferencedFiles(string expandedFilesPath)
        {
            // Null means no referenced files.
            return null;
        }

        /// <summary>
        /// Determines if the element can accept the action documented in effect with the data in data
        /// </summary>
        /// <param name="effect"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public virtual bool isEffectAllowed(DragDropEffects effect, IDataObject data)
        {
            if (IsProtected())
            {
                return false;
            }

            // Drag data without an element set, such as files, is allowed on any unprotected
            // target.
            bool hasBoxElementSet = data.GetDataPresent(typeof(BoxElementSet));
            if (!hasBoxElementSet)
            {
                return true;
            }
            // A move deletes from the source, so every dragged element must be deletable. Copies
            // and data without an element set are always allowed.
            bool isMove = (effect & DragDropEffects.Move) > 0;
            if (!isMove)
            {
                return true;
            }
            // The data is read again as a BoxElementSet only for moves.
            BoxElementSet set = data.GetData(typeof(BoxElementSet)) as BoxElementSet;


            // An empty set allows the move, because All is true on no items.
            return set.Keys.All(x => x.canDelete());
        }

        public virtual bool canDropFromGui(DragDropEffects effect, IDataObject data)
        {
            // Base elements accept no drops from the GUI.
            return false;
        }

        public virtual bool hasUsedInOpenHandler()
        {
            return true;
        }

        public virtual bool CanDropToProjectView(DragDropEffects effect, IDataObject data)
        {
            // The project view uses the same rule as other GUI drops unless a subclass says
            // otherwise.
            return canDropFromGui(effect, data);
        }

        public virtual void dropFromGui(BoxElementSet set)
        {
        }

        public string getLogMessageName()
        {
            // checkLicense is false, so even under a master licence the suffix marks elements the
            // role cannot see.
            return Name + (isObjectVisible(false) ? string.Empty : App.Properties.Resources.strInvisible);
        }

        public string getTypeName()
        {
            string typeName = GetType().Name;
            Type elementType = GetType();

            // Subclasses can give a display name through a public static method named
            // getDisplayTypeName. It is called by reflection, and the CLR type name is used
            // otherwise.
            MethodInfo methodInfo = elementType.GetMethod(DisplayTypeName, BindingFlags.Static | BindingFlags.Public);
            if (null != methodInfo)
            {
                // The result is cast with as string, so a method that returns something else
                // yields null.
                typeName = elementType.InvokeMember(DisplayTypeName, BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, elementType, null) as string;
            }

            return typeName;
        }

        public static string GetTypeName(System.Type t)
        {
            // The same lookup as getTypeName, for callers that have a Type and no instance.
            MethodInfo methodInfo = t.GetMethod(DisplayTypeName, BindingFlags.Static | BindingFlags.Public);
            if (null != methodInfo)
            {
                return t.InvokeMember(DisplayTypeName, BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, t, null) as string;
            }
            return t.Name;
        }

        public void getExternalLinkedElements(List<BoxElement> linkedElements, bool filterInvisible = false)
        {
            // The caller's list is appended to and then filtered as a whole, so entries it already
            // held are filtered too.
            linkedElements.AddRange(getLinkedElements());
            for (int i = linkedElements.Count - 1; i >= 0; i--)
            {
                BoxElement be = linkedElements[i];
                // Keeps only linked elements under a different parent, and drops invisible ones if
                // asked.
                if ((be.Parent == mParent) ||
                  (filterInvisible && (!be.isObjectVisible(true))))
                {
                    linkedElements.RemoveAt(i);
                }
            }
        }

        public string getLinkToolTipString()
        {
            // The link type decides the wording: "used in" for source elements, "uses" for the
            // others.
            LinkType linkType = getLinkType();

            List<BoxElement> linkedElements = new List<BoxElement>();

            // Invisible linked elements are left out of the tooltip here; the paths wrapped in "!"
            // below use the stricter check without the master shortcut.
            getExternalLinkedElements(linkedElements, true);

            if (linkedElements.Count == 0)
            {
                return null;
            }

            List<string> visualNames = new List<string>();
            foreach (BoxElement element in linkedElements)
            {
                BoxElement boxElement = element.Parent;
                List<BoxElement> elemList = new List<BoxElement>();
                // Collects the ancestors of the linked element, nearest first, stopping below the
                // global box.
                while (boxElement != null && boxElement != mBox)
                {
                    elemList.Add(boxElement);
                    boxElement = boxElement.Parent;
                }
                // The path is built bottom-up without the box. The topmost ancestor is dropped
                // when it sits directly under the box or the path has more than one entry, so only
                // the part below it is shown.
                if (elemList.Count > 1 || (elemList.Count > 0 && boxElement == mBox))
                {
                    // For Box/Car/Logger/E, the list is [Logger, Car]; dropping Car gives
                    // "Logger/E", or "Logger as E" for a source.
                    elemList.RemoveAt(elemList.Count - 1);
                }

                if (elemList.Count == 0)
                {
                    // A linked element directly under the box, or one level below it, shows only
                    // its own name.
                    visualNames.Add(element.Name);
                }
                else
                {
                    StringBuilder visualName = new StringBuilder();
                    for (int i = elemList.Count - 1; i >= 0; i--)
                    {
                        // The list is read from the end, so the path is written from the top down.
                        visualName.Append(elemList[i].Name + "/");
                    }
                    visualName.Remove(visualName.Length - 1, 1);
                    // The trailing slash is removed first, and then the element is appended with "
                    // as " or "/".
                    visualName.Append(linkType == LinkType.Source ? " as " + element.Name : "/" + element.Name);
                    // Paths of invisible elements are wrapped in "!".
                    visualNames.Add(element.isObjectVisible(false) ? visualName.ToString() : string.Format("!{0}!", visualName));
                }
            }
            // Sorted as plain strings, so paths wrapped in "!" sort together.
            visualNames.Sort(); // sort the names list for nicer visualization

            // The header is formatted with this element's name, and each path follows on its own
            // line.
            StringBuilder tooltipString = new StringBuilder(linkType == LinkType.Source ? string.Format(App.Properties.Resources.strTTUsedIn, Name) : string.Format(App.Properties.Resources.strTTUses, Name));

            foreach (string name in visualNames)
            {
                tooltipString.Append(name + "\n");
            }

            // The length is always positive because the header comes first, so the last newline is
            // removed.
            if (tooltipString.Length > 0)
            {
                tooltipString.Remove(tooltipString.Length - 1, 1); // remove last line break
            }
            return tooltipString.ToString();
        }

        public IEnumerable<ToolStripMenuItem> getLinkToolStripMenu(EventHandler openHandler)
        {
            LinkType linkType = getLinkType();

            List<BoxElement> linkedElements = new List<BoxElement>();

            // The same filtered set as the tooltip, so the menu and the tooltip list the same
            // targets.
            getExternalLinkedElements(linkedElements, true);

            var menuList = new List<ToolStripMenuItem>();

            foreach (BoxElement element in linkedElements)
            {
                BoxElement boxElement = element.Parent;
                List<BoxElement> elemList = new List<BoxElement>();
                while (boxElement != null && boxElement != mBox)
                {
                    elemList.Add(boxElement);
                    boxElement = boxElement.Parent;
                }
                // The same path trimming as in getLinkToolTipString.
                if (elemList.Count > 1 || (elemList.Count > 0 && boxElement == mBox))
                {
                    elemList.RemoveAt(elemList.Count - 1);
                }

                string visualName = string.Empty;
                if (elemList.Count == 0)
                {
                    visualName = element.Name;
                }
                else
                {
                    StringBuilder visualNameBuilder = new StringBuilder();

                    for (int i = elemList.Count - 1; i >= 0; i--)
                    {
                        visualNameBuilder.Append(elemList[i].Name + "/");
                    }
                    visualNameBuilder.Remove(visualNameBuilder.Length - 1, 1);
                    visualNameBuilder.Append(linkType == LinkType.Source ? " as " + element.Name : "/" + element.Name);
                    visualName = visualNameBuilder.ToString();
                }

                // The icon comes from the linked element's parent, so a linked element without a
                // parent would throw here.
                var linkToolStripItem = new ToolStripMenuItem(
                    visualName,
                    element.Parent.getImageSmall2D(),
                    openHandler);
                // IsVisible is called with the second argument omitted, so its default decides
                // whether an impersonated role counts.
                linkToolStripItem.ForeColor =
                    LicenseRolesController.IsVisible(element)
                        ? SystemColors.WindowText
                        : Color.Red;
                // The open handler gets this element and the linked element through the Tag array.
                linkToolStripItem.Tag = new object[] { this, element };

                menuList.Add(linkToolStripItem);
            }

            // Items are sorted by their text with culture-sensitive comparison.
            menuList.Sort(delegate (ToolStripMenuItem x, ToolStripMenuItem y)
            {
                return x.Text.CompareTo(y.Text);
            });

            return menuList;
        }

        public T GetByName<T>(string name) where T : BoxElement
        {
            // Exact, case-sensitive match; this element is included when it is of type T.
            return this.getBoxElementList<T>().FirstOrDefault(x => x.Name.Equals(name));
        }

        /// <summary>
        /// Non-deletable elements are kept aside and reselected later. The prompt text depends on
        /// the count: one element gets its own wording (with a warning for the engine controller),
        /// several get a summary using the common type name or "Element".
        /// </summary>
        public void menuHandlerDelete(object sender, EventArgs e)
        {
            try
            {
                BoxElementList boxElementList = null;

                // The selection is copied under the lock, so later selection changes do not affect
                // this handler.
                lock (SelectionController.SelectedElements)
                {
                    boxElementList = new BoxElementList(SelectionController.SelectedElements.keysToList());
                }

                BoxElementSet notDeletableObject = new BoxElementSet();

                // The loop runs from the end, so RemoveAt does not skip entries.
                for (int i = boxElementList.Count - 1; i >= 0; i--)
                {
                    BoxElement element = boxElementList[i];
                    if (!element.canDelete())
                    {
                        notDeletableObject.Add(element, null);
                        boxElementList.RemoveAt(i);
                    }
                }

                // When nothing can be deleted, no prompt appears.
                if (boxElementList.Count == 0)
                {
                    return;
                }

                string message = string.Empty;
                string msgDescription = string.Empty;

                SysIcons icons = SysIcons.Question;
                // One element gets a message naming it; several get a count and a type name.
                if (boxElementList.Count == 1)
                {
                    BoxElement element = boxElementList[0];
                    message = string.Format(App.Properties.Resources.strQueryDelete, element.GetDeleteMessageName());

                    // GetEngineController is asked on this element, the menu owner. The warning
                    // wording applies when the single element to delete is that controller.
                    if (GetEngineController() == element)
                    {
                        icons = SysIcons.Warning;
                        msgDescription = string.Format(App.Properties.Resources.strQueryDeleteECUDesc, element.GetDeleteMessageName());
                    }
                    else
                    {
                        // A non-empty custom delete message also raises the icon to a warning; an
                        // empty one falls back to the standard wording.
                        if (boxElementList[0] is IMenuHandlerMessage messageElement)
                        {
                            msgDescription = messageElement.GetDeleteMessage();
                            if (string.IsNullOrEmpty(msgDescription))
                            {
                                msgDescription = string.Format(App.Properties.Resources.strQueryDeleteDesc, boxElementList[0].GetDeleteMessageName());
                            }
                            else
                            {
                                icons = SysIcons.Warning;
                            }
                        }
                        else
                        {
                            msgDescription = string.Format(App.Properties.Resources.strQueryDeleteDesc, element.GetDeleteMessageName());
                        }
                    }
                }
                else
                {
                    // Index 0 sets the reference type, and the loop below compares the others with
                    // it from the end.
                    bool allOfSameType = true;
                    Type type = boxElementList[0].GetType();
                    // The custom message is taken from the first element found, searching from the
                    // end, that supplies a non-empty one.
                    for (int i = boxElementList.Count - 1; i >= 1; i--)
                    {
                        BoxElement element = boxElementList[i];
                        if (allOfSameType && element.GetType() != type)
                        {
                            allOfSameType = false;
                        }

                        if (string.IsNullOrEmpty(msgDescription))
                        {
                            if (element is IMenuHandlerMessage messageElement)
                            {
                                msgDescription = messageElement.GetDeleteMessage();
                                if (string.IsNullOrEmpty(msgDescription))
                                {
                                    continue;
                                }
                                else
                                {
                                    icons = SysIcons.Warning;
                                }
                            }
                        }
                        // Once the types are known to be mixed and a message is found, nothing
                        // more can change, so the loop stops.
                        if (!allOfSameType && !string.IsNullOrEmpty(msgDescription))
                        {
                            break;
                        }
                    }

                    // A mixed selection is called "Element" in the prompt.
                    string typeString = allOfSameType ? boxElementList[0].getTypeName() : "Element";

                    message = string.Format(App.Properties.Resources.strQueryRemoveElementsMain, boxElementList.Count, typeString);

                    if (string.IsNullOrEmpty(msgDescription))
                    {
                        msgDescription = string.Format(App.Properties.Resources.strQueryRemoveElements, typeString);
                    }
                }

                // ReSharper disable once ConditionIsAlwaysTrueOrFalse
                if (!UnitTestDetector.IsRunningFromUnitTest && DialogResult.Yes != TaskDialog.MessageBox(message, msgDescription,
                      TaskDialogButtons.YesNo, icons))
                {
                    return;
                }

                // Under unit tests the prompt is skipped and deletion goes ahead directly.
                ProcessDeletion(boxElementList, notDeletableObject);
            }
            catch (DLSConfigurationException ex)
            {
                // Configuration errors from deletion are logged as warnings instead of being shown
                // in a dialog.
                MessageModel.AddLogMessage(LogLevel.Warning, ex.Message, ex.BoxElement, false);
            }
        }

        /// <summary>
        /// The first element in the selection or its subtree that supports a delete callback
        /// decides whether to go on. Cancel always stops; No stops only for devices. Only that
        /// first callback is asked.
        /// </summary>
        private void ProcessDeletion(BoxElementList deletableObjects, BoxElementSet notDeletableObjects)
        {
            {
                HandleDeleteResult = DialogResult.None;
                foreach (var element in deletableObjects)
                {
                    // The element is asked first, then its subtree in post-order.
                    var withCallBack = element.supportsHandleDelete() ? element : enumerate(element).FirstOrDefault(x => x.supportsHandleDelete());
                    if (withCallBack != null)
                    {
                        // The result is kept in a static property, so code run during deletion can
                        // read the user's answer.
                        HandleDeleteResult = withCallBack.onHandleDelete(deletableObjects);
                        if (HandleDeleteResult == DialogResult.Cancel ||
                            (HandleDeleteResult == DialogResult.No && withCallBack is IDevice))
                        {
                            return;
                        }

                        break;
                    }
                }
            }

            // The commands come from GetDeleteCommands; if there are none, no selection change
            // happens and nothing reaches the undo stack.
            var commandList = GetDeleteCommands(deletableObjects);
            if (commandList.Count == 0)
            {
                return;
            }

            // Elements that could not be deleted are selected again, so the user sees what was
            // left.
            if (notDeletableObjects.Count > 0)
            {
                selectedBoxElementSet(this, notDeletableObjects);
            }

            // The log wording comes from the first element's type name, with an "s" added when
            // several share it.
            string typeName = deletableObjects[0].getTypeName();
            int sameTypeCount = deletableObjects.Count(x => x.getTypeName() == typeName);
            // The plural is a plain "s", e.g. two channels give "Channels".
            var logMsg = string.Format(App.Properties.Resources.strDeletedMsg, sameTypeCount > 1 ? typeName + "s" : typeName);

            IDisposable restorePreviouslinksCache = null;
            IDisposable suppressNotifyModelObservers = null;
            // The first and last commands bracket the deletions. On execute they open a
            // restore-links cache and suppress observer notifications, then close both; undo does
            // the same in reverse, so both are open while any delete command runs in either
            // direction.
            commandList.Insert(0, new DelegateCommand(
                                  string.Empty,
                                  () =>
                                  {
                                      // delete commands can create new elements, e.g. when adding constantsources to keep math chains in order -> do not restore previous links in that case
                                      restorePreviouslinksCache = UseRestorePreviousLinksCache();
                                      // mBox must be a Box here, or the cast throws when the first
                                      // command runs.
                                      suppressNotifyModelObservers = ((Box)mBox).SuppressNotifyModelObservers();
                                  },
                                  () =>
                                  {
                                      restorePreviouslinksCache.Dispose();
                                      suppressNotifyModelObservers.Dispose();
                                  }));
            commandList.Add(new DelegateCommand(
                                  string.Empty,
                                  () =>
                                  {
                                      restorePreviouslinksCache.Dispose();
                                      suppressNotifyModelObservers.Dispose();
                                  },
                                  () =>
                                  {
                                      restorePreviouslinksCache = UseRestorePreviousLinksCache();
                                      suppressNotifyModelObservers = ((Box)mBox).SuppressNotifyModelObservers();
                                  }));
            // Pushed as one action, so a single undo restores every deleted element.
            var actionList = new CmdActionList(commandList, logMsg);
            CmdStack.add(actionList);
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Global")]
        public static List<ICmd> GetDeleteCommands(BoxElementList selectedElements)
        {
            // Adds every descendant and every parent that would be left with no children. Distinct
            // keeps each element once, and the element itself decides in addCommandsOnDelete
            // whether a command is needed.
            var deletableObjects = selectedElements.SelectMany(enumerate)
                .Concat(GetParentsToRemove(selectedElements))
                .Distinct().ToList();

            var commandList = new List<ICmd>();
            // Each element decides for itself; the base skips elements whose ancestor is in the
            // selection.
            foreach (BoxElement element in deletableObjects)
            {
                // For a channel C that is the only child of a group G with
                // RemoveWhenRemovingLastChild set, the list is [C, G], and both add a remove
                // command, because neither has an ancestor in the selection.
                element.addCommandsOnDelete(commandList, selectedElements);
            }

            return commandList;
        }

        /// <summary>
        /// A parent whose RemoveWhenRemovingLastChild is set is removed once all its children are
        /// in the set. The check repeats upwards, e.g. removing the only channel of a group whose
        /// parent has only that group removes both levels.
        /// </summary>
        public static IEnumerable<BoxElement> GetParentsToRemove(IEnumerable<BoxElement> elementsToRemove)
        {
            // A parent should be removed together with the last of its children. Therefore we need to create
            // a dictionary that associates parents with their children, in case we are removing all their children
            var parentChildrenMap = new Dictionary<BoxElement, HashSet<BoxElement>>();

            var elementWhoseParentShouldBeRemoved = elementsToRemove
                .Where(e => e.Parent != null && e.Parent.RemoveWhenRemovingLastChild);

            foreach (var element in elementWhoseParentShouldBeRemoved)
            {
                // The first time a parent is seen, it is mapped to a set of all its current
                // children.
                if (!parentChildrenMap.TryGetValue(element.Parent, out var parentChildren))
                {
                    // The set is compared by Equals, so two copies that share an id count as one
                    // child.
                    parentChildren = new HashSet<BoxElement>(element.Parent.ChildElements);
                    parentChildrenMap.Add(element.Parent, parentChildren);
                }

                // We remove the element itself from the list of children, so we can later check whether all children
                // of a certain parent are already being removed
                parentChildren.Remove(element);
            }

            // If the list of children of a certain parent is empty, we can the add the parent to the deletion list so that
            // it is removed as well
            var parentsToRemove = parentChildrenMap
                .Where(kvp => kvp.Value.Count == 0)
                .Select(kvp => kvp.Key)
                .Except(elementsToRemove)
                .ToList();

            // Ends the recursion once a level adds no new parent.
            if (!parentsToRemove.Any())
            {
                return Enumerable.Empty<BoxElement>();
            }

            // We need to potentially repeat the search up to the root of the tree
            return parentsToRemove.Concat(GetParentsToRemove(parentsToRemove));
        }

        /// <summary>
        /// Walks all root-to-element paths in step and keeps the last node they share. It returns
        /// null when the roots differ, and the element itself for a single element.
        /// </summary>
        public static BoxElement GetCommonAncestor(IEnumerable<BoxElement> elements)
        {
            BoxElement commonAncestor = null;
            // Each path runs top-down: the ancestors reversed, then the element itself.
            var pathsToTop = elements
                .Select(x => x.GetAncestors().Reverse().Append(x).GetEnumerator())
                .ToArray();

            // With no elements this returns null; with one it returns that element.
            if (pathsToTop.Length < 2)
            {
                return elements.FirstOrDefault();
            }

            while (true)
            {
                // The first path ending means every node on it was shared, so the last shared node
                // is returned.
                bool reachedEnd = !pathsToTop[0].MoveNext();
                if (reachedEnd)
                {
                    return commonAncestor;
                }
                var current = pathsToTop[0].Current;

                // For paths Box, V, D, A and Box, V, D, B, the nodes Box, V and D match and A
                // differs, so D is returned.
                bool allOthersAreTheSame = pathsToTop.Skip(1)
                    .All(e => e.MoveNext() && e.Current == current);

                if (!allOthersAreTheSame)
                {
                    break;
                }

                // The last node all paths agreed on is remembered before the next step.
                commonAncestor = current;
            }

            return commonAncestor;
        }

        public void menuHandlerCopy(object sender, EventArgs e)
        {
            List<BoxElement> list = null;
            // The selection is copied under the lock, and the lock is released before any element
            // code runs.
            lock (SelectionController.SelectedElements)
            {
                list = SelectionController.SelectedElements.keysToList();
            }

            if (list.Count == 0)
            {
                return;
            }

            // Runs on each selected element and all its descendants, children first. A descendant
            // that is also selected is visited twice.
            foreach (var boxElement in list.SelectMany(enumerate))
            {
                boxElement.BeforeCopySingleExecute();
            }

            // The clipboard data is built from the selected elements only; their subtrees go with
            // them.
            ClipboardData clipboardData = new ClipboardData(list);
            SafeClipboard.SetDataObject(clipboardData);
        }

        /// <summary>
        /// Elements that cannot be cut are taken out of the selection first. The copy then runs,
        /// followed by the deletion of what remains selected.
        /// </summary>
        public void menuHandlerCut(object sender, EventArgs e)
        {
            lock (SelectionController.SelectedElements)
            {
                // Only elements that can be cut stay selected, so the copy below takes the same
                // elements that are deleted.
                var notCutableElements = SelectionController.SelectedElements.Keys.Where(x => !x.canCut());
                foreach (var element in notCutableElements)
                {
                    SelectionController.SelectedElements.Remove(element);
                }
            }

            // divided into 2 parts, so copy and cut do not block each other
            menuHandlerCopy(sender, e);

            List<BoxElement> boxElementList = null;
            lock (SelectionController.SelectedElements)
            {
                boxElementList = SelectionController.SelectedElements.keysToList();
            }

            if (boxElementList.Count == 0)
            {
                return;
            }

            // Unlike ProcessDeletion, no onHandleDelete callback is asked and no confirmation is
            // shown.
            var commandList = BoxElement.GetDeleteCommands(new BoxElementList(boxElementList));
            IDisposable restorePreviouslinksCache = null;
            IDisposable suppressNotifyModelObservers = null;
            commandList.Insert(0, new DelegateCommand(
                                  string.Empty,
                                  () =>
                                  {
                                      // delete commands can create new elements, e.g. when adding constantsources to keep math chains in order -> do not restore previous links in that case
                                      restorePreviouslinksCache = UseRestorePreviousLinksCache();
                                      suppressNotifyModelObservers = ((Box)mBox).SuppressNotifyModelObservers();
                                  },
                                  () =>
                                  {
                                      restorePreviouslinksCache.Dispose();
                                      suppressNotifyModelObservers.Dispose();
                                  }));
            commandList.Add(new DelegateCommand(
                                  string.Empty,
                                  () =>
                                  {
                                      restorePreviouslinksCache.Dispose();
                                      suppressNotifyModelObservers.Dispose();
                                  },
                                  () =>
                                  {
                                      restorePreviouslinksCache = UseRestorePreviousLinksCache();
                                      suppressNotifyModelObservers = ((Box)mBox).SuppressNotifyModelObservers();
                                  }));
            // The count leaves out the two bracketing commands.
            var actionList = new CmdActionList(commandList, string.Format("Cut {0} Elements", commandList.Count - 2));
            CmdStack.add(actionList);
        }

        public void menuHandlerPaste(object sender, EventArgs e)
        {
            // The paste runs only when the clipboard really holds ClipboardData.
            if (SafeClipboard.GetData<ClipboardData>() is ClipboardData cData)
            {
                PasteClipboardData(cData, _ => { });
            }
        }

        private void PasteClipboardData(ClipboardData clipboardData, Action<List<BoxElement>> beforePaste)
        {
            // The first call may redirect to the parent; the parent's call does not redirect
            // again.
            var boxElementList = clipboardData.getBoxElementList();
            PasteClipboardData(true, boxElementList, beforePaste);
        }

        /// <summary>
        /// Elements this target refuses are handed once to the parent. redirectIfNecessary is false
        /// there so it does not keep walking up the tree.
        /// </summary>
        public void PasteClipboardData(bool redirectIfNecessary, List<BoxElement> beList, Action<List<BoxElement>> beforePaste)
        {
            // Does nothing for a null or empty list, or when this element does not implement
            // IImportElement.
            if (beList == null || beList.Count == 0 || !(this is IImportElement self))
            {
                return;
            }

            var invalidBoxElements = new List<BoxElement>();
            try
            {
                var visitorData = new ImportVisitorData();
                IImportVisitorWithData<IImportVisitor<ImportReturnType>> initialVisitor = CanPasteRules.Make(visitorData);

                // The rules for this target are built once and used for every candidate.
                var elementRules = self.Accept(initialVisitor);

                var positiveReturnTypes = new List<ImportReturnType>();
                var errorMessages = new List<string>();

                foreach (BoxElement element in beList)
                {
                    // Non-importable elements go straight to the invalid list, so they may still
                    // be redirected to the parent.
                    if (!(element is IImportElement importElement))
                    {
                        invalidBoxElements.Add(element);
                        continue;
                    }

                    var importReturnType = importElement.Accept(elementRules);

                    if (importReturnType.IsSuccess)
                    {
                        positiveReturnTypes.Add(importReturnType);
                        // Each accepted element is registered in visitorData, the object the rule
                        // visitor was built from.
                        visitorData.RegisterInsertion(importReturnType, this, element);
                    }
                    else
                    {
                        invalidBoxElements.Add(element);
                        // Blank messages are skipped, so the error dialog lists only real reasons.
                        if (!string.IsNullOrWhiteSpace(importReturnType.Message))
                        {
                            errorMessages.Add(importReturnType.Message);
                        }
                    }
                }

                // Pre- and post-processing from all accepted elements are joined and run once
                // around the single paste.
                beList = beList.Except(invalidBoxElements).ToList();

                // All accepted results are folded into one, starting from Default, so their pre-
                // and post-processing steps run together.
                var postPreProcessing = positiveReturnTypes.Aggregate(ImportReturnType.Default, (t, n) => ImportReturnType.Join(t, n));

                if (beList.Any())
                {
                    // The order is pre-processing, then the caller's hook, then the paste, then
                    // post-processing.
                    postPreProcessing.PreProcessing();

                    beforePaste(beList);

                    paste(beList);

                    postPreProcessing.PostProcessing();
                }

                // Refused elements are offered once more to the parent, with redirect switched off
                // there.
                if (invalidBoxElements.Any() && this.Parent != null && redirectIfNecessary)
                {
                    this.Parent.PasteClipboardData(false, invalidBoxElements, beforePaste);
                }

                if (errorMessages.Any())
                {
                    // The collected messages are joined into one warning dialog.
                    TaskDialog.MessageBox(App.Properties.Resources.strErrClpPaste, string.Join("\n\r", errorMessages), TaskDialogButtons.OK, SysIcons.Warning);
                }
            }
            catch (DLSConfigurationException ex)
            {
                MessageModel.AddLogMessage(LogLevel.Warning, ex.Message, ex.BoxElement, false);
            }
            catch (Exception ex)
            {
                // Any other exception is shown as a paste error with its message.
                TaskDialog.MessageBox(App.Properties.Resources.strErrClpPaste, string.Format(App.Properties.Resources.strDetailsLine, ex.Message), TaskDialogButtons.OK, SysIcons.Warning);
            }
        }

        private protected void menuHandlerImport(object sender, EventArgs e)
        {
            (Application.OpenForms["MainView"] as IMainView)?.import(this);
        }

        public void menuHandlerExport(object sender, EventArgs e)
        {
            // Export needs the main view; when it is not open, the handler does nothing.
            if (Application.OpenForms["MainView"] is IMainView mainView)
            {
                List<BoxElement> list = null;
                lock (SelectionController.SelectedElements)
                {
                    list = SelectionController.SelectedElements.keysToList();
                }

                if (list.Count == 0)
                {
                    return;
                }
                // The whole selection is exported, not just this element.
                mainView.export(list);
            }
        }

        protected void menuHandlerProperties(object sender, EventArgs e)
        {
            // With several elements selected, the grid is opened without a single object.
            if (SelectionController.SelectedElements.Count > 1)
            {
                PropertyGridController.showPropertyGrid(Cursor.Position, null);
            }
            else
            {
                PropertyGridController.showPropertyGrid(Cursor.Position, this);
            }
        }

        public void menuHandlerMoveUp(object sender, EventArgs e)
        {
            // Parent must be set; the move is an undoable index change command.
            var oldIndex = Parent.ChildElements.IndexOf(this);

            if (oldIndex > 0)
            {
                CmdStack.add(new CmdIndexChanged(this, oldIndex, oldIndex - 1));
            }
        }

        public void menuHandlerMoveDown(object sender, EventArgs e)
        {
            var oldIndex = Parent.ChildElements.IndexOf(this);

            // The last element cannot move down, so nothing is added to the stack.
            if (oldIndex < Parent.ChildElements.Count - 1)
            {
                CmdStack.add(new CmdIndexChanged(this, oldIndex, oldIndex + 1));
            }
        }

        /// <summary>
        /// Skipped when an ancestor is also selected, because deleting the ancestor already removes
        /// this element.
        /// </summary>
        public virtual void addCommandsOnDelete(List<ICmd> commandList, BoxElementList selectedElements)
        {
            // we are already inside a parent that gets removed.
            if (selectedElements.containsParent(this))
            {
                return;
            }

            // The remove command is given the current parent, so an undo can put the element back
            // there.
            commandList.Add(new CmdRemoveNode(this, mParent, true));
        }

        public virtual void paste(List<BoxElement> elements)
        {
            // Without elements, no action reaches the undo stack.
            if (elements.Count == 0)
            {
                return;
            }

            IDisposable restorePreviouslinksCache = null;
            IDisposable suppressNotifyModelObservers = null;
            // Index -1 lets the paste command choose its own position.
            var pasteCmd = new CmdPasteNode(this, elements, -1);
            // The action is named after the paste command's description.
            var description = pasteCmd.Description;
            var commandList = new List<ICmd>
            {
                new DelegateCommand(
                    string.Empty,
                    () =>
                    {
                        // paste can create new elements, e.g. when adding constantsources to keep math chains in order -> do not restore previous links in that case
                        restorePreviouslinksCache = UseRestorePreviousLinksCache();
                        suppressNotifyModelObservers = ((Box) mBox).SuppressNotifyModelObservers();
                    },
                    () =>
                    {
                        restorePreviouslinksCache.Dispose();
                        suppressNotifyModelObservers.Dispose();
                    }),
                pasteCmd,
                new DelegateCommand(
                    string.Empty,
                    () =>
                    {
                        restorePreviouslinksCache.Dispose();
                        suppressNotifyModelObservers.Dispose();
                    },
                    () =>
                    {
                        restorePreviouslinksCache = UseRestorePreviousLinksCache();
                        suppressNotifyModelObservers = ((Box) mBox).SuppressNotifyModelObservers();
                    })
            };

            // The paste is bracketed like a deletion, with the restore-links cache and observer
            // suppression open around the paste command in both directions.
            var actionList = new CmdActionList(commandList, description);
            CmdStack.add(actionList);
        }

        public virtual void setPropsToLinkedElement(BoxElement element)
        {
        }

        public virtual BoxElement getLinkedElement(sId IdCard)
        {
            // The id is passed up unchanged until an ancestor overrides this lookup.
            if (Parent != null)
            {
                return mParent.getLinkedElement(IdCard);
            }

            return null;
        }

        public virtual void linkChanged(BoxElement linkedElement, LinkAction linkAction)
        {
        }

        protected internal virtual void removeAllLinks(BoxElement element)
        {
            // Bubbles up so the ancestor that owns the links removes those of this element.
            if (Parent != null)
            {
                mParent.removeAllLinks(element);
            }
        }

        /// <summary>
        /// Hides all properties when data is not visible. Every browsable writable property is
        /// wrapped read-only.
        /// </summary>
        protected virtual PropertyDescriptorCollection prepareProperties()
        {
            // Descriptors are taken by type, not by instance, so this override is not called again
            // through TypeDescriptor.
            PropertyDescriptorCollection collection = TypeDescriptor.GetProperties(GetType());
            var descriptors = new List<PropertyDescriptor>();

            // The master shortcut applies, because checkLicense is true.
            bool dataVisible = isDataVisible(true);

            for (int i = 0; i < collection.Count; i++)
            {
                PropertyDescriptor pd = collection[i];
                // When the data is not visible, no descriptor passes, so the grid shows an empty
                // list.
                if (dataVisible && pd.IsBrowsable) // attribute browsable can be overwritten
                {
                    descriptors.Add(pd);
                    if (pd.IsReadOnly == false)
                    {
                        // The array is one longer than the original attributes, and its last slot
                        // holds ReadOnly(true).
                        Attribute[] attribs = new Attribute[pd.Attributes.Count + 1];
                        pd.Attributes.CopyTo(attribs, 0);
                        attribs[attribs.Length - 1] = new ReadOnlyAttribute(true);
                        // The plain descriptor just added is replaced by the read-only wrapper, so
                        // each property appears once.
                        descriptors.RemoveAt(descriptors.Count - 1);
                        descriptors.Add(new ReadOnlyPropertyDescriptor(pd, attribs));
                    }

                    UITypeEditor uiTypeEditor = pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
                    if (uiTypeEditor != null)
                    {
                        Attribute[] attribs = new Attribute[pd.Attributes.Count];
                        pd.Attributes.CopyTo(attribs, 0);
                        for (int a = attribs.Length - 1; a >= 0; a--)
                        {
                            if (attribs[a].GetType() == typeof(EditorAttribute))
                            {
                                attribs[a] = new EditorAttribute(typeof(ReadOnlyTypeEditor), typeof(UITypeEditor));
                            }
                        }
                    }
                }
            }

            // Only the collected descriptors are returned; the original collection is not changed.
            PropertyDescriptor[] pds = descriptors.ToArray();
            return new PropertyDescriptorCollection(pds);
        }

        private void removeBoxElement()
        {
            // The check is repeated because removeAllLinks may run code that detaches the element.
            if (Parent != null)
            {
                removeAllLinks(this);
                if (Parent != null)
                {
                    mParent.mChildElements.Remove(this);
                }
                removedBoxElement(this);
            }
            // The parent fields are cleared even for an element that was already detached.
            mParentId = sId.Empty;
            mParent = null;
        }

        public virtual void freeResources()
        {
            // Children are freed from the end; the base releases nothing of its own.
            for (int i = mChildElements.Count - 1; i >= 0; i--)
            {
                mChildElements[i].freeResources();
            }
        }

        public virtual int SortByElement(BoxElement element)
        {
            // Equal names are ordered by id, so sorting is deterministic for elements with the
            // same name.
            if (Name != null && Name.Equals(element.Name))
            {
                return Id.CompareTo(element.Id);
            }
            // Logical comparison treats digit runs as numbers, so "Ch2" sorts before "Ch10".
            return GardeVik.Win32.Interop.StrCmpLogicalW(Name, element.Name);
        }

        public virtual void recreateResources()
        {
            // The extra action runs before the children are rebuilt.
            AdditionalRecreateResourcesLogic?.Invoke();

            for (int i = mChildElements.Count - 1; i >= 0; i--)
            {
                mChildElements[i].recreateResources();
            }
        }

        public double getQuantisation()
        {
            // For a linear conversion raw × 0.1 + 5, this gives |5.2 − 5.1| = 0.1, the change for
            // one raw step.
            return Math.Abs(toPhysical(2) - toPhysical(1));
        }

        public void add2MissingLinkLabels(BoxElement element)
        {
            // Only Source and Target elements (enum values below None) keep missing links.
            if (getLinkType() < LinkType.None)
            {
                return;
            }

            // The set is created on first use.
            if (mMissingLinks == null)
            {
                mMissingLinks = new HashSet<MissingLink>();
            }

            // A set ignores duplicates, so recording the same element twice adds nothing.
            mMissingLinks.Add(new MissingLink(element));
        }

        public void RemoveMissingLinkLabel(BoxElement element)
        {
            // A null element is ignored instead of throwing.
            if (mMissingLinks == null || element == null)
            {
                return;
            }

            // Removes both label forms, the one built from name and device and the one built from
            // the element.
            mMissingLinks.Remove(element.createMissingLink());
            // The label built from the element itself is removed too.
            mMissingLinks.Remove(new MissingLink(element));

            // An emptied set goes back to null, so the MissingLinks getter and saving both see
            // none.
            if (mMissingLinks.Count == 0)
            {
                mMissingLinks = null;
            }
        }

        public bool tryLinkWith(BoxElement element)
        {
            // Nothing is linked here; the result only says whether this element waits for the
            // given one.
            if (mMissingLinks == null || getLinkType() < LinkType.None)
            {
                return false;
            }

            // The label is built from the element the same way add2MissingLinkLabels builds it.
            var missingLinkToSearchFor = new MissingLink(element);
            if (mMissingLinks.Contains(missingLinkToSearchFor))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns an undoable command instead of changing the set now. Nothing is returned when no
        /// missing link matches.
        /// </summary>
        public IEnumerable<ICmd> RemoveLinkFromMissingLinkList(BoxElement element)
        {
            // Being an iterator, none of this runs until the caller enumerates the result.
            if (mMissingLinks == null)
            {
                yield break;
            }

            // The label is built once and captured, so undo re-adds exactly what execute removed.
            MissingLink missingLinkToRemove = new MissingLink(element);
            if (mMissingLinks.Contains(missingLinkToRemove))
            {
                yield return new DelegateCommand(string.Empty,
                    () =>
                    {
                        // Execute removes the label and resets an emptied set to null.
                        mMissingLinks.Remove(missingLinkToRemove);
                        if (mMissingLinks.Count == 0)
                        {
                            mMissingLinks = null;
                        }
                    },
                    () =>
                    {
                        // Undo recreates the set if execute had set it to null.
                        if (mMissingLinks == null)
                        {
                            mMissingLinks = new HashSet<MissingLink>();
                        }

                        mMissingLinks.Add(missingLinkToRemove);
                    });
            }
        }

        /// <summary>
        /// Throws NameValidationException. Child names derived from this name must also be free.
        /// </summary>
        public void ValidateName(string newName, BoxElement parent)
        {
            // With validation switched off, any name is accepted.
            if (!NameValidationEnabled)
            {
                return;
            }

            Conversion.ValidateName(newName, !NameCanNotBeReservedName, NameValidationType);

            // The math constants are taken from mBox, and only when it is a Box.
            if (NameCanNotBeReservedName && mBox is Box box && box.MathConstants.Contains(newName))
            {
                throw new NameValidationException(App.Properties.Resources.strElementNameCannotMatchTheNameOfAMathConstant);
            }

            // The set holds the new name and any names derived from it for child elements.
            var newNames = new HashSet<string> { newName };
            if (this is IChildNamesDependency childNamesDependency)
            {
                newNames.UnionWith(childNamesDependency.GetChildNamesWithName(newName));
            }

            // Names taken in the unique region, leaving out this element.
            var names = GetNamesForUniqueCheck(parent);

            foreach (var name in newNames)
            {
                if (names.Contains(name))
                {
                    throw new NameValidationException(App.Properties.Resources.strNameNotUnique);
                }
            }
        }

        public string GetValidName(string newName, BoxElement parent)
        {
            // With validation switched off, the name is kept as given.
            if (!NameValidationEnabled)
            {
                return newName;
            }

            // The name is made valid first, then unique, so the suffix is added to the converted
            // form.
            var validName = GetValidName(newName);
            return GetUniqueName(validName, parent);
        }

        protected virtual BoxElement GetNameUniqueRegion(BoxElement parent)
        {
            // The region defaults to the parent passed in, otherwise this element's own parent.
            return parent ?? Parent;
        }

        /// <summary>
        /// An empty name becomes "_unnamed_", and a reserved name gets a trailing "_" before
        /// conversion.
        /// </summary>
        private string GetValidName(string newName)
        {
            // A null name is treated like an empty one.
            string validName = newName;

            if (string.IsNullOrEmpty(validName))
            {
                validName = "_unnamed_";
            }

            // Reserved names and math constants get "_" appended, so a reserved name N becomes
            // "N_".
            if (NameCanNotBeReservedName && (FormulaEvaluator.isReservedName(validName)
                || ((Box)mBox).MathConstants.Contains(validName)))
            {
                validName += "_";
            }

            // Identifier conversion runs after the reserved-name suffix, so it sees the already
            // suffixed name.
            if (NameValidationType == Common.NameValidationType.Identifier)
            {
                validName = Conversion.BuildValidIdentifier(validName);
            }

            if (NameValidationType == Common.NameValidationType.Text)
            {
                validName = Conversion.BuildValidTextWithoutHash(validName);
            }

            return validName;
        }

        private ISet<string> GetNamesForUniqueCheck(BoxElement parent)
        {
            // Names are taken from siblings that share this element's uniqueness kind.
            if (NameUniqueType == NameUniqueType.OwnChildLevel)
            {
                return GetUniqueRegionNames(parent, node => node.NameUniqueType == NameUniqueType);
            }

            if (NameUniqueType == NameUniqueType.OwnChildLevelThisType)
            {
                // Names are taken only from siblings of exactly the same runtime type.
                return GetUniqueRegionNames(parent, node => node.GetType() == GetType());
            }

            // Names are not required to be unique, so nothing can clash.
            if (NameUniqueType == NameUniqueType.None)
            {
                return new HashSet<string>();
            }

            // Any other kind searches the whole box for elements whose region overlaps this one.
            return GetUniqueRegionNames(parent);
        }

        /// <summary>
        /// Counts up a numeric suffix until the name and its derived child names are free. For
        /// example "Ch_2" tries "Ch_1", then "Ch_2", then "Ch_3". A name whose last part after the
        /// delimiter is not a number gets a new suffix: "Ch" becomes "Ch_1".
        /// </summary>
        private string GetUniqueName(string newName, BoxElement parent)
        {
            var namesToCheck = new HashSet<string>();
            // The taken names are collected once and reused for every candidate.
            var names = GetNamesForUniqueCheck(parent);

            var childNamesDependency = this as IChildNamesDependency;
            // A candidate is free only if neither it nor any name derived from it is taken.
            bool IsNameFree(string nameToCheck)
            {
                namesToCheck.Clear();
                namesToCheck.Add(nameToCheck);

                if (childNamesDependency != null)
                {
                    namesToCheck.UnionWith(childNamesDependency.GetChildNamesWithName(nameToCheck));
                }

                return namesToCheck.All(name => !names.Contains(name));
            }

            // Most names are free at once and return unchanged.
            if (IsNameFree(newName))
            {
                return newName;
            }

            var delimiter = NameDelimiter;
            int delimiterIndex = 1;

            // With "Ch_" the delimiter is last and no suffix follows, so the result becomes
            // "Ch_1".
            var pos = newName.LastIndexOf(delimiter);

            if (pos < 0)
            {
                pos = newName.Length;
            }
            else
            {
                int lastIndex = pos + 1;
                if (newName.Length > lastIndex)
                {
                    var endOfName = newName.Substring(lastIndex, newName.Length - lastIndex);

                    // A suffix that is not a whole number, such as "A_b" or one too large for int,
                    // is kept, and a new suffix is appended: "A_b_1".
                    if (!int.TryParse(endOfName, out _))
                    {
                        pos = newName.Length;
                    }
                }
            }

            var stringOccurrence = newName;

            while (true)
            {
                // pos stays fixed, so each try rebuilds from the same prefix: "Ch_1", "Ch_2" and
                // so on.
                stringOccurrence = $"{stringOccurrence.Substring(0, pos)}{delimiter}{delimiterIndex}";

                if (IsNameFree(stringOccurrence))
                {
                    return stringOccurrence;
                }

                delimiterIndex++;
            }
        }

        private ISet<string> GetUniqueRegionNames(BoxElement parent)
        {
            var names = new HashSet<string>();
            // Searching starts from mBox, so regions anywhere in the box are looked at.
            var uniqueRegion = GetNameUniqueRegion(parent);

            if (uniqueRegion != null)
            {
                // The passed parent is used to test overlap, while the walk itself starts at the
                // box.
                GetUniqueRegionNames(names, parent, uniqueRegion, mBox);
            }

            return names;
        }

        /// <summary>
        /// Collects names of elements with the same uniqueness kind whose region overlaps this one,
        /// searching from the whole box downward.
        /// </summary>
        private void GetUniqueRegionNames(ISet<string> names, BoxElement parent, BoxElement uniqueRegion, BoxElement element)
        {
            foreach (BoxElement child in element.ChildElements)
            {
                // This element and its whole subtree are skipped, because the recursion below sits
                // inside this check.
                if (child != this)
                {
                    if (child.NameUniqueType == NameUniqueType)
                    {
                        // The child's region is worked out with its tree parent, just as it would
                        // be for the child itself.
                        var childRegion = child.GetNameUniqueRegion(element);

                        // Names are shared when both regions are the same, or one region contains
                        // the other's starting point.
                        if (childRegion == uniqueRegion
                            || IsInsideUniqueRegion(parent, childRegion)
                            || IsInsideUniqueRegion(element, uniqueRegion))
                        {
                            if (!names.Contains(child.Name))
                            {
                                names.Add(child.Name);
                            }

                            // Names derived from the child's name for its children are taken as
                            // well.
                            if (child is IChildNamesDependency childNamesDependency)
                            {
                                names.UnionWith(childNamesDependency.GetChildNamesWithName(child.Name));
                            }
                        }
                    }

                    // Every other subtree is searched, whatever the child's own kind.
                    GetUniqueRegionNames(names, parent, uniqueRegion, child);
                }
            }
        }

        private ISet<string> GetUniqueRegionNames(BoxElement parent, Func<BoxElement, bool> isUniqueRegionElement)
        {
            var names = new HashSet<string>();

            // With neither a passed parent nor an own parent, there are no siblings and the set
            // stays empty.
            if (((parent ?? Parent)?.ChildElements ?? null) is { } siblings)
            {
                foreach (var child in siblings)
                {
                    // This element is skipped, so renaming it to its current name is not a clash.
                    if (child != this && isUniqueRegionElement(child))
                    {
                        if (!names.Contains(child.Name))
                        {
                            names.Add(child.Name);
                        }

                        if (child is IChildNamesDependency childNamesDependency)
                        {
                            names.UnionWith(childNamesDependency.GetChildNamesWithName(child.Name));
                        }
                    }
                }
            }

            return names;
        }

        private static bool IsInsideUniqueRegion(BoxElement parent, BoxElement uniqueRegion)
        {
            // True when uniqueRegion is parent or any ancestor of it; a null parent gives false.
            for (var element = parent; element != null; element = element.Parent)
            {
                if (element == uniqueRegion)
                {
                    return true;
                }
            }

            return false;
        }

        public virtual void BeforeCopySingleExecute()
        {
        }

        public IEnumerable<BoxElement> GetAncestors()
        {
            // Nearest ancestor first. The sequence is lazy, so it reads Parent as it goes.
            var current = Parent;

            while (current != null)
            {
                yield return current;
                current = current.Parent;
            }
        }

        public BoxElement GetFirstExportableElement()
        {
            // Returns this element if it can export, else the nearest exporting ancestor, or null.
            return canExport() ? this : GetAncestors().FirstOrDefault(e => e.canExport());
        }

        public string GetFullName()
        {
            // Root first, each name followed by its id in parentheses, joined with "/".
            return string.Join(
                "/",
                GetAncestors().Reverse().Concat(new[] {this}).Select(be => $"{be.Name}({be.Id})")
            );
        }

        /// <summary>
        /// Equal values do nothing and return false. While deserializing, no notifications are
        /// sent.
        /// </summary>
        private protected virtual bool SetValue<T>(ref T field, T value, bool isName = false)
        {
            // The static Equals handles null on either side and compares value types by value.
            if (Equals(field, value))
            {
                return false;
            }

            field = value;

            // While loading, the value is stored and reported as changed without any notification.
            if (IsDeserializing)
            {
                return true;
            }

            // Name changes go through the name notification instead of the value one.
            if (isName)
            {
                changedBoxElementName(new[] { this });
            }
            else
            {
                changedBoxElementValue(new[] { this });
            }

            return true;
        }

        /// <summary>
        /// When the value is not explicit, a reference child is created or reused and linked to the
        /// channel variable. When it becomes explicit, any existing reference child is removed.
        /// </summary>
        private protected bool SetValue(ref ValueOrVariableReference field, ValueOrVariableReference value)
        {
            // While loading, no reference child is created or removed; only the field is set.
            if (IsDeserializing)
            {
                return SetValue<ValueOrVariableReference>(ref field, value);
            }

            var variableReference = value.GetChannelVariableReference();

            if (value.IsExplicit)
            {
                if (variableReference != null)
                {
                    // The reference child is removed from the value's own parent.
                    value.Parent.removeBoxElement(new[] { variableReference });
                }
            }
            else
            {
                // An existing reference child is reused; a new one is created only when it is
                // missing.
                if (variableReference == null)
                {
                    variableReference = new SimpleReference()
                    {
                        Name = value.VariableReferenceIdentifier
                    };
                    // AddBoxElement gives the new reference an id, a unique name and a
                    // restore-links pass.
                    value.Parent.AddBoxElement(variableReference, false);
                }

                // The target variable is looked up after the reference exists.
                var channelVariable = value.GetChannelVariableOrNullIfExplicit();

                variableReference.SetLink(channelVariable);
            }

            // The reference child is adjusted before the equality check, so that work happens even
            // when the stored value turns out equal.
            return SetValue<ValueOrVariableReference>(ref field, value);
        }

        // This Method needs to remain without ConfigurationChanged() to not trigger double DeviceConfigurationChanged() calls
        private protected bool SetValue<T>(ref T field, T value, DeviceConfigPart deviceConfigPart, bool callConfigChanged = false)
        {
            // SetValue sends the value-changed notification first; the device notification follows
            // below.
            bool hasBeenChanged = SetValue(ref field, value);
            if (!hasBeenChanged || IsDeserializing)
            {
                return hasBeenChanged;
            }

            // Only after a real change outside loading is the device told which configuration part
            // changed.
            deviceConfigurationChanged(deviceConfigPart);

            if (callConfigChanged)
            {
                configurationChanged();
            }

            return true;
        }

        // This Method needs to remain without ConfigurationChanged() to not trigger double DeviceConfigurationChanged() calls
        private protected bool SetValue(ref ValueOrVariableReference field, ValueOrVariableReference value, DeviceConfigPart deviceConfigPart, bool callConfigChanged = false)
        {
            // The reference-aware SetValue runs first, so the reference child is in place before
            // the device is told.
            bool hasBeenChanged = SetValue(ref field, value);
            if (!hasBeenChanged || IsDeserializing)
            {
                return hasBeenChanged;
            }

            deviceConfigurationChanged(deviceConfigPart);

            if (callConfigChanged)
            {
                configurationChanged();
            }

            return true;
        }

        public bool IsVisibleOnTree()
        {
            // Both ProjectView bits must be set; a partial match does not count.
            return (getVisibilityType() & VisibilityType.ProjectView) == VisibilityType.ProjectView;
        }

        /// <summary>
        /// Hook for ProcessDeletion; None means no objection.
        /// </summary>
        protected internal virtual DialogResult onHandleDelete(BoxElementList selectedElements) => DialogResult.None;

        /// <summary>
        /// ProcessDeletion asks for onHandleDelete only on elements that return true here.
        /// </summary>
        protected internal virtual bool supportsHandleDelete() => false;

        /// <summary>
        /// The math source model shows DisplayName, not Name.
        /// </summary>
        string MathSourceChannelModel.Name => DisplayName;
        /// <summary>
        /// The model id is the raw numeric id without conversion.
        /// </summary>
        uint MathSourceChannelModel.BoxModelId => Id.Id;
        bool MathSourceChannelModel.IsVehicleSourceChannel => !isChild(getDevice());
        /// <summary>
        /// True only for a pin channel that reports a verbal conversion.
        /// </summary>
        bool MathSourceChannelModel.IsVerbalConversion => this is PinChannelMsi pinChannel && pinChannel.isVerbalConversion();
        /// <summary>
        /// Null when the element has no device.
        /// </summary>
        string MathSourceChannelModel.ParentDeviceName => getDevice()?.Name;
        string MathSourceChannelModel.ToolTipString => GetToolTipString();

        public struct DisplayBrightness : ICloneable
        {
            /// <summary>
            /// Every instance made by a constructor holds 15 LED values.
            /// </summary>
            private const int mLEDCount = 15;
            /// <summary>
            /// A default struct value has a null LED array; only the constructors allocate one.
            /// </summary>
            private byte[] mLEDsBrightness;
            private byte mBrightness;

            public static DisplayBrightness[] getDefaultBrightnessList()
            {
                List<DisplayBrightness> list = new List<DisplayBrightness>();
                // Levels 5 down to 1 use 19 per step, and the last level is 1: 95, 76, 57, 38, 19,
                // 1.
                int step = 19;
                for (int level = 5; level >= 0; level--)
                {
                    list.Add(new DisplayBrightness((byte)(level == 0 ? 1 : level * step)));
                }

                return list.ToArray();
            }

            /// <summary>
            /// Every LED starts at the overall brightness.
            /// </summary>
            public DisplayBrightness(byte InitBrightness)
            {
                mBrightness = InitBrightness;
                mLEDsBrightness = new byte[mLEDCount];
                for (int i = 0; i < mLEDCount; i++)
                {
                    mLEDsBrightness[i] = InitBrightness;
                }
            }

            public DisplayBrightness(byte brightness, byte[] ledBrightness)
            {
                mBrightness = brightness;
                // The array is copied so that clones do not share LED values.
                mLEDsBrightness = (byte[])ledBrightness.Clone();
            }

            public object Clone()
            {
                // Goes through the copying constructor, so the clone gets its own LED array.
                return new DisplayBrightness(mBrightness, mLEDsBrightness);
            }

            public byte[] LEDsBrightness
            {
                get => mLEDsBrightness;
                // The setter stores the array reference without copying it.
                set => mLEDsBrightness = value;
            }

            public byte Brightness
            {
                get => mBrightness;
                set => mBrightness = value;
            }
        }

        public sealed class DeviceDataType
        {
            public string MSDVersion = string.Empty;
            public string Serial = string.Empty;
            public string BNumber = string.Empty;
            public string EPK = string.Empty;
            public string OperatingTime = string.Empty;
            public string ProgVersionName = string.Empty;
            public string DataVersionName = string.Empty;
            public string MaxTemperature = string.Empty;
            public string Info = string.Empty;

            public DeviceDataType()
            {
            }

            public void reset()
            {
                // Every field is reset to an empty string in one chained assignment.
                MSDVersion = Serial = BNumber = EPK = OperatingTime = ProgVersionName = DataVersionName = MaxTemperature = Info = string.Empty;
            }

            public string getDeviceID()
            {
                // Device id is BNumber followed by Serial, e.g. "B12" + "345" gives "B12345".
                return BNumber + Serial;
            }
        };

        private sealed class OrderIndexRelationalComparer : Comparer<BoxElement>
        {
            public override int Compare(BoxElement x, BoxElement y)
            {
                // Reference equality comes first, so an element compares equal to itself without
                // reading orderIndex.
                if (x == y)
                {
                    return 0;
                }

                // Null sorts before any element.
                if (y == null)
                {
                    return 1;
                }

                if (x == null)
                {
                    return -1;
                }

                // Elements without a saved order keep -1 and sort before those that have one.
                return x.orderIndex.CompareTo(y.orderIndex);
            }
        }

        /// <summary>
        /// The numeric values are fixed explicitly; MapBoxElementForegroundColor maps each one to a
        /// colour.
        /// </summary>
        public enum BoxElementForegroundColor
        {
            Regular = 0,
            Protected = 1,
            Invisible = 2,
            DataInvisible = 3
        }

        public static string getPropertyPrintName(PropertyDescriptor pd)
        {
            if (pd == null)
            {
                return string.Empty;
            }

            // Properties without a PrintAttribute, or with Print false, have no print name.
            PrintAttribute printAttribute = pd.Attributes[typeof(PrintAttribute)] as PrintAttribute;

            if (printAttribute == null || (printAttribute.Print == false))
            {
                return string.Empty;
            }

            // An empty print name falls back to the descriptor's display name.
            string propertyName = printAttribute.PrintName;

            if (string.IsNullOrEmpty(propertyName))
            {
                propertyName = pd.DisplayName;
            }

            return propertyName;
        }

        public static string getPropertyValueString(PropertyDescriptor pd, BoxElement be)
        {
            // Hidden data, a missing descriptor or a missing element all give an empty cell.
            if (pd == null || be == null || !(be.isDataVisible(true)))
            {
                return string.Empty;
            }

            PrintAttribute printAttribute = pd.Attributes[typeof(PrintAttribute)] as PrintAttribute;

            if (printAttribute == null || (printAttribute.Print == false))
            {
                return string.Empty;
            }

            object val = pd.GetValue(be);

            if (val == null)
            {
                return string.Empty;
            }

            // The attribute turns the value into text with the property's type converter.
            return printAttribute.Convert(val, pd.Converter);
        }

        public static string getHTMLImageRepresentation(string imageFile, string name)
        {
            // A relative path is checked against the current working directory; a missing image
            // shows the name alone.
            if (File.Exists(imageFile) == false)
            {
                return name;
            }
            else
            {
                // The resource format receives the image path first and the name second.
                return string.Format(App.Properties.Resources.strHTMLImageTable, imageFile, name);
            }
        }

        public static string buildHTMLTableHeader(params string[] args)
        {
            StringBuilder htmlRep = new StringBuilder();
            // For ("A", "B") this gives "<tr><th>A</th><th>B</th></tr>".
            htmlRep.Append("<tr>");
            for (int i = 0; i < args.Length; i++)
            {
                htmlRep.AppendFormat("<th>{0}</th>", args[i]);
            }
            htmlRep.Append("</tr>");

            return htmlRep.ToString();
        }

        public static string buildHTMLTableRow(params string[] args)
        {
            StringBuilder htmlRep = new StringBuilder();
            // Same shape as the header row, with td cells instead of th.
            htmlRep.Append("<tr>");
            for (int i = 0; i < args.Length; i++)
            {
                htmlRep.AppendFormat("<td>{0}</td>", args[i]);
            }
            htmlRep.Append("</tr>");

            return htmlRep.ToString();
        }

        [Browsable(false), DefaultValue(true)]
        public bool Print
        {
            get => mPrint;
            // Setting a value also sets all children. Setting it true marks every ancestor for
            // printing too, so a printed element is never hidden by an unprinted parent.
            set
            {
                // An unchanged value returns early, so no cascade runs.
                if (mPrint == value)
                {
                    return;
                }

                mPrint = value;
                // While loading, only this element's flag changes; children and ancestors are not
                // touched.
                if (IsDeserializing)
                {
                    return;
                }

                // Each child's own setter cascades further down.
                for (int i = mChildElements.Count - 1; i >= 0; i--)
                {
                    mChildElements[i].Print = value;
                }

                if (mPrint == true && Parent != null)
                {
                    mParent.setPrintNonRecursive(mPrint);
                }
            }
        }

        private void setPrintNonRecursive(bool print)
        {
            mPrint = true;
            if (Parent != null)
            {
                mParent.setPrintNonRecursive(print);
            }
        }

        /// <summary>
        /// Indeterminate when this element prints but some descendant does not.
        /// </summary>
        public CheckState isPrint()
        {
            // For example, this element printing with one child not printing gives Indeterminate.
            if (mPrint == true)
            {
                for (int i = mChildElements.Count - 1; i >= 0; i--)
                {
                    CheckState cs = mChildElements[i].isPrint();
                    if (cs != CheckState.Checked)
                    {
                        return CheckState.Indeterminate;
                    }
                }
            }

            // A non-printing element is Unchecked whatever its children say.
            if (mPrint == false)
            {
                return CheckState.Unchecked;
            }

            return CheckState.Checked;
        }

        public virtual PrintType getPrintType()
        {
            return PrintType.Standard;
        }

        /// <summary>
        /// Only properties with a PrintAttribute whose Print is true are collected.
        /// </summary>
        public virtual PropertyDescriptorCollection getPrintProperties()
        {
            List<PropertyDescriptor> printPropertiesList = new List<PropertyDescriptor>();
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(GetType());
            foreach (PropertyDescriptor pd in pdc)
            {
                PrintAttribute printAttribute = pd.Attributes[typeof(PrintAttribute)] as PrintAttribute;
                // The descriptors come from the type, not from this instance, so no visibility
                // filter applies here.
                if (printAttribute != null && printAttribute.Print == true)
                {
                    printPropertiesList.Add(pd);
                }
            }

            return new PropertyDescriptorCollection(printPropertiesList.ToArray());
        }

        public virtual void getHTMLSequence(StringBuilder htmlSequence)
        {
            // Non-printing elements and ones with visibility type None produce no HTML, and
            // neither do their subtrees.
            if (mPrint == false || getVisibilityType() == VisibilityType.None)
            {
                return;
            }

            PrintType printType = getPrintType();

            // PrintType.Ignore also skips the whole subtree.
            if (printType == PrintType.Ignore)
            {
                return;
            }

            StringBuilder children = new StringBuilder();

            switch (printType)
            {
                case PrintType.Standard:
                case PrintType.BoxContainer:
                    // Children are printed sorted by their sort strings, not in tree order.
                    List<BoxElement> tempChilds = new List<BoxElement>(mChildElements);
                    tempChilds.Sort(boxElementCompare);
                    foreach (BoxElement be in tempChilds)
                    {
                        be.getHTMLSequence(children);
                    }
                    break;
                // Table containers render their children as one table instead of nested blocks.
                case PrintType.TableContainer:
                    getHTMLChildElementsTableRepresentation(children);
                    break;
            }

            // Containers that have no printable children are left out completely.
            if (printType >= PrintType.BoxContainer && children.Length == 0)
            {
                return;
            }

            // Each element becomes a div with its own representation, followed by its children.
            htmlSequence.Append("<div>");
            getHTMLRepresentation(htmlSequence);
            if (children.Length > 0)
            {
                htmlSequence.AppendLine("<br>");
                htmlSequence.Append(children);
            }
            htmlSequence.Append("</div>");
            // A line break is added after every block except the box's first child.
            if (this != mBox.ChildElements[0])
            {
                htmlSequence.Append("<br>");
            }
        }

        public virtual void getHTMLRepresentation(StringBuilder htmlRepresentation)
        {
            // The name part shows the type image when one exists.
            htmlRepresentation.Append(getHTMLNameRepresentation());

            StringBuilder propRep = new StringBuilder();
            getHTMLPropertiesRepresentation(propRep, false);
            if (propRep.Length > 0)
            {
                // Properties are separated from the name by a blank line.
                htmlRepresentation.Append("<br><br>" + propRep?.ToString());
            }
        }

        public virtual void getHTMLChildElementsTableRepresentation(StringBuilder htmlRepresentation)
        {
            // The children are passed as a fresh list, so sorting inside does not touch the tree.
            getHTMLTableRepresentation(mChildElements.ToArray().ToList(), htmlRepresentation);
        }

        public virtual void getHTMLTableRepresentation(List<BoxElement> childElements, StringBuilder htmlRepresentation)
        {
            List<BoxElement> sortedBoxElements = new List<BoxElement>(childElements);
            // Elements with visibility type None are dropped before anything is counted.
            removeInvisibleObjectsFromList(sortedBoxElements);
            if (sortedBoxElements.Count == 0)
            {
                return;
            }
            // Rows are ordered by sort string, as in getHTMLSequence.
            sortedBoxElements.Sort(boxElementCompare);

            // Column headers are the union of the print properties of every element type in the
            // table, in the order they are first seen. Cells for properties a type does not have
            // stay empty.
            HashSet<Type> typeHash = new HashSet<Type>();
            Dictionary<string, string> propertyNamesDict = new Dictionary<string, string>();

            bool nestedTables = false;
            string childTableHeadRep = string.Empty;

            foreach (BoxElement be in sortedBoxElements)
            {
                PrintType printType = be.getPrintType();

                // Non-printing and ignored elements add neither columns nor rows.
                if (!be.Print || printType == PrintType.Ignore)
                {
                    continue;
                }

                Type beType = be.GetType();
                // Each runtime type adds its print properties once, in the order the types are
                // first seen.
                if (typeHash.Contains(beType) == false)
                {
                    foreach (PropertyDescriptor pd in be.getPrintProperties())
                    {
                        string printName = getPropertyPrintName(pd);

                        // Property names are the keys, so two types with a property of the same
                        // name share one column.
                        if (propertyNamesDict.ContainsKey(pd.Name) == false)
                        {
                            propertyNamesDict[pd.Name] = printName;
                        }
                    }

                    typeHash.Add(beType);
                }
                // childTableHeadRep is overwritten by each table container that has children, so
                // the column title comes from the last one in sort order.
                if (be.ChildElements.Count > 0 && printType == PrintType.TableContainer)
                {
                    nestedTables = true;
                    // The nested column is titled with the type name of that container's first
                    // child.
                    childTableHeadRep = be.ChildElements[0].getTypeName();
                }
            }

            StringBuilder tableRows = new StringBuilder();

            foreach (BoxElement be in sortedBoxElements)
            {
                PrintType printType = be.getPrintType();

                if (!be.Print || printType == PrintType.Ignore)
                {
                    continue;
                }
                // Table containers without children produce no row.
                if (printType == PrintType.TableContainer && be.ChildElements.Count == 0)
                {
                    continue;
                }

                tableRows.Append("<tr>");

                tableRows.Append("<td>" + be.getHTMLNameRepresentation() + "</td>");

                PropertyDescriptorCollection printProperties = be.getPrintProperties();

                // Cells follow the column order, one per known property name.
                foreach (string propName in propertyNamesDict.Keys)
                {
                    // A property the element lacks gives a null descriptor, and so an empty cell.
                    PropertyDescriptor pd = printProperties.Find(propName, false);
                    tableRows.Append("<td>" + getPropertyValueString(pd, be) + "</td>");
                }

                // Table containers get a nested table in the last column.
                if (nestedTables && printType == PrintType.TableContainer)
                {
                    tableRows.Append("<td>");
                    be.getHTMLTableRepresentation(be.ChildElements.ToList(), tableRows);
                    tableRows.Append("</td>");
                }

                tableRows.Append("</tr>");
            }

            // Without rows, not even the header is written.
            if (tableRows.Length == 0)
            {
                return;
            }

            // Table start and end markup come from resource strings.
            htmlRepresentation.Append(App.Properties.Resources.strHTMLTableStart);

            htmlRepresentation.Append("<tr>");

            htmlRepresentation.Append("<th>Name</th>");

            foreach (string pName in propertyNamesDict.Values)
            {
                htmlRepresentation.Append("<th>" + pName + "</th>");
            }
            // The extra header matches the nested cell added to the table container rows.
            if (nestedTables)
            {
                htmlRepresentation.Append("<th>" + childTableHeadRep + "</th>");
            }

            htmlRepresentation.Append("</tr>");

            htmlRepresentation.Append(tableRows);

            htmlRepresentation.Append(App.Properties.Resources.strHTMLCloseTable);
        }

        public virtual string getHTMLNameRepresentation()
        {
            return getHTMLNameRepresentation(-1);
        }

        protected string getHTMLNameRepresentation(int parentIndex)
        {
            // Type Channel with parentIndex 2 gives "Channel3.png"; -1 gives "Channel.png".
            string imageFile = string.Format("{0}{1}.png", GetType().Name,
                        (parentIndex > -1) ? (parentIndex + 1).ToString() : string.Empty);
            return getHTMLImageRepresentation(imageFile, Name);
        }

        public virtual void getHTMLPropertiesRepresentation(StringBuilder htmlRepresentation, bool embedded)
        {
            // Only print properties are listed, as name and value pairs.
            List<string[]> proplist = getPropertiesStringRepresentations();
            if (proplist.Count == 0)
            {
                return;
            }

            // Embedded tables get zero cell spacing and padding.
            htmlRepresentation.Append(embedded ? "<table cellspacing=\"0\" cellpadding=\"0\">" : "<table>");
            foreach (string[] s in proplist)
            {
                // Each row shows the name, " = " and the value.
                htmlRepresentation.Append("<tr><td>" + s[0] + "</td><td> = </td><td>" + s[1] + "</td></tr>");
            }
            htmlRepresentation.Append(App.Properties.Resources.strHTMLCloseTable);
        }

        public virtual List<string[]> getPropertiesStringRepresentations()
        {
            List<string[]> result = new List<string[]>();

            // Each entry is a two-element array: the print name and the value text, which is empty
            // when data is hidden.
            PropertyDescriptorCollection printProperties = getPrintProperties();
            foreach (PropertyDescriptor pd in printProperties)
            {
                result.Add(new[] { getPropertyPrintName(pd), getPropertyValueString(pd, this) });
            }

            return result;
        }
    }
}
