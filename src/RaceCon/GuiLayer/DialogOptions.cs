/*
 * Read-only options value for dialogs; Default leaves DisableDescriptionField false.
 */
using System;
using System.Runtime.InteropServices;

namespace RaceCon.GuiLayer {

    [Serializable]
    [StructLayout(LayoutKind.Auto)]
    public readonly struct DialogOptions {
        public static readonly DialogOptions Default = default;
        public DialogOptions(bool disableDescriptionField) => DisableDescriptionField = disableDescriptionField;
        public bool DisableDescriptionField { get; }
    }
}
