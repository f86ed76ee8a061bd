/// <summary>
/// Two locker states; open comes first, so it is the default value.
/// </summary>
public enum lockerState
{
    open,
    close
}
