#region Using Directives

using RaceCon.Common;
using RaceCon.Model.Devices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

#endregion

namespace RaceCon.Model
{
    /// <summary> The dataset class </summary>
    ///
    /// <remarks> 23.11.2015. </remarks>
    public class Dataset : IDisposable
    {
        #region Fields

        private long mKey;
        private string mName;
        private string mCreator;
        private Device mDevice;
        private string mDeviceName = string.Empty;

        #endregion

        #region Constructors

        /// <summary> Default constructor. </summary>
        public Dataset()
        {
        }

        /// <summary> Create a dataset from a device. </summary>
        public static Dataset FromDevice(Device device, long key, string name,
                                         string description = "The dataset currently in use",
                                         string creator = "RaceCon")
        {
            string[] rMasterA2L = null;
            // Master A2L references stay null when the device has no master device group.
            var masterBase = device.getDirectBoxElement<MasterDeviceGroup>();
            if (masterBase != null)
            {
                rMasterA2L = masterBase.getDirectBoxElementList<MasterDeviceBase>().Select(x => x.A2LFile).ToArray();
            }

            if (!string.IsNullOrEmpty(creator))
            {
                // The creator is appended to the name, so name "Base" with creator "RaceCon"
                // becomes "Base RaceCon"; an empty or null creator leaves the name as given.
                name += " " + creator;
            }

            // A null name only reaches the fallback when the creator is empty, because appending a
            // creator to null yields a non-null string.
            return new Dataset(key, name ?? App.Properties.Resources.strUnknown, description, creator, device, device.A2LFile, rMasterA2L);
        }

        /// <summary> Create a copy of a dataset </summary>
        ///
        /// <remarks> 23.11.2015. </remarks>
        ///
        /// <param name="dataset"> the dataset that the copy will be based upon. </param>
        private protected Dataset(Dataset dataset) : this(dataset.Key, dataset.Name, dataset.Description, dataset.Creator, dataset.Device, dataset.A2LRef, dataset.MasterA2LRefs)
        {
        }

        /// <summary> Create a new dataset. </summary>
        ///
        /// <remarks> 23.11.2015. </remarks>
        ///
        /// <param name="key">            the key of the dataset </param>
        /// <param name="name">           name of the dataset </param>
        /// <param name="description">    description </param>
        /// <param name="creator">        who created it? </param>
        /// <param name="device">         the device object </param>
        /// <param name="a2LReference">   the a2 l reference filename </param>
        /// <param name="masterA2LRefs"> </param>
        private Dataset(long key, string name, string description, string creator, Device device, string a2LReference, string[] masterA2LRefs)
        {
            mKey = key;
            // The key doubles as the creation time: it is read as a DateTime binary value, so a
            // key built from DateTime.ToBinary round-trips to the same moment and time zone kind.
            CreationTime = DateTime.FromBinary(mKey);
            mName = name;
            Description = description;
            mCreator = creator;
            mDevice = device;
            A2LRef = a2LReference;
            MasterA2LRefs = masterA2LRefs;
            if (device != null)
            {
                DeviceId = device.Id;
                mDeviceName = device.Name;
                DeviceType = device.GetType();
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Disposing deletes the dataset folder on disk, not just in-memory state; the helper is
        /// given 3 as its last argument.
        /// </summary>
        public void Dispose()
        {
            IOOperation.SaveDirectoryDelete(GetPath(), 3);
        }

        public override string ToString()
        {
            // Without a description the creation time is shown in invariant culture, so the text
            // does not vary by locale.
            return string.IsNullOrEmpty(Description) ? CreationTime.ToString(CultureInfo.InvariantCulture) : Description;
        }

        #endregion

        #region properties

        /// <summary> Is this instance the active dataset? </summary>
        public bool IsActive => Equals(CreationTime, DateTime.MaxValue);

        [XmlIgnore]
        public DateTime CreationTime { get; private set; }
        [DefaultValue("")]
        public string Description { get; set; } = string.Empty;
        public long Key
        {
            get => mKey;
            set
            {
                mKey = value;
                // Setting the key through XML deserialization must also refresh CreationTime,
                // because CreationTime is not serialized and is derived only from the key.
                CreationTime = DateTime.FromBinary(mKey);
            }
        }

        /// <summary> name of the dataset </summary>
        public string Name
        {
            get => mName ?? App.Properties.Resources.strUnknown;
            set => mName = value;
        }

        public string Creator
        {
            get => mCreator ?? string.Empty;
            set => mCreator = value;
        }

        public string DeviceName
        {
            // The live device name wins over the stored one, which is used only while no device is
            // attached.
            get => mDevice?.Name ?? mDeviceName;
            set => mDeviceName = value;
        }
       
        [XmlIgnore] public Device Device
        {
            get => mDevice;
            set
            {
                mDevice = value;
                // Changing the device keeps the serialized id, name and type in step, so a later
                // save records the new device.
                DeviceId = mDevice?.Id ?? sId.Empty;
                mDeviceName = mDevice?.Name;
                DeviceType = mDevice?.GetType();
            }
        }

        /// <summary> Type of the device. </summary>
        [XmlIgnore] public Type DeviceType { get; set; }

        /// <summary> Identifier of the device. </summary>
        public sId DeviceId { get; set; }

        /// <summary> Type of the device. </summary>
        public string DeviceTypeStr
        {
            get => DeviceType?.ToString();
            // An unresolvable type name yields a null DeviceType rather than an exception.
            set => DeviceType = Type.GetType(value);
        }

        /// <summary> The a2 l reference filename. </summary>
        public string A2LRef { get; set; }

        /// <summary>  List of filenames of master a2ls. </summary>
        public string[] MasterA2LRefs { get; set; }
        #endregion
        #region paths

        public void UpdateDevice(List<Ecu> devices)
        {
            // After loading, the device is resolved by id; if no unit matches, the device and type
            // become null and the stored name is cleared too.
            mDevice = devices.FirstOrDefault(x => x.Id == DeviceId);
            DeviceType = mDevice?.GetType();
            mDeviceName = mDevice?.Name;
        }

        public string GetPath()
        {
            // Each dataset lives in its own folder named after its key under "DataVersions", so
            // keys must be unique.
            return Path.Combine(((Box)BoxElement.mBox).ExpandedFilesPath, "DataVersions", mKey.ToString());
        }

        public string[] GetBinFiles()
        {
            // Throws if the dataset folder does not exist.
            return Directory.GetFiles(GetPath(), "*.bin");
        }

        public string GetEpk()
        {
            return Device.GetUserA2LFilename(A2LRef);
        }

        #endregion
    }
}
