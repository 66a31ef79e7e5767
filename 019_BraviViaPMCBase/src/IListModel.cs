/*
 * A list that also offers a header, an editable flag, bulk adding through AddList, and change
 * notification.
 */
using System;
using System.Collections;

namespace BraviVia.PMC.Base
{
	public interface IListModel : IList
	{
		object Header {get; }
		bool Editable {get; }

		void AddList(IList list);
		event EventHandler ListChanged;
	}
}
