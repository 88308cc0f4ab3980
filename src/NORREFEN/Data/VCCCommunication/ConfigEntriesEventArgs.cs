/*
 * Event data carrying a list of config entries: empty when built without arguments, otherwise the
 * list passed in.
 */
using System;
using System.Collections.Generic;

namespace NORREFEN.Data.VCCCommunication
{
    public class ConfigEntriesEventArgs : EventArgs
    {
        public List<ConfigEntry> ConfigEntries { get; private set; }

        public ConfigEntriesEventArgs() { ConfigEntries = new List<ConfigEntry>(); }
        public ConfigEntriesEventArgs(List<ConfigEntry> configEntries) { ConfigEntries = configEntries; }
    }
}
