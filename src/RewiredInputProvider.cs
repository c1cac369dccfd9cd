/*
 * Adapts a Rewired player, looked up by name once at construction, to IInputProvider; each query
 * forwards to that player.
 */
using System;

public class RewiredInputProvider : IInputProvider {
	private Rewired.Player player;

	public RewiredInputProvider (string rewiredPlayerName)
	{
		// Null or empty names are rejected before the lookup, and an unknown name throws, so
		// player is non-null after construction.
		if( string.IsNullOrEmpty( rewiredPlayerName ) )
			throw new ArgumentNullException( "rewiredPlayerName" );

		player = Rewired.ReInput.players.GetPlayer( rewiredPlayerName );
		if( player == null )
			throw new ArgumentException( "Player for rewiredPlayerName not found in Rewired Input Manager" );
	}

	public bool GetButton (string inputName)
	{
		return player.GetButton( inputName );
	}

	public bool GetButtonDown (string inputName)
	{
		return player.GetButtonDown( inputName );
	}

	public bool GetAnyButton ()
	{
		return player.GetAnyButton();
	}

	public bool GetAnyButtonDown ()
	{
		return player.GetAnyButtonDown();
	}

	public float GetAxis (string inputName)
	{
		return player.GetAxis( inputName );
	}

	public void Update ()
	{
	}
}
