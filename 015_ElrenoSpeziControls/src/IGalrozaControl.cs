/*
 * Declares a double Transparency and a float ForegroundTransparency for the controls.
 */
namespace Elreno.Spezi.Controls
{
    public interface IGalrozaControl
    {
        double Transparency
        {
            get; 
            set;          
        }

        float ForegroundTransparency
        {
            get;
            set;
        }
    }
}
