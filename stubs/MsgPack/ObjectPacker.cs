// Stands in for the MsgPack ObjectPacker the tables' binary form goes through; the MessagePack package does the packing.
using MessagePack;
using MessagePack.Resolvers;

namespace MsgPack
{
	/// <summary>
	/// Packs plain objects by their public fields and properties, keyed by name, and unpacks them back.
	/// </summary>
	public class ObjectPacker
	{
		static readonly MessagePackSerializerOptions Options =
			MessagePackSerializerOptions.Standard.WithResolver(ContractlessStandardResolver.Instance);

		public byte[] Pack(object o)
		{
			return MessagePackSerializer.Serialize(o == null ? typeof(object) : o.GetType(), o, Options);
		}

		public T Unpack<T>(byte[] buf)
		{
			return MessagePackSerializer.Deserialize<T>(buf, Options);
		}
	}
}
