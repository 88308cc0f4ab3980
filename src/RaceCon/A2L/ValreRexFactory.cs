using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using RaceCon.Model;
using ValreRex.ASAP2.Parser;

namespace RaceCon.A2L
{
	/// <summary>
	/// Helper class to deal with ValreRex's Asap2Parser framework.
	/// </summary>
	public static class ValreRexFactory
	{
		#region Nested classes
		/// <summary>
		/// Wraps ValreRex's parser messages
		/// </summary>
		internal struct ParserMessage
		{
			public readonly uint Line;
			public readonly uint Column;
			public readonly MessageSeverity Severity;
			public readonly uint ErrorNumber;
			public readonly string ErrorText;

			public ParserMessage(string errorText, MessageSeverity severity = default, uint line = 0, uint column = 0, uint errorNumber = 0)
			{
				ErrorText = errorText;
				Severity = severity;
				Line = line;
				Column = column;
				ErrorNumber = errorNumber;
			}
			public override string ToString()
			{
				// Line is 1-based when the parser reports a position, so zero means a message
				// built without one, and only the text is printed, with null turned into an empty
				// string.
				return Line <= 0 ? ErrorText ?? "" : $"{Severity}({ErrorNumber}) in [{Line}/{Column}]: {ErrorText}";
			}
		}

		/// <summary>
		/// Each instance keeps its own message list, so one parser must not be reused across files
		/// or the messages of an earlier parse would leak into a later exception.
		/// </summary>
		private sealed class ValreRexParser : Asap2Parser
		{
			public readonly List<ParserMessage> Messages = new List<ParserMessage>();

			public ValreRexParser() : base(true)
			{
				OnError += Parser_OnError;
			}
			/// <summary>
			/// Reimplmentation, which seeks to beginning before parsing the stream.
			/// </summary>
			/// <param name="strmStream">ref: ValreRex</param>
			/// <returns>ref: ValreRex</returns>
			public new DataAccess ParseStream(Stream strmStream)
			{
				// Needed because the same stream is parsed once per interface in Create and was
				// read to the end by GetInterfaces; without the rewind a second parse would see an
				// empty stream.
				strmStream.Position = 0;
				return base.ParseStream(strmStream);
			}
			/// <summary>
			/// Collect parser messages until error, where the parser stops.
			/// </summary>
			/// <param name="sPathName"></param>
			/// <param name="dwLineNumber"></param>
			/// <param name="dwColumn"></param>
			/// <param name="eSeverity"></param>
			/// <param name="dwErrorNumber"></param>
			/// <param name="sErrorText"></param>
			/// <returns>true, gracefully stop parsing</returns>
			private bool Parser_OnError(string sPathName, uint dwLineNumber, uint dwColumn, MessageSeverity eSeverity, uint dwErrorNumber, string sErrorText)
			{
				var msg = new ParserMessage(sErrorText, eSeverity, dwLineNumber, dwColumn, dwErrorNumber);
				Messages.Add(msg);
				// Returning true only for the listed syntax codes stops parsing on those errors;
				// every other message is recorded and parsing goes on.
				return ParserSyntaxErrorCodes.Contains(dwErrorNumber);
			}
		}
		#endregion

		#region Fields, Constants
		// license key provided by ValreRex support
		private const string strLK = "<VALREREX_LICENSE_KEY>";

		internal const string strIfXCP = "XCP";
		internal const string strIfXCPplus = "XCPplus";
		internal const string strIfCCP = "ASAP1B_CCP";
		internal const string strIfKWP = "ASAP1B_KWP2000";
		internal const string strKP_BLOB = "KP_BLOB";
		internal const string strIfExtVisualisation = "EXT_VISUALISATION";

		// file for protocol and extended visualization AML declarations
		private const string ExtVisAmlFile = "EXT_VISUALISATION.aml";
		// directories
		private const string AMLSubDir = "AML";
		private const string AMLTypesSubDir = "Types";

