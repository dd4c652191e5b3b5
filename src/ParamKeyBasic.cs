/// <summary>
/// Keys set explicitly negative, EventCode -20 and Sender -19, so they stay apart from the
/// zero-based keys of the other ParamKey enums.
/// </summary>
public enum ParamKeyBasic{
	EventCode = -20,
	Sender = -19
}
