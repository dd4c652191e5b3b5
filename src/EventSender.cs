/// <summary>
/// The side that sent an event: Host is 0 and Client is 1.
/// </summary>
public enum EventSender
{
	Host,Client
}
