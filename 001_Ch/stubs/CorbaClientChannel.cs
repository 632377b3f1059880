// Stand-in, not part of the library: the client channel that talks to CORBA servers is not in this
// repository and no CORBA server runs here. This one accepts corbaloc: and IOR: URLs, so that
// RemotingServices.Connect makes a proxy for them; a call made through such a proxy throws
// NotSupportedException. The tests and the example compile it in.
using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;

namespace Stubs {

    public sealed class CorbaClientChannel : IChannelSender, IMessageSink {

        public string ChannelName { get { return "corba stand-in"; } }

        public int ChannelPriority { get { return 0; } }

        public string Parse(string url, out string objectURI) {
            objectURI = url;
            return IsCorbaUrl(url) ? url : null;
        }

        public IMessageSink CreateMessageSink(string url, object remoteChannelData, out string objectURI) {
            objectURI = url;
            return IsCorbaUrl(url) ? this : null;
        }

        private static bool IsCorbaUrl(string url) {
            return url != null && (url.StartsWith("corbaloc:") || url.StartsWith("IOR:"));
        }

        public IMessage SyncProcessMessage(IMessage msg) {
            throw new NotSupportedException("no CORBA server behind this stand-in channel");
        }

        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink) {
            throw new NotSupportedException("no CORBA server behind this stand-in channel");
        }

        public IMessageSink NextSink { get { return null; } }
    }

}
