// Stands in for the CLZF2 script: LZF decompression of a block made by an LZF compressor.
using System.Collections.Generic;

public static class CLZF2
{
	/// <summary>
	/// A control byte under 32 starts a run of that many plus one literal bytes; any other is a
	/// back reference: length in its top three bits (7 takes one more byte), plus two, and the
	/// distance from its low five bits and the next byte, plus one. Null for a broken block.
	/// </summary>
	public static byte[] Decompress(byte[] input)
	{
		if (input == null)
			return null;
		List<byte> output = new List<byte>(input.Length * 2);
		int i = 0;
		while (i < input.Length)
		{
			int ctrl = input[i++];
			if (ctrl < 32)
			{
				if (i + ctrl + 1 > input.Length)
					return null;
				for (int n = 0; n <= ctrl; n++)
					output.Add(input[i++]);
				continue;
			}
			int len = ctrl >> 5;
			if (len == 7)
			{
				if (i >= input.Length)
					return null;
				len += input[i++];
			}
			if (i >= input.Length)
				return null;
			int from = output.Count - ((ctrl & 0x1f) << 8) - input[i++] - 1;
			if (from < 0)
				return null;
			for (int n = 0; n < len + 2; n++)
				output.Add(output[from + n]);
		}
		return output.ToArray();
	}
}
