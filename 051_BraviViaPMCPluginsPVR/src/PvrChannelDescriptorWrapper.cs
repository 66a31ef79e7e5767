/*
 * Stores a channel descriptor subtype in a caching file under the data path. After every
 * transaction it calls PvrChannelDescriptor.UpdateLastUsedChannelList with null.
 */
using System;

using BraviVia.OOF;


namespace BraviVia.PMC.Plugins.PVR
{
	public class PvrChannelDescriptorWrapper : BaseWrapperFileWithCaching
	{
    #region Construction, destruction

    public PvrChannelDescriptorWrapper(Type objectType, Type objectIDType) :
      base(objectType, objectIDType, PMC.Base.Environment.DataPath)
    {}

    #endregion Construction, destruction


    #region IPersistenceManager members

    /// <summary>See base class.</summary>
    public override void BeginCommit()
    {
      base.BeginCommit();
    }

    /// <summary>See base class.</summary>
    public override void EndTransaction()
    {
      base.EndTransaction();
      // Runs after the base has finished the transaction, so it sees the state the transaction
      // left behind.
      PvrChannelDescriptor.UpdateLastUsedChannelList(null);
    }

    #endregion
	}
}
