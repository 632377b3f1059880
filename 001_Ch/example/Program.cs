using System;
using System.Linq;
using System.Net;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using Ch.Rennolix.Iiop;
using DRAREREX.IIOPChannelAdjuster;
using Stubs;

// usage: Example.exe URL [IP-ADDRESS ...]
// prints the IOR of a proxy for URL, then the addresses that are not loopback
public static class Program {

    public static void Main(string[] args) {
        ChannelServices.RegisterChannel(new CorbaClientChannel(), false);
        object proxy = RemotingServices.Connect(typeof(MarshalByRefObject), args[0]);
        Console.WriteLine(ProxyHelper.GetIorForProxy(proxy));

        ListenEndpointsFilter.SetFilter(address => !IPAddress.IsLoopback(address));
        IPAddress[] kept = ListenEndpointsFilter.Filter(args.Skip(1).Select(IPAddress.Parse).ToArray());
        Console.WriteLine(string.Join(" ", kept.Select(address => address.ToString())));
    }
}
