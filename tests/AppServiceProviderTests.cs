/*
 * Checks that AppServiceProvider returns a service under the type it was added with and throws
 * KeyNotFoundException for a type that was removed, and that it refuses null arguments, a service
 * its type can't hold, and a second service for one type.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace LineDrawPuzzle.Tests
{
    public class AppServiceProviderTests
    {
        [Fact]
        public void AServiceIsAddedUnderItsTypeFoundAndRemoved()
        {
            var services = new AppServiceProvider();
            var service = new List<int>();
            services.AddService(typeof(IList<int>), service);
            Assert.Same(service, services.GetService(typeof(IList<int>)));
            services.RemoveService(typeof(IList<int>));
            Assert.Throws<KeyNotFoundException>(() => services.GetService(typeof(IList<int>)));
        }

        [Fact]
        public void EachArgumentIsChecked()
        {
            var services = new AppServiceProvider();
            services.AddService(typeof(string), "added");
            Assert.Equal("serviceType", Assert.Throws<ArgumentNullException>(() => services.AddService(null, "x")).ParamName);
            Assert.Equal("service", Assert.Throws<ArgumentNullException>(() => services.AddService(typeof(string), null)).ParamName);
            // An int can't hold a string, so this add is refused.
            Assert.Throws<ArgumentException>(() => services.AddService(typeof(int), "not an int"));
            // string already holds "added", so a second service under it is refused.
            Assert.Throws<ArgumentException>(() => services.AddService(typeof(string), "twice"));
            Assert.Throws<ArgumentNullException>(() => services.GetService(null));
            Assert.Throws<ArgumentNullException>(() => services.RemoveService(null));
        }
    }
}
