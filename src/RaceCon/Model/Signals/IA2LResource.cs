/*
 * Items tied to an A2L entry by name and index.
 */
using RaceCon.Common;
using RaceCon.GuiLayer;
using System;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals
{
    interface IA2LResource
    {
        String A2LName { get; }

        Int32 A2LIndex { get; }
    }
}
