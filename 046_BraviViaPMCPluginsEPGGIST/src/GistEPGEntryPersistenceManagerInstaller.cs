/*
 * Registers wrappers so that the persistence managers for EPGEntry and EPGEntryDescription can
 * store GIST entries and their descriptions under the data path, both keyed by
 * GistEPGEntryObjectID.
 */
using System;
using System.ComponentModel;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
  public class GistEPGEntryPersistenceManagerInstaller : System.ComponentModel.Component
  {
    public void InitializePMCComponent()
    {
      BasePersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(BraviVia.PMC.Base.EPG.EPGEntry)) as BasePersistenceManager;

      if (pm != null)
      {

        // Entries get the caching wrapper and descriptions the direct one; if no manager exists
        // for a base type, that registration is skipped.
        BaseWrapperFile wrapper = new BaseWrapperFileWithCaching(typeof(GistEPGEntry), typeof(GistEPGEntryObjectID), BraviVia.PMC.Base.Environment.DataPath);
        wrapper.SkipEmptyTagWritting = true;
        pm.AddWrapper(wrapper);
      }

      pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(BraviVia.PMC.Base.EPG.EPGEntryDescription)) as BasePersistenceManager;

      if (pm != null)
      {

        BaseWrapperFile wrapper = new BaseWrapperFileDirect(typeof(GistEPGEntryDescription), typeof(GistEPGEntryObjectID), BraviVia.PMC.Base.Environment.DataPath);
        wrapper.SkipEmptyTagWritting = true;
        pm.AddWrapper(wrapper);
      }
    }
  }
}
