/*
 * Checks the endpoint filter set through SetFilter: the addresses it accepts come back in their
 * input order, and filtering with no filter set throws.
 */
using System;
using System.Net;
using DRAREREX.IIOPChannelAdjuster;
using Xunit;

namespace Ch.Tests {

    public class ListenEndpointsFilterTest {

        [Fact]
        public void FilterKeepsWhatThePredicateAcceptsInOrder() {
            // The filter is set on the class rather than an instance, so each test sets it before
            // it filters.
            ListenEndpointsFilter.SetFilter(address => !IPAddress.IsLoopback(address));
            IPAddress[] kept = ListenEndpointsFilter.Filter(new[] {
                IPAddress.Parse("192.0.2.2"), IPAddress.Loopback, IPAddress.Parse("192.0.2.1"), IPAddress.IPv6Loopback });
            Assert.Equal(new[] { IPAddress.Parse("192.0.2.2"), IPAddress.Parse("192.0.2.1") }, kept);
        }

        [Fact]
        public void FilterRefusesToRunUnset() {
            ListenEndpointsFilter.SetFilter(null);
            Assert.Throws<ApplicationException>(() => ListenEndpointsFilter.Filter(new[] { IPAddress.Loopback }));
        }
    }

}
