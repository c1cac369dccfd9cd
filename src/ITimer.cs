/*
 * Describes a pausable, stoppable countdown timer with start and completion events and total and
 * remaining-time queries.
 */
using System;

public interface ITimer : IPausable, IStoppable
{
	event ContextEventHandler<ITimer> startedEvent;
	event ContextEventHandler<ITimer> completedEvent;
	
	bool IsActive { get; }
	
	TimeSpan TotalTime { get; }
	TimeSpan TimeLeft { get; }
	
	void StartTimer(TimeSpan time);
	void ResetTimer(TimeSpan time);
}
