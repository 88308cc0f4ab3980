/*
 * Groups several file nodes under one destination on the device. It creates the destination path
 * and then runs each file node in list order. Errors are reported through the firmware's error
 * channel using resource strings.
 */
using RaceCon.Common;
using RaceCon.DeviceLayer.FlashEcu;
using System.Collections.Generic;

namespace RaceCon.Common
{
    public sealed class FilesNode : FlashingNodeBase
    {
        private readonly string mDestination;
        private readonly bool mMandatory;
        /// <summary>
        /// The constructor replaces this initial list with the caller's list, so the node runs and
        /// shares exactly that list.
        /// </summary>
        private readonly List<FileNode> mFTPNodes = new List<FileNode>();
        private readonly FlashFirmware mFlashFirmware;

        public FilesNode(string dst, bool mandatory, List<FileNode> ftpNodes, FlashFirmware flashFirmware, int position)
            : base(position)
        {
            mDestination = dst;
            mMandatory = mandatory;
            mFTPNodes = ftpNodes;
            mFlashFirmware = flashFirmware;
        }

        public override bool Execute()
        {
            var connection = mFlashFirmware.FlashProcess.RemoteFileServiceConnection;
            // create the destination directory on the ECU
            if (!connection.CreatePath(mDestination))
            {
                mFlashFirmware.SendAndLogError(App.Properties.Resources.strErrorFtpAction, App.Properties.Resources.strErrorCreatingDirectoryOnDevice, string.Format(App.Properties.Resources.strPathWithArgument, mDestination));
                return false;
            }

            foreach (FileNode ftpNode in mFTPNodes)
            {
                // Execute always runs first, so every node is attempted. A failure is ignored when
                // the group is not mandatory, and when it is mandatory the first failure stops the
                // remaining nodes and fails the group.
                if (!ftpNode.Execute() && mMandatory)
                {
                    mFlashFirmware.SendAndLogError(App.Properties.Resources.strErrorFtpAction, App.Properties.Resources.strErrorCopyingMandatoryFile, string.Format(App.Properties.Resources.strFileWithArgument, ftpNode.Pattern));
                    return false;
                }
            }
            return true;
        }
    }
}
