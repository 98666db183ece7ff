using Qarth;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// List item with no data to bind; its button opens the drill screen.
    /// </summary>
    public class DrillDownButton : IUListItemView
    {
        public Button button;

        protected void Awake()
        {
            button.onClick.AddListener(OnButtonClick);
        }

        public void SetData()
        {

        }

        private void OnButtonClick()
        {
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.DrillDownPanel);
        }
    }
}
