// Stand-in for Unity's UI base and pointer events (UnityEngine.EventSystems): UIBehaviour and the pointer-down handler with its data.

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public abstract class BaseEventData
    {
        public bool used { get; private set; }

        public void Use()
        {
            used = true;
        }
    }

    /// <summary>Filled by the host when it turns a typed touch into a pointer event.</summary>
    public class PointerEventData : BaseEventData
    {
        public int pointerId;
        public Vector2 position;
        public Vector2 pressPosition;
        public Vector2 delta;
    }
}
