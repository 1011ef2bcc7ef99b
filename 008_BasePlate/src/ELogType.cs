/*
 * Log categories with fixed numeric values.
 */
namespace BasePlate
{
	internal enum ELogType
	{
		/// <summary>
		/// Numerically DEBUG sorts below INFO, and INFO below ERROR.
		/// </summary>
		INFO = 5,
		DEBUG = 2,
		ERROR = 9
	}
}
