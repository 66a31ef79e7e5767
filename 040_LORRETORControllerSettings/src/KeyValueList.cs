using System;
using System.Collections;

namespace LORRETOR.Controller.Settings
{
	#region KeyValueList

	/// <summary>
	/// Contains a List off all Key-Value Pairs
	/// </summary>
	public class KeyValueList
	{

		public KeyValueList() 
		{
			// An index of -1 means no key has been chosen yet, both for the current and the
			// initial position.
			this.currentIndex = -1;
			this.initialIndex = -1;
			this.valueList = new ArrayList();
			this.keyList = new ArrayList();
			this.isCaseSensitive = true;
		}
		
		#region Private Variable:
		private int currentIndex;
		private int initialIndex;
		private ArrayList valueList;
		private ArrayList keyList;
		private bool isCaseSensitive;
		#endregion

		#region Public Methods

		/// <summary>
		/// Adds a new key-value Pair
		/// </summary>
		/// <param name="key">Key of the pair</param>
		/// <param name="value">Value of the pair</param>
		public void Add(string key, string value)
		{	
			// Duplicate keys are ignored, with their values, so keys stay unique and keep their
			// first value.
			if (this.keyList.Contains(key) == true)
			{
				return;
			}


			// Add a new Key-Value pair
			this.keyList.Add(key);
			this.valueList.Add(value);
		}
		
		/// <summary>
		/// Returns the value of the Next Key.value pair
		/// </summary>
		/// <returns>key-value pair value string</returns>
		public string GetNextValue()
		{
			this.currentIndex++ ;

			// The index wraps to the start after the last pair. For three pairs it goes 0, 1, 2,
			// 0.
			if (this.currentIndex == this.keyList.Count)
			{
				this.currentIndex = 0;
			}

			return this.Value; 
		}
		
		/// <summary>
		/// Returns the value of the previous keu.value pair
		/// </summary>
		/// <returns>key-value pair value string</returns>
		public string GetPreviousValue()
		{
			this.currentIndex--; 
			if (this.currentIndex < 0 )
			{
				// The index wraps to the end. With an unset index of -1 it goes to -2 first and
				// then to Count-1.
				this.currentIndex = this.keyList.Count-1;
			}

			return this.Value; 
		}

		#endregion

		#region Public Readonly Properties

		/// <summary>
		/// public property to set or get whether the keys are case sensitive or not
		/// </summary>
		public bool IsCaseSensitive
		{
			get
			{
				return this.isCaseSensitive;
			 }
			set
			{
				this.isCaseSensitive = value;
			}
		}
		/// <summary>
		/// Gets the index of the Key-Value Pair selected
		/// </summary>
		public int Index
		{
			get { return this.currentIndex; }
		}

		/// <summary>
		/// Compares the current setting value with the value it was originally initialized with
		/// </summary>
		public bool HasChanged
		{
			get 
			{ 
				// The list counts as changed whenever the index differs from the one it first got.
				// Stepping away and back again reads as unchanged.
				return (!(this.currentIndex == this.initialIndex)); 
			}
		}
		/// <summary>
		/// Gets the Key of the current Key-Value Pair
		/// </summary>
		public string Key
		{
			get 
			{
				if (this.keyList.Count == 0)
				{
					return string.Empty;
				}

				// An unset index selects the first key through the setter, which also records it
				// as the initial index.
				if (currentIndex == -1)
					this.Key = (string) this.keyList[currentIndex+1];
				return (string)this.keyList[this.currentIndex]; 
			}

			set
			{
				if (this.keyList.Count == 0)
				{
					return ;
				}

				//Find the key first
				for(int ii=0;ii<this.keyList.Count; ii++)
				{
					string candidateKey =(string)this.keyList[ii];
					if (!this.IsCaseSensitive)
					{
						candidateKey = candidateKey.ToUpper();
						// When comparison ignores case, the incoming value is upper-cased in place
						// for the rest of the loop.
						value = value.ToUpper();
					}

					if (candidateKey == value)
					{
						this.currentIndex = ii;
						break;
					}
				}

				//Set the inital index if it's not set. This is so
				//that it will only be Initialized once. 
				if (this.initialIndex == -1)
				{
					// A key that is not found leaves the index unchanged, so the baseline may stay
					// -1.
					this.initialIndex = this.currentIndex;
				}
			}
		}
		
		/// <summary>
		/// Gets the Value of the current Key-Value Pair
		/// </summary>
		public string Value
		{
			get 
			{
				if (this.valueList.Count == 0)
				{
					return string.Empty;
				}
				if (this.currentIndex == -1)
					this.Key = (string) this.keyList[currentIndex+1];
				return (string)this.valueList[this.currentIndex];
			}
		}

		/// <summary>
		/// Gets the number of items in the key-value set
		/// </summary>
		public int Count
		{
			get 
			{
				return this.keyList.Count;
			}
		}

		#endregion

	}
	#endregion KeyValueList
}
