/*
 * Models a discoverable PPM2 logger with CAN routing and quarter-suspension (QS) support. Create
 * resolves the IP through discovery by PID, falls back to the host IP, and extracts the archive
 * into a CG65 subfolder. The private constructor adds a CanRouting element when the description's
 * routing version is nonzero, plus six QS power-supply elements. SetNewProgramArchive keeps that
 * routing element in step with a newly loaded archive. InitializeCanInterfaces and
 * GetPinDictFromDeviceDescriptionContent build CAN buses with QS children and their pin maps from
 * the description's QS dictionary. CreateCANRoutingAndQSConfiguration writes the QS supply and
 * routing tables into A2L characteristics and wraps any failure in one configuration exception.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model.Signals;

namespace RaceCon.Model.Devices;

public class DeviceCG65 : PlatformLoggerPPM2Discover
{
	/// <summary>
	/// A2L characteristic holding incoming routing CAN IDs; it both seeds the CanRouting element
	/// and receives the routing table on write-out.
	/// </summary>
	private const string CFGMAT_CANROUTIN_CANID = "CfgMat_CanRoutIn_CanID";
	/// <summary>
	/// The leading backslash lets this be appended both as the extraction subfolder and directly
	/// after "\DeviceDescriptions" by plain concatenation.
	/// </summary>
	internal const string strCG65Path = @"\CG65";

	public static string getDisplayTypeName()
	{
		return App.Properties.Resources.strCG65Name;
	}

	public static PlatformLoggerPPM2 Create(MS6DeviceDescription devDesc, DevicePids pid, string srcPath, string targetPath, OutingCounterModes outingCtr)
	{
		var logger = devDesc.getLogger();
		// The PID is narrowed to a byte for the lookup. If there is no discovery object, or it
		// yields null, the description's host IP is used.
		var ip = logger.Discover?.GetIP((byte)pid) ?? devDesc.HostIP;
		PaExtractor ex = new PaExtractor();
		ex.Extract(srcPath, logger.DataPath, targetPath, strCG65Path, FileTypeCategory.PST_EDS_DCP_A2L_SGO_ECC);
		return new DeviceCG65(pid, ip, ex, logger, outingCtr);
	}

	public DeviceCG65()
		: base()
	{
	}

	private DeviceCG65(DevicePids pid, string ipAddress, PaExtractor ex, MS6DeviceDescription.DLP dlpDef, OutingCounterModes outingCounterMode)
		: base(pid, ipAddress, ex, dlpDef, outingCounterMode, Guid.NewGuid())
	{
		// Version 0 means the description has no CAN routing, so no routing element is created.
		if (dlpDef.Features.CAN_Routing.Version != 0)
		{
			AddBoxElement(new CanRouting(getA2LCharacteristic(CFGMAT_CANROUTIN_CANID)));
		}

		// Six supply elements are named "QS 1 Power Supply" to "QS 6 Power Supply"; the i + 1
		// makes the visible numbering 1-based.
		for (Int32 i = 0; i < 6; i++)
		{
			AddBoxElement(new QuarterSuspensionPowerSupply(String.Format("QS {0} Power Supply", i + 1)));
		}
	}

	private protected override string PstLockName => "CG65";

	protected internal override Exception LicenseIssueException
	{
		get
		{
			if (!LicenseVerifier.LicenseProperties.LicenseCG65)
			{
				return new RcLicenseException(this, string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
			}
			return null;
		}
	}

	private protected override RaceCon.Core.ProgramArchive.Validation.Options MakeValidationOptions()
	{
		// The with-expression copies the base options and changes only two settings: DCP
		// compatibility is not checked, and only the "DLP" ECU type is accepted in A2L files.
		return base.MakeValidationOptions() with 
		{ 
			CheckDcpCompatibility = false,
			SupportedA2LEcuTypes = new List<string> { "DLP" }
		};
	}

	public sealed override bool hasSensorSupport(Type vehicleSensorType)
	{
		return false;
	}

	public override bool SetNewProgramArchive(String hostIP, MS6DeviceDescription.ECU ecuDef, String pstFile, bool mergeCharacteristics, bool preserveDataset)
	{
		// Returns false without touching the routing element when the base class fails to take the
		// new archive.
		var success = base.SetNewProgramArchive(hostIP, ecuDef, pstFile, mergeCharacteristics, preserveDataset);
		if (success)
		{
			CanRouting element = getDirectBoxElement<CanRouting>();
			// A new archive without CAN routing removes any existing routing element. One with
			// routing adds the element or refreshes it from the new archive's characteristic, so
			// existing routes are updated rather than recreated.
			if (ecuDef.Features.CAN_Routing.Version == 0)
			{
				if (element != null)
				{
					removeBoxElement(element);
				}
				return true;
			}
			else if (ecuDef.Features.CAN_Routing.Version != 0)
			{
				A2LCharacteristic a2lEntry = getA2LCharacteristic(CFGMAT_CANROUTIN_CANID);

				if (element == null)
				{
					AddBoxElement(new CanRouting(a2lEntry));
				}
				else
				{
					element.UpdateOnPstChange(a2lEntry);
				}
				return true;
			}
		}
		return false;
	}

	internal protected override string getDeviceDescriptionPath()
	{
		// For example, a data path "v2" gives "\DeviceDescriptions\CG65\v2" on Windows.
		return Path.Combine(@"\DeviceDescriptions" + strCG65Path, DLP.DataPath);
	}

	public override Image getImageRibbonLarge()
	{
		return App.Properties.Resources.cg65_32x32;
	}

	public override Image getImageDevice2D()
	{
		return App.Properties.Resources.cg65_48x48;
	}

	public override Image getImageSmall2D()
	{
		// The small 2D image is resolved at runtime from the "cg65" prefix and "_16x16" suffix
		// instead of a fixed resource.
		return GetDiscoverImage("cg65", "_16x16");
	}

	public override Image getImageSmall3D()
	{
		return App.Properties.Resources.cg65_48x48_3D;
	}

	public override void resynchronizePins(ECC currConfig, ECC newConfig)
	{
		// Each CAN bus is resynchronized separately, using only the pin numbers of the QS entries
		// attached to that bus.
		var canBusesFromDevice = getDirectBoxElementList<CanBus>();
		foreach (var canBus in canBusesFromDevice)
		{
			List<int> PinDict = new List<int>(GetPinDictFromDeviceDescriptionContent(canBus).Keys);
			resynchronizePinContainer(currConfig, newConfig, canBus, PinDict);
		}
	}

	private protected override void InitializeCanInterfaces(MS6DeviceDescription.DLP dlpInfo)
	{
		// Descriptions without a QS dictionary fall back to the base bus setup, so no QS children
		// are created.
		if (dlpInfo.Features.QSDict == null)
		{
			base.InitializeCanInterfaces(dlpInfo);
			return;
		}

		var can_io = dlpInfo.Features.CAN_IO;
		if (can_io != null)
		{
			foreach (var canInterface in can_io.CANInterfaces)
			{
				// Interface numbers in the description are 1-based and bus indices are 0-based, so
				// interface 1 becomes bus 0; every bus is created with CAN output.
				var cb = new CanBus(canInterface.Num - 1, hasCanOut: true) { Parent = this }; //The CAN bus index is currently 0- based even 
				mChildElements.Add(cb);

				// At most one QS is attached per bus: the first QS whose interface matches wins,
				// and the break skips any later matches.
				foreach (var qs in dlpInfo.Features.QSDict.Values)
				{
					if (qs.CANInterface == canInterface.Num)
					{
						var quarter_suspension = new QuarterSuspension(qs.Name, qs.QSPinsDict) { Parent = cb };
						cb.ChildElements.Add(quarter_suspension);
						break;
					}
				}
			}
		}
	}

	private protected override Dictionary<int, ECC.IOPin> GetPinDictFromDeviceDescriptionContent(CanBus canBus = null)
	{
		var qsPinsDict = new Dictionary<int, ECC.IOPin>();

		if (DLP.Features.QSDict != null)
		{
			foreach (var qs in DLP.Features.QSDict.Values)
			{
				// A null bus collects pins from every QS. Otherwise the 0-based bus index is
				// shifted by one to match the 1-based interface, so bus 0 takes QS entries on
				// interface 1.
				if (canBus == null || qs.CANInterface == canBus.InterfaceIndex + 1) //The CAN bus index is currently 0- based even 
				{
					foreach (var pin in qs.QSPinsDict)
					{
						// Dictionary.Add throws on a duplicate key, so the same pin number may not
						// appear in two collected QS entries.
						qsPinsDict.Add(pin.Key, pin.Value);
					}
				}
			}
		}

		return qsPinsDict;
	}

	private void CreateQSSupplyConfiguration(BoxElement.BoxElementList characteristics)
	{
		const string QSSUP_COND_CANADDR = "CfgMat_QsSupply_Cond_address";
		const string QSSUP_COND_CANADDRMASK = "CfgMat_QsSupply_Cond_mask";
		const string QSSUP_COND_CANDATATYPE = "CfgMat_QsSupply_Cond_data_type";
		const string QSSUP_COND_FORMULASLOPE = "CfgMat_QsSupply_Cond_quant_a";
		const string QSSUP_COND_FORMULAOFFSET = "CfgMat_QsSupply_Cond_quant_b";
		const string QSSUP_COND_FORMULAC = "CfgMat_QsSupply_Cond_quant_c";
		const string QSSUP_COND_FORMULAD = "CfgMat_QsSupply_Cond_quant_d";
		const string QSSUP_COND_FORMULAE = "CfgMat_QsSupply_Cond_quant_e";
		const string QSSUP_COND_FORMULAF = "CfgMat_QsSupply_Cond_quant_f";
		const string QSSUP_COND_DEFAULTVALUES = "CfgMat_QsSupply_Cond_default";

		var cfgMatQsSupplyCondAddress = characteristics.find<CharacteristicECU>(QSSUP_COND_CANADDR, false);
		var cfgMatQsSupplyCondMask = characteristics.find<CharacteristicECU>(QSSUP_COND_CANADDRMASK, false);
		var cfgMatQsSupplyCondDataType = characteristics.find<CharacteristicECU>(QSSUP_COND_CANDATATYPE, false);
		var cfgMatQsSupplyCondFormulaA = characteristics.find<CharacteristicECU>(QSSUP_COND_FORMULASLOPE, false);
		var cfgMatQsSupplyCondFormulaB = characteristics.find<CharacteristicECU>(QSSUP_COND_FORMULAOFFSET, false);
		var cfgMatQsSupplyCondFormulaC = characteristics.find<CharacteristicECU>(QSSUP_COND_FORMULAC, false);
		var cfgMatQsSupplyCondFormulaD = characteristics.find<CharacteristicECU>(QSSUP_COND_FORMULAD, false);
		var cfgMatQsSupplyCondFormulaE = characteristics.find<CharacteristicECU>(QSSUP_COND_FORMULAE, false);
		var cfgMatQsSupplyCondFormulaF = characteristics.find<CharacteristicECU>(QSSUP_COND_FORMULAF, false);
		var cfgMatQsSupplyCondDefault = characteristics.find<CharacteristicECU>(QSSUP_COND_DEFAULTVALUES, false);

		// Array lengths come from each characteristic's element count. Slots beyond the number of
		// supply elements stay 0, and there must be at least as many slots as elements.
		double[] cond_address = new double[cfgMatQsSupplyCondAddress.Number];
		double[] cond_mask = new double[cfgMatQsSupplyCondMask.Number];
		double[] cond_datatype = new double[cfgMatQsSupplyCondDataType.Number];
		double[] cond_quant_a = new double[cfgMatQsSupplyCondFormulaA.Number];
		double[] cond_quant_b = new double[cfgMatQsSupplyCondFormulaB.Number];
		double[] cond_quant_c = new double[cfgMatQsSupplyCondFormulaC.Number];
		double[] cond_quant_d = new double[cfgMatQsSupplyCondFormulaD.Number];
		double[] cond_quant_e = new double[cfgMatQsSupplyCondFormulaE.Number];
		double[] cond_quant_f = new double[cfgMatQsSupplyCondFormulaF.Number];
		double[] cond_default = new double[cfgMatQsSupplyCondDefault.Number];

		// Sorting by Id makes slot i follow ascending Id, not insertion order.
		var elements = GetDirectBoxElementListSorted<QuarterSuspensionPowerSupply>((qs1, qs2) => qs1.Id.CompareTo(qs2.Id));
		for (int i = 0; i < elements.Count; i++)
		{
			// A supply without a channel writes address 0. Only the address and the default vary
			// per element; every other row gets the same fixed values.
			cond_address[i] = elements[i].Channel != null ? elements[i].Channel.Address : 0;
			cond_mask[i] = 255;
			cond_datatype[i] = 7;
			cond_quant_a[i] = 0;
			cond_quant_b[i] = 1;
			cond_quant_c[i] = 0;
			cond_quant_d[i] = 0;
			cond_quant_e[i] = 0;
			cond_quant_f[i] = 1;
			// The default is 1 for an active supply and 0 otherwise.
			cond_default[i] = elements[i].Active ? 1 : 0;
		}

		cfgMatQsSupplyCondAddress.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, cond_address, false);
		cfgMatQsSupplyCondMask.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, cond_mask, false);
		cfgMatQsSupplyCondDataType.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, cond_datatype, false);
		cfgMatQsSupplyCondFormulaA.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, cond_quant_a, false);
		cfgMatQsSupplyCondFormulaB.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, cond_quant_b, false);
		cfgMatQsSupplyCondFormulaC.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, cond_quant_c, false);
		cfgMatQsSupplyCondFormulaD.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, cond_quant_d, false);
		cfgMatQsSupplyCondFormulaE.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, cond_quant_e, false);
		cfgMatQsSupplyCondFormulaF.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, cond_quant_f, false);
		cfgMatQsSupplyCondDefault.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, cond_default, false);
	}

	/// <summary>
	/// Create all the characteristics relevant for QS and CAN routing.
	/// </summary>
	/// <param name="characteristics">The list of characteristics of which we need a few.</param>
	internal override void CreateCANRoutingAndQSConfiguration(BoxElement.BoxElementList characteristics)
	{
		// Failures from the QS step are caught here too, so they surface as the same configuration
		// exception with this device as its source.
		try
		{
			CreateQSSupplyConfiguration(characteristics);

			const String CFGMAT_CANROUTOUT_CANID = "CfgMat_CanRoutOut_CanID";
			const String CFGMAT_CANROUTIN_CANINDEX = "CfgMat_CanRoutIn_CanIndex";
			const String CFGMAT_CANROUTOUT_CANINDEX = "CfgMat_CanRoutOut_CanIndex";

			var canRoutingCharacteristics = characteristics.find<CharacteristicECU>(CFGMAT_CANROUTIN_CANID, false);
			var canRoutingCharacteristicsOut = characteristics.find<CharacteristicECU>(CFGMAT_CANROUTOUT_CANID, false);
			var currentCharacteristicCanInterface = characteristics.find<CharacteristicECU>(CFGMAT_CANROUTIN_CANINDEX, false);
			var currentCharacteristicCanInterfaceOut = characteristics.find<CharacteristicECU>(CFGMAT_CANROUTOUT_CANINDEX, false);

			// Every routing slot starts at uint.MaxValue (4294967295), so slots left unfilled keep
			// that value.
			var valuesToWrite = Enumerable.Repeat<Double>(uint.MaxValue, canRoutingCharacteristics.Number).ToArray();
			var valuesToWriteOut = Enumerable.Repeat<Double>(uint.MaxValue, canRoutingCharacteristicsOut.Number).ToArray();

			// Unfilled interface slots stay 0.
			var valuesInterfaceIn = new Double[currentCharacteristicCanInterface.Number];
			var valuesInterfaceOut = new Double[currentCharacteristicCanInterfaceOut.Number];

			var elements = getDirectBoxElement<CanRouting>().getDirectBoxElementList<CanRoutingElement>();
			Int32 j = 0;
			// The loop stops at whichever is smaller, the characteristic length or the element
			// count. Invalid elements are skipped and j packs the valid ones to the front. For
			// example, elements valid, invalid, valid fill slots 0 and 1, and slot 2 keeps
			// uint.MaxValue.
			for (Int32 i = 0; i < canRoutingCharacteristics.Number; i++)
			{
				if (i >= elements.Count)
				{
					break;
				}
				var element = elements[i];
				if (element.IsValid())
				{
					// Int32.MinValue cast to UInt32 is 0x80000000, so an extended ID sets bit 31.
					// For example, extended ID 0x123 becomes 0x80000123 (2147483939) after the OR
					// below.
					valuesToWrite[j] = (UInt32)(element.CanInExt ? Int32.MinValue : 0x00000000);
					valuesToWriteOut[j] = (UInt32)(element.CanOutExt ? Int32.MinValue : 0x00000000);

					valuesToWrite[j] = ((UInt32)valuesToWrite[j]) | element.CanIdIn;
					valuesToWriteOut[j] = ((UInt32)valuesToWriteOut[j]) | element.CanIdOut;

					// Element bus numbers are 1-based and the written index is 0-based, so bus 2
					// is written as 1.
					valuesInterfaceIn[j] = element.CanBusIn - 1;
					valuesInterfaceOut[j] = element.CanBusOut - 1;

					j++;
				}
			}
			canRoutingCharacteristics.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, valuesToWrite, false);
			canRoutingCharacteristicsOut.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, valuesToWriteOut, false);

			currentCharacteristicCanInterface.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, valuesInterfaceIn, false);
			currentCharacteristicCanInterfaceOut.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, valuesInterfaceOut, false);
		}
		catch (Exception e)
		{
			throw new DLSConfigurationException(App.Properties.Resources.strErrorCreateingCANRoutingConfig, this, e);
		}
	}

	public override T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);

	/// <summary>
	/// A new builder is created on each read and bound to this device.
	/// </summary>
	private protected override RaceCon.Core.RemoteFileConfiguration.IConfigurationFileBuilder LegacyConfigurationFileBuilder => new ConfigurationFileBuilderCG65(this);

	/// <summary>
	/// The legacy builder only adds the static files; onlyForChecksums does not change what it
	/// adds.
	/// </summary>
	private sealed class ConfigurationFileBuilderCG65 : RaceCon.Core.RemoteFileConfiguration.PlatformLoggerPPM2ConfigurationFileBuilder<DeviceCG65>
	{
		public ConfigurationFileBuilderCG65(DeviceCG65 device) : base(device) { }

		public override void BuildConfig(List<RaceCon.Core.RemoteFileConfiguration.IConfigurationFileBuilder.LocationInfo> files, bool onlyForChecksums = true)
		{
			AddStaticFiles(files);
		}
	}
}
