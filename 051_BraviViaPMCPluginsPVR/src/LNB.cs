/*
 * Holds one LNB's satellite code, DiSEqC position and three frequencies, plus the channel-manager
 * id of the list item it came from. One constructor makes a new LNB with default frequencies and
 * no id. The other reads every field from a channel parameter object, and CopyTo writes the same
 * fields back into one. GetChannelList asks the channel manager for the channels on this LNB.
 */
namespace BraviVia.PMC.Plugins.PVR
{
	public class LNB
	{
		private PvrChannelManagerListItemObjectID _id;
		private int _satelliteCode;
		private DiSEqCType _diSEqC;
		private int _lowFrequency;
		private int _highFrequency;
		private int _switchFrequency;
        private PvrComponent _pvrComponent;
        private BraviVia.PMC.Plugins.PVR.Configuration.LNBSettings _settings;

        public LNB(PvrComponent pvrComponent, DiSEqCType diSEqC)
		{
            _pvrComponent = pvrComponent;
			_id = null;
			_diSEqC = diSEqC;
			// Default frequencies; the reading constructor starts from the same values.
			_lowFrequency = 9750000;
			_highFrequency = 10600000;
			_switchFrequency = 11700000;
		}


		public LNB(PvrComponent pvrComponent, Interop.TaldeVel.IGetSetParamDisp paramDisp)
		{
			_pvrComponent = pvrComponent;
			_id = null;
			int listId = 0;
			int listItemId = 0;
			paramDisp.GetLongParam((int) Interop.TaldeVel._ChannelProperty.propChannelChannelListId, ref listId);
			paramDisp.GetLongParam((int) Interop.TaldeVel._ChannelProperty.propChannelId, ref listItemId);
			// The id pairs the channel list id with the item id, both read from the parameters.
			_id = new PvrChannelManagerListItemObjectID(listId, listItemId);

			_satelliteCode = -1;
			paramDisp.GetLongParam((int) Interop.TaldeVel._ChannelProperty.propChannelSatellite, ref _satelliteCode);

			int diSEqC = 0;
			paramDisp.GetLongParam((int) Interop.TaldeVel._ChannelProperty.propChannelLnbDiSEqCPosOpt, ref diSEqC);
			_diSEqC = (DiSEqCType) diSEqC;

			_lowFrequency = 9750000;
			_highFrequency = 10600000;
			_switchFrequency = 11700000;

			// The three frequency reads share one try block, so a throw keeps defaults for the
			// failing read and every read after it. For example, a failing high-frequency read
			// keeps the low value already read but leaves the default high and switch values.
			try
			{
				paramDisp.GetLongParam((int) Interop.TaldeVel._ChannelProperty.propChannelLnbLowFrequency, ref _lowFrequency);
				paramDisp.GetLongParam((int) Interop.TaldeVel._ChannelProperty.propChannelLnbHighFrequency, ref _highFrequency);
				paramDisp.GetLongParam((int) Interop.TaldeVel._ChannelProperty.propChannelLnbSwitchFrequency, ref _switchFrequency);
			}
			catch {}
		}

		/// <summary>
		/// Each field is written in its own try block, so one failing write does not stop the rest
		/// and every failure is swallowed. The id is not written.
		/// </summary>
		public void CopyTo(Interop.TaldeVel.IGetSetParamDisp paramDisp)
		{
			try
			{
				paramDisp.SetLongParam((int) Interop.TaldeVel._ChannelProperty.propChannelSatellite, _satelliteCode);
			}
			catch {}
			try
			{
				paramDisp.SetLongParam((int) Interop.TaldeVel._ChannelProperty.propChannelLnbDiSEqCPosOpt, (int) _diSEqC);
			}
			catch {}
			try
			{
				paramDisp.SetLongParam((int) Interop.TaldeVel._ChannelProperty.propChannelLnbLowFrequency, _lowFrequency);
			}
			catch {}
			try
			{
				paramDisp.SetLongParam((int) Interop.TaldeVel._ChannelProperty.propChannelLnbHighFrequency, _highFrequency);
			}
			catch {}
			try
			{
				paramDisp.SetLongParam((int) Interop.TaldeVel._ChannelProperty.propChannelLnbSwitchFrequency, _switchFrequency);
			}
			catch {}
		}

		public PvrChannelManagerListItemObjectID Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		public DiSEqCType DiSEqC
		{
			get
			{
				return _diSEqC;
			}
			set
			{
				_diSEqC = value;
			}
		}

		public int SatelliteCode
		{
			get
			{
				return _satelliteCode;
			}
			set
			{
				_satelliteCode = value;
			}
		}

		public int LowFrequency
		{
			get
			{
				return _lowFrequency;
			}
			set
			{
				_lowFrequency = value;
			}
		}

		public int HighFrequency
		{
			get
			{
				return _highFrequency;
			}
			set
			{
				_highFrequency = value;
			}
		}

		public int SwitchFrequency
		{
			get
			{
				return _switchFrequency;
			}
			set
			{
				_switchFrequency = value;
			}
		}

        /// <summary>
        /// Neither constructor sets this, so it stays null until assigned.
        /// </summary>
        public BraviVia.PMC.Plugins.PVR.Configuration.LNBSettings Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }

		/// <summary>
		/// Passes this LNB to the channel manager. The result is null when the returned list is not
		/// a PvrChannelList.
		/// </summary>
		public PvrChannelList GetChannelList()
		{
			return PvrChannelManager.Instance.GetChannelList(_pvrComponent, this) as PvrChannelList;
		}
	}
}
