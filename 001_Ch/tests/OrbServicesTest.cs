/*
 * Makes proxies for corbaloc and IOR URLs through the channel from Stubs and compares the strings
 * object_to_string returns for them with hex worked out byte by byte. The static constructor runs
 * once, before any test here connects, so Connect finds a channel that accepts these URLs; no call
 * is ever made through the proxies.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using Ch.Rennolix.Iiop;
using omg.org.CORBA;
using Stubs;
using Xunit;

namespace Ch.Tests {

    public class OrbServicesTest {

        static OrbServicesTest() {
            ChannelServices.RegisterChannel(new CorbaClientChannel(), false);
        }

        private static string IorOf(string url) {
            return OrbServices.GetSingleton().object_to_string(RemotingServices.Connect(typeof(MarshalByRefObject), url));
        }

        [Fact]
        public void ProxyHelperGivesTheIorOfACorbalocProxy() {
#pragma warning disable 618
            string ior = ProxyHelper.GetIorForProxy(RemotingServices.Connect(typeof(MarshalByRefObject), "corbaloc:iiop:1.2@localhost:8087/test"));
#pragma warning restore 618
            // Version 1.2 ends the profile with an empty component count, "localhost" is written
            // with length 0x0a including its terminating zero, and port 8087 is 0x1f97.
            Assert.Equal("IOR:000000000000001d49444c3a6f6d672e6f72672f434f5242412f4f626a6563743a312e3000000000000000010000000000000020000102000000000a6c6f63616c686f7374001f97000000047465737400000000", ior);
        }

        [Fact]
        public void CorbalocWithoutVersionOrPortIsA10ProfileOnPort2809() {
            // flag, pad, type_id, pad; one profile, tag 0, 19 octets: flag, 1.0, pad, "h",
            // port 0x0af9, key "a b" (%20 decoded), no component list
            Assert.Equal("IOR:00000000" + "0000001d" + "49444c3a6f6d672e6f72672f434f5242412f4f626a6563743a312e3000" + "000000"
                         + "00000001" + "00000000" + "00000013"
                         + "00010000" + "00000002" + "6800" + "0af9" + "00000003" + "612062",
                         IorOf("corbaloc::h/a%20b"));
        }

        [Fact]
        public void IorUrlIsReturnedUnchanged() {
            // An IOR URL is handed back as it stands, without its hex being read.
            Assert.Equal("IOR:0000000000000001", IorOf("IOR:0000000000000001"));
        }

        [Fact]
        public void OtherUrlsAndNonProxiesAreRefused() {
            // rir is not an iiop address, so the corbaloc pattern does not match.
            Assert.Throws<ArgumentException>(() => IorOf("corbaloc:rir:/NameService"));
            // An empty array is not a transparent proxy, so it is refused before any URI is read.
            Assert.Throws<ArgumentException>(() => OrbServices.GetSingleton().object_to_string(new MarshalByRefObject[0]));
        }
    }

}
