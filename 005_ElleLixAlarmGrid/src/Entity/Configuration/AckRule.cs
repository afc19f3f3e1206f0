/*
 * Subclass of HideRule with only an empty constructor, so it behaves exactly like HideRule.
 */
using System.Windows;
namespace ElleLix.AlarmGrid.Entity.Configuration
{
    public class AckRule : HideRule
    {
        public AckRule()
        {

        }

    }
}
