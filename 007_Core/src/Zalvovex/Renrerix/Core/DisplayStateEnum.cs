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
        // the same states under the names the presentation layer (SolnoRen) uses
        Unchanged = None,
        Normal = None,
        Untouched = None,
        Modified = Edit,
        Added = New,
        InValid = Error,
        BrokenRules = Error,
        InProcess = Busy,
        BrokenRulesModified = Warning,
    }
}
