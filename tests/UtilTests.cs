using Xunit;

public class UtilTests
{
	[Fact]
	public void Placeholder()
	{
	}
}
