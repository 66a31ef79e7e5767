/*
 * A navigator over the hours "00" to "23". Each item's index equals its hour, so a typed two-digit
 * number from 0 to 23 selects that index directly, and other numbers are ignored.
 */
namespace LORRETOR.UI.Forms
{
    public class HourNavigator : PMCNavigator
    {
        public HourNavigator()
            : base()
        {
            for (int i = 0; i < 24; ++i)
            {
                Model.Add(i.ToString("00"));
            }
        }

        protected override void SetupNumericInput()
        {
            numericInput.Count = 2;
        }

        protected override void HandleNumericInput()
        {
            if ((numericInput.Number >= 0) && (numericInput.Number <= 23))
            {
                SelectedIndex = numericInput.Number;
            }
        }
    }
}
