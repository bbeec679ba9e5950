/// <summary>
/// How long a button waits before it takes another click (PlayerParams.CanClickBtn), in seconds.
/// TitleControll passes it without a namespace, so it lives in the global one.
/// </summary>
public enum TouchTime
{
    OnlyTime = 1,
}
