/*
 * A navigator whose list of durations comes from a localized format string parsed by
 * DurationParser. It turns minute counts into localized hour and minute text. The Duration
 * property holds the current value, and next and previous clicks use it to pick the nearest list
 * entry. Typed digits, up to three, go straight into the text.
 */
using System;
using System.Linq;
using System.Text;

using BraviVia.Translation;

using Elreno.Spezi.Controls;
using NavigateHandler = Elreno.Elrivia.Controls.NavigateHandler;

using LORRETOR.Logging;
using LORRETOR.UI.Forms;

namespace LORRETOR.UI.Forms
{
    public partial class DurationNavigator : PMCNavigator
    {
        private string hourString;
        private string minuteString;

        private DurationParser durationParser;

        private TimeSpan duration;

        /// <summary>
        /// Set only while the Duration setter writes Text.
        /// </summary>
        bool sentinel = false;

        public DurationNavigator()
            : base()
        {
            hourString = LanguageManager.GetInstance().GetString("Hour");
            minuteString = LanguageManager.GetInstance().GetString("Minute");

            durationParser = new DurationParser(LanguageManager.GetInstance().GetString("RECORD_NOW_DURATION.Format"));

            // Each entry parsed from the format string becomes one list item.
            foreach (string duration in durationParser.Format)
            {
                Model.Add(duration);
            }

            Navigate += new NavigateHandler(DurationNavigator_Navigate);

            ClickNext += new EventHandler(DurationNavigator_ClickNext);
            ClickPrevious += new EventHandler(DurationNavigator_ClickPrevious);
        }

        public void RefillList(string newList)
        {
            Model.Clear();
            // The parser is replaced as well as the list, so later nearest-entry lookups in the
            // click handlers use the new entries.
            durationParser = new DurationParser(newList);
            foreach (string duration in durationParser.Format)
            {
                Model.Add(duration);
            }
        }

        public void SetDurationInMinutes(int minutes)
        {
            // The value is padded to three digits, for example 5 becomes "005".
            this.Text = (minutes).ToString("000");
        }

        public string DurationAsString(int durationInMinutes)
        {
            TimeSpan t = new TimeSpan(0, durationInMinutes, 0);
            // Zero minutes, and 1440 minutes or more (Days > 0), both show the "Unlimited" text.
            if ((t.Days > 0) || (t.TotalMinutes == 0))
            {
                return LanguageManager.GetInstance().GetString("Unlimited");
            }

            StringBuilder duration = new StringBuilder(20);
            if (t.Hours > 0)
            {
                duration.Append(t.Hours.ToString() + " " + hourString);
            }

            // Minutes are left out only when there are whole hours and no remainder. For example,
            // 90 gives "1 hour 30 minute" with the localized words, 120 gives "2 hour", and 45
            // gives "45 minute".
            if ((t.Minutes > 0) || (t.Hours == 0))
            {
                if (t.Hours > 0)
                {
                    duration.Append(" ");
                }
                duration.Append(t.Minutes.ToString() + " " + minuteString);
            }

            return duration.ToString();
        }

        public TimeSpan Duration
        {
            get { return duration; }
            set
            {
                duration = value;

                sentinel = true;
                // The stored TimeSpan is cut to whole minutes for display.
                this.Text = DurationAsString((int)duration.TotalMinutes);
                sentinel = false;
            }
        }

        protected override void SetupNumericInput()
        {
            numericInput.Count = 3;
        }

        protected override void HandleNumericInput()
        {
            int time = numericInput.Number;
            // Caps the typed number at 999, the most that three digits hold. The text is written
            // unpadded.
            if (time > 999)
            {
                time = 999;
            }

            Logger.GetLogger().Debug("Setting text to " + time.ToString());
            this.Text = time.ToString();
        }

        void DurationNavigator_ClickNext(object sender, EventArgs e)
        {
            int index = durationParser.GetNearestIndex((int)duration.TotalMinutes);

            // When the current duration is not exactly a list entry, the index is stepped down by
            // one before it is handed to the base.
            if (durationParser.GetNearestDurationValue((int)duration.TotalMinutes) != duration.TotalMinutes)
            {
                index--;
            }

            base.SelectedIndex = index;
        }

        void DurationNavigator_ClickPrevious(object sender, EventArgs e)
        {
            int index = durationParser.GetNearestIndex((int)duration.TotalMinutes);

            base.SelectedIndex = index;
        }
    }
}
