using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model.Devices;
using RaceCon.Model.LicenseRoles;
using RaceCon.Model.Vehicles;

namespace RaceCon.Model
{
    /// <summary>
    /// Root element of a project: holds the vehicles, all links between elements, the project-wide
    /// settings written to projectfile.xml and the IP conflict checks between devices.
    /// </summary>
    public sealed class Box : BoxElement, IBox, RaceCon.DeviceLayer.IAdminObserver
    {
        /// <summary>The administrator asks whether the project has a vehicle to put found devices in.</summary>
        bool RaceCon.DeviceLayer.IAdminObserver.isVehicleConfigured() => getDirectBoxElement<Vehicle>() != null;

        /// <summary>A found sensor box is configured when a device of the project has its PID.</summary>
        bool RaceCon.DeviceLayer.IAdminObserver.isDeviceConfigured(RaceCon.DeviceLayer.PhysicalPlatformSensorBox phyDevice) =>
            phyDevice != null && getBoxElementList<Device>().Any(d => (byte)d.PID == phyDevice.PID);

        private LinkDict mLinkList = new LinkDict();
        private int mSuppressNotifications;
        private readonly List<KeyValuePair<BoxElement[], BoxElementAction>> mSuppressedNotifications = new List<KeyValuePair<BoxElement[], BoxElementAction>>();
        private bool mIpConflictCheckEnabled = true;
        private bool mWorkOffline;

        public Box()
        {
        }

        /// <summary>
        /// The box of the opened project.
        /// </summary>
        public static Box Instance => mBox as Box;

        #region serialized project settings

        public override string Name
        {
            get => ProjectName;
            set { }
        }

        public Guid ProjectId { get; set; } = Guid.NewGuid();

        /// <summary>Version of the database layout the project was written with.</summary>
        public int DatabaseVersion { get; set; }

        public string VersionCreated { get; set; }

        public string VersionLastWritten { get; set; }

        /// <summary>
        /// Brings the elements of a project written by an older version up to date after loading or
        /// importing it; true when any element changed.
        /// </summary>
        public bool checkProjectLoadState(bool calledFromImport) =>
            CheckProjectLoadState(new Licensing.ApplicationVersion(VersionLastWritten), null, calledFromImport);

        public string LicenseNameReference { get; set; }

        public string LicenseVisibilityRolesA2L { get; set; }

        public string LicenseDataVisibilityRolesA2L { get; set; }

        /// <summary>Roles of the project's license.</summary>
        public ProjectRoles Roles { get; set; } = new ProjectRoles();

        /// <summary>Set on exported boxes only.</summary>
        public ExportInfo ExportInfo { get; set; }

        /// <summary>Ids of the elements chosen as export roots (export files only).</summary>
        public sId[] ExportedRootIDs { get; set; }

        /// <summary>Remembered DBC signal to channel assignments.</summary>
        public List<Signal> DBCSignals { get; set; } = new List<Signal>();

        /// <summary>
        /// Remembers the channel a DBC signal ("message-signal") was assigned to, in place of an
        /// earlier assignment of the same signal; the next import suggests it again.
        /// </summary>
        public void SetDBCSignal(string name, BoxElement channel)
        {
            DBCSignals.RemoveAll(s => s.Name == name);
            DBCSignals.Add(new Signal { Name = name, Device = channel.getDevice()?.Name, Channel = channel.Name });
        }

        /// <summary>Next id to hand out; written so that ids stay unique after reopening.</summary>
        public sId NextId
        {
            get => mNextId;
            set => mNextId = value;
        }

        /// <summary>Link list as written to the project file.</summary>
        public Link[] Links
        {
            get => mLinkList.ToArray();
            set
            {
                mLinkList = new LinkDict();
                foreach (Link link in value ?? new Link[0])
                {
                    mLinkList.addLink(link.Source, link.Target);
                }
            }
        }

        #endregion

        #region runtime state

        [XmlIgnore]
        public IBoxModel Model { get; set; }

        /// <summary>Math constants of the project; kept in their own file beside projectfile.xml.</summary>
        [XmlIgnore]
        public ConstantItemCollection MathConstants { get; set; } = new ConstantItemCollection();

        [XmlIgnore]
        public override LinkDict LinkList
        {
            get => mLinkList;
            set => mLinkList = value ?? new LinkDict();
        }

        /// <summary>While false, no model observer is notified of changes (they are not kept either).</summary>
        [XmlIgnore]
        public bool EnableNotifications { get; set; } = true;

        [XmlIgnore]
        public bool IsDirty
        {
            get => Model?.IsDirty ?? false;
            set
            {
                if (Model != null)
                {
                    Model.IsDirty = value;
                }
            }
        }

        [XmlIgnore]
        public bool WorkOffline
        {
            get => mWorkOffline;
            set => SetWorkOffline(value, false);
        }

