/*
 * Undoable command that sets one named property of a box element to a new value and restores the
 * old value on Undo. Both directions go through SetValue. It renames through the element's own
 * setNewName for the Name property and uses reflection for every other property. The description
 * is built on demand from a resource format, with blanks inserted into camel-cased names and
 * values turned into readable text. The changed element is reported as an affected macro when it
 * is a macro reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using RaceCon.Common;
using RaceCon.Model.Devices;

namespace RaceCon.Model
{
    public sealed class CmdValueChanged : CmdBase, IAffectMacrosCmd
    {
        private readonly object OldValue;
        public readonly string Name;
        public readonly BoxElement Object;
        /// <summary>
        /// Public and writable, so whatever value is assigned before Execute is the one applied and
        /// described.
        /// </summary>
        public object NewValue;
        /// <summary>
        /// Matches an uppercase letter that does not start a word, so a blank before each match
        /// turns "SampleRate" into "Sample Rate".
        /// </summary>
        private static Regex MissingBlankMatcher = new Regex(@"\B[A-Z]");

        public CmdValueChanged( BoxElement changedObject, string propertyName, object oldValue, object newValue, string desc = null )
            : base( desc )
        {
            OldValue = oldValue;
            NewValue = newValue;
            Name = propertyName;
            Object = changedObject;
        }


        /// <summary>
        /// Builds the command from a property mapping. The old value is the left property's current
        /// value on the left element, and the new value is the mapped value from the right object.
        /// </summary>
        public CmdValueChanged( PropertyMapping leftRightPropertyMapping, BoxElement left, object right )
           : this( left,
           leftRightPropertyMapping.LeftName,
           leftRightPropertyMapping.GetLeft( left ),
           leftRightPropertyMapping.GetRight( right ),
           null )
        {
        }

        private void SetValue( object value )
        {
            if ( Name == "Name" )
            {
                Object.setNewName( value as string );
            }
            else
            {
                // Looks up a public property by exact name; if none exists, nothing is set.
                var propInfo = Object.GetType().GetProperty( Name );
                propInfo?.SetValue( Object, value, BindingFlags.Default, null, null, null );
            }
        }

        public override void Execute()
        {
            SetValue( NewValue );
        }

        public override void Undo()
        {
            SetValue( OldValue );
        }

        /// <summary>
        /// The resource strings are read once, when the type is initialized, and reused for every
        /// description.
        /// </summary>
        private static readonly string ChangedFmt = App.Properties.Resources.strValueChanged;

        private static readonly string strUndefined = App.Properties.Resources.strUndefined;

        private static bool NeedsReplace( string s )
        {
            return s.Any( x => x >= 'a' && x <= 'z' && // lower case letter
                               x >= 'A' && x <= 'Z' && // upper case letter
                               x != '_' ); // no underscore
        }

        private static string ToString( object parameter )
        {
            string value = null;
            int [] offsetvec = parameter as int[];

            // The default branch is written first, but in a pattern switch it runs only when no
            // case matches; null therefore shows as the undefined text.
            switch ( parameter )
            {
                default :
                    value = parameter?.ToString() ?? strUndefined; // here some undefined strings for certain items can be inserted
                    break;

                case int[] _:
                    // An empty array shows as empty brackets.
                    value = "[" + String.Join( ",", offsetvec.Select( x => x.ToString() ) ) + "]";
                    break;
                // Example: Point(3, 4) shows as "3,4", and a Size shows its width, then its
                // height, in the same way.
                case Point vec:
                    value = $"{vec.X},{vec.Y}";
                    break;
                case Size vec:
                    value = $"{vec.Width},{vec.Height}";
                    break;
                case Color c:
                    value = c.Name;
                    break;
                case Font font:
                    value = $"{font.Name} ({font.Style}, {font.Height})";
                    break;
            }
            return value;
        }

        private string BuildDescription()
        {
            // The format arguments are the element name, the spaced property name, and then the
            // old and new value text, in that order.
            return String.Format( ChangedFmt,
                NeedsReplace( Object.Name )
                    ? MissingBlankMatcher.Replace( Object.Name, m => " " + m )
                    : Object.Name, // additionary blanks
                MissingBlankMatcher.Replace( Name, m => " " + m ), // additionary blanks
                ToString( OldValue ),
                ToString( NewValue ) );
        }

        public override string Description => (base.Description ?? BuildDescription());

        #region IAffectMacrosCmd Members

        public IEnumerable<IMacroReference> GetAffectedMacros()
        {
            if (Object is IMacroReference referenceCopy)
            {
                yield return referenceCopy;
            }
        }

        #endregion
    }
}
