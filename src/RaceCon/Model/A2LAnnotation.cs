/*
 * Holds a read-only annotation with a label, an origin and a text. Surrounding quotes are trimmed
 * when it is built. The text also has its escaped line breaks turned into real ones. Clone copies
 * by running the same constructor again.
 */
using System;

namespace RaceCon.Model
{
    public sealed class A2LAnnotation : ICloneable
    {
        private static readonly char[] mTextTrimChars = { '"', '\r', '\n' };
        private readonly string mLabel;
        private readonly string mOrigin;
        private readonly string mText;

        public A2LAnnotation(string label, string origin, string text)
        {
            mLabel = label.Trim('"');
            mOrigin = origin.Trim('"');
            // The two-character sequences backslash-r and backslash-n become real characters
            // before trimming, so quotes and line breaks at either end are stripped. Label, origin
            // and text must not be null.
            mText = text.Replace("\\r", "\r").Replace("\\n", "\n").Trim(mTextTrimChars);
        }

        private A2LAnnotation()
        {
        }

        public object Clone()
        {
            return new A2LAnnotation(mLabel.Clone().ToString(), mOrigin.Clone().ToString(), mText.Clone().ToString());
        }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(mText))
            {
                return mText;
            }
            else
            {
                return string.Empty;
            }
        }

        public string Label
        {
            get { return mLabel; }
        }

        public string Origin
        {
            get { return mOrigin; }
        }

        public string Text
        {
            get { return mText; }
        }
    }
}
