/*
 * Tests whether every bit of flag is set in self, returning false when the runtime types differ.
 */
using System;

namespace Selsavio
{
	public static class EnumExt
	{
		public static bool HasFlag<T>(T self, T flag) where T : IConvertible
		{
			if (self.GetType() != flag.GetType())
			{
				return false;
			}
			ulong num = Convert.ToUInt64(self);
			ulong num2 = Convert.ToUInt64(flag);
			// With self 6 and flag 4 this is true; flag 0 always gives true.
			return (num & num2) == num2;
		}
	}
}
