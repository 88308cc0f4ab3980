/*
 * A base for this application's wizard pages. It adds Finish navigation rules, a control to focus
 * when loading and a check for the custom sensor wizards.
 */
using GardeVik;
using RaceCon.Model.Signals;
using System.ComponentModel;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
    internal class PanelWizardBase : WizardPanel
    {
        #region protected constructor

        protected PanelWizardBase() : base()
        {
        }

        #endregion protected constructor

        #region public properties

        /// <summary>
        /// Readonly. 
        /// 次ページにFinish Pathが表示されるか否かを表すプロパティ。
        /// </summary>
        [Browsable(false)]
        public override bool ShowNavigateFinish
        {
            get
            {
                // Finish shows when no next panel name is set, which marks the last page, or when
                // the sensor data is in edit mode. For example, mNextPanel "" gives true whatever
                // the mode.
                return string.IsNullOrEmpty(mNextPanel) || (WizardData as SensorWizardData).IsEditMode();
            }
        }

        /// <summary>
        /// 画面ロード時フォーカスする Control。
        /// defaultはnull 
        /// </summary>
        [Category("WizardPanel"), DefaultValue(null), Description("The control to focuse on loading.")]
        public Control FocusedControl
        {
            get
            {
                return mFocusedControl;
            }
            set
            {
                mFocusedControl = value;
            }
        }

        #endregion public properties
        #region protected variables

        /// <summary>
        /// The control to focused on loading.
        /// default is null.
        /// </summary>
        protected Control mFocusedControl = null;

        #endregion protected variables

        #region public methods
        /// <summary>
        /// カスタムセンサーの設定画面かを判別する
        /// </summary>
        /// <returns>true:カスタムセンサーの設定画面,false:カスタムセンサー以外の設定画面</returns>
        public bool isWizardCreateCustomSensor()
        {
            // Only the two custom sensor wizard forms count, so a page hosted elsewhere gives
            // false.
            return this.ParentForm is WizardAddCustomSensor || this.ParentForm is WizardEditCustomSensor;
        }

        #endregion public methods
    }
}
