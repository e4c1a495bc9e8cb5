/*
 * Holds one static byte array field that stays null until assigned.
 */
namespace SWL2
{
	internal class RawDataContainer
	{
		internal static byte[] SplashScreenBackgroundImage;
	}
}
