/*
 * Lists the data file and parameter file formats, each with a Description naming the format and
 * its extension. In both enums every plain format has an even value and its encrypted variant the
 * next odd value.
 */
namespace RaceCon.Model.Devices
{
  public enum DataFileType
  {
    [System.ComponentModel.Description("Intel HEX file (.hex)")]
    hex = 0,
    [System.ComponentModel.Description("Encrypted Intel HEX file (.hexv)")]
    hexv = 1,
    [System.ComponentModel.Description("Motorola S19 file (*.s19)")]
    s19 = 2,
    [System.ComponentModel.Description("Encrypted Motorola S19 file (*.s19v)")]
    s19v = 3,
  }

  public enum ParameterFileType
  {
    [System.ComponentModel.Description("DCM 2.0 files (.dcm)")]
    dcm = 0,
    [System.ComponentModel.Description("Encrypted DCM 2.0 files (.dcv)")]
    dcv = 1,
    [System.ComponentModel.Description("Parameter files (.par)")]
    par = 2,
    [System.ComponentModel.Description("Encrypted parameter files (.pav)")]
    pav = 3,
  }

}
