/*
 * Names the ranges an input value may span; None is zero.
 */
namespace InControl
{
	public enum InputRangeType
	{
		None,
		MinusOneToOne,
		ZeroToOne,
		ZeroToMinusOne,
		ZeroToNegativeInfinity,
		ZeroToPositiveInfinity,
		Everything
	}
}
