/*
 * Eight states a queued request can hold, from NEW_REQUEST to REFRESH.
 */
namespace Evrario
{
	public enum QueueStatus
	{
		NEW_REQUEST,
		IN_PROGRESS,
		CANCELED,
		TIMEOUT,
		ERROR,
		REPEAT,
		FINISHED,
		REFRESH
	}
}
