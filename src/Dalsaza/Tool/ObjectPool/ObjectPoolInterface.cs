/*
 * Contract for pooled objects: report whether active and hide themselves.
 */
using UnityEngine;

namespace Dalsaza.Tool.ObjectPool
{
    public interface ObjectPoolInterface 
    {
        #region State Methodes

        bool GetState();
        void Hide();
        #endregion
    }
}
