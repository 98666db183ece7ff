using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// List item with no data to bind.
    /// </summary>
    public class DrillDownButton : IUListItemView
    {
        public void SetData()
        {

        }
    }
}
