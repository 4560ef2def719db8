/*
 * Declares event visibility values and a client that increments an event by a number of steps and
 * fetches one or all events from a chosen data source, answering through callbacks with a
 * ResponseStatus.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi.Events
{
	public enum EventVisibility
	{
		Hidden = 1,
		Revealed = 2
	}
	
	public interface IEventsClient
	{
		void IncrementEvent (string eventId, uint stepsToIncrement);
		
		void FetchAllEvents (DataSource source, Action<ResponseStatus, List<IEvent>> callback);
		
		void FetchEvent (DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);
}
}
