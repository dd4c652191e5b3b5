/// <summary>
/// A single parameter key, Retry, which is fixed at 0.
/// </summary>
public enum ParamKeyRetry{
    Retry = 0
}
