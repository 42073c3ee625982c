using Xunit;

/// <summary>
/// The rules that need no scene: money and number texts, XP per level, city names, the orbit's
/// angle limit. Texts use the invariant culture, as the host sets it.
/// </summary>
public class RuleTests : HostTest
{
	[Fact]
	public void MoneyAndNumbersAreGroupedAndZeroHasItsOwnText()
	{
		Assert.Equal("€ 1,234,568", TsTools.MoneyStr(1234567.5f));
		Assert.Equal("€ 1,234.50", TsTools.MoneyStr(1234.5f, true));
		Assert.Equal("€ 0,00", TsTools.MoneyStr(0, true));
		Assert.Equal("12,345", TsTools.NumberStr(12345));
		Assert.Equal("0,00", TsTools.NumberStr(0));
	}

	[Fact]
	public void EachLevelNeedsTwoHundredXpMore()
	{
		Assert.Equal(1000, TsTools.XpToLevelUp(1));
		Assert.Equal(1800, TsTools.XpToLevelUp(5));
	}

	[Fact]
	public void CitiesGetTheirChineseNamesInEnumOrder()
	{
		Assert.Equal("柏林", TsTools.ChangeCityNameToChinese("Berlin"));
		Assert.Equal("维也纳", TsTools.ChangeCityNameToChinese("Vienna"));
	}

	[Fact]
	public void ClampAngleWrapsOneTurnThenClamps()
	{
		Assert.Equal(-10f, MouseOrbit.ClampAngle(-370, -20, 80));
		Assert.Equal(10f, MouseOrbit.ClampAngle(370, -20, 80));
		Assert.Equal(80f, MouseOrbit.ClampAngle(100, -20, 80));
	}
}