		// standard schema file from ValreRex
		private const string SCHEMAFile = "STD-V1.71.txt";
		/// <summary>
		/// List of AML file names for IF_DATA blocks
		/// </summary>
		private static Dictionary<DeviceConfigurationType, string> amlFiles = new Dictionary<DeviceConfigurationType, string>()
		{
			{ DeviceConfigurationType.CCP, "CCP_V2_4.aml" },
			{ DeviceConfigurationType.KWP, "KWP.aml" },
			{ DeviceConfigurationType.XCP, "XCP_v1_0.aml" },
			{ DeviceConfigurationType.XCPplus, "XCP_v1_5.aml" },
		};

		/// <summary>
		/// XCPplus is listed before XCP in the alternation, otherwise "XCPplus" would match as
		/// "XCP" and the plus variant would never be detected.
		/// </summary>
		private static Regex ifDataMatcher = new Regex(@"/begin\s+IF_DATA\s+(XCPplus|XCP|ASAP1B_CCP|ASAP1B_KWP2000)");

		/// <summary>
		/// Stop parsing loop by throwing syntax error exception.
		/// </summary>
		private static uint[] ParserSyntaxErrorCodes = new uint[]
		{
			1408, // Syntax error support only keywords
			1435, // Syntax error, support only keywords
		};
		#endregion

		/// <summary>
		/// Create a parser with license activation and .aml and .a2ml file references files
		/// </summary>
		/// <param name="ifData">Optional: interface specification to be parsed</param>
		/// <param name="addExtVisualization">Optional: additionally add on extended visualization feature</param>
		/// <returns>Success</returns>
		/// <exception cref="A2LException"></exception>
		private static ValreRexParser CreateParser(DeviceConfigurationType ifData = DeviceConfigurationType.NONE, bool addExtVisualization = false)
		{
			var parser = new ValreRexParser();

			// license and other anchors
			parser.SetKey(strLK);
			// Checked before any file is referenced, so a missing license fails fast with
			// strLicenseFailed instead of an obscure parser error.
			if(!parser.IsLicensed(false))
			{
				throw new A2LException(Properties.Resources.strLicenseFailed);
			}
			var moduleFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

			// Scheme and AML files are resolved relative to the executing assembly, not the
			// working directory, so the AML folder must be deployed beside the DLL.
			var schemeFile = Path.Combine(Path.Combine(moduleFolder, AMLSubDir), SCHEMAFile);
			parser.UseSchemeFile(schemeFile);

			// Ignore unknown, erroneous keywords. Subsequent IF_DATA related AMLs are dependent from standard content
			parser.IgnoreBlockErrors(true);

			if(ifData != DeviceConfigurationType.NONE)
			{
				var amlDir = Path.Combine(moduleFolder, AMLSubDir);
				var typeDir = Path.Combine(amlDir, AMLTypesSubDir);
				List<string> addtional = new List<string>();
				if(addExtVisualization) {
					addtional.Add(Path.Combine(amlDir, ExtVisAmlFile));
				}
				// amlFiles has entries only for the four single-protocol flags; passing a combined
				// value such as All would throw KeyNotFoundException here.
				addtional.Add(Path.Combine(amlDir, amlFiles[ifData]));

				var types = new string[0];
				if(ifData == DeviceConfigurationType.XCP ||
				   ifData == DeviceConfigurationType.XCPplus) {
					// For XCP_v1_0.aml the pattern is "XCP_v1_0*.aml", so only type files sharing
					// that stem in the Types folder are added; an empty match still passes an
					// empty array.
					var searchPattern = Path.GetFileNameWithoutExtension(amlFiles[ifData]) + "*.aml";
					types = Directory.GetFiles(typeDir, searchPattern, SearchOption.TopDirectoryOnly).ToArray();
				}
				// The extended visualisation AML is listed first when requested, so it precedes
				// the protocol AML in the file set.
				if(!parser.AddDefaultA2MLFileSet(types, addtional.ToArray()))
				{
					throw new A2LException(Properties.Resources.strAMLReferencingFailed);
				}
			}

			// according to ASAM CoL signature block might contain CrLf chars
			parser.AllowCrLfInStrings(true);
			// skip parsing of IF_DATA blocks (requires loaded AML files)
			parser.SkipIfDataBlocks(ifData == DeviceConfigurationType.NONE);
			// skip parsing of A2ML block ~ leading to error '1693: onA2mlDefinitionBlock failed!'
			parser.SkipA2MLBlock(true);

			return parser;
		}

