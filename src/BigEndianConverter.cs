/*
 * Reads unsigned and signed integers stored most-significant byte first from a byte array. The
 * signed forms use the top bit of the first byte as a sign flag over the remaining magnitude bits.
 */
using System.Diagnostics.Contracts;

namespace FendaVia.Renrivan;

/// <summary>
/// Conversions Big Endian => Little Endian
/// <see href="https://en.wikipedia.org/wiki/Endianness"/>
/// </summary>
public static class BigEndianConverter
{
	public static byte ToByte(byte[] value, int startIndex)
	{
		ValidationHelper.IsNotNull(value);
		// Each method requires its whole byte span to lie inside the array. The 32-bit methods
		// check for three bytes.
		ContractReboot.Requires<ArgumentOutOfRangeException>(0 <= startIndex && startIndex < value.Length);

		return value[startIndex];
	}

	public static ushort ToUInt16(byte[] value, int startIndex)
	{
		ValidationHelper.IsNotNull(value);
		ContractReboot.Requires<ArgumentOutOfRangeException>(0 <= startIndex && startIndex < value.Length - 1);

		// Bytes 0x01 0x02 give 2 + 1 * 256 = 258.
		return (ushort)(value[startIndex + 1] + value[startIndex] * 256);
	}

	public static uint ToUInt32(byte[] value, int startIndex)
	{
		ValidationHelper.IsNotNull(value);
		ContractReboot.Requires<ArgumentOutOfRangeException>(0 <= startIndex && startIndex < value.Length - 2);

		// Only three bytes are combined. For example, 0x01 0x00 0x02 gives 2 + 0 + 65536 = 65538.
		return value[startIndex + 2] + (uint)(value[startIndex + 1] * 256) + (uint)(value[startIndex] * 65536);
	}

	public static int ToInt32(byte[] value, int startIndex)
	{
		ValidationHelper.IsNotNull(value);
		ContractReboot.Requires<ArgumentOutOfRangeException>(0 <= startIndex && startIndex < value.Length - 2);

		int result = value[startIndex + 2];
		result += value[startIndex + 1] * 256;
		// Masking with 127 drops the sign bit from the magnitude. For example, 0x80 0x00 0x05
		// yields -5.
		result += (value[startIndex] & 127) * 65536;
		if ((value[startIndex] & 128) == 128)
		{
			result = 0 - result;
		}

		return result;
	}

	public static short ToInt16(byte[] value, int startIndex)
	{
		ValidationHelper.IsNotNull(value);
		ContractReboot.Requires<ArgumentOutOfRangeException>(0 <= startIndex && startIndex < value.Length - 1);
		int result = value[startIndex + 1];
		// Same scheme over two bytes: 0x80 0x05 gives -5, and 0x00 0x05 gives 5.
		result += (value[startIndex] & 127) * 256;
		if ((value[startIndex] & 128) == 128)
		{
			result = -result;
		}

		return (short)result;
	}
}
