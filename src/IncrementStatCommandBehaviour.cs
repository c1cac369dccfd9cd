/*
 * Executes an IncrementStatCommand built in Awake from statName and incremention (default 1);
 * later field changes are ignored.
 */
using UnityEngine;
using Dravotec.Achievements;

public class IncrementStatCommandBehaviour : CommandBehaviour {

	public string statName;
	IncrementStatCommand incrementStatCommand;
	public int incremention = 1;

	void Awake()
	{
		incrementStatCommand = new IncrementStatCommand(statName, incremention);
	}
	
	protected override void DoExecute ()
	{
		incrementStatCommand.Execute();
	}
}
