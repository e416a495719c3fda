// Stands in for CodeStage AntiCheat's ObscuredFloat: a float's bits kept XOR-ed with a key, read back as the plain value.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredFloat
	{
		static int cryptoKey = 230887;

		readonly int key;
		readonly int hidden;

		ObscuredFloat(float value)
		{
			key = cryptoKey;
			hidden = BitConverter.SingleToInt32Bits(value) ^ key;
		}

		/// <summary>Key for the values made from now on; values already made keep theirs.</summary>
		public static void SetNewCryptoKey(int newKey)
		{
			cryptoKey = newKey;
		}

		public static implicit operator ObscuredFloat(float value)
		{
			return new ObscuredFloat(value);
		}

		public static implicit operator float(ObscuredFloat value)
		{
			return BitConverter.Int32BitsToSingle(value.hidden ^ value.key);
		}

		public static ObscuredFloat operator ++(ObscuredFloat value)
		{
			return (float)value + 1;
		}

		public static ObscuredFloat operator --(ObscuredFloat value)
		{
			return (float)value - 1;
		}

		public override string ToString()
		{
			return ((float)this).ToString();
		}
	}
}
