using System;

/// <summary>
/// Gives the language the game is shown in, and tells when it changes.
/// </summary>
public interface ILanguageProvider
{
	string Language { get; }

	event EventHandler LanguageChangedEvent;
}
