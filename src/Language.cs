public enum Language : int
{
    English = 0,
    Serbian = 1
}
