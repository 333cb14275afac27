namespace Zalvovex.Renrerix.Core
{
  public enum PersistenceStateEnum
  {
    New, 
    Unchanged, 
    MarkedForDeletion, 
    Deleted, 
    Modified,
    Dummy,
    // the same states under the names the presentation layer (SolnoRen) uses
    Added = New,
    Updated = Modified,
    Removed = Deleted,
    Discarded = MarkedForDeletion
  }
  
}
