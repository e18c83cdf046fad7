/*
 * Declares an internal class whose only member is an empty constructor, so creating one does
 * nothing.
 */
namespace Shadow_Thief.Screens
{
    class TrialAlertScreen
    {
        public TrialAlertScreen()
        {
        }
    }
}
