// Stand-in for the engine's UnityEngine.UI.Selectable (not the engine's code): the interactable switch Button and Toggle share.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        /// <summary>True when a finger on it would act: interactable, enabled and its object active.</summary>
        public virtual bool IsInteractable() => m_Interactable && isActiveAndEnabled;
    }
}
