/*
 * Byte helpers: parses a hex string into bytes and tests single bits.
 */
using System.Diagnostics.Contracts;

namespace FendaVia.Renrivan;

public static class BitHelper
{
	public static byte[] GetBytes(string values)
	{
		ValidationHelper.IsNotNull(values);
		ContractReboot.Requires<ArgumentException>(values.Length % 2 == 0);

		byte[] result = new byte[values.Length / 2];

		int index = 0;
		int indexArray = 0;
		while (index < values.Length)
		{
			// Each pair of hex digits becomes one byte. For example, "0AFF" yields 10, 255.
			result[indexArray] = Convert.ToByte(values.Substring(index, 2), 16);

			index += 2;
			indexArray++;
		}

		return result;
	}
	public static bool GetBit(this byte input, int index)
	{
		ValidationHelper.IsBetween(index, 0, 7, null);

		// Index 0 is the least significant bit, so 0x04.GetBit(2) is true.
		return (input & (byte)(1 << index)) is not 0;
	}
}
