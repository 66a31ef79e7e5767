/*
 * A navigator over minutes in five-minute steps, "00" to "55", twelve items in all.
 */
using System;

namespace LORRETOR.UI.Forms
{
    public class MinuteNavigator : PMCNavigator
    {
        public MinuteNavigator()
            : base()
        {
            for (int i = 0; i < 60; i += 5)
            {
                Model.Add(i.ToString("00"));
            }
            ClickNext += new EventHandler(MinuteNavigator_ClickNext);
            ClickPrevious += new EventHandler(MinuteNavigator_ClickPrevious);
        }

        protected override void SetupNumericInput()
        {
            numericInput.Count = 2;
        }

        /// <summary>
        /// Any typed value from 0 to 59 is written as text, even when it is not a multiple of five.
        /// </summary>
        protected override void HandleNumericInput()
        {
            if ((numericInput.Number >= 0) && (numericInput.Number <= 59))
            {
                Text = numericInput.Number.ToString("00");
            }
        }

        void MinuteNavigator_ClickNext(object sender, EventArgs e)
        {
            // Rounds the text down to an entry. For example, "17" gives index 3, which is "15".
            int index = Convert.ToInt32(Text) / 5;
            SelectedIndex = index;
        }

        void MinuteNavigator_ClickPrevious(object sender, EventArgs e)
        {
            int index = Convert.ToInt32(Text) / 5;
            // A value between entries rounds up instead. For example, "17" gives index 4 ("20"),
            // and "57" gives 12, which wraps to 0.
            if ((index * 5).ToString("00") != Text)
            {
                index++;
                if (index >= Model.Count)
                {
                    index = 0;
                }
            }
            SelectedIndex = index;
        }
    }
}
