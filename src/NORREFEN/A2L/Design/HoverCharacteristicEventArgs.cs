/*
 * Event data for hovering over an item. It carries the hovered object, a functions string, and
 * three flags set by testing the object's runtime type against Function, Group and Characteristic.
 */
using System;

namespace NORREFEN.A2L.Design
{
    public class HoverCharacteristicEventArgs : EventArgs
    {
        private bool mIsGroup = false;
        private bool mIsFunction = false;
        private bool mIsCharacteristic = false;
        private object mHoveredObject;
        private string mFunctions = string.Empty;

        /// <summary>
        /// Each type test runs on its own. A null object therefore leaves all three flags false,
        /// and the functions text is stored exactly as passed.
        /// </summary>
        public HoverCharacteristicEventArgs(object obj, string functions)
        {
            mHoveredObject = obj;
            mFunctions = functions;
            if (obj is NORREFEN.A2L.Function)
                mIsFunction = true;

            if (obj is NORREFEN.A2L.Group)
                mIsGroup = true;

            if (obj is NORREFEN.A2L.Characteristic)
                mIsCharacteristic = true;
        }


        public bool IsGroup
        {
            get { return mIsGroup; }
        }
        public bool IsFunction
        {
            get { return mIsFunction; }
        }
        public bool IsCharacteristic
        {
            get { return mIsCharacteristic; }
        }
        public object HoveredObject
        {
            get { return mHoveredObject; }
        }
        public string Functions
        {
            get { return mFunctions; }
        }
    }
}
