/*
 * Manager for DbConnection objects that stores them in a LocalMachine registry key through a
 * registry wrapper, and registers their object ID type.
 */
namespace BraviVia.OOF
{
  using System.Runtime.CompilerServices;
  using OOF;
  using Microsoft.Win32; 

  public class DbConnectionPersistenceManager : BasePersistenceManager
  {
    public DbConnectionPersistenceManager() : base(typeof(DbConnection))
    {
      AddWrapper(new BaseWrapperWinReg(typeof(DbConnection), 
        typeof(DbConnectionObjectID),  
        @"Software\Example Vendor\PMC2", 
        Registry.LocalMachine));

      ObjectIDManager.Instance.AddType(typeof(DbConnectionObjectID));

    }
  }
}
