namespace TORBEZA.GameJame.HUD
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// The on-screen interface; its in-game components are hidden while the level intro plays.
    /// </summary>
    public class HUD : MonoBehaviour
    {
        public List<GameObject> inGameComponents = new List<GameObject>();

        public void HideInGameComponents()
        {
            this.SetInGameComponentsActive(false);
        }

        public void ShowInGameComponents()
        {
            this.SetInGameComponentsActive(true);
        }

        private void SetInGameComponentsActive(bool active)
        {
            foreach (GameObject component in this.inGameComponents)
            {
                component.SetActive(active);
            }
        }
    }
}