		private static Stream GetStream(string fileName)
		{
			/** NOTES on memory streams returned by Crypt lib:
			 * - IsEncrypted identifies encrypted files by a preamble. In this case method DecryptStream. Otherwise the 
			 *   original bytes are returned. If stream content starts with ASAP2_VERSION keyword, 'encrypted' is returned
			 *   even if file has not been encrypted, before.
			 * - DecryptStream returns a memory stream in any case. If the file had been encrypted by a respective key, 
			 *   decrypted A2L/DAT is returned else just the bytes (used by IsEncrypted).
			 */
			if (!fileName.ToLower().EndsWith(".a2l") && Crypt.Cryptographer.IsEncrypted(fileName))
			{
				using (var fStrm = new FileStream(fileName, FileMode.Open, FileAccess.Read))
				{
					// The file stream is closed on return, so the decrypted result must not depend
					// on it; the method is relied on to return a memory stream.
					return Crypt.Cryptographer.DecryptStream(fStrm);
				}
			}
			else
			{
				// The whole file is copied to memory so callers can rewind and reparse it after
				// the file handle is closed.
				var strmBytes = new MemoryStream();
				using FileStream fStrm = new FileStream(fileName, FileMode.Open, FileAccess.Read);
				fStrm.CopyTo(strmBytes);
				strmBytes.Position = 0;
				return strmBytes;
			}
		}

