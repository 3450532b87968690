using System;
using Xunit;
using ZENBELIO.PROFINET.GSDML;
using ZENBELIO.PROFINET.GSDML.Schema;

namespace ZENBELIO.PROFINET.GSDML.Tests
{
	public class HelperTests
	{
		[Fact]
		public void EmptyForNow()
		{
		}
	}
}
