/*
 * Logs the configured achievement type and count, then forwards them to the Achievement
 * singleton's Use.
 */
using UnityEngine;
using Dalsaza.system.Achievement;
using Dalsaza.Helper.Singleton;

namespace Dalsaza.system.Achievement
{
    public class AchivmentTest : MonoBehaviour
    {
        #region Variables

        public SpecialData.Achivment type;
        public int count = 1;

        #endregion

        #region Custom Methodes
        public void Use()
        {
            print("Use Achviement " + type.ToString() + " => " + count);
            Singleton<Achievement>.Instance.Use(type, count);
        }

        #endregion
    }
}
