using RaceCon.Model;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Base from which the 'ViewController' classes inherit.
    /// </summary>
    public class BaseViewController
    {
        #region public members
        /// <summary>
        /// Model and view are set from outside and may be null. NewView is cleared by BaseView when
        /// it is disposed.
        /// </summary>
        public IBoxModel Model { get; set; }
        public BaseView  NewView { get; set; }
        #endregion

        #region public methods
        /// <summary>
        /// Get the right type of the view.
        /// </summary>
        /// <typeparam name="VType">for example BaseView or ISectionView</typeparam>
        /// <returns>
        /// null if you are not a part of such a view.
        /// </returns>
        public VType GetView<VType>()
            where VType : BaseView
        {
            // Returns null when no view is attached or when the view is of another type.
            return (NewView as VType);
        }
        #endregion
    }
}
