using System.Collections.Generic;
using keygraph;
using Xunit;

public class SortTests
{
	[Fact]
	public void MeasuresFollowTheirFormulas()
	{
		Assert.Equal(3f, Sort.SortKey(3, 6, 4, Sort.Type.Match));
		Assert.Equal(3f / 7f, Sort.SortKey(3, 6, 4, Sort.Type.Jaccard), 5);
	}
}
