/*
 * Creates one edit control per control type on first request, through its parameterless
 * constructor, and returns that same instance on every later request.
 */
using System;
using System.Collections.Generic;

namespace TorleTo.Display.Menu.Controls
{
    public static class EditControlCache
    {
        public static IEditControl GetControl(Type controlType)
        {
            if (!ctrlCache.ContainsKey(controlType))
                ctrlCache[controlType] = (IEditControl)Activator.CreateInstance(controlType);
            return ctrlCache[controlType];
        }

        private static readonly Dictionary<Type, IEditControl> ctrlCache = new Dictionary<Type, IEditControl>();
    }
}
