/*
 * Extends configuration download support with an upload-configuration event handler.
 */
using RaceCon.Common;
using System;

namespace RaceCon.Model.Devices
{
    public interface IConfigUploadSupport: IConfigDownloadSupport
    {
        void onUploadConfiguration(object sender, EventArgs e);
    }
}
