// Stands in for CodeStage AntiCheat's ObscuredInt: an int kept XOR-ed with a key, read back as the plain value.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		static int cryptoKey = 444444;

		readonly int key;
		readonly int hidden;

		ObscuredInt(int value)
		{
			key = cryptoKey;
			hidden = value ^ key;
		}

		/// <summary>Key for the values made from now on; values already made keep theirs.</summary>
		public static void SetNewCryptoKey(int newKey)
		{
			cryptoKey = newKey;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.hidden ^ value.key;
		}

		public static ObscuredInt operator ++(ObscuredInt value)
		{
			return (int)value + 1;
		}

		public static ObscuredInt operator --(ObscuredInt value)
		{
			return (int)value - 1;
		}

		public override string ToString()
		{
			return ((int)this).ToString();
		}
	}
}
