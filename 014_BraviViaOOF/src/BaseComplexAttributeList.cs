using System.Collections;

namespace BraviVia.OOF
{
	/// <summary>
	/// The complex attributes of one persistent object; they are committed and rolled back with it.
	/// </summary>
	public class BaseComplexAttributeList : ArrayList, ITransactionObject
	{
		private IPersistentObject _parent = null;

		public IPersistentObject Parent
		{
			set { _parent = value; }
			get { return _parent; }
		}

		public void Commit()
		{
			foreach (object attribute in this)
			{
				if (attribute is ITransactionObject)
					(attribute as ITransactionObject).Commit();
			}
		}

		public void Rollback()
		{
			foreach (object attribute in this)
			{
				if (attribute is ITransactionObject)
					(attribute as ITransactionObject).Rollback();
			}
		}
	}
}
