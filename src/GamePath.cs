/// <summary>
/// Story paths; None is 0, so unset enum fields read None.
/// </summary>
public enum GamePath
{
    None = 0,
    Alex = 1,
    Milan = 2,
    Enrique = 3
}
