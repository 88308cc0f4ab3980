using System.Windows.Forms;
using System.Drawing;
using System;
using NORREFEN.A2L;
using Infragistics.Win.UltraWinTree;

namespace NORREFEN.A2L.Design
{
    /// <summary>
    /// Interface for the structure controller
    /// </summary>
    public interface IStructureHandler
    {
        // Open a2l/dat file via button below the structure view
        /// <summary>
        /// Event that is fired when an external application should act on the button "open from external application"
        /// e.g., a calibration tool opened via its context menu in the tree or mask editor
        /// </summary>
        event EventHandler OpenFromExternalApplication;

        // Hover the mouse over a characteristic
        event EventHandler<HoverCharacteristicEventArgs> HoverCharacteristic;
        
        // Close selected datasets in the structure control
        void CloseDataSet(params XDataSet[ ] xDataSets);
        // Close all datasets
        void CloseAllDataSets();
        // Compare the selected datasets
        CompareResults CompareDataSet(XDataSet master, params XDataSet[ ] compareDataSets);
        // Filter the characteristic for the flags relevant different/irrelevant different/missing/undefined/equal/added
        void FilterCharacteristics(Compare filter);
        // Load a certain data set
        bool LoadDataSet(params XDataSet[ ] xDataSets);
        // Load from a complete database
        bool LoadDataSet(bool fromFileSystem, bool readOnly, out XDataSet[ ] newDataSets, params string[ ] files);
        // Load the dataset from the file system
        bool LoadDataSet(string datafile, string a2lFile, bool fromFileSystem, bool readOnly, out XDataSet newDataSet);
        // Load the dataset from a database
        bool LoadDataSet(string a2lFile, bool fromFileSystem, bool readOnly, out XDataSet newDataSet, params string[ ] dataFile);
        /// <summary>
        /// Load a simple XML representation
        /// </summary>
        /// <param name="file">File to load</param>
        /// <param name="fromFileSystem">Load from file or database</param>
        /// <param name="readOnly">Load read only or not</param>
        /// <param name="dataSet">New data set</param>
        /// <returns>True for success</returns>
        bool LoadSimpleFile(string file, bool fromFileSystem, bool readOnly, out XDataSet dataSet);

        // Save the settings of this view
        A2LHandlerSettings Settings { get; set; }
        // Get/set the master data set
        int MasterDataSet { get; set; }
        // Get/set the text color of the "open from external application" button
        void SetOpenFromExternalApplicationButton(string text, System.Drawing.Image picture);
        /// <summary>
        /// Remove the filter
        /// </summary>
        void ResetFilterCharacteristics();

        // Save the dataset to a file and load it into an external application
        /// <summary>
        /// Event that is fired when an external application should act on the button "save data set to external application"
        /// e.g., a calibration tool opened via its context menu in the tree or mask editor
        /// </summary>
        event EventHandler<SaveDataSetEventArgs> SaveToExternalApplication;
    }

    #region Helper

    /// <summary>
    /// Compare order in which the datasets are displayed
    /// </summary>
    public enum CompareValue
    {
        /// <summary>
        /// Use always the formated value
        /// </summary>
        FormattedValue,
        /// <summary>
        /// Use always the value
        /// </summary>
        Value,
        /// <summary>
        /// Format the value according to the dataset settings
        /// </summary>
        CustomFormattedValue
    }

    /// <summary>
    /// Priority levels of filter results
    /// </summary>
    public enum PrioLevel
    {
        /// <summary>
        /// Error is pinned to 0, the lowest value, so ascending order over these levels puts errors
        /// first. Renumbering changes that order and any stored or compared integer values.
        /// </summary>
        Error = 0,
        /// <summary>
        /// Warning sits between Error and Info, so a comparison such as "level &lt;= Warning"
        /// selects errors and warnings but not infos.
        /// </summary>
        Warning = 1,
        /// <summary>
        /// Info is the highest value. A level added after it would sort behind infos unless it is
        /// given an explicit number.
        /// </summary>
        Info = 2
    }
    #endregion
}
