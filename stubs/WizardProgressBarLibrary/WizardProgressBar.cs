// Stand-in for the WizardProgressBarLibrary step indicator: a ProgressBar whose Value is the
// wizard's progress in percent.
using System.Windows.Controls;

namespace WizardProgressBarLibrary
{
    public class WizardProgressBar : ProgressBar
    {
    }
}
