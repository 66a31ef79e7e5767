/*
 * Delegate types for supplying data from an object, navigation, radio button selection changes and
 * time-shift position updates.
 */
using System;

namespace Elreno.Spezi.Controls
{
    public delegate object DataSupplier(object fromObject);

    public delegate void NavigateHandler(object sender, object currentObject);

    public delegate void SelectionChangedEventHandler(GalrozaRadioButton selectedButton);

    public delegate void TimeShiftPositionChangedEventHandler(DateTime startPosition, TimeSpan maxDuration, TimeSpan currentDuration);
}
