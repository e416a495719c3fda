// Stands in for CodeStage AntiCheat's ObscuredBool: a bool kept as a keyed number, read back as the plain value.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredBool
	{
		const byte Key = 215;

		readonly byte hidden;

		ObscuredBool(bool value)
		{
			hidden = (byte)((value ? 1 : 0) ^ Key);
		}

		public static implicit operator ObscuredBool(bool value)
		{
			return new ObscuredBool(value);
		}

		public static implicit operator bool(ObscuredBool value)
		{
			return (value.hidden ^ Key) == 1;
		}

		public override string ToString()
		{
			return ((bool)this).ToString();
		}
	}
}
