namespace Zalvovex.Renrerix.Core
{
    public enum DisplayStateEnum
    {
        None = 0,
        Edit = 1,
        New = 2,
        Error = 3,
        Busy = 4,
        Warning = 5,
    }
}
