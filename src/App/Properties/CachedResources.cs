using System.Drawing;

namespace App.Properties
{
    /// <summary>
    /// Because loading resource bitmaps is slow, we cache the ones
    /// we need the most.
    /// 
    /// Assumes:
    /// 1. That the cached resources can be safely referenced multiple
    ///    times, e.g. we can pass them to the UI without needing to
    ///    clone them.
    /// 
    /// 2. That the resource images are immutable, e.g. the cached
    ///    bitmap will not be changed over the life of the application.
    /// </summary>
    public static class CachedResources
    {
        /// <summary>
        /// Each field reads its Resources property once, during static initialization, and every
        /// caller then shares that one instance. Disposing or drawing on a field's bitmap therefore
        /// affects every later use for the rest of the run.
        /// </summary>
        public static readonly Bitmap Copy = Resources.Copy;
        public static readonly Bitmap Cut = Resources.Cut;
        public static readonly Bitmap Properties = Resources.Properties;
        public static readonly Bitmap Export = Resources.Export;
        public static readonly Bitmap Import = Resources.Import;
        public static readonly Bitmap Paste = Resources.Paste;
        public static readonly Bitmap arrow_grey_down = Resources.arrow_grey_down;
        public static readonly Bitmap arrow_grey_up = Resources.arrow_grey_up;
        public static readonly Bitmap Delete = Resources.Delete;
        public static readonly Bitmap condition_offline = Resources.condition_offline;
        public static readonly Bitmap condition_false = Resources.condition_false;
        public static readonly Bitmap condition_true = Resources.condition_true;
        /// <summary>
        /// These two are typed as Image rather than Bitmap, so callers get only the Image members
        /// without a cast.
        /// </summary>
        public static readonly Image FeatUnlocked = Resources.FeatUnlocked;
        public static readonly Image FeatLocked = Resources.FeatLocked;
    }
}
