/*
 * A property attribute that holds a base type and lists the full names of its concrete subtypes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class TypeDropdownAttribute : PropertyAttribute
{
	private readonly Type type;


	public TypeDropdownAttribute( Type type )
	{
		this.type = type;
	}


	public Type Type
	{
		get
		{
			return type;
		}
	}


	public string[] GetPossibleTypeNames()
	{
		List<string> possibleValues = new List<string>();

		// Only the base type's own assembly is searched; the base type itself and abstract types,
		// interfaces included, are left out.
		Assembly assembly = Assembly.GetAssembly( type );
		Type[] types = assembly.GetTypes();

		foreach ( Type referenceType in types )
		{
			if ( type.IsAssignableFrom( referenceType ) && !referenceType.IsAbstract && referenceType != type )
			{
				possibleValues.Add( referenceType.FullName );
			}
		}

		return possibleValues.ToArray();
	}
}
