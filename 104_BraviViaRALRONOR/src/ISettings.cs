using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace BraviVia.RALRONOR
{
	/// <summary>
    /// Summary description for ISettings.
	/// </summary>
	public interface ISettings
	{
        /// <summary>
        /// Tab page ID
        /// </summary>
        string Id { get; set; }
        /// <summary>
        /// Description for the tab page and setup page
        /// </summary>
		string Text { get; set; }
        /// <summary>
        /// Returns image for the named resource
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        Image GetImage(Size size);
        /// <summary>
        /// Min size
        /// </summary>
        Size MinSize { get; set; }
        /// <summary>
        /// Language
        /// </summary>
        CultureInfo Language { get; set; }
        /// <summary>
        /// Page (setup UserControl)
        /// </summary>
        Control Page { get; }
        /// <summary>
        /// Virtual "empty" collection
        /// </summary>
        IList AdditionalItems { get; }
        /// <summary>
        /// Virtual activate method
        /// </summary>
		void Activate();
        /// <summary>
        /// Virtual deactivate method
        /// </summary>
        void Deactivate();
        /// <summary>
        /// Has Apply method
        /// </summary>
        bool HasApply { get; }
        /// <summary>
        /// Virtual Apply method
        /// </summary>
        void Apply();
        /// <summary>
        /// Has Reset method
        /// </summary>
        bool HasReset { get; }
        /// <summary>
        /// Virtual Reset method
        /// </summary>
        void Reset();
        /// <summary>
        /// Has Cancel method
        /// </summary>
        bool HasCancel { get; }
        /// <summary>
        /// Virtual Cancel method
        /// </summary>
        void Cancel();
	}
}
