/*
 * Carries a list of alarm elements to event handlers; the constructor keeps the caller's list
 * itself rather than a copy.
 */
using RaceCon.Model.DisplayElements;
using RaceCon.Model;

using System;
using System.Collections.Generic;

namespace TorleTo.EventArgsDefinition
{
    public class DDUXAlarmElementEventArgs : EventArgs 
    {
        public DDUXAlarmElementEventArgs(List<DDUXAlarmElement> alarmElements)
        {
            AlarmElements = alarmElements;
        }
        public List<DDUXAlarmElement> AlarmElements { get; }
    }
}
