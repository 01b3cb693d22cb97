// Stand-in for Unity's UI and event system (Canvas, CanvasScaler, Image, Outline, Slider,
// EventSystem, pointer events): written for this project from what its scripts call, not Unity's
// code. Nothing is drawn: they keep their members' values.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2( 800, 600 );
    }

    public class Image : UIBehaviour
    {
        static Material myDefaultMaterial = new Material { name = "Default UI Material" };
        Material myMaterial;

        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public float fillAmount { get; set; } = 1.0f;

        public Material material
        {
            get => myMaterial ?? myDefaultMaterial;
            set => myMaterial = value;
        }

        /// <summary>
        /// materialForRendering hands back material as it is in this stub; Unity's Image first
        /// passes it through the object's IMaterialModifier components, such as a Mask.
        /// </summary>
        public Material materialForRendering => material;
    }

    public class Outline : UIBehaviour
    {
        public Color effectColor { get; set; }

        public Vector2 effectDistance { get; set; }
    }

    public class Slider : UIBehaviour
    {
        public float value { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
    }

    public class StandaloneInputModule : UIBehaviour
    {
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }

        public Vector2 screenPosition { get; set; }
    }

    public class PointerEventData
    {
        /// <summary>
        /// The event system argument is dropped here; Unity's PointerEventData keeps it.
        /// </summary>
        public PointerEventData( EventSystem eventSystem ) { }

        public Vector2 position { get; set; }

        public RaycastResult pointerPressRaycast { get; set; }

        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown( PointerEventData eventData );
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp( PointerEventData eventData );
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag( PointerEventData eventData );
    }
}
