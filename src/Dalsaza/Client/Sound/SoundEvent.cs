/*
 * Lets a Unity event call PlaySound, which plays the sfx id set on this component.
 */
using UnityEngine;

namespace Dalsaza.Client.Sound
{
    public class SoundEvent : MonoBehaviour
    {
        public SpecialData.Sound.Sfx sfx;
        public void PlaySound()
        {
            SoundController.Instance.Play((int)sfx);
        }
    }
}
