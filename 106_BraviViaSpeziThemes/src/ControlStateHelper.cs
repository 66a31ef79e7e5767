/*
 * Looks up a per-state value in a state-keyed Hashtable and falls back to a more general state
 * when the entry is missing or null.
 */
using System.Collections;

namespace BraviVia.Spezi.Themes
{
    /// <summary>
    /// Summary description for ControlStateHelper.
    /// </summary>
    public class ControlStateHelper
    {
        public static object GetFallbackObject(Hashtable ht, ControlState state)
        {
            object ret = ht[state];
            if (ret != null) return ret;

            // Checked variants fall back to Checked, and other states fall back to Normal. Normal
            // has no fallback and yields null. Example: with only Normal set, CheckedPushed
            // resolves via Checked to the Normal value.
            switch (state)
            {
                case ControlState.CheckedHover:
                case ControlState.CheckedPushed:
                    return GetFallbackObject(ht, ControlState.Checked);

                case ControlState.Disabled:
                case ControlState.Hover:
                case ControlState.Pushed:
                case ControlState.Checked:
                    return GetFallbackObject(ht, ControlState.Normal);

                case ControlState.CheckedDisabled:
                    return GetFallbackObject(ht, ControlState.Checked);
            }

            return null;
        }
    }
}
