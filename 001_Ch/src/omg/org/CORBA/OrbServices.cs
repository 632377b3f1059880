using System;
using System.IO;
using System.Runtime.Remoting;
using System.Text;
using System.Text.RegularExpressions;

namespace omg.org.CORBA {

    /// <summary>
    /// services of the orb; computes the stringified IOR of a proxy from its URL
    /// </summary>
    public sealed class OrbServices {

        private static readonly OrbServices s_singleton = new OrbServices();

        /// <summary>
        /// corbaloc with one iiop address: [major.minor@]host[:port]/key, the key with %xx escapes
        /// </summary>
        private static readonly Regex s_corbaloc =
            new Regex(@"^corbaloc:(?:iiop)?:(?:(\d+)\.(\d+)@)?([^:/,@]+)(?::(\d+))?/((?:[^%]|%[0-9a-fA-F]{2})*)$");

        /// <summary>
        /// private so the class is never instantiated; GetSingleton returns the one instance.
        /// </summary>
        private OrbServices() {
        }

        public static OrbServices GetSingleton() {
            return s_singleton;
        }

        /// <summary>
        /// returns the proxy's URL when it is an IOR, else the IOR of its corbaloc URL
        /// </summary>
        public string object_to_string(object obj) {
            if (!RemotingServices.IsTransparentProxy(obj)) {
                throw new ArgumentException("not a proxy", "obj");
            }
            string url = RemotingServices.GetObjectUri((MarshalByRefObject)obj);
            if (url != null && url.StartsWith("IOR:", StringComparison.Ordinal)) {
                return url;
            }
            Match corbaloc = s_corbaloc.Match(url ?? "");
            if (!corbaloc.Success) {
                throw new ArgumentException("no IOR or iiop corbaloc: " + url, "obj");
            }
            byte major = corbaloc.Groups[1].Success ? byte.Parse(corbaloc.Groups[1].Value) : (byte)1;
            byte minor = corbaloc.Groups[2].Success ? byte.Parse(corbaloc.Groups[2].Value) : (byte)0;
            ushort port = corbaloc.Groups[4].Success ? ushort.Parse(corbaloc.Groups[4].Value) : (ushort)2809;
            MemoryStream key = new MemoryStream();
            string escapedKey = corbaloc.Groups[5].Value;
            for (int i = 0; i < escapedKey.Length; i++) {
                if (escapedKey[i] == '%') {
                    key.WriteByte(Convert.ToByte(escapedKey.Substring(i + 1, 2), 16));
                    i += 2;
                } else {
                    key.WriteByte((byte)escapedKey[i]);
                }
            }

            // IIOP ProfileBody; versions from 1.1 on end with a list of tagged components
            MemoryStream profile = new MemoryStream();
            profile.WriteByte(0); // big endian
            profile.WriteByte(major);
            profile.WriteByte(minor);
            WriteString(profile, corbaloc.Groups[3].Value);
            WriteUShort(profile, port);
            WriteOctets(profile, key.ToArray());
            if (major > 1 || (major == 1 && minor >= 1)) {
                WriteULong(profile, 0);
            }

            MemoryStream ior = new MemoryStream();
            ior.WriteByte(0); // big endian
            WriteString(ior, "IDL:omg.org/CORBA/Object:1.0");
            WriteULong(ior, 1); // one profile
            WriteULong(ior, 0); // TAG_INTERNET_IOP
            WriteOctets(ior, profile.ToArray());
            return "IOR:" + BitConverter.ToString(ior.ToArray()).Replace("-", "").ToLowerInvariant();
        }

        /// <summary>
        /// pads to a multiple of size, counted from the start of the encapsulation
        /// </summary>
        private static void Align(Stream cdr, int size) {
            while (cdr.Position % size != 0) {
                cdr.WriteByte(0);
            }
        }

        private static void WriteUShort(Stream cdr, ushort value) {
            Align(cdr, 2);
            cdr.WriteByte((byte)(value >> 8));
            cdr.WriteByte((byte)value);
        }

        private static void WriteULong(Stream cdr, uint value) {
            Align(cdr, 4);
            for (int shift = 24; shift >= 0; shift -= 8) {
                cdr.WriteByte((byte)(value >> shift));
            }
        }

        private static void WriteOctets(Stream cdr, byte[] octets) {
            WriteULong(cdr, (uint)octets.Length);
            cdr.Write(octets, 0, octets.Length);
        }

        private static void WriteString(Stream cdr, string value) {
            WriteOctets(cdr, Encoding.ASCII.GetBytes(value + "\0"));
        }
    }

}
