/*
 * Picker states with explicit integer values, where FAILED is negative and IDLE is zero.
 */
using UnityEngine;

public enum PickerStatus
{
	FAILED = -1,
	IDLE = 0,
	ACTIVE = 1,
	ERROR = 2,
	SUCCESS = 3,
}
