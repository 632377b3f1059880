/*
 * Holds one process-wide IP address predicate and applies it to address arrays; SetFilter must run
 * before Filter, which throws otherwise.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace DRAREREX.IIOPChannelAdjuster
{
	public static class ListenEndpointsFilter
	{
		private static object _sync = new object();

		private static Func<IPAddress, bool> _ipAddressFilter;

		public static void SetFilter(Func<IPAddress, bool> pridicate)
        {
			lock (_sync)
			{
				_ipAddressFilter = pridicate;
			}
        }

		public static IPAddress[] Filter(IPAddress[] collection)
        {
			Func<IPAddress, bool> predicate;
			// Copying the predicate under the lock lets filtering run unlocked, unaffected by a
			// concurrent SetFilter.
			lock (_sync)
            {
				predicate = _ipAddressFilter;
            }
			if (predicate == null)
			{
				throw new ApplicationException("ListenEndpointsFilter was not set!");
			}
			
			// Returns a new array of only the accepted addresses, in their original order.
			return collection.Where(predicate).ToArray();
		}
	}
}
