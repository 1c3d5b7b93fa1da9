/*
 * Reads a binary air chamber and air valve result file in sequence, through one FileStream and one
 * BinaryReader kept open between calls. OpenFile reads a fixed header into _fileEpilogItem and
 * creates empty ID lists. ReadFileHeader then reads air chamber IDs followed by air valve IDs.
 * GetAirChamberTimestepValues and GetAirValveTimestepValues each read one block of results from
 * the current position. Nothing seeks, so the calls must follow the order in which the file stores
 * its sections. Error codes and messages are shared with WhResultFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LANNOLOR.Mike1D.ResultDataAccess.Epanet
{
	/// <summary>
	/// This class handles access to binary Epanet *.whrx-result files. In the *.whrx-files air chambers and air vents results are written.
	/// The file is a stream of .NET-Float (ReadSingle) and .NET-Int values (ReadInt).
	/// </summary>
	public class WhrxResultFile
	{
		public struct WhrxAirChamberItem
		{
			public string ID;
		}

		public struct WhrxAirValveItem
		{
			public string ID;
		}

		public struct WhrxPrologHeader
		{
			public List<WhrxAirChamberItem> AirChambers;
			public List<WhrxAirValveItem> AirValves;
		}

		/// <summary>
		/// The field order differs from the .wh header: the timestep count and duration come before
		/// the two item counts.
		/// </summary>
		public struct WhrxResultFileEpilog
		{
			public int MagicNumber;
			public short MajorVersionNumber;
			public short MinorVersionNumber;
			public byte[] Empty;
			public int NumberTimeSteps;
			public float DurationTimeStep;
			public int NumberAirChambers;
			public int NumberAirValves;
		}

		/// <summary>
		/// Six floats per chamber, 24 bytes, read in the order declared here.
		/// </summary>
		public struct WhrxAirChamberResult
		{
			public float TimeLevel;
			public float Time;
			public float WaterDepth;
			public float WaterVolume;
			public float AirVolume;
			public float Discharge;
		}

		/// <summary>
		/// Three floats per valve, 12 bytes, read in the order declared here.
		/// </summary>
		public struct WhrxAirValveResult
		{
			public float TimeLevel;
			public float Time;
			public float AirFlow;
		}

		private WhrxResultFileEpilog _fileEpilogItem;
		private WhrxPrologHeader _prologHeader;

		/// <summary>
		/// Every read method continues from this reader's current position.
		/// </summary>
		FileStream _fileStream;
		BinaryReader _binReader;

		/// <summary>
		/// Only stores the path; the file is opened by OpenFile.
		/// </summary>
		public WhrxResultFile(string filePath)
		{
			FilePath = filePath;
		}

		public string FilePath { get; private set; }

		/// <summary>
		/// These counts are zero until OpenFile has read the header.
		/// </summary>
		public int NoOfAirChambers { get { return _fileEpilogItem.NumberAirChambers; } }
		public int NoOfAirValves { get { return _fileEpilogItem.NumberAirValves; } }

		public int NoOfTimeSteps { get { return _fileEpilogItem.NumberTimeSteps; } }
		/// <summary>
		/// Duration of simulation in seconds (NoOfTimeSteps * TimeStep)
		/// </summary>
		public float SimulationDuration { get { return _fileEpilogItem.DurationTimeStep * _fileEpilogItem.NumberTimeSteps; } }

		/// <summary>
		/// Number of seconds between timesteps
		/// </summary>
		public float TimeStep { get { return _fileEpilogItem.DurationTimeStep; } }

		/// <summary>
		/// Returns the live list: null before OpenFile, and empty after it until ReadFileHeader
		/// fills it.
		/// </summary>
		public List<WhrxAirChamberItem> AirChamberItems
		{
			get { return _prologHeader.AirChambers; }
		}

		public List<WhrxAirValveItem> AirValveItems
		{
			get { return _prologHeader.AirValves; }
		}

		/// <summary>
		/// 8 = SI (Must be saved as SI), i.e. flows as m3/s and distances in meter
		/// </summary>
		public int FlowUnitsOption { get { return 8; } }

		/// <summary>
		/// 8 = SI (Must be saved as SI), i.e. flows as m3/s and distances in meter
		/// </summary>
		public int DepthUnitsOption { get { return 8; } }

		public bool IsOpen()
		{
			return _fileStream != null && _fileStream.CanRead;
		}

		/// <summary>
		/// Disposes only when the file still exists at FilePath; otherwise FErrClose makes
		/// CheckReturnCode throw.
		/// </summary>
		public void CloseFile()
		{
			EpanetError epanetError;
			if (File.Exists(FilePath))
			{
				_fileStream.Dispose();
				_binReader.Dispose();
				epanetError = EpanetError.FNoError;
			}
			else
			{
				epanetError = EpanetError.FErrClose;
			}
			CheckReturnCode((int)epanetError);
		}

		/// <summary>
		/// A missing file raises FileNotFoundException; an open failure becomes an
		/// EpanetResultFileException whose message ends with the path.
		/// </summary>
		public void OpenFile()
		{
			if (!File.Exists(FilePath))
				throw new FileNotFoundException(FilePath);

			EpanetError epanetError = WhrxResultFileOpenExisting(FilePath);
			CheckReturnCode((int)epanetError, FilePath);
		}

		/// <summary>
		/// Nonzero codes throw with WhResultFile's message text plus the enum name, and the
		/// overload below also appends the extra text.
		/// </summary>
		internal void CheckReturnCode(int rc)
		{
			if (rc != 0)
			{
				EpanetError epanetError = (EpanetError)rc;
				string errorMessage = WhResultFile.EpanetErrorToString(epanetError);
				string message = $"{errorMessage} ({epanetError})";
				throw new EpanetResultFileException(epanetError, message);
			}
		}

		internal void CheckReturnCode(int rc, string add)
		{
			if (rc != 0)
			{
				EpanetError epanetError = (EpanetError)rc;
				string errorMessage = WhResultFile.EpanetErrorToString(epanetError);
				string message = $"{errorMessage} ({epanetError}): {add}";
				throw new EpanetResultFileException(epanetError, message);
			}
		}

		/// <summary>
		/// Reads a 96-byte header: a 4-byte magic number, two 2-byte versions, 72 bytes into Empty,
		/// then the timestep count, timestep length, chamber count and valve count at 4 bytes each
		/// (4+2+2+72+16 = 96). A truncated header throws EndOfStreamException, because these reads
		/// lie outside the try.
		/// </summary>
		private EpanetError WhrxResultFileOpenExisting(string filePath)
		{
			EpanetError epanetError;
			try
			{
				_fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
				_binReader = new BinaryReader(_fileStream);
				_fileEpilogItem = new WhrxResultFileEpilog();
				epanetError = EpanetError.FNoError;
			}
			catch
			{
				_fileStream?.Dispose();
				_binReader?.Dispose();
				return EpanetError.FErrOpen;
			}
			
			_fileEpilogItem.MagicNumber = _binReader.ReadInt32();
			_fileEpilogItem.MajorVersionNumber = _binReader.ReadInt16();
			_fileEpilogItem.MinorVersionNumber = _binReader.ReadInt16();
			_fileEpilogItem.Empty = _binReader.ReadBytes(72);
			_fileEpilogItem.NumberTimeSteps = _binReader.ReadInt32();
			_fileEpilogItem.DurationTimeStep = _binReader.ReadSingle();
			_fileEpilogItem.NumberAirChambers = _binReader.ReadInt32();
			_fileEpilogItem.NumberAirValves = _binReader.ReadInt32();

			_prologHeader = new WhrxPrologHeader();
			_prologHeader.AirChambers = new List<WhrxAirChamberItem>();
			_prologHeader.AirValves = new List<WhrxAirValveItem>();

			return epanetError;
		}

		/// <summary>
		/// Must run once after OpenFile. When the magic number equals WhResultFile.MagNum, no ID
		/// section is read and both lists stay empty. Otherwise chamber IDs come first, then valve
		/// IDs, each a NUL-padded UTF-8 field of StringLength bytes. For example, 10 chambers and 5
		/// valves with 44-byte fields consume 660 bytes.
		/// </summary>
		public EpanetError ReadFileHeader()
		{
			EpanetError epanetError = EpanetError.FNoError;
			if (!File.Exists(FilePath))
			{
				epanetError = EpanetError.FErrOpen;
				return epanetError;
			}

			if (_fileEpilogItem.MagicNumber != WhResultFile.MagNum)
			{
				for (int i = 0; i < _fileEpilogItem.NumberAirChambers; i++)
				{
					byte[] bytes = _binReader.ReadBytes(StringLength(_fileEpilogItem.MagicNumber));
					string tempSTR = Encoding.UTF8.GetString(bytes);
					WhrxAirChamberItem airChamber = new WhrxAirChamberItem();
					airChamber.ID = tempSTR.TrimEnd('\0');
					_prologHeader.AirChambers.Add(airChamber);
				}

				for (int i = 0; i < _fileEpilogItem.NumberAirValves; i++)
				{
					byte[] bytes = _binReader.ReadBytes(StringLength(_fileEpilogItem.MagicNumber));
					string tempSTR = Encoding.UTF8.GetString(bytes);
					WhrxAirValveItem airValve = new WhrxAirValveItem();
					airValve.ID = tempSTR.TrimEnd('\0');
					_prologHeader.AirValves.Add(airValve);
				}
			}

			return epanetError;
		}

		/// <summary>
		/// Reads NoOfAirChambers records from the current position and returns them in file order;
		/// for 10 chambers one call consumes 240 bytes.
		/// </summary>
		public IList<WhrxAirChamberResult> GetAirChamberTimestepValues()
		{
			List<WhrxAirChamberResult> resultList = new List<WhrxAirChamberResult>(NoOfAirChambers);
			for (int i = 0; i < NoOfAirChambers; i++)
			{
				WhrxAirChamberResult res = new WhrxAirChamberResult();

				res.TimeLevel = _binReader.ReadSingle(); 
				res.Time = _binReader.ReadSingle(); 
				res.WaterDepth = _binReader.ReadSingle(); 
				res.WaterVolume = _binReader.ReadSingle(); 
				res.AirVolume = _binReader.ReadSingle(); 
				res.Discharge = _binReader.ReadSingle();

				resultList.Add(res);
			}
			return resultList;
		}

		/// <summary>
		/// Reads NoOfAirValves 12-byte records from the current position; like the chamber method,
		/// it neither seeks nor checks the timestep count.
		/// </summary>
		public IList<WhrxAirValveResult> GetAirValveTimestepValues()
		{
			List<WhrxAirValveResult> resultList = new List<WhrxAirValveResult>(NoOfAirValves);
			for (int i = 0; i < NoOfAirValves; i++)
			{
				WhrxAirValveResult res = new WhrxAirValveResult();

				res.TimeLevel = _binReader.ReadSingle();
				res.Time = _binReader.ReadSingle();
				res.AirFlow = _binReader.ReadSingle();

				resultList.Add(res);
			}
			return resultList;
		}

		/// <summary>
		/// Returns 256 only for the literal 2024072802 and 44 for every other magic number,
		/// including WhResultFile.MagNum_LinkEnds and WhResultFile.MagNum_LongIDs.
		/// </summary>
		int StringLength(int magicNumber)
		{
			int size = 44;
			if (magicNumber == WhResultFile.MagNum_LinkEnds)
				size = 44;
			else if (magicNumber == 2024072802)
				size = 256;
			return size;
		}
	}
}
