/*
 * Contract for an event manager that saves its state and has enable and disable hooks.
 */
using UnityEngine;

namespace Dalsaza.Tool.Event
{
    public interface IEventManager 
    {


        #region Save Methode
        public void Save();
        #endregion
        #region Default Methodes
        public void OnEnable();
        public void OnDisable();

        #endregion
    }
}
