using omg.org.CORBA;

namespace Ch.Rennolix.Iiop {

    /// <summary>
    /// helper class providing utility methods to create proxies
    /// </summary>
    public sealed class ProxyHelper {
        /// <summary>
        /// private so the class is never instantiated; only its static methods are used.
        /// </summary>
        private ProxyHelper() {
        }

        /// <summary>
        /// computes the IOR string for the passed proxy
        /// </summary>
        [System.Obsolete("use object_to_string from OrbServices instead")]
        public static string GetIorForProxy(object proxy) {
            OrbServices orb = OrbServices.GetSingleton();
            return orb.object_to_string(proxy);
        }
    }

}
