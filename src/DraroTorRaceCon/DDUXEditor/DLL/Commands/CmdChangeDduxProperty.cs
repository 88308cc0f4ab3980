/*
 * Records one edit of an element property as an undoable command: Execute writes the new value
 * into the property, and Undo writes the old value back.
 */
using DraroTorRaceCon.DDUXEditor.Model;
using RaceCon.Common;
using System;

namespace DraroTorRaceCon.DDUXEditor.DLL.Commands
{
    /// <summary>
    /// Command used to change the value of an ElementProperty.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CmdChangeDduxProperty<T> : CmdBase
        where T : IEquatable<T>, IComparable
    {
        protected readonly T oldValue;
        protected readonly T newValue;
        /// <summary>
        /// Held as the base type. Execute and Undo cast it to ElementProperty&lt;T&gt;, so a
        /// property of another value type throws InvalidCastException.
        /// </summary>
        protected readonly ElementPropertyBase property;

        public CmdChangeDduxProperty(ElementPropertyBase property, T oldValue, T newValue, string description)
            : base(description)
        {
            this.property = property;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        public override void Execute()
        {
            ((ElementProperty<T>)property).Value = newValue;
        }

        public override void Undo()
        {
            ((ElementProperty<T>)property).Value = oldValue;
        }
    }
}
