/*
 * Names a function group for display through ToString. Empty is a shared instance with a
 * placeholder name and an empty description.
 */
using System;

namespace RaceCon.Model
{
    public sealed class A2LFG
    {
        public static A2LFG Empty = new A2LFG("<Variables without function reference>", String.Empty);

        public String Name;
        public String Description;

        public A2LFG(String name, String description)
        {
            this.Name = name;
            this.Description = description;
        }

        public override string ToString()
        {
            return Name;
        }
    }

}
