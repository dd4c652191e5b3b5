/// <summary>
/// Byte-sized event codes, where the only member, CustomEvent, is 100.
/// </summary>
public enum EventCode : byte{
	CustomEvent = 100
}
