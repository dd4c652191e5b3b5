/// <summary>
/// Two integer-valued keys: EventSender is 0 and Hero is 1.
/// </summary>
public enum ItemArgsKey{
	EventSender = 0,
	Hero = 1
}
