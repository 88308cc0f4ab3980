/*
 * Cancelable event data for saving a data set, pairing the XDataSet with a DialogResult. As a
 * CancelEventArgs it starts with Cancel false, and a handler may set Cancel or replace either
 * value.
 */
using System.Windows.Forms;

namespace NORREFEN.A2L.Design
{
    public class SaveDataSetEventArgs : System.ComponentModel.CancelEventArgs
    {
        private XDataSet mDataSetToSave;
        private DialogResult mDialogResult;

        public SaveDataSetEventArgs(XDataSet dataSet, DialogResult result)
        {
            DataSetToSave = dataSet;
            DialogResult = result;
        }

        public XDataSet DataSetToSave
        {
            get { return mDataSetToSave; }
            set { mDataSetToSave = value; }
        }

        public DialogResult DialogResult
        {
            get { return mDialogResult; }
            set { mDialogResult = value; }
        }
    }
}