		public static A2LDataProvider Create(
			Stream stream,
			DeviceConfigurationType requiredIfTypes,
			A2LContent content,
			bool maskAddress = false)
		{
			// NONE means a plain parse with IF_DATA skipped; the standard data must be present or
			// the call fails with the collected messages.
			if(requiredIfTypes == DeviceConfigurationType.NONE)
			{
				// use cleared parser
				using var parser = CreateParser(requiredIfTypes);
				var doc = parser.ParseStream(stream);
				var data = Readers.ReadStandardData(parser.Messages, ref doc, maskAddress, content);

				if (data == null)
				{
					throw new A2LException(String.Format(Properties.Resources.strFailedParse), parser.Messages);
				}

				return data;
			}

			/**
			 * repeat for each required interface, but read general stuff only once.
			 * For performance improvement declare required AMLs ascending order:
			 * XCPplus, XCP, CCP, KWP, because with CCP/KWP only a2l file can be parsed successfully 
			 * ("1407] : Syntax error, unexpected keyword 'MODULE'" when parsing XCPplus files, due to 50x parsing).
			 */
			A2LDataProvider info = null;
			// Walks the flags by doubling: XCP(1), XCPplus(2), CCP(4), KWP(8), then 16 ends the
			// loop; this fixes the parse order regardless of how the caller combines flags.
			for (DeviceConfigurationType ifType = DeviceConfigurationType.XCP; ifType <= DeviceConfigurationType.KWP; ifType = (DeviceConfigurationType)((int)ifType << 1))
			{
				if((ifType & requiredIfTypes) != 0)
				{
					// Extended visualisation is only loaded on the first parse, because that is
					// the only pass where the standard data is read.
					using var parser = CreateParser(ifType, info == null);
					var doc = parser.ParseStream(stream);
					if(info == null)
					{
						info = Readers.ReadStandardData(parser.Messages, ref doc, maskAddress, content);
						if(info == null)
						{
							throw new A2LException(String.Format(Properties.Resources.strFailedParse), parser.Messages);
						}
					}
					// The null check always holds here since a null info throws above; interfaces
					// are only built when the caller asked for them.
					if(info != null && (content & A2LContent.Interfaces) > 0)
					{
						Readers.BuildInterfaces(ifType, ref doc, info);
					}
				}
			}
			// A required-interface request that yields no device configuration counts as a failure
			// even though standard data was read.
			if(info != null && info.DeviceConfigurations.Count == 0)
			{
				throw new A2LException(String.Format(Properties.Resources.strFailedParse));
			}
			return info;
		}
		/// <summary>
		/// Check a stream for ASAP1B_ interface specifications.
		/// </summary>
		/// <param name="stream">Stream of an A2L or DAT file, the stream will be closed inside this method.</param>
		/// <param name="expected">Optional IF to break fast.</param>
		/// <returns>Specified IFs in file.</returns>
		private static DeviceConfigurationType GetInterfaces(Stream stream, DeviceConfigurationType expected = DeviceConfigurationType.NONE)
		{
			var ifTypes = DeviceConfigurationType.NONE;
			// The stream is rewound but left open (the last constructor argument keeps it open),
			// so the caller can parse it again afterwards.
			stream.Position = 0;
			using (var sreader = new StreamReader(stream, Encoding.UTF8, true, 65536, true))
			{
				string line;
				while ((line = sreader.ReadLine()) != null)
				{
					var match = ifDataMatcher.Match(line);
					if (match.Success)
					{
						switch (match.Groups[1].Value)
						{
							case strIfXCP:
								// XCP and XCPplus exclude each other: whichever appears first in
								// the file wins, so the result never holds both bits.
								if((ifTypes & DeviceConfigurationType.XCPplus) == 0)
								{
									ifTypes |= DeviceConfigurationType.XCP;
								}
								break;
							case strIfXCPplus:
								if ((ifTypes & DeviceConfigurationType.XCP) == 0)
								{
									ifTypes |= DeviceConfigurationType.XCPplus;
								}
								break;
							case strIfCCP:
								ifTypes |= DeviceConfigurationType.CCP;
								break;
							case strIfKWP:
								ifTypes |= DeviceConfigurationType.KWP;
								break;
						}
						// 13 and 14 are the most any file can reach once XCP and XCPplus exclude
						// each other, so further lines cannot add anything.
						if (ifTypes == DeviceConfigurationType.AllXCP1 || ifTypes == DeviceConfigurationType.AllXCP2)
						{
							break;
						}
						// An early stop happens only when the found set equals expected exactly; a
						// superset keeps reading to the end of the file.
						if (expected != DeviceConfigurationType.NONE && ifTypes == expected)
						{
							// caller interested in existance of at least
							// one interface only, no need to read A2L further
							break;
						}
					}
				}
			}
			return ifTypes;
		}

		/// <summary>
		/// A2L file (or encrypted file) factory.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="requiredIfTypes">Use <see cref="DeviceConfigurationType" /> flags to specify mandatory protocol specific IF_DATA blocks. 
		/// If set to NONE, just default parsing.</param>
		/// <param name="content"></param>
		/// <param name="maskAddress">
		/// Set ADDR_SBITS_EXT_PR to 0x00FFFFFF, due to memory address mapping related batches.
		/// For less gracious use every page segment mapping file must specify an own body ID,
		/// because different pages might occupy the same segment of mapping file.
		/// </param>
		/// <returns>Instance or null reference in case of ifTypes specifies IF_DATA blocks,
		/// which are not defined in <see cref="fileName"/>.</returns>
		/// <exception cref="A2LException"></exception>
		/// <remarks>The stream is internally disposed.</remarks>
		public static A2LDataProvider Create(
			string fileName,
			DeviceConfigurationType requiredIfTypes = DeviceConfigurationType.NONE,
			A2LContent content = A2LContent.All,
			bool maskAddress = false)
		{
			try
			{
				using var stream = GetStream(fileName);
				// Only the All request is narrowed to the interfaces the file declares; any other
				// value is passed on as given, even if the file lacks it.
				if (requiredIfTypes == DeviceConfigurationType.All)
				{
					requiredIfTypes = GetInterfaces(stream, requiredIfTypes);
				}
				return Create(stream, requiredIfTypes, content, maskAddress);
			}
			catch (A2LException e)
			{
				// Rethrowing with "throw e" resets the stack trace; it keeps A2LException from
				// being wrapped into a second one by the catch below.
				throw e;
			}
			catch (Exception e)
			{
				throw new A2LException(String.Format(Properties.Resources.strParserException, fileName, requiredIfTypes), e);
			}
		}
		/// <summary>
		/// Shortcut of ValidateA2LFile(string FilePathName, out moduleInfo)
		/// </summary>
		public static bool ValidateA2LFile(string fileName)
		{
			return ValidateA2LFile(fileName, out _);
		}

