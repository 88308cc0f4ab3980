/*
 * A fluent builder that collects options for an A2L handler. The handler and data sets are fixed
 * at construction, while the filters, license flags and reference EPK id are set through chained
 * setters. Each setter returns the same instance, so calls can be chained in any order. Unset
 * strings stay empty and flags stay false.
 */
using System.Collections.Generic;
using NORREFEN.A2L.Design;

namespace RaceCon.Model
{
  public class A2LHandlerOptionsBuilder
  {
    public A2LHandlerOptionsBuilder(A2LHandler handler, List<XDataSet> xDataSets)
    {
      A2LHandler = handler;
      // The list reference is stored, not copied. Later changes the caller makes to it show up
      // here.
      XDataSets = xDataSets;
    }

    public A2LHandler A2LHandler { get; }
    public List<XDataSet> XDataSets { get; }
    public string DataFilterOpen { get; private set; } = string.Empty;
    public string DataFilterSave { get; private set; } = string.Empty;
    public bool IsLicenseVisibilityRolesA2L { get; private set; }
    public bool IsMasterLicense { get; private set; }
    public string ReferenceEPKId { get; private set; } = string.Empty;

    public A2LHandlerOptionsBuilder SetDataFilterOpen(string dataFilter)
    {
      // No validation is done. Passing null replaces the empty-string default with null.
      DataFilterOpen = dataFilter;
      return this;
    }

    public A2LHandlerOptionsBuilder SetDataFilterSave(string dataFilter)
    {
      DataFilterSave = dataFilter;
      return this;
    }

    public A2LHandlerOptionsBuilder SetWhetherMasterLicense(bool isMasterLicense)
    {
      IsMasterLicense = isMasterLicense;
      return this;
    }

    public A2LHandlerOptionsBuilder SetWhetherLicenseVisibilityRoleForA2L(bool LicenseVisibilityRoleA2L)
    {
      IsLicenseVisibilityRolesA2L = LicenseVisibilityRoleA2L;
      return this;
    }

    /// <summary>
    /// Like the other setters, a later call overwrites the earlier value.
    /// </summary>
    public A2LHandlerOptionsBuilder SetEPKId(string EPKId)
    {
      ReferenceEPKId = EPKId;
      return this;
    }
  }
}
