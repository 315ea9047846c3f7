// Stand-in for MsgPack-CLI's ObjectPacker: Pack/Unpack on the MessagePack package (contractless, private members too).
using MessagePack;
using MessagePack.Resolvers;

namespace MsgPack
{
	public class ObjectPacker
	{
		static readonly MessagePackSerializerOptions Options = MessagePackSerializerOptions.Standard.WithResolver(ContractlessStandardResolverAllowPrivate.Instance);

		public byte[] Pack(object o)
		{
			return MessagePackSerializer.Serialize(o.GetType(), o, Options);
		}

		public T Unpack<T>(byte[] buf)
		{
			return MessagePackSerializer.Deserialize<T>(buf, Options);
		}
	}
}
