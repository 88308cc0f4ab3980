/*
 * Reads a text configuration file of KEYWORD: value lines into typed settings, which are then read
 * through read-only properties. The constructor registers a handler for each known keyword, then
 * reads lines until a KWP2000_END marker and passes the value text of each recognised line to its
 * handler. Handlers pull comma-separated fields out with getValue or getString. Scalar settings
 * are overwritten, so the last line wins; list settings gain one entry per line, in file order.
 * All parsing happens inside the constructor, and any failure other than a missing file surfaces
 * as ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace RaceCon.FileWriter
	{
	public sealed class CNFFile
		{
		private string mProjectName;
		private byte mEcuAddress;
		private byte mTesterAddress;
		private byte mDiagMode;
		private byte mMaxLength;
		private byte mVerifyMethod;
		private uint mPendingTimeout;
		private LocalRoutine mLocalRoutineErase;
		private LocalRoutine mLocalRoutineCheck;
		private SecurityAccess mSecurityAccessMode;

		/// <summary>
		/// Entries with a null handler behave like unknown keywords: their lines are skipped and do
		/// not count toward validity.
		/// </summary>
		private readonly List<KeywordMapper> mKeywordMap = new List<KeywordMapper>();
		private readonly List<MemArea> mEraseMemAreas = new List<MemArea>();
		private readonly List<MemArea> mSourceMemAreas = new List<MemArea>();
		private readonly List<MemArea> mDestMemAreas = new List<MemArea>();
		private readonly List<BaudRates> mBaudRates = new List<BaudRates>();
		private readonly List<TimingParams> mTimingParams = new List<TimingParams>();


		// static members
		private static readonly Regex mLineEx = new Regex(@"([A-Z0-9_]+):([\., \tA-Z0-9]+)", RegexOptions.IgnoreCase);
		private static readonly char[] mDelimiter = new char[] { ',' };
		private static readonly char[] mTrimmer = new char[] { ' ', '\t' };

		#region KeywordMapping
		/// <summary>
		/// Receives only the value text after the colon, never the keyword.
		/// </summary>
		private delegate void KeywordHandler(string line);

		private struct KeywordMapper
			{
			public readonly string Keyword;
			public readonly KeywordHandler Handler;

			public KeywordMapper(string keyword, KeywordHandler handler)
				{
				this.Keyword = keyword;
				this.Handler = handler;
				}
			}
		#endregion

		/// <summary>
		/// Reads the whole file here; each setting not found in the file keeps its default of zero,
		/// false or null.
		/// </summary>
		public CNFFile(string filename)
			{
			mKeywordMap.AddRange(new KeywordMapper[]
				{
					new KeywordMapper("KWP2000_END", null),
					new KeywordMapper("ECU_ADDR", new KeywordHandler(handlerEcuAddress)),
					new KeywordMapper("PROJECT_NAME", new KeywordHandler(handlerProjectName)),
					new KeywordMapper("KWP2000_DIA", null),
					new KeywordMapper("PROG_ST_ADDR", new KeywordHandler(handlerTesterAddress)),
					new KeywordMapper("KWP2000_STP", null),
					new KeywordMapper("KWP2000_SP", null),
					new KeywordMapper("KWP2000_TP", new KeywordHandler(handlerTimingParams)),
					new KeywordMapper("HIGH_BDR", new KeywordHandler(handlerBaudRate)),
					new KeywordMapper("HIGH_BDR_VDA", null),
					new KeywordMapper("DIAG_MODE", new KeywordHandler(handlerDiagMode)),
					new KeywordMapper("ECU_IDENT_FORMAT", null),
					new KeywordMapper("LOC_ROUTINE_ERASE", new KeywordHandler(handlerLocalRoutineErase)),
					new KeywordMapper("LOC_ROUTINE_CHK", new KeywordHandler(handlerLocalRoutineCheck)),
					new KeywordMapper("VERIFY_METHOD", new KeywordHandler(handlerVerifyMethod)),
					new KeywordMapper("LOC_ROUTINE", null),
					new KeywordMapper("SECURITY_ACCESS_MODE", new KeywordHandler(handlerSecurityAccessMode)),
					new KeywordMapper("MAX_LENGTH", new KeywordHandler(handlerMaxLength)),
					new KeywordMapper("RC_RRP_CODE", null),
					new KeywordMapper("PENDING_TIMEOUT", new KeywordHandler(handlerPendingTimeout)),
					new KeywordMapper("WSC", null),
					new KeywordMapper("ERASE_MEM_AREA", new KeywordHandler(handlerEraseMemArea)),
					new KeywordMapper("SOURCE_MEM_AREA", new KeywordHandler(handlerSourceMemArea)),
					new KeywordMapper("DEST_MEM_AREA", new KeywordHandler(handlerDestMemArea)),
					new KeywordMapper("KWP2000_SERVICE", null),
					new KeywordMapper("SSC_UPROG_VALUES", null),
					new KeywordMapper("KWP_SRC_CAN_ID", null),
					new KeywordMapper("KWP_SRC_EXT_CAN_ID", null),
					new KeywordMapper("KWP_TGT_CAN_ID", null),
					new KeywordMapper("KWP_TGT_EXT_CAN_ID", null),
					new KeywordMapper("KWP_CAN_BUS_TIMING", null),
					new KeywordMapper("KWP_CAN_TL_TIMING", null)
				});

			// load file
			try
				{
				using (StreamReader sr = new StreamReader(filename))
					{
					string line = null;
					bool valid = false;
					while ((line = sr.ReadLine()) != null)
						{
						// The end marker is tested case-insensitively before the regex runs, so no
						// line after it is ever parsed, even if it holds keywords.
						if (line.StartsWith("KWP2000_END", StringComparison.OrdinalIgnoreCase))
							{
							valid = true;
							break;
							}

						// parse line
						Match m = mLineEx.Match(line);
						// Index 0 requires the keyword at the very start of the line, so indented
						// lines are skipped. The value group stops at the first character that is
						// not a dot, comma, space, tab, letter or digit, so for "ECU_ADDR: 0x10 ;
						// note" the handler gets " 0x10 ".
						if (m.Success && m.Index == 0 && m.Groups.Count >= 3)
							{ // process line
							// The keyword comparison is case-sensitive even though the regex
							// ignores case, so "ecu_addr:" matches the pattern but reaches no
							// handler.
							for (int i = mKeywordMap.Count - 1; i >= 0; i--)
								{
								string key = m.Groups[1].Value;
								if (key == mKeywordMap[i].Keyword && mKeywordMap[i].Handler != null)
									{
									mKeywordMap[i].Handler(m.Groups[2].Value);
									// Any handled line marks the file valid, so a file without the
									// end marker is still accepted if at least one keyword was
									// handled.
									valid = true;
									break;
									}
								}
							}
						}
					if (!valid)
						throw new ArgumentException("cnf file not valid", "filename");
					}
				}
			catch (FileNotFoundException)
				{
				// A missing file is rethrown unchanged.
				throw;
				}
			catch (Exception)
				{
				// Every other exception, including the ArgumentException thrown above and
				// FormatException or OverflowException from uint.Parse, is replaced by this one,
				// so the original message is lost.
				throw new ArgumentException("Not a valid cnf file", "filename");
				}
			}

		#region value methods
		/// <summary>
		/// Splits on commas and drops empty fields, so in "1,,2" index 1 is "2". Then trims spaces,
		/// tabs and uppercase L from both ends and lowercases; if an 'x' remains, it is removed and
		/// the rest parsed as hex: "0x1FL" becomes "0x1f", then "01f", which is 31. Otherwise the
		/// field is parsed as decimal, and non-numeric or too-large values throw.
		/// </summary>
		private uint getValue(string line, int index)
			{
			//  split line into parameters, using ',' as delimiter character
			string[] parameters = line.Split(new char[] { ',' },
						StringSplitOptions.RemoveEmptyEntries);

			// check for to big index value
			if (index >= parameters.Length)
				throw new ArgumentException(string.Format("index to big within line: {0}", line));

			// get the selected parameter, trimm it and convert it to lower
			string param = parameters[index].Trim(' ', 'L', '\t').ToLower();

			// check hexadecimal representation of value
			if (-1 != param.IndexOf('x'))
				return uint.Parse(param.Replace("x", string.Empty), NumberStyles.HexNumber);

			// return the decimal representation
			return uint.Parse(param);
			}

		/// <summary>
		/// Uses the same comma split but trims only spaces and tabs, so a value containing a comma
		/// returns only the part before it.
		/// </summary>
		private string getString(string line, int index)
			{
			// split line into parameters, using ',' as delimiter character
			string[] parameters = line.Split(mDelimiter,
						StringSplitOptions.RemoveEmptyEntries);

			// check for to big index value
			if (index >= parameters.Length)
				throw new ArgumentException(string.Format("index to big within line: {0}", line));

			// return the parameter
			return parameters[index].Trim(mTrimmer);
			}
		#endregion

		#region handler methods
		private void handlerProjectName(string line)
			{
			mProjectName = getString(line, 0);
			}

		private void handlerEcuAddress(string line)
			{
			// The byte cast keeps only the low eight bits, so 0x1FF is stored as 0xFF; the same
			// holds for the other byte-sized settings.
			mEcuAddress = (byte)getValue(line, 0);
			}

		private void handlerTesterAddress(string line)
			{
			mTesterAddress = (byte)getValue(line, 0);
			}

		private void handlerDiagMode(string line)
			{
			mDiagMode = (byte)getValue(line, 0);
			}

		private void handlerMaxLength(string line)
			{
			mMaxLength = (byte)getValue(line, 0);
			}

		private void handlerPendingTimeout(string line)
			{
			// Kept as a full uint, unlike the byte-sized settings.
			mPendingTimeout = getValue(line, 0);
			}

		private void handlerVerifyMethod(string line)
			{
			mVerifyMethod = (byte)getValue(line, 0);
			}

		private void handlerEraseMemArea(string line)
			{
			// Field 0 is not read. For "ERASE_MEM_AREA: 1, 0x02, 0, 0x8000, 0xFFFF" this gives
			// memory type 2, transfer type 0, start 0x8000 and end 0xFFFF. A line with fewer than
			// five fields throws.
			MemArea area = new MemArea();
			area.MemoryType = (byte)getValue(line, 1);
			area.TransferType = (byte)getValue(line, 2);
			area.StartAddress = getValue(line, 3);
			area.EndAddress = getValue(line, 4);
			this.mEraseMemAreas.Add(area);
		}

		private void handlerSourceMemArea(string line)
			{
			// Same five-field layout as erase areas, appended to the source list.
			MemArea area = new MemArea();
			area.MemoryType = (byte)getValue(line, 1);
			area.TransferType = (byte)getValue(line, 2);
			area.StartAddress = getValue(line, 3);
			area.EndAddress = getValue(line, 4);
			this.mSourceMemAreas.Add(area);
		}

		private void handlerDestMemArea(string line)
			{
			// Same five-field layout as erase areas, appended to the destination list.
			MemArea area = new MemArea();
			area.MemoryType = (byte)getValue(line, 1);
			area.TransferType = (byte)getValue(line, 2);
			area.StartAddress = getValue(line, 3);
			area.EndAddress = getValue(line, 4);
			this.mDestMemAreas.Add(area);
		}

		private void handlerLocalRoutineErase(string line)
			{
			// mLocalRoutineErase is a struct field, so its members are set in place. DirectResult
			// is true for any non-zero third field.
			mLocalRoutineErase.Number = (byte)getValue(line, 0);
			mLocalRoutineErase.ErrorCode = (byte)getValue(line, 1);
			mLocalRoutineErase.DirectResult = getValue(line, 2) != 0;
			}

		private void handlerLocalRoutineCheck(string line)
			{
			mLocalRoutineCheck.Number = (byte)getValue(line, 0);
			mLocalRoutineCheck.ErrorCode = (byte)getValue(line, 1);
			mLocalRoutineCheck.DirectResult = getValue(line, 2) != 0;
			}

		private void handlerSecurityAccessMode(string line)
			{
			// Field 0 is skipped. Field 1 is the seed-and-key method and field 2 the access mode,
			// the reverse of the struct's declaration order.
			mSecurityAccessMode.SeedAndKeyMethod = getValue(line, 1);
			mSecurityAccessMode.AccessMode = getValue(line, 2);
			}

		private void handlerBaudRate(string line)
			{
			BaudRates rates = new BaudRates();
			// Field 0 is skipped; fields 1 to 3 give the rate and the two byte values, and each
			// line adds one entry.
			rates.BaudRate = getValue(line, 1);
			rates.i = (byte)getValue(line, 2);
			rates.k = (byte)getValue(line, 3);
			this.mBaudRates.Add(rates);
			}

		private void handlerTimingParams(string line)
			{
			TimingParams timing = new TimingParams();
			// Field 0 is skipped. Fields 1 to 6 are each cut to 16 bits by the ushort cast, so
			// 70000 would become 4464.
			timing.p1Max = (ushort)getValue(line, 1);
			timing.p2Min = (ushort)getValue(line, 2);
			timing.p2Max = (ushort)getValue(line, 3);
			timing.p3Min = (ushort)getValue(line, 4);
			timing.p3Max = (ushort)getValue(line, 5);
			timing.p4Min = (ushort)getValue(line, 6);
			this.mTimingParams.Add(timing);
			}
		#endregion

		#region Properties
		public string ProjectName
			{
			get { return mProjectName; }
			}

		public byte EcuAddress
			{
			get { return mEcuAddress; }
			}

		public byte TesterAddress
			{
			get { return mTesterAddress; }
			}

		public byte DiagMode
			{
			get { return mDiagMode; }
			}

		public byte MaxLength
			{
			get { return mMaxLength; }
			}

		public uint PendingTimeout
			{
			get { return mPendingTimeout; }
			}

		public byte VerifyMethod
			{
			get { return mVerifyMethod; }
			}

		/// <summary>
		/// Returns a copy of the struct, so changing the result leaves the parsed setting
		/// unchanged.
		/// </summary>
		public LocalRoutine LocalRoutineErase
			{
			get { return mLocalRoutineErase; }
			}

		public LocalRoutine LocalRoutineCheck
			{
			get { return mLocalRoutineCheck; }
			}

		/// <summary>
		/// ToArray builds a new array on each read, so changes to it do not reach the stored list.
		/// </summary>
		public MemArea[] EraseMemAreas
			{
			get { return mEraseMemAreas.ToArray(); }
			}

		public MemArea[] SourceMemAreas
			{
			get { return mSourceMemAreas.ToArray(); }
			}

		public MemArea[] DestMemAreas
			{
			get { return mDestMemAreas.ToArray(); }
			}

		public SecurityAccess SecurityAccessMode
			{
			get { return mSecurityAccessMode; }
			}

		public BaudRates[] BaudRateList
			{
			get { return mBaudRates.ToArray(); }
			}

		public TimingParams[] TimingParamList
			{
			get { return mTimingParams.ToArray(); }
			}
		#endregion

		#region CNFStructs
		public struct LocalRoutine
			{
			public byte Number;
			public byte ErrorCode;
			public bool DirectResult;
			}

		public struct MemArea
			{
			public byte MemoryType;
			public byte TransferType;
			public uint StartAddress;
			public uint EndAddress;
			}

		public struct SecurityAccess
			{
			public uint AccessMode;
			public uint SeedAndKeyMethod;
			}

		public struct BaudRates
			{
			public uint BaudRate;
			public byte i;
			public byte k;
			}

		public struct TimingParams
			{
			public ushort p1Max;
			public ushort p2Min;
			public ushort p2Max;
			public ushort p3Min;
			public ushort p3Max;
			public ushort p4Min;
			}
		#endregion
		}
	}