		/// <summary>
		/// Parse A2L and collect module information.
		/// </summary>
		/// <param name="fileName">A valid A2L file, which must be an ASAP2_VERSION</param>
		/// <param name="moduleInfo">A valid A2L file must have a MODULE keyword</param>
		/// <returns>Result of validation</returns>
		public static bool ValidateA2LFile(string fileName, out A2LModule moduleInfo)
		{
			moduleInfo = default;
			// despite what is written in Chapter 4.3 a A2L file may be encrypted
			try
			{
				using Stream stream = GetStream(fileName);
				// Any exception, including from file access, decryption or the license check, is
				// turned into a false result.
				return ValidateA2LFile(stream, ref moduleInfo);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Parse a stream, collect module information and dispose stream.
		/// </summary>
		/// <param name="stream">A valid stream</param>
		/// <param name="moduleInfo">A valid stream must have a MODULE keyword</param>
		/// <returns>Result of validation</returns>
		/// <remarks><see cref="stream"/> will be disposed internally.</remarks>
		private static bool ValidateA2LFile(Stream stream, ref A2LModule moduleInfo)
		{
			// Uses a parser with IF_DATA skipped and no AMLs, so validation only covers the
			// standard content.
			using var parser = CreateParser();
			var doc = parser.ParseStream(stream);
			return Readers.ValidateA2LFile(ref doc, ref moduleInfo);
		}

		/// <summary>
		/// Collect IF definitions from A2L file.
		/// </summary>
		/// <param name="fileName">A file, which might contain IF_DATA</param>
		/// <param name="expected">IF to seek for</param>
		/// <returns>All found IF types or NONE</returns>
		/// <remarks>Useful to determine the type of A2L file before parsing is initiated.</remarks>
		public static DeviceConfigurationType GetInterfaces(string fileName, DeviceConfigurationType expected = DeviceConfigurationType.NONE)
		{
			using var stream = GetStream(fileName);
			return GetInterfaces(stream, expected);
		}

		/// <summary>
		/// Read MODULE PAR EPK
		/// </summary>
		/// <param name="fileName">a valid a2l file</param>
		/// <returns>EPK, sanitized to be a valid filename or lowercase file name on failure</returns>
		public static string GetEPKAsFilename(string fileName)
		{
			try
			{
				if(ValidateA2LFile(fileName, out A2LModule mod))
				{
					if(!String.IsNullOrEmpty(mod.ModPar.Epk))
					{
						var epkName = new StringBuilder(mod.ModPar.Epk);
						var invalidChars = Path.GetInvalidFileNameChars();
						// Each invalid file-name character becomes an underscore; the extension
						// comes from the input, for example EPK "A/B" and "x.A2L" gives "A_B.a2l".
						for (int i = invalidChars.Length - 1; i >= 0; i--)
						{
							epkName.Replace(invalidChars[i], '_');
						}
						return epkName.ToString() + Path.GetExtension(fileName).ToLower();
					}
				}
			}
			catch { }
			// Fallback when validation fails, the EPK is empty, or anything throws: the input's
			// own file name in lower case.
			return Path.GetFileName(fileName).ToLower();
		}
	}
}
