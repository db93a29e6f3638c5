// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity UI): base of the UI components, with the Unity
// messages as protected virtual methods so UI subclasses (e.g. TextButton, UiButton) can override them.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }

        protected virtual void OnEnable() { }

        protected virtual void Start() { }

        protected virtual void OnDisable() { }

        protected virtual void OnDestroy() { }

        public virtual bool IsActive() => isActiveAndEnabled;
    }
}
