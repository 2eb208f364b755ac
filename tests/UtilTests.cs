using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UtilTests
{
	[Theory]
	[InlineData(999, "999")]
	[InlineData(1234567, "1.234.567")]
	public void GetCashGroupsDigitsByThrees(int cash, string text)
	{
		Assert.Equal(text, Util.GetCash(cash));
	}

	[Fact]
	public void HexToColorReadsOpaqueRgb()
	{
		Color c = Util.HexToColor("FF8000");
		Assert.Equal(1f, c.r);
		Assert.Equal(128 / 255f, c.g, 4);
		Assert.Equal(0f, c.b);
		Assert.Equal(1f, c.a);
	}

	[Fact]
	public void ScreenPositionsScaleWithScreenHeight()
	{
		Engine.Reset();
		Engine.SetScreen(2048, 1536);
		Assert.Equal(new Vector3(200, 50, 3), Util.GetScreenPos(new Vector3(100, 25, 3)));
		Assert.Equal(100f, Util.GetWorldPos(200f));
		Engine.Reset();
	}

	[Fact]
	public void ShuffleKeepsEveryItem()
	{
		var list = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 };
		Util.Shuffle(list);
		list.Sort();
		Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 }, list);
	}
}
