/*
 * Reads a binary file made of fixed 122-byte blocks, each a one-byte type tag followed by a
 * 121-byte payload whose layout depends on the tag. Connect opens the file and resets the per-type
 * counters. GetNextBlockType peeks at the tag and caches it in _blockType; later calls reuse it
 * until a read consumes the block and resets the cache to Undefined. Callers use a typed
 * ReadBlockN method (which throws if the peeked tag differs), the ReadBlock dispatcher, or
 * SkipBlock, and each of these bumps BlockCount for the block read. Values are stored as
 * little-endian shorts, doubles and six-byte Real48 numbers, which are converted to double.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
	/// <summary>
	/// Holds one open reader and one peek position, so a second file needs another Connect, which
	/// closes the first.
	/// </summary>
	public class M11FfBlockReader
	{
		/// <summary>
		/// Values 0 to 11 equal the tag byte stored in the file. Undefined and EndOfFile are reader
		/// states, and Unknown stands for any tag above 11 and also indexes the last BlockCount
		/// slot.
		/// </summary>
		public enum BlockType
		{
			Undefined = -2,
			EndOfFile = -1,
			ItemBlock0 = 0,
			ChannelBlock1 = 1,
			TimeBlock2 = 2,
			ByteBlock3 = 3,
			UShortBlock4 = 4,
			ShortBlock5 = 5,
			Real48Block6 = 6,
			NotAllowedBlock7 = 7,
			TextBlock8 = 8,
			MiscBlock9 = 9,
			Real48Block10 = 10,
			DoubleBlock11 = 11,
			Unknown = 12,
		}

		/// <summary>
		/// Payload layout: RecType short, length-prefixed 80-byte TypeText, Antal short, then four
		/// length-prefixed 8-byte texts, 121 bytes in all.
		/// </summary>
		public struct ItemDescriptor
		{
			public short RecType;
			public string TypeText;
			public short Antal;
			public string Text1;
			public string Text2;
			public string Text3;
			public string Text4;
		}

		/// <summary>
		/// ExtraBlocks is filled only by ReadBlock1ChannelDescriptor(true), and then holds the
		/// NrXRec blocks that follow the channel block.
		/// </summary>
		public struct ChannelDescriptor
		{
			public short RecType;
			public short UnitType;
			public string ChannelStr;
			public double Min, TMin;
			public double Max, TMax;
			public short NrXRec;
			public short[] DivInts;
			public double[] DivReal;
			public byte Bool1;
			public byte Bool2;
			public long Test;
			public List<KeyValuePair<BlockType, object>> ExtraBlocks;
		}

		/// <summary>
		/// Both times come from 33-byte date records, and a stored year of 0 gives
		/// DateTime.MinValue.
		/// </summary>
		public struct TimeDescriptor
		{
			public short RecType;
			public DateTime CreationTime;
			public DateTime StartTime;
			public short NrXRec;
			public short[] DivInts;
			public double[] DivReal;
			public List<KeyValuePair<BlockType, object>> ExtraBlocks;
		}

		/// <summary>
		/// Payload layout: two 33-byte date records, two length-prefixed 20-byte texts, two flag
		/// bytes and 11 skipped bytes, 121 bytes in all.
		/// </summary>
		public struct MiscDescriptor
		{
			public DateTime Time1;
			public DateTime Time2;
			public string Text1;
			public string Text2;
			public byte Bool1;
			public byte Bool2;
		}

		/// <summary>
		/// Shared scratch space. The largest single read is 122 bytes (an unpeeked SkipBlock), and
		/// Real48 arrays of up to 20 values (120 bytes) fit. Strings are decoded right after each
		/// read because the next read overwrites the buffer.
		/// </summary>
		private readonly byte[] _buffer = new byte[123];

		private BinaryReader _reader;
		private BlockType _blockType;
		/// <summary>
		/// One counter for each BlockType value from 0 to 12, allocated by Connect and null before
		/// the first Connect.
		/// </summary>
		private int[] _blockCount;
        /// <summary>
        /// Scratch space for decoding a single six-byte Real48 value.
        /// </summary>
        private readonly byte[] _bytes6 = new byte[6];

        public int[] BlockCount { get { return _blockCount; } }

		/// <summary>
		/// Finish runs first, so at most one stream is open per reader. The file is opened
		/// read-only, and File.Open throws if it does not exist. All block counts start again at
		/// zero.
		/// </summary>
		public void Connect(string filename)
		{
			Finish();
			FileStream fileStream = File.Open(filename, FileMode.Open, FileAccess.Read);
			_reader = new BinaryReader(fileStream);
			_blockType = BlockType.Undefined;
			_blockCount = new int[13];
		}

		/// <summary>
		/// Closes and drops the reader. Calling it again, or before Connect, only resets the peek
		/// state.
		/// </summary>
		public void Finish()
		{
			if (_reader != null)
			{
				_reader.Close();
				_reader.Dispose();
				_reader = null;
			}
			_blockType = BlockType.Undefined;
		}

		/// <summary>
		/// Reads one byte only when no tag is cached, so repeated calls return the same tag without
		/// moving in the file. If no byte is read, EndOfFile is cached and returned from then on.
		/// For example, byte 9 gives MiscBlock9 and byte 200 gives Unknown. Connect must be called
		/// first.
		/// </summary>
		public BlockType GetNextBlockType()
		{
			if (_blockType == BlockType.Undefined)
			{
				int bytesRead = _reader.Read(_buffer, 0, 1);
				if (bytesRead == 0)
				{
					_blockType = BlockType.EndOfFile;
				}
				else
				{
					byte b = _buffer[0];
					if ((int)b <= (int)BlockType.DoubleBlock11)
					{
						_blockType = (BlockType)b;
					}
					else
					{
						_blockType = BlockType.Unknown;
					}
				}
			}

			return _blockType;
		}

		/// <summary>
		/// Without a peeked tag this reads the full 122 bytes; after a peek it reads the remaining
		/// 121, because the tag byte is already consumed. Either way the stream ends positioned at
		/// the next block's tag.
		/// </summary>
		public BlockType SkipBlock()
		{
			BlockType blockType;
			if (_blockType == BlockType.Undefined)
			{
				int bytesRead = _reader.Read(_buffer, 0, 122);
				if (bytesRead == 0)
				{
					blockType = BlockType.EndOfFile;
					_blockType = BlockType.EndOfFile;
				}
				else
				{
					byte b = _buffer[0];
					if ((int)b <= (int)BlockType.DoubleBlock11)
					{
						blockType = (BlockType)b;
					}
					else
					{
						blockType = BlockType.Unknown;
					}
				}
			}
			else
			{
				_reader.Read(_buffer, 0, 121);
				blockType = _blockType;
			}

			// End of file counts as an error here, so callers should check GetNextBlockType before
			// skipping.
			if (blockType == BlockType.EndOfFile)
			{
				throw new InvalidOperationException(string.Format("End of file reached prematurely"));
			}

			// Unknown tags are counted in slot 12.
			BlockCount[(int)blockType]++;

			_blockType = BlockType.Undefined;
			return blockType;
		}

		/// <summary>
		/// A channel block read this way does not read its extra blocks. EndOfFile or Unknown
		/// throws ArgumentOutOfRangeException and leaves the cached tag in place.
		/// </summary>
		public object ReadBlock()
		{
			BlockType blockType = GetNextBlockType();
			switch (blockType)
			{
				case BlockType.ItemBlock0:
					return ReadBlock0ItemDescriptor();
				case BlockType.ChannelBlock1:
					return ReadBlock1ChannelDescriptor(false);
				case BlockType.TimeBlock2:
					return ReadBlock2TimeDescriptor();
				case BlockType.ByteBlock3:
					return ReadBlock3Bytes();
				case BlockType.UShortBlock4:
					return ReadBlock4UShorts();
				case BlockType.ShortBlock5:
					return ReadBlock5Shorts();
				case BlockType.Real48Block6:
					return ReadBlock6Real48();
				case BlockType.NotAllowedBlock7:
					return ReadBlock7NotAllowed();
				case BlockType.TextBlock8:
					return ReadBlock8Text();
				case BlockType.MiscBlock9:
					return ReadBlock9Misc();
				case BlockType.Real48Block10:
					return ReadBlock10Real48();
				case BlockType.DoubleBlock11:
					return ReadBlock11Doubles();
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Reads nrXRec consecutive blocks through ReadBlock. The tag is captured by
		/// GetNextBlockType first; since it is cached, ReadBlock does not read it again. A count of
		/// zero gives an empty list, and a negative count makes the List constructor throw.
		/// </summary>
		public List<KeyValuePair<BlockType, object>> ReadExtraBlocks(int nrXRec)
		{
			var result = new List<KeyValuePair<BlockType, object>>(nrXRec);
			for (int i = 0; i < nrXRec; i++)
			{
				BlockType blockType = GetNextBlockType();
				object o = ReadBlock();
				var p = new KeyValuePair<BlockType, object>(blockType, o);
				result.Add(p);
			}
			return result;
		}

		/// <summary>
		/// Each typed reader follows the same steps: peek, check the tag, clear the cache, count,
		/// then parse the 121-byte payload. On a mismatch nothing is consumed, so the caller can
		/// try another reader. Clearing the cache before parsing makes the next peek read the tag
		/// that follows this payload.
		/// </summary>
		public ItemDescriptor ReadBlock0ItemDescriptor()
		{
			BlockType blockType = GetNextBlockType();
			if (blockType != BlockType.ItemBlock0)
			{
				throw new InvalidOperationException(string.Format("Invalid file block. Expected {0} but got {1}", BlockType.ItemBlock0, blockType));
			}
			_blockType = BlockType.Undefined;
			BlockCount[0]++;

			return ReadBlock0ItemDescriptor(_reader);
		}

		/// <summary>
		/// When extraBlocks is true, the NrXRec blocks that follow the 121-byte payload are also
		/// consumed and attached.
		/// </summary>
		public ChannelDescriptor ReadBlock1ChannelDescriptor(bool extraBlocks)
		{
			BlockType blockType = GetNextBlockType();
			if (blockType != BlockType.ChannelBlock1)
			{
				throw new InvalidOperationException(string.Format("Invalid file block. Expected {0} but got {1}", BlockType.ChannelBlock1, blockType));
			}
			_blockType = BlockType.Undefined;
			BlockCount[1]++;
			
			ChannelDescriptor r = ReadBlock1ChannelDescriptor(_reader);
			if (extraBlocks)
			{
				r.ExtraBlocks = ReadExtraBlocks(r.NrXRec);
			}
			return r;
		}

		public TimeDescriptor ReadBlock2TimeDescriptor()
		{
			BlockType blockType = GetNextBlockType();
			if (blockType != BlockType.TimeBlock2)
			{
				throw new InvalidOperationException(string.Format("Invalid file block. Expected {0} but got {1}", BlockType.TimeBlock2, blockType));
			}
			_blockType = BlockType.Undefined;
			BlockCount[2]++;
			return ReadBlock2TimeDescriptor(_reader);
		}

		public byte[] ReadBlock3Bytes()
		{
			BlockType blockType = GetNextBlockType();
			if (blockType != BlockType.ByteBlock3)
			{
				throw new InvalidOperationException(string.Format("Invalid file block. Expected {0} but got {1}", BlockType.ByteBlock3, blockType));
			}
			_blockType = BlockType.Undefined;
			BlockCount[3]++;

			return ReadBlock3Bytes(_reader);
		}

		/// <summary>
		/// Fills the caller's array, which must hold at least 120 bytes for the Read call.
		/// </summary>
		public void ReadBlock3Bytes(byte[] bytes)
		{
			BlockType blockType = GetNextBlockType();
			if (blockType != BlockType.ByteBlock3)
			{
				throw new InvalidOperationException(string.Format("Invalid file block. Expected {0} but got {1}", BlockType.ByteBlock3, blockType));
			}
			_blockType = BlockType.Undefined;
			BlockCount[3]++;

			ReadBlock3Bytes(_reader, bytes);
		}

		public ushort[] ReadBlock4UShorts()
		{
			BlockType blockType = GetNextBlockType();
			if (blockType != BlockType.UShortBlock4)
			{
				throw new InvalidOperationException(string.Format("Invalid file block. Expected {0} but got {1}", BlockType.UShortBlock4, blockType));
			}
			_blockType = BlockType.Undefined;
			BlockCount[4]++;

			return ReadBlock4UShorts(_reader);
		}

		public short[] ReadBlock5Shorts()
		{
			BlockType blockType = GetNextBlockType();
			if (blockType != BlockType.ShortBlock5)
			{
				throw new InvalidOperationException(string.Format("Invalid file block. Expected {0} but got {1}", BlockType.ShortBlock5, blockType));
			}
			_blockType = BlockType.Undefined;
			BlockCount[5]++;

			return ReadBlock5Shorts(_reader);
		}

		public double[] ReadBlock6Real48()
		{
			BlockType blockType = GetNextBlockType();
			if (blockType != BlockType.Real48Block6)
			{
				throw new InvalidOperationException(string.Format("Invalid file block. Expected {0} but got {1}", BlockType.Real48Block6, blockType));
			}
			_blockType = BlockType.Undefined;
			BlockCount[6]++;

			return ReadBlock6Real48(_reader);
		}

		public short ReadBlock7NotAllowed()
		{
			BlockType blockType = GetNextBlockType();
			if (blockType != BlockType.NotAllowedBlock7)
			{
				throw new InvalidOperationException(string.Format("Invalid file block. Expected {0} but got {1}", BlockType.NotAllowedBlock7, blockType));
			}
			_blockType = BlockType.Undefined;
			BlockCount[7]++;

			return ReadBlock7NotAllowed(_reader);
		}

		public string ReadBlock8Text()
		{
			BlockType blockType = GetNextBlockType();
			if (blockType != BlockType.TextBlock8)
			{
				throw new InvalidOperationException(string.Format("Invalid file block. Expected {0} but got {1}", BlockType.TextBlock8, blockType));
			}
			_blockType = BlockType.Undefined;
			BlockCount[8]++;

			return ReadBlock8Text(_reader);
		}

		public MiscDescriptor ReadBlock9Misc()
		{
			BlockType blockType = GetNextBlockType();
			if (blockType != BlockType.MiscBlock9)
			{
				throw new InvalidOperationException(string.Format("Invalid file block. Expected {0} but got {1}", BlockType.MiscBlock9, blockType));
			}
			_blockType = BlockType.Undefined;
			BlockCount[9]++;

			return ReadBlock9Misc(_reader);
		}

		/// <summary>
		/// Reads values.Length Real48 numbers plus one trailing byte. Only a length of 20 lines up
		/// with the payload: 20 × 6 + 1 = 121 bytes.
		/// </summary>
		public void ReadBlock10Real48(double[] values)
		{
			BlockType blockType = GetNextBlockType();
			if (blockType != BlockType.Real48Block10)
			{
				throw new InvalidOperationException(string.Format("Invalid file block. Expected {0} but got {1}", BlockType.Real48Block10, blockType));
			}
			_blockType = BlockType.Undefined;
			BlockCount[10]++;

			ReadBlock10Real48(_reader, values);
		}

		public double[] ReadBlock10Real48()
		{
			BlockType blockType = GetNextBlockType();
			if (blockType != BlockType.Real48Block10)
			{
				throw new InvalidOperationException(string.Format("Invalid file block. Expected {0} but got {1}", BlockType.Real48Block10, blockType));
			}
			_blockType = BlockType.Undefined;
			BlockCount[10]++;

			var values = new double[20];
			ReadBlock10Real48(_reader, values);
			return values;
		}

		/// <summary>
		/// Reads values.Length doubles plus one trailing byte; 15 doubles (120 bytes) plus 1 fills
		/// the 121-byte payload.
		/// </summary>
		public void ReadBlock11Doubles(double[] values)
		{
			BlockType blockType = GetNextBlockType();
			if (blockType != BlockType.DoubleBlock11)
			{
				throw new InvalidOperationException(string.Format("Invalid file block. Expected {0} but got {1}", BlockType.DoubleBlock11, blockType));
			}
			_blockType = BlockType.Undefined;
			BlockCount[11]++;
			ReadBlock11Doubles(_reader, values);
		}

		public double[] ReadBlock11Doubles()
		{
			BlockType blockType = GetNextBlockType();
			if (blockType != BlockType.DoubleBlock11)
			{
				throw new InvalidOperationException(string.Format("Invalid file block. Expected {0} but got {1}", BlockType.DoubleBlock11, blockType));
			}
			_blockType = BlockType.Undefined;
			BlockCount[11]++;

			var values = new double[15];
			ReadBlock11Doubles(_reader, values);
			return values;
		}

		/// <summary>
		/// Each text field is always read at full width, and its length byte is capped at the field
		/// width so ToString never reads into stale bytes. For example, a length of 255 becomes 80
		/// for TypeText.
		/// </summary>
		private ItemDescriptor ReadBlock0ItemDescriptor(BinaryReader r)
		{
			var result = new ItemDescriptor();

			result.RecType = r.ReadInt16();
			byte len = r.ReadByte();
			if (len > 80)
			{
				len = 80;
			}
			r.Read(_buffer, 0, 80);
			result.TypeText = ToString(_buffer, len);
			result.Antal = r.ReadInt16();
			len = r.ReadByte();
			if (len > 8)
			{
				len = 8;
			}
			r.Read(_buffer, 0, 8);
			result.Text1 = ToString(_buffer, len);
			len = r.ReadByte();
			if (len > 8)
			{
				len = 8;
			}
			r.Read(_buffer, 0, 8);
			result.Text2 = ToString(_buffer, len);
			len = r.ReadByte();
			if (len > 8)
			{
				len = 8;
			}
			r.Read(_buffer, 0, 8);
			result.Text3 = ToString(_buffer, len);
			len = r.ReadByte();
			if (len > 8)
			{
				len = 8;
			}
			r.Read(_buffer, 0, 8);
			result.Text4 = ToString(_buffer, len);
			return result;
		}

		/// <summary>
		/// Payload: 2+2+1+40 bytes for shorts and text, 24 for four Real48 values, 2 for NrXRec, 10
		/// for five shorts, 30 for five Real48 values, 2 flag bytes and 8 for Test, 121 in all.
		/// </summary>
		private ChannelDescriptor ReadBlock1ChannelDescriptor(BinaryReader r)
		{
			var result = new ChannelDescriptor();

			result.RecType = r.ReadInt16();
			result.UnitType = r.ReadInt16();
			byte len = r.ReadByte();
			r.Read(_buffer, 0, 40);
			result.ChannelStr = ToString(_buffer, len);
			result.Min = ReadReal48(r);
			result.TMin = ReadReal48(r);
			result.Max = ReadReal48(r);
			result.TMax = ReadReal48(r);
			result.NrXRec = r.ReadInt16();
			result.DivInts = ReadShorts(r, 5);
			result.DivReal = ReadReal48(r, 5);
			result.Bool1 = r.ReadByte();
			result.Bool2 = r.ReadByte();
			result.Test = r.ReadInt64();
			return result;
		}

		/// <summary>
		/// Payload: 2 + 33 + 33 + 2 + 10 + 30, then 11 skipped bytes, 121 in all.
		/// </summary>
		private TimeDescriptor ReadBlock2TimeDescriptor(BinaryReader r)
		{
			var result = new TimeDescriptor();

			result.RecType = r.ReadInt16();
			result.CreationTime = ReadDateTime(r);
			result.StartTime = ReadDateTime(r);
			result.NrXRec = r.ReadInt16();
			result.DivInts = ReadShorts(r, 5);
			result.DivReal = ReadReal48(r, 5);
			r.Read(_buffer, 0, 11);
			return result;
		}

		/// <summary>
		/// 120 data bytes, then one trailing byte that is discarded.
		/// </summary>
		private static byte[] ReadBlock3Bytes(BinaryReader r)
		{
			byte[] vabyte = r.ReadBytes(120);
			r.ReadByte();
			return vabyte;
		}

		private static void ReadBlock3Bytes(BinaryReader r, byte[] vabyte)
		{
			r.Read(vabyte, 0, 120);
			r.ReadByte();
		}

		/// <summary>
		/// 60 two-byte values (120 bytes), then one trailing byte.
		/// </summary>
		private static ushort[] ReadBlock4UShorts(BinaryReader r)
		{
			ushort[] vaushort = ReadUShorts(r, 60);
			r.ReadByte();
			return vaushort;
		}

		private static short[] ReadBlock5Shorts(BinaryReader r)
		{
			short[] vashort = ReadShorts(r, 60);
			r.ReadByte();
			return vashort;
		}

		private double[] ReadBlock6Real48(BinaryReader r)
		{
			var result = new double[20];
			ReadReal48(r, result);
			r.ReadByte();
			return result;
		}

		/// <summary>
		/// One short, then 119 skipped bytes.
		/// </summary>
		private short ReadBlock7NotAllowed(BinaryReader r)
		{
			short result = r.ReadInt16();
			r.Read(_buffer, 0, 119);
			return result;
		}

		/// <summary>
		/// A length byte, then a 120-byte text field.
		/// </summary>
		private string ReadBlock8Text(BinaryReader r)
		{
			byte len = r.ReadByte();
			r.Read(_buffer, 0, 120);
			return ToString(_buffer, len);
		}

		/// <summary>
		/// Payload: 33 + 33 + 21 + 21 + 2, then 11 skipped bytes, 121 in all.
		/// </summary>
		private MiscDescriptor ReadBlock9Misc(BinaryReader r)
		{
			var result = new MiscDescriptor();
			result.Time1 = ReadDateTime(r);
			result.Time2 = ReadDateTime(r);
			byte len = r.ReadByte();
			r.Read(_buffer, 0, 20);
			result.Text1 = ToString(_buffer, len);
			len = r.ReadByte();
			r.Read(_buffer, 0, 20);
			result.Text2 = ToString(_buffer, len);
			result.Bool1 = r.ReadByte();
			result.Bool2 = r.ReadByte();
			r.Read(_buffer, 0, 11);
			return result;
		}

		private void ReadBlock10Real48(BinaryReader r, double[] result)
		{
			ReadReal48(r, result);
			r.ReadByte();
		}

		private static void ReadBlock11Doubles(BinaryReader r, double[] vadoub)
		{
			ReadDoubles(r, vadoub);
			r.ReadByte();
		}

		private DateTime ReadDateTime(BinaryReader r)
		{
			string dateStr, timeStr;
			return ReadDateTime(r, out dateStr, out timeStr);
		}

		/// <summary>
		/// Each record is 33 bytes: six shorts, a length-prefixed 11-byte date text and a
		/// length-prefixed 8-byte time text. A year of 0 gives DateTime.MinValue; other
		/// out-of-range fields make the DateTime constructor throw.
		/// </summary>
		private DateTime ReadDateTime(BinaryReader r, out string dateStr, out string timeStr)
		{
			short year, month, day, hour, min, sec;
			year = r.ReadInt16();
			month = r.ReadInt16();
			day = r.ReadInt16();
			hour = r.ReadInt16();
			min = r.ReadInt16();
			sec = r.ReadInt16();
			DateTime result = year == 0 ? DateTime.MinValue : new DateTime(year, month, day, hour, min, sec);
			byte len = r.ReadByte();
			r.Read(_buffer, 0, 11);
			dateStr = ToString(_buffer, len);
			len = r.ReadByte();
			r.Read(_buffer, 0, 8);
			timeStr = ToString(_buffer, len);
			return result;
		}

		private double[] ReadReal48(BinaryReader r, int count)
		{
			var result = new double[count];
			ReadReal48(r, result);
			return result;
		}

		/// <summary>
		/// Reads count × 6 bytes into _buffer in one call, then decodes each six-byte slice. The
		/// 123-byte buffer limits count to 20.
		/// </summary>
		private void ReadReal48(BinaryReader r, double[] doubles)
		{
			int count = doubles.Length;
			r.Read(_buffer, 0, count * 6);
			for (int i = 0; i < count; i++)
			{
				doubles[i] = Real48ToDouble(_buffer, i * 6);
			}
		}

		private static void ReadDoubles(BinaryReader r, double[] doubles)
		{
			for (int i = 0; i < doubles.Length; i++)
			{
				doubles[i] = r.ReadDouble();
			}
		}

		private static short[] ReadShorts(BinaryReader r, int count)
		{
			var result = new short[count];
			for (int i = 0; i < count; i++)
			{
				result[i] = r.ReadInt16();
			}
			return result;
		}

		private static ushort[] ReadUShorts(BinaryReader r, int count)
		{
			var result = new ushort[count];
			for (int i = 0; i < count; i++)
			{
				result[i] = r.ReadUInt16();
			}
			return result;
		}

		private double ReadReal48(BinaryReader r)
		{
			r.Read(_bytes6, 0, 6);
			return Real48ToDouble(_bytes6);
		}

		/// <summary>
		/// Byte 0 is the exponent with bias 129, and 0 means the value is zero. Bytes 1–5 hold a
		/// little-endian mantissa, with the top bit of byte 5 as the sign. Each loop step scales by
		/// 1/256, so byte 1 ends up least significant, and the final 1/128 places byte 5's seven
		/// bits just below the implied leading 1. Example: [0x82,0,0,0,0,0x40] gives exponent 1 and
		/// mantissa 1 + 64/128 = 1.5, so 3.0; with byte 5 set to 0xC0 the result is -3.0.
		/// </summary>
		private static double Real48ToDouble(byte[] real48)
		{
			if (real48[0] == 0)
			{
				return 0.0;
			}

			double exponent = (double)real48[0] - 129.0;
			double mantissa = 0.0;
			for (int i = 1; i < 5; i++)
			{
				mantissa += (double)real48[i];
				mantissa *= 0.00390625;
			}
			mantissa += (double)(real48[5] & 127);
			mantissa *= 0.0078125;
			mantissa += 1.0;
			if ((real48[5] & 128) == 128)
			{
				mantissa = -mantissa;
			}
			return mantissa * Math.Pow(2.0, exponent);
		}

		/// <summary>
		/// Same decoding as above, applied to the six bytes starting at index in a shared buffer.
		/// </summary>
		private static double Real48ToDouble(byte[] real48, int index)
		{
			if (real48[index] == 0)
			{
				return 0.0;
			}

			double exponent = (double)real48[index] - 129.0;
			double mantissa = 0.0;
			for (int i = 1; i < 5; i++)
			{
				mantissa += (double)real48[index + i];
				mantissa *= 0.00390625;
			}
			mantissa += (double)(real48[index + 5] & 127);
			mantissa *= 0.0078125;
			mantissa += 1.0;
			if ((real48[index + 5] & 128) == 128)
			{
				mantissa = -mantissa;
			}
			return mantissa * Math.Pow(2.0, exponent);
		}

		/// <summary>
		/// Walks mantissa bits 46 down to 8 (byte 5 bit 6 down to byte 1 bit 0), halving the weight
		/// at each step, so bit 46 adds 0.5. Zero is returned only when the exponent byte is 0 and
		/// every mantissa bit is clear.
		/// </summary>
		private static double Real48ToDouble2(byte[] realValue)
		{
			double exponent = (double)realValue[0] - 129.0;
			double mantissa = 1.0;
			double bitValue = 1.0;
			for (int i = 46; i >= 8; i--)
			{
				bitValue *= 0.5;
				if (((realValue[i >> 3] >> (i & 7)) & 1) != 0)
				{
					mantissa += bitValue;
				}
			}
			if (mantissa == 1.0 && realValue[0] == 0)
			{
				return 0.0;
			}
			if ((realValue[5] & 128) != 0)
			{
				mantissa = -mantissa;
			}
			return mantissa * Math.Pow(2.0, exponent);
		}

		/// <summary>
		/// Each byte becomes the char with the same code (0–255). Decoding stops at the first zero
		/// byte or after min(length, array length) bytes, and the result is trimmed. For example,
		/// "AB  \0" with length 5 gives "AB", and a length of 0 gives an empty string.
		/// </summary>
		public static string ToString(byte[] strArray, int length)
		{
			if (length == 0)
			{
				return string.Empty;
			}
			var sb = new StringBuilder(strArray.Length + 1);
			for (int i = 0, maxLength = Math.Min(length, strArray.Length); i < maxLength; i++)
			{
				if (strArray[i] == 0)
				{
					break;
				}
				sb.Append((char)strArray[i]);
			}
			return sb.ToString().Trim();
		}
	}
}
