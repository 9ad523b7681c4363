// Stands in for the host's settings library: the control that holds the shared settings object.
// Nothing of WPF is needed here.
using NahimicSettingsControlLib;

namespace NahimicSettingsWPFControls
{
    public class NahimicSettingsControl
    {
        public static NSSettings s_NahimicSettings = new NSSettings();
    }
}
