using Xunit;

public class BootTests
{
	[Fact]
	public void Placeholder()
	{
	}
}
