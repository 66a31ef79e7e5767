using System.Xml;
using System.Runtime.InteropServices;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
	/// <summary>
	/// Reads information of the "Categories" element of the GIST XML data set.
	/// </summary>
	public class GistCategory
	{
		#region private fields

		string _id;
		string _nameShort;
		string _nameFull;

		#endregion

		#region constructor
		[DllImport("GistLib.Dll", EntryPoint="get_CategoryName")]
		public static extern string get_CategoryName(string id);

		/// <summary>
		/// Takes the id and names from child elements ca0 to ca2; missing elements leave the fields
		/// null.
		/// </summary>
		public GistCategory(XmlNode node)
		{
			for (XmlNode cnode = node.FirstChild; cnode != null; cnode = cnode.NextSibling)
			{
				if (cnode.Name == "ca0")
					_id = cnode.InnerText;
				else if (cnode.Name == "ca1")
					_nameShort = cnode.InnerText;
				else if (cnode.Name == "ca2")
					_nameFull = cnode.InnerText;
			}
		}
		/// <summary>
		/// Fetches the short name from the native library; the full name stays null.
		/// </summary>
		public GistCategory(string id)
		{
			_id = id;
			_nameShort = get_CategoryName(id);
		}
		#endregion

		#region public fields

		/// <summary>
		/// Gets the unique identifier of a category.
		/// </summary>
		public string Id
		{
			get {return _id;}
		}

		/// <summary>
		/// Gets a short name of a category.
		/// </summary>
		public string Name
		{
			get {return _nameShort;}
		}
		#endregion
	}
}
