/*
 * Tests the formatting, colour and screen-to-world helpers in Util.
 */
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
		// Hex 80 is 128, so green is 128/255; the check allows 4 decimal places of float error.
		Assert.Equal(128 / 255f, c.g, 4);
		Assert.Equal(0f, c.b);
		Assert.Equal(1f, c.a);
	}

	[Fact]
	public void WorldPositionsScaleWithScreenHeight()
	{
		// Screen size is shared engine state, so it is reset before and after to keep it from
		// reaching other tests.
		Engine.Reset();
		Engine.SetScreen(2048, 1536);
		// At 1536 pixels high, 200 screen units map to 100 world units.
		Assert.Equal(100f, Util.GetWorldPos(200f));
		Engine.Reset();
	}
}
