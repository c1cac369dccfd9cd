/*
 * Empty PropertyAttribute marker with no behaviour of its own.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute
{ }
