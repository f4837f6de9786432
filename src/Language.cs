/// <summary>
/// Two languages; English is 0, the default for unset fields.
/// </summary>
public enum Language
{
    English = 0,
    Serbian = 1
}
