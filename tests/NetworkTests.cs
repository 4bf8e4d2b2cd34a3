/*
 * Sets the four network values and reads each one back. The unit keeps every setting under the
 * code just below its own, which is the code the matching query uses, so each query returns what
 * was set.
 */
using RALMEDEX.DASLib.Command.SLICEDB;
using Xunit;

namespace RALMEDEX.DASLib.Tests
{
	public class NetworkTests
	{
		[Fact]
		public void NetworkSettings()
		{
			Wire wire = new Wire();
			new SetIPAddress(wire) { IPAddress = "127.0.0.2" }.Execute();
			new SetNetmask(wire) { Netmask = "255.0.0.0" }.Execute();
			new SetDefaultRoute(wire) { DefaultRoute = "127.0.0.1" }.Execute();
			new SetMACAddress(wire) { MACAddress = "00:11:22:33:44:55" }.Execute();
			QueryIPAddress ip = new QueryIPAddress(wire);
			QueryNetmask netmask = new QueryNetmask(wire);
			QueryDefaultRoute route = new QueryDefaultRoute(wire);
			QueryMACAddress mac = new QueryMACAddress(wire);
			ip.Execute();
			netmask.Execute();
			route.Execute();
			mac.Execute();
			Assert.Equal("127.0.0.2", ip.IPAddress);
			Assert.Equal("255.0.0.0", netmask.Netmask);
			Assert.Equal("127.0.0.1", route.DefaultRoute);
			Assert.Equal("00:11:22:33:44:55", mac.MACAddress);
		}
	}
}
