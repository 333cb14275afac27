namespace Zalvovex.Renrerix.Core
{
  public enum PersistenceStateEnum
  {
    New, 
    Unchanged, 
    MarkedForDeletion, 
    Deleted, 
    Modified,
    Dummy
  }
  
}
