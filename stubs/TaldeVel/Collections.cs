// Stands in for the collections of the TaldeVel engine (sources, inputs, bands, channels,
// controllers, destinations, extensions, parameters, PVRs): 1-based, selected by position or by
// name as the COM collections are.
using System;
using System.Collections;

namespace Interop.TaldeVel
{
	/// <summary>
	/// An item that a collection finds by name.
	/// </summary>
	internal interface INamed
	{
		string ItemName { get; }
	}

	internal class Coll : ISources, IInputs, IAudioSources, IAudioInputs, IAudioOutputs, IAudioDestinations,
		IOutputs, IBands, IChannelList, ICompressors, IDecompressors, IBuffers, IDestinations, IExtensions,
		IPvrs, IPropertyPages, ISubStreams, IPvrModes
	{
		protected ArrayList _items = new ArrayList();

		public Coll(params object[] items)
		{
			_items.AddRange(items);
		}

		public int Count
		{
			get { lock (_items) return _items.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			lock (_items) return ((ArrayList)_items.Clone()).GetEnumerator();
		}

		public void Add(object item)
		{
			lock (_items) _items.Add(item);
		}

		public bool Remove(object item)
		{
			lock (_items)
			{
				if (!_items.Contains(item))
					return false;
				_items.Remove(item);
				return true;
			}
		}

		public void Clear()
		{
			lock (_items) _items.Clear();
		}

		public ArrayList ToList()
		{
			lock (_items) return (ArrayList)_items.Clone();
		}

		/// <summary>
		/// The item at a 1-based position, or the item of that name (null when there is none).
		/// </summary>
		public object Item(object index)
		{
			lock (_items)
			{
				if (index is string)
				{
					foreach (object item in _items)
						if (item is INamed && ((INamed)item).ItemName == (string)index)
							return item;
					return null;
				}
				int i = Convert.ToInt32(index);
				if (i < 1 || i > _items.Count)
					throw new ArgumentOutOfRangeException("Index", i, "1 to " + _items.Count);
				return _items[i - 1];
			}
		}

		ISource ISources.this[object Index] { get { return (ISource)Item(Index); } }
		IInput IInputs.this[object Index] { get { return (IInput)Item(Index); } }
		IAudioSource IAudioSources.this[object Index] { get { return (IAudioSource)Item(Index); } }
		IAudioInput IAudioInputs.this[object Index] { get { return (IAudioInput)Item(Index); } }
		IAudioOutput IAudioOutputs.this[object Index] { get { return (IAudioOutput)Item(Index); } }
		IAudioDestination IAudioDestinations.this[object Index] { get { return (IAudioDestination)Item(Index); } }
		IOutput IOutputs.this[object Index] { get { return (IOutput)Item(Index); } }
		IBand IBands.this[object Index] { get { return (IBand)Item(Index); } }
		IChannel IChannelList.this[object Index] { get { return (IChannel)Item(Index); } }
		ICompressor ICompressors.this[object Index] { get { return (ICompressor)Item(Index); } }
		IDecompressor IDecompressors.this[object Index] { get { return (IDecompressor)Item(Index); } }
		IBuffer IBuffers.this[object Index] { get { return (IBuffer)Item(Index); } }
		IDestination IDestinations.this[object Index] { get { return (IDestination)Item(Index); } }
		IExtension IExtensions.this[object Index] { get { return (IExtension)Item(Index); } }
		Pvr IPvrs.this[object Index] { get { return (Pvr)Item(Index); } }
		IPvrMode IPvrModes.this[object Index] { get { return (IPvrMode)Item(Index); } }
		IPropertyPage IPropertyPages.this[int Index] { get { return (IPropertyPage)Item(Index); } }
		ISubStream ISubStreams.this[int Index] { get { return (ISubStream)Item(Index); } }

		bool IDestinations.Add(IDestination pDest)
		{
			if (Item(pDest.Name) != null)
				return false;
			Add(pDest);
			Added(pDest);
			return true;
		}

		bool IDestinations.Remove(IDestination pDest)
		{
			if (!Remove(pDest))
				return false;
			Removed(pDest);
			return true;
		}

		/// <summary>
		/// A destination joined or left the collection (through IDestinations).
		/// </summary>
		protected virtual void Added(object item) { }
		protected virtual void Removed(object item) { }

		bool ISubStreams.Create(ref ISubStream ppSubStream)
		{
			ppSubStream = new SubStream();
			return true;
		}

		bool ISubStreams.Add(ISubStream pSubStream)
		{
			Add(pSubStream);
			return true;
		}

		bool ISubStreams.Remove(object SubStream)
		{
			return Remove(SubStream is ISubStream ? SubStream : Item(SubStream));
		}

		bool ISubStreams.RemoveAll()
		{
			Clear();
			return true;
		}
	}

	/// <summary>
	/// An elementary stream of a DVB service: its PID and stream type.
	/// </summary>
	internal class SubStream : ISubStream
	{
		private int _type;
		private int _pid;

		public int Mpeg2StreamType { get { return _type; } set { _type = value; } }
		public int Pid { get { return _pid; } set { _pid = value; } }
		public IDescriptors Descriptors { get { return null; } }
	}

	/// <summary>
	/// Ids (of channel lists or channels) as IChannelManager3 hands them out; 1-based.
	/// </summary>
	internal class IdColl : IIdCollection
	{
		private ArrayList _ids;

		public IdColl(ArrayList ids)
		{
			_ids = ids;
		}

		public int Count { get { return _ids.Count; } }
		public int this[int idx] { get { return (int)_ids[idx - 1]; } }
		public object _NewEnum { get { return _ids.GetEnumerator(); } }
	}

	/// <summary>
	/// The parameters of a controller. A parameter that is not there yet is made on first use by
	/// name (with no value), as the engine's controllers take every parameter their codec knows.
	/// </summary>
	internal class Params : IParameters
	{
		private ArrayList _items = new ArrayList();

		public Params(params object[] defaults)
		{
			for (int i = 0; i + 1 < defaults.Length; i += 2)
				_items.Add(new Param((string)defaults[i], defaults[i + 1]));
		}

		public int Count { get { lock (_items) return _items.Count; } }

		public IEnumerator GetEnumerator()
		{
			lock (_items) return ((ArrayList)_items.Clone()).GetEnumerator();
		}

		public IParameter this[object Index]
		{
			get
			{
				lock (_items)
				{
					if (Index is string)
					{
						foreach (Param p in _items)
							if (p.Id == (string)Index)
								return p;
						Param param = new Param((string)Index, null);
						_items.Add(param);
						return param;
					}
					return (IParameter)_items[Convert.ToInt32(Index) - 1];
				}
			}
		}

		public object Value(string id)
		{
			return this[id].Value;
		}
	}

	internal class Param : IParameter
	{
		private string _id;
		private object _value;
		private object _default;

		public Param(string id, object defaultValue)
		{
			_id = id;
			_value = defaultValue;
			_default = defaultValue;
		}

		public string Id { get { return _id; } }
		public object Value { get { return _value; } set { _value = value; } }
		public object DefaultValue { get { return _default; } }
		public bool IsReadOnly { get { return false; } }
		public bool IsPersistent { get { return false; } }
		/// <summary>
		/// The values a parameter takes are not limited here: an empty range without stepping.
		/// </summary>
		public IParameterRange Range { get { return new ParamRange(); } }
	}

	internal class ParamRange : IParameterRange
	{
		public object this[int Index] { get { throw new ArgumentOutOfRangeException("Index"); } }
		public int Count { get { return 0; } }
		public object Stepping { get { return null; } }
		public IEnumerator GetEnumerator() { return new ArrayList().GetEnumerator(); }
	}
}
