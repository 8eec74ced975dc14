/// <summary>
/// Holds two sample enums, one counting up from zero and one with values 1, 2, 4 and 8.
/// </summary>
public enum MyCollectionEnum
{
	ZeroValue,
	FirstValue,
	SecondValue,
	ThirdValue,
	ForthValue
}

public enum MyEnum
{
	FirstValue = 1,
	SecondValue = 2,
	ThirdValue = 4,
	ForthValue = 8
}
