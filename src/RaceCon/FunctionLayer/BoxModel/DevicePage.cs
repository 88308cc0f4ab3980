/*
 * Names the memory pages of a device as bit flags: work, reference, calibration and code pages
 * each take one bit, and UpDownLoad joins work and reference. The alias block maps many other
 * spellings onto those same values, so each alias is one of the base or combined values.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using RaceCon.Common;

namespace RaceCon.FunctionLayer.BoxModel
{
  /// <summary>
  /// Each base page holds its own bit (1, 2, 4, 8), so pages combine with | and are tested with
  /// HasFlag or a mask.
  /// </summary>
  [Flags]
  public enum DevicePage
  {
    /// <summary>
    /// Zero has no bit, so HasFlag(NotSet) is true for every value; test for it with == instead.
    /// </summary>
    NotSet = 0,
    [Description("work page")]
    WorkPage = 1,
    [Description("reference page")]
    RefPage = 2,
    [Description("calibration page")]
    CalibPage = 4,
    /// <summary>
    /// Combines work and reference pages (value 3). Test for it with HasFlag or a mask.
    /// </summary>
    UpDownLoad = WorkPage + RefPage,
    /// <summary>Code (program) segments, beside the calibration pages.</summary>
    CodePage = 8,

    // The same pages under the other names the callers use; [XmlIgnore] keeps the serialized
    // name the one above.
    [XmlIgnore] INIT_PAGE = NotSet, [XmlIgnore] Unkw = NotSet,
    /// <summary>
    /// Aliases share their base value, so ToString on such a value may return any of the names that
    /// share it.
    /// </summary>
    [XmlIgnore] Work = WorkPage, [XmlIgnore] work = WorkPage, [XmlIgnore] workpage = WorkPage,
    [XmlIgnore] Working = WorkPage, [XmlIgnore] WORKING = WorkPage, [XmlIgnore] WorkingPage = WorkPage,
    [XmlIgnore] WORKING_PAGE = WorkPage, [XmlIgnore] WORK_PAGE = WorkPage, [XmlIgnore] WP = WorkPage,
    [XmlIgnore] eWP = WorkPage, [XmlIgnore] MappingWorkingPage = WorkPage, [XmlIgnore] Ram = WorkPage,
    [XmlIgnore] ram = WorkPage, [XmlIgnore] SRAMPage = WorkPage, [XmlIgnore] Page1 = WorkPage,
    [XmlIgnore] PAGE_1 = WorkPage, [XmlIgnore] Main = WorkPage, [XmlIgnore] Basic = WorkPage,
    [XmlIgnore] RadicePage = WorkPage, [XmlIgnore] WorkpageReference = WorkPage, [XmlIgnore] X = WorkPage,
    [XmlIgnore] ECU_MEMORY = WorkPage, [XmlIgnore] Par = WorkPage,
    [XmlIgnore] Ref = RefPage, [XmlIgnore] reference = RefPage, [XmlIgnore] referencepage = RefPage,
    [XmlIgnore] Reference = RefPage, [XmlIgnore] ReferencePage = RefPage, [XmlIgnore] REFERENCE_PAGE = RefPage,
    [XmlIgnore] RP = RefPage, [XmlIgnore] eRP = RefPage, [XmlIgnore] MappingReferencePage = RefPage,
    [XmlIgnore] FlashPage = RefPage, [XmlIgnore] Flashpage1Reference = RefPage, [XmlIgnore] Z = RefPage,
    [XmlIgnore] EEPROM = RefPage, [XmlIgnore] AsicFunc = RefPage,
    /// <summary>
    /// These aliases equal UpDownLoad (3), not CalibPage (4); CalibrationPage is the alias for 4.
    /// </summary>
    [XmlIgnore] Calibration = UpDownLoad, [XmlIgnore] RefWorkPage = UpDownLoad, [XmlIgnore] ALL = UpDownLoad,
    [XmlIgnore] UNIFIED = UpDownLoad, [XmlIgnore] Common = UpDownLoad, [XmlIgnore] AllSegments = UpDownLoad,
    [XmlIgnore] CalibrationPage = CalibPage, [XmlIgnore] Diagnosis = CalibPage, [XmlIgnore] ByPass = CalibPage,
    [XmlIgnore] eCode = CodePage, [XmlIgnore] FixedHeaderIntegrity = CodePage,
    /// <summary>
    /// OriginalPage is 9, work plus code, so HasFlag is true for WorkPage and CodePage but false
    /// for RefPage.
    /// </summary>
    [XmlIgnore] OriginalPage = WorkPage | CodePage,
  }
}
