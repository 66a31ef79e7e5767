// Stands in for the mshtml interop (Microsoft.mshtml): no IE engine here, so HTMLDocumentClass is a plain document
// that keeps its address and the host's UI handler; there is no script engine, so Script is null and no element
// has the focus.
namespace mshtml
{
	public interface IHTMLDocument
	{
		object Script { get; }
	}

	public interface IHTMLDocument2 : IHTMLDocument
	{
		string url { get; set; }
		IHTMLElement activeElement { get; }
	}

	public interface IHTMLDocument4
	{
		IHTMLEventObj CreateEventObject(ref object pvarEventObject);
	}

	public interface IHTMLEventObj
	{
	}

	public interface IHTMLElement
	{
	}

	public interface IHTMLElement3
	{
		bool FireEvent(string bstrEventName, ref object pvarEventObject);
	}

	public interface IHTMLInputElement
	{
		string value { get; set; }
	}

	public class HTMLDocumentClass : IHTMLDocument2, MsHtmHstInterop.ICustomDoc
	{
		private string _url;
		private MsHtmHstInterop.IDocHostUIHandler _uiHandler;

		public HTMLDocumentClass(string url)
		{
			_url = url;
		}

		public object Script
		{
			get { return null; }
		}

		public string url
		{
			get { return _url; }
			set { _url = value; }
		}

		public IHTMLElement activeElement
		{
			get { return null; }
		}

		/// <summary>
		/// The host's handler; its external object is what the page's window.external would give.
		/// </summary>
		public MsHtmHstInterop.IDocHostUIHandler UIHandler
		{
			get { return _uiHandler; }
		}

		public void SetUIHandler(MsHtmHstInterop.IDocHostUIHandler pUIHandler)
		{
			_uiHandler = pUIHandler;
		}
	}
}
