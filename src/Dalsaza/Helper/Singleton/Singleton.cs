using System.Security.Cryptography.X509Certificates;
using UnityEngine;

namespace Dalsaza.Helper.Singleton
{
    /// <summary>
    /// T must be the deriving class itself, so Instance returns the concrete type.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {

        private static T instance;
        private static bool Init;
        public static T Instance
        {
            get
            {
                // The scene is searched once per instance. Destroying the instance clears Init, so
                // the next access or the next instance's Awake finds its successor.
                if (!Init)
                {
                    instance = FindFirstObjectByType<T>();
                    Init = true;
                }
                return instance;
            }
        }

        /// <summary>
        /// Checks the stored instance, not Init, so this is false after the instance is destroyed.
        /// </summary>
        public static bool IsInitialized
        {
            get
            {
                return instance != null;
            }
        }

        protected virtual void Awake()
        {
            if (Init)
            {
                if (this != Instance)
                {
                    // Removes only this component. The GameObject it sits on stays.
                    Destroy(this);
                    Debug.LogError("[Singleton] trying to instantiate a second instance of singleton class.");
                }
            }
            else
            {
                instance = (T)this;
                Init = true;
            }
        }

        protected void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
                Init = false;
            }
        }
    }
}
