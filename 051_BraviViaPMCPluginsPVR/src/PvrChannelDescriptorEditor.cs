/*
 * Edits a PVR channel descriptor through a scratch copy. Assigning ChannelDescriptor copies the
 * chosen descriptor into a temporary one built from the component's configuration, and callers
 * edit that temporary. Commit then copies it back onto the chosen descriptor, keeping that
 * descriptor's own PvrId. Subclasses supply the Create methods.
 */
using System.ComponentModel;

using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.PVR
{
	public abstract class PvrChannelDescriptorEditor : System.ComponentModel.Component, IChannelDescriptorEditor
	{
		private PvrComponent _pvrComponent;
		private PvrChannelDescriptor _currentChannelDescriptor = null;
		protected PvrChannelDescriptor _temporaryChannelDescriptor = null;
		private bool _audioChannelEdit = false;
	    private int _antennaIndex = 0;

        public abstract IChannelDescriptor Create(IChannelDescriptor copyFrom);
        public abstract IChannelDescriptor Create();

        public PvrChannelDescriptorEditor(PvrComponent pvrComponent, int antennaIndex) : this(pvrComponent, antennaIndex, false){}
        
        public PvrChannelDescriptorEditor(PvrComponent pvrComponent, int antennaIndex, bool audioChannelEdit)
		{
			_audioChannelEdit = audioChannelEdit;
		    _antennaIndex = antennaIndex;
			_pvrComponent = pvrComponent;
			// One scratch descriptor is made per editor and reused for every descriptor assigned
			// later. It is stamped with this editor's antenna index.
			_temporaryChannelDescriptor = (pvrComponent.Configuration.CreateChannelDescriptor(pvrComponent) as PvrChannelDescriptor);
		    _temporaryChannelDescriptor.AntennaIndex = antennaIndex;
		}

		public void Commit()
		{
			// With no descriptor assigned, Commit does nothing.
			if (_currentChannelDescriptor != null)
			{
			    // The id is saved because CopyFrom would overwrite it with the temporary's PvrId,
			    // which the setter cleared to null.
			    PvrChannelManagerListItemObjectID pvrId = _currentChannelDescriptor.PvrId;
				_currentChannelDescriptor.CopyFrom(_temporaryChannelDescriptor);
			    _currentChannelDescriptor.PvrId = pvrId;
				// A descriptor in StateNone becomes StateCreated; any other state becomes
				// StateChanged.
				if (_currentChannelDescriptor.State == OOF.ObjectState.StateNone) _currentChannelDescriptor.State = OOF.ObjectState.StateCreated;
				else _currentChannelDescriptor.State = OOF.ObjectState.StateChanged;
			}

		}

		public bool CanAccept(IChannelDescriptor cd)
		{
			PvrChannelDescriptor pvrChannelDescriptor = cd as PvrChannelDescriptor;
			if (pvrChannelDescriptor != null)
			{
			    // Only PvrChannelDescriptors whose DeviceName equals this component's FullName are
			    // accepted.
			    if (pvrChannelDescriptor.DeviceName == _pvrComponent.FullName) return true;
			}
			return false;
		}
		#region IChannelDescriptorEditor Members

		public string Name
		{
			get 
			{
                // For example, with AntennaCount 2 and index 1 the name is FullName + "_Antenna1".
                if (_pvrComponent.Configuration.AntennaCount > 1)
                    return _pvrComponent.FullName + "_Antenna" + _antennaIndex;
				else
                return _pvrComponent.FullName;
			}
		}

		public virtual IChannelDescriptor ChannelDescriptor
		{
			get
			{
				return _currentChannelDescriptor;
			}
			set
			{
				// Reassigning the same descriptor, or a non-PVR one, keeps pending edits in the
				// temporary.
				if ( (value != _currentChannelDescriptor) && (value is PvrChannelDescriptor ))
				{
					_currentChannelDescriptor = (value as PvrChannelDescriptor);
					_temporaryChannelDescriptor.CopyFrom(_currentChannelDescriptor);
					_temporaryChannelDescriptor.PvrId = null;
				}
			}
		}

		#endregion

		public PvrComponent PvrComponent
		{
			get { return _pvrComponent; }
		}

		public PvrChannelDescriptor TemporaryChannelDescriptor
		{
			get { return _temporaryChannelDescriptor; }
		}

		public Interop.TaldeVel.IBands Bands
		{
			get 
			{
				try
				{
					// Any exception while creating the hook or reading its bands gives null.
					PvrHook hook = _pvrComponent.CreateHook();
					return hook.Tuner.Bands;
				}
				catch
				{
				}
				return null;
			}
		
		}

		public bool AudioChannelEdit
		{
			get { return _audioChannelEdit;}
		}

	    public int AntennaIndex
	    {
            get { return _antennaIndex; }
	    }
	}
}
