/*
 * Maps MessagePack format names to their one-byte prefixes; the Fix members mark the base of a
 * range, not a single byte.
 */
namespace MsgPack
{
	/// <summary>
	/// Defines format type prefixes.
	/// </summary>
	public enum TypePrefixes : byte
	{
		// See https://github.com/msgpack/msgpack/blob/master/spec.md

		PositiveFixNum = 0x00,
		NegativeFixNum = 0xE0,
		Nil = 0xC0,
		False = 0xC2,
		True = 0xC3,
		Float = 0xCA,
		Double = 0xCB,
		UInt8 = 0xCC,
		UInt16 = 0xCD,
		UInt32 = 0xCE,
		UInt64 = 0xCF,
		Int8 = 0xD0,
		Int16 = 0xD1,
		Int32 = 0xD2,
		Int64 = 0xD3,
		Raw16 = 0xDA,
		Raw32 = 0xDB,
		Array16 = 0xDC,
		Array32 = 0xDD,
		Map16 = 0xDE,
		Map32 = 0xDF,
		FixRaw = 0xA0,
		/// <summary>
		/// A three-element array is written as 0x90 plus 3, which is 0x93.
		/// </summary>
		FixArray = 0x90,
		FixMap = 0x80
	}
}
