using System;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.Licensing
{
    /// <summary>
    /// Dotted application version ("major.minor.build.revision") as written into project, toolbox and
    /// archive files. Missing or unreadable parts count as 0; comparisons go part by part.
    /// </summary>
    public sealed class ApplicationVersion : IComparable<ApplicationVersion>, IComparable
    {
        private readonly int[] mParts = new int[4];

        public ApplicationVersion(string version)
        {
            string[] parts = (version ?? string.Empty).Trim().Split('.');
            for (int i = 0; i < mParts.Length && i < parts.Length; i++)
            {
                // Keeps the leading digits only, so "2.5.1 beta" and "04" read as 1 and 4.
                string digits = new string(parts[i].Trim().TakeWhile(char.IsDigit).ToArray());
                int.TryParse(digits, out mParts[i]);
            }
        }

        /// <summary>
        /// Version of the running application.
        /// </summary>
        public static ApplicationVersion CurrentApplicationVersion => new ApplicationVersion(Application.ProductVersion);

        /// <summary>
        /// A project can be opened when it was written by an application whose major and minor
        /// version are not newer than those of <paramref name="application"/>.
        /// </summary>
        public bool IsCompatible(ApplicationVersion application)
        {
            if (application is null)
            {
                return false;
            }
            for (int i = 0; i < 2; i++)
            {
                if (mParts[i] != application.mParts[i])
                {
                    return mParts[i] < application.mParts[i];
                }
            }
            return true;
        }

        public int CompareTo(ApplicationVersion other)
        {
            if (other is null)
            {
                return 1;
            }
            for (int i = 0; i < mParts.Length; i++)
            {
                int c = mParts[i].CompareTo(other.mParts[i]);
                if (c != 0)
                {
                    return c;
                }
            }
            return 0;
        }

        int IComparable.CompareTo(object obj) => CompareTo(obj as ApplicationVersion);

        public override bool Equals(object obj) => obj is ApplicationVersion v && CompareTo(v) == 0;

        public override int GetHashCode() => mParts.Aggregate(17, (h, p) => h * 31 + p);

        public override string ToString() => string.Join(".", mParts);

        private static int Compare(ApplicationVersion a, ApplicationVersion b) => a is null ? (b is null ? 0 : -1) : a.CompareTo(b);

        public static bool operator <(ApplicationVersion a, ApplicationVersion b) => Compare(a, b) < 0;
        public static bool operator >(ApplicationVersion a, ApplicationVersion b) => Compare(a, b) > 0;
        public static bool operator <=(ApplicationVersion a, ApplicationVersion b) => Compare(a, b) <= 0;
        public static bool operator >=(ApplicationVersion a, ApplicationVersion b) => Compare(a, b) >= 0;
        public static bool operator ==(ApplicationVersion a, ApplicationVersion b) => Compare(a, b) == 0;
        public static bool operator !=(ApplicationVersion a, ApplicationVersion b) => Compare(a, b) != 0;
    }
}
