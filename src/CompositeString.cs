using System;
using UnityEngine;

//Class to manage a string composed of multiple IStrings and a format string.
public class CompositeString : IString
{
	string format;
	IString[] strings;

	string[] cachedStrings;

	/// <summary>
	/// The constructor rejects a null array, an empty format and any null element, so Text never
	/// meets a null entry from construction.
	/// </summary>
	private CompositeString(string format, params IString[] strings )
	{
		if( strings == null )
		{
			throw new ArgumentNullException("strings");
		}
		
		if( string.IsNullOrEmpty( format ) )
		{
			throw new ArgumentNullException("format");
		}

		foreach(IString content in strings)
		{
			if( content == null )
			{
				throw new ArgumentNullException("strings", "An IString in strings is null");
			}
		}
		
		this.format = format;
		
		if( strings.Length == 0 )
		{
			this.strings = new IString[ 0 ];
			this.cachedStrings = new string[ 0 ];
		}
		else
		{
			// The array is copied, so later changes to the caller's params array do not change
			// what this string shows.
			this.strings = new IString[ strings.Length ];
			// cachedStrings matches strings in length and is refilled on every read of Text, so it
			// holds no state between reads.
			this.cachedStrings = new string[ strings.Length ];
			
			System.Array.Copy( strings, this.strings, strings.Length );
		}
	}

	//Create a compositingstring using a format
	//The format is evaluated left to right. The total length must match the amount of supplied arguments (e.g. "{0}{1}" would require 2 arguments)
	//(!) You have to handle whitespace characters yourself! This function will simply place your strings in the supplied format (e.g. "{0} {1}" will give you a space in between, where "{0}{1}" will give you none)
	//Usage: Create(“{0} is my {1} not my {0}”, “mayonaise”, “deodorant”)
	//Output: “mayonaise is my deodorant not my mayonaise”
	public static CompositeString Create( string format, params IString[] strings )
	{
		if( string.IsNullOrEmpty( format ) )
		{
			throw new ArgumentNullException("format");
		}

		return new CompositeString( format, strings );
	}

	//Create a compositingstring directly styled as {0}{1}{2}...{n} (no whitespace in between)
	public static CompositeString Create( params IString[] strings )
	{
		// With no strings the format stays empty and the private constructor throws
		// ArgumentNullException for "format".
		string format = string.Empty;
		for( int i = 0; i < strings.Length; i++ )
		{
			// For three strings the format becomes "{0}{1}{2}".
			format += "{" + i + "}";
		}


		return new CompositeString( format, strings );

	}

	//Create a compositingstring of the form {0}x{1}x{2} where x is a supplied string e.g.
	//<param name="delimiter">" "</param> will generate a string of the form {0} {1} {2}
	public static CompositeString CreateWithDelimiter( string delimiter, params IString[] strings )
	{
		if( string.IsNullOrEmpty( delimiter ) )
		{
			throw new ArgumentNullException("delimiter");
		}

		string format = string.Empty;

		for( int i = 0; i < strings.Length; i++ )
		{
			format += "{" + i + "}";

			// The delimiter goes only between items, so three strings with " " give "{0} {1} {2}"
			// and no trailing delimiter.
			if( (i < strings.Length - 1) && ( delimiter != null ) )
			{
				//Add delimiter in between strings
				format += delimiter;
			}
		}
		return new CompositeString( format, strings );

	}
	
	/// <summary>
	/// Evaluates the format string including all underlying strings.
	/// </summary>
	/// <value>The text or empty if an error ocurred</value>
	public string Text {
		get {
			try
			{
				for( int i = 0; i < strings.Length; ++i )
				{
					this.cachedStrings[ i ] = strings[ i ] != null ? strings[ i ].Text : string.Empty;
				}

				// A format that names an index past the end of cachedStrings throws
				// FormatException, which is logged and turned into an empty string.
				return string.Format( this.format, this.cachedStrings );
			}
			catch( FormatException e )
			{
				UnityEngine.Debug.LogWarning( "A FormatException has occured when converting CompositeString to string:\n" + e.ToString() );
				return string.Empty;
			}
			catch( System.Exception e )
			{
				UnityEngine.Debug.LogWarning( "An Exception has occured when converting CompositeString to string:\n" + e.ToString() );
				return string.Empty;
			}
		}
	}
}
