/*
 * A property attribute that only stores the bool member name passed to it.
 */
using UnityEngine;

public class BoolConditionAttribute : PropertyAttribute {
	private readonly string boolPropertyName;

	public BoolConditionAttribute( string boolName ) {
		boolPropertyName = boolName;
	}
}
