/*
 * Version numbers as static fields; VERSION_MINOR has no initializer, so it is 0.
 */
namespace Selsavio
{
	public static class GkVersion
	{
		public static uint VERSION_MINOR;

		public static uint VERSION = 65542u;

		public static uint VERSION_MAJOR = 1u;

		public static uint VERSION_RELEASE = 6u;
	}
}
