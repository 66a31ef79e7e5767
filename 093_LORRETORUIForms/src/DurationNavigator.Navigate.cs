using System;

namespace LORRETOR.UI.Forms
{
    public partial class DurationNavigator
    {
        /// <summary>
        /// A list entry or typed minutes (e.g. "30 min", "090") become the duration, whose text is
        /// then shown in words; the text set by Duration itself (sentinel) is not read back.
        /// </summary>
        void DurationNavigator_Navigate(object sender, object current)
        {
            if (sentinel)
            {
                return;
            }
            Duration = TimeSpan.FromMinutes(DurationParser.GetTimeFromFormat(Convert.ToString(current)));
        }
    }
}
