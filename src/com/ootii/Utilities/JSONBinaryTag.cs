/*
 * Tags each node type for binary JSON encoding, starting at 1.
 */
using System;

#pragma warning disable 414
#pragma warning disable 219

namespace com.ootii.Utilities
{
	public enum JSONBinaryTag
	{
		Array = 1,
		Class = 2,
		Value = 3,
		IntValue = 4,
		DoubleValue = 5,
		BoolValue = 6,
		FloatValue = 7,
	}
}