        [XmlIgnore]
        public string ExpandedFilesPath => Model?.ExpandedFilesPath;

        [XmlIgnore]
        public string OpenProjectFileName => Model?.OpenProjectFileName;

        [XmlIgnore]
        public string ProjectName => string.IsNullOrEmpty(OpenProjectFileName)
            ? Resources.strNewProject
            : Path.GetFileNameWithoutExtension(OpenProjectFileName);

        /// <summary>
        /// Holds back model observer notifications until the returned token is disposed. Tokens
        /// nest; when the last one is disposed the observers hear the changes made meanwhile, in
        /// their order (a delete, paste or import reaches the views once it is done).
        /// </summary>
        public IDisposable SuppressNotifyModelObservers()
        {
            mSuppressNotifications++;
            bool disposed = false;
            return new DelegateDisposable(() =>
            {
                if (!disposed)
                {
                    disposed = true;
                    if (--mSuppressNotifications == 0)
                    {
                        var notifications = mSuppressedNotifications.ToList();
                        mSuppressedNotifications.Clear();
                        foreach (var notification in notifications)
                        {
                            Notify(notification.Key, notification.Value);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Switches all devices to offline (mock) or online communication.
        /// </summary>
        public void SetWorkOffline(bool workOffline, bool notify)
        {
            if (mWorkOffline == workOffline)
            {
                return;
            }
            mWorkOffline = workOffline;
            if (notify)
            {
                Model?.NotifyBoxElementObservers(new BoxElement[] { this }, BoxElementAction.ValueChanged);
            }
        }

        #endregion

        #region tree

        public override BoxElement getBox() => this;

        public override DocumentType getDocumentType() => DocumentType.Unknown;

        public override void changedBoxElementValue(BoxElement[] elements)
        {
            IsDirty = true;
            Notify(elements, BoxElementAction.ValueChanged);
        }

        // The tree's other changes reach the observers as their actions (the views switch on them).
        public override void addedBoxElement(BoxElement[] elements, bool isFromImport) => Notify(elements, isFromImport ? BoxElementAction.Imported : BoxElementAction.Added);

        public override void movedToBoxElement(BoxElement[] elements) => Notify(elements, BoxElementAction.MovedTo);

        public override void removedBoxElement(BoxElement[] elements) => Notify(elements, BoxElementAction.Removed);

        public override void changedBoxElementName(BoxElement[] elements) => Notify(elements, BoxElementAction.NameChanged);

        public override void changedBoxElementIndex(BoxElement[] elements) => Notify(elements, BoxElementAction.IndexChanged);

        public override void hiddenBoxElement(BoxElement[] elements) => Notify(elements, BoxElementAction.Hidden);

        public override void shownBoxElement(BoxElement[] elements) => Notify(elements, BoxElementAction.Shown);

        private void Notify(BoxElement[] elements, BoxElementAction action)
        {
            if (!EnableNotifications)
            {
                return;
            }
            if (mSuppressNotifications > 0)
            {
                mSuppressedNotifications.Add(new KeyValuePair<BoxElement[], BoxElementAction>(elements, action));
            }
            else
            {
                Model?.NotifyBoxElementObservers(elements, action);
            }
        }

        public override void selectedBoxElementSet(object sender, BoxElementSet elementSet)
        {
            Model?.notifyBoxElementsSelected(sender, elementSet, SelectionChangeMode.New);
        }

        public override void selectedBoxElement(object sender, BoxElement element) => selectedBoxElementSet(sender, new BoxElementSet(element));

        /// <summary>
        /// Removes the project's content, links and settings.
        /// </summary>
        public void clear()
        {
            foreach (BoxElement element in ChildElements.ToList())
            {
                element.freeResources();
            }
            ChildElements.Clear();
            mLinkList.Clear();
            DBCSignals.Clear();
            MathConstants = new ConstantItemCollection();
            ExportInfo = null;
            ExportedRootIDs = null;
        }

        /// <summary>
        /// Files the project's elements refer to, by file name in the project archive, mapped to their
        /// path below <paramref name="expandedFilesPath"/> in the form "\dir\file" the elements give
        /// and the archive writer takes. Files that do not exist are left out.
        /// </summary>
        public Dictionary<string, string> saveAndGetReferencedFiles(string expandedFilesPath)
        {
            var files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (BoxElement element in enumerate(this))
            {
                if (ReferenceEquals(element, this))
                {
                    continue;
                }
                foreach (string file in element.getReferencedFiles(expandedFilesPath) ?? new List<string>())
                {
                    string fullPath = file.StartsWith(expandedFilesPath, StringComparison.OrdinalIgnoreCase)
                        ? file : Path.Combine(expandedFilesPath, file.TrimStart('\\', '/'));
                    if (!File.Exists(fullPath))
                    {
                        continue;
                    }
                    string relative = fullPath.Substring(expandedFilesPath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                    files[relative] = "\\" + relative.Replace('/', '\\');
                }
            }
            return files;
        }

        /// <summary>
        /// Builds a box holding copies of <paramref name="nodes"/> (and their subtrees) together with
        /// the links among them and the links to the sources they use.
        /// </summary>
        public Box export(IEnumerable<BoxElement> nodes, bool withAllLinks, bool asPatch)
        {
            var exported = new Box
            {
                ProjectId = ProjectId,
                DatabaseVersion = DatabaseVersion,
                VersionCreated = VersionCreated,
                VersionLastWritten = VersionLastWritten,
                LicenseNameReference = LicenseNameReference,
                LicenseVisibilityRolesA2L = LicenseVisibilityRolesA2L,
                LicenseDataVisibilityRolesA2L = LicenseDataVisibilityRolesA2L,
                Roles = Roles,
                MathConstants = MathConstants,
                ExportInfo = new ExportInfo { IsPatchFile = asPatch },
            };

            var ids = new HashSet<sId>();
            foreach (BoxElement node in nodes)
            {
                foreach (BoxElement element in enumerate(node))
                {
                    ids.Add(element.Id);
                }
                exported.ChildElements.Add(node);
            }

            foreach (Link link in mLinkList)
            {
                bool sourceIn = ids.Contains(link.Source);
                bool targetIn = ids.Contains(link.Target);
                if ((sourceIn && targetIn) || (withAllLinks && (sourceIn || targetIn)) || targetIn)
                {
                    exported.mLinkList.addLink(link.Source, link.Target);
                }
            }
            return exported;
        }

        #endregion

        #region links

        public override bool addLink(Link link, LinkAction type, bool notifyElements)
        {
            if (link == null || !mLinkList.addLink(link.Source, link.Target))
            {
                return false;
            }
            if (notifyElements)
            {
                NotifyLinkChanged(link, type);
            }
            IsDirty = true;
            return true;
        }

        public override bool addLink(BoxElement src, BoxElement target)
        {
            return addLink(new Link(src.Id, target.Id), LinkAction.Added, true);
        }

        public override bool replaceLink(sId sourceId, sId oldTargetId, sId newTargetId)
        {
            if (!mLinkList.removeLink(sourceId, oldTargetId))
            {
                return false;
            }
            mLinkList.addLink(sourceId, newTargetId);
            IsDirty = true;
            return true;
        }

        public override bool removeLink(BoxElement src, BoxElement target)
        {
            if (!mLinkList.removeLink(src.Id, target.Id))
            {
                return false;
            }
            NotifyLinkChanged(new Link(src.Id, target.Id), LinkAction.Removed);
            IsDirty = true;
            return true;
        }

        protected override IReadOnlyList<Link> GetLinks(BoxElement source)
        {
            return mLinkList.getLinks(source.Id);
        }

        protected override List<BoxElement> getLinkedElements(BoxElement source)
        {
            return GetLinks(source)
                   .Select(l => getBoxElement(l.getLinkedId(source.Id)))
                   .Where(e => e != null)
                   .ToList();
        }

        /// <summary>
        /// Links that depend on <paramref name="baseElement"/> or on any element below it.
        /// </summary>
        public List<Link> getChildLinks(BoxElement baseElement)
        {
            var links = new LinkDict();
            baseElement.getLinksRecursive(links);
            return links.ToList();
        }

        public List<BoxElement> getDirectLinkedElements(BoxElement source)
        {
            return getLinkedElements(source);
        }

        /// <summary>
        /// Drops links whose source or target is no longer part of the project.
        /// </summary>
        public void RemoveInvalidLinks()
        {
            var ids = new HashSet<sId>(enumerate(this).Select(e => e.Id));
            foreach (Link link in mLinkList.ToList())
            {
                if (!ids.Contains(link.Source) || !ids.Contains(link.Target))
                {
                    mLinkList.Remove(link);
                }
            }
        }

        private void NotifyLinkChanged(Link link, LinkAction action)
        {
            BoxElement source = getBoxElement(link.Source);
            BoxElement target = getBoxElement(link.Target);
            if (source != null && target != null)
            {
                source.linkChanged(target, action);
                target.linkChanged(source, action);
            }
        }

        #endregion

        #region devices

        public IDictionary<string, A2LCompuMethod> getAvailableA2lCompuMethods()
        {
            var methods = new Dictionary<string, A2LCompuMethod>();
            foreach (Device device in getBoxElementList<Device>())
            {
                var provider = device.A2LDataProvider;
                if (provider?.ComputMethods == null)
                {
                    continue;
                }
                foreach (var entry in provider.ComputMethods)
                {
                    if (!methods.ContainsKey(entry.Key))
                    {
                        methods.Add(entry.Key, entry.Value);
                    }
                }
            }
            return methods;
        }

        public void forceDevicesToWorkpage(DevicePage page)
        {
            forceDevicesToPage(page);
        }

        /// <summary>
        /// Switches every connected device to <paramref name="page"/>; the first failure is returned.
        /// </summary>
        public Result<Unit, string> forceDevicesToPage(DevicePage page)
        {
            foreach (Device device in getBoxElementList<Device>())
            {
                if (device.ConnectionState != ConnectionState.Connected || device.ActivePage == page)
                {
                    continue;
                }
                if (page == DevicePage.RefPage ? !device.SwitchToRefPage() : !device.SwitchToWorkPage().IsSuccess)
                {
                    return Result<Unit, string>.Error($"{device.Name}: the page was not switched.");
                }
            }
            return Result<Unit, string>.Success(Unit.Default);
        }

        public void EnableIpConflictCheck(bool enable)
        {
            mIpConflictCheckEnabled = enable;
            if (enable)
            {
                checkForIPAddressConflicts();
            }
        }

        /// <summary>
        /// Logs a warning for every IP address that more than one device of the project uses.
        /// </summary>
        public void checkForIPAddressConflicts()
        {
            if (!mIpConflictCheckEnabled)
            {
                return;
            }
            var conflicts = getBoxElementList<Device>()
                            .Where(d => !string.IsNullOrEmpty(d.IPAddress) && !d.IsDiscoverable)
                            .GroupBy(d => d.IPAddress)
                            .Where(g => g.Count() > 1);
            foreach (var conflict in conflicts)
            {
                MessageModel.AddLogMessage(LogLevel.Warning,
                    string.Format(Resources.strIPAddressConflict, conflict.Key, string.Join(", ", conflict.Select(d => d.Name))));
            }
        }

        /// <summary>
        /// Checks that a device about to be added (or replacing <paramref name="existing"/>) does not
        /// take the IP address of another device. Discoverable devices are told apart by their PID,
        /// so for them only a device with the same PID and address conflicts.
        /// </summary>
        public ValidationResult CheckForUniqueIps(byte pid, string ipAddress, Ecu existing, bool isDiscoverable)
        {
            foreach (Device device in getBoxElementList<Device>())
            {
                if (ReferenceEquals(device, existing) || device.IPAddress != ipAddress)
                {
                    continue;
                }
                if (isDiscoverable && device.IsDiscoverable && (byte)device.PID != pid)
                {
                    continue;
                }
                return ValidationResult.Error(string.Format(Resources.strIPAddressConflict, ipAddress, device.Name));
            }
            return ValidationResult.Valid();
        }

        /// <summary>
        /// Runs each device's license check; devices whose license is missing get protected.
        /// </summary>
        public void PerformDeviceLicenseChecks()
        {
            foreach (Device device in getBoxElementList<Device>())
            {
                device.CheckLicense();
            }
        }

        #endregion

        /// <summary>
        /// A DBC signal remembered with the device and channel it was assigned to.
        /// </summary>
        public sealed class Signal
        {
            public string Name { get; set; }
            public string Device { get; set; }
            public string Channel { get; set; }
        }

        /// <summary>
        /// Empty child that keeps the child list of the box from being empty in the project file;
        /// older readers failed on a box without children.
        /// </summary>
        public sealed class DeserializerPreventer : BoxElement
        {
            public override string Name
            {
                get => nameof(DeserializerPreventer);
                set { }
            }

            public override DocumentType getDocumentType() => DocumentType.Unknown;

            public override VisibilityType getVisibilityType(bool testHidden = true) => VisibilityType.None;
        }

        /// <summary>
        /// The project's math constants as the math dialogs read and save them; a save replaces
        /// them in one step that can be undone.
        /// </summary>
        public sealed class ConstantsStorage : IConstantsStorage
        {
            private readonly Box mBox;

            public ConstantsStorage(Box box)
            {
                mBox = box;
            }

            public ConstantItemCollection CloneConstants() => mBox.MathConstants.CloneConstants();

            public ConstantItem TryGet(string name) => mBox.MathConstants.TryGet(name);

            public bool Contains(string name) => mBox.MathConstants.Contains(name);

            public IEnumerator<ConstantItem> GetEnumerator() => mBox.MathConstants.GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

            public void SaveConstants(ConstantItemCollection constants, string description)
            {
                var old = mBox.MathConstants;
                RcLogger.Info(this, "Math constants saved: " + description);
                CmdStack.add(new DelegateCommand(description, delegate { mBox.MathConstants = constants; }, delegate { mBox.MathConstants = old; }), true);
            }
        }

        /// <summary>
        /// The roles defined for the project, by name and bit value.
        /// </summary>
        public sealed class ProjectRoles
        {
            public List<KeyValuePair<string, ulong>> Roles { get; set; }
        }
    }
}
