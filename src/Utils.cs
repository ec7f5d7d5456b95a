/*
 * Converts times to whole Unix seconds; event end times are compared against GetGMTInSeconds.
 */
using System;

namespace Ixtefen
{
	public static class Utils
	{
		static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Now, in UTC seconds since 1970.
		/// </summary>
		public static long GetGMTInSeconds()
		{
			return GetTimeStampInSeconds(DateTime.UtcNow);
		}

		public static long GetTimeStampInSeconds(DateTime time)
		{
			// The cast drops fractional seconds, truncating toward zero.
			return (long)(time.ToUniversalTime() - epoch).TotalSeconds;
		}
	}
}
