// A plain stand-in for Unity's event system (namespace UnityEngine.EventSystems), which is not on
// these machines: the pointer event, the handler interfaces, and the input module's part for one
// finger: a raycast to the topmost Graphic, the press, the drag and the release.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
        public GameObject pointerDrag;

        /// <summary>Marks the event unused again; nothing in this stand-in marks it used.</summary>
        public void Reset() { }
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public static class InputModule
    {
        const float dragThreshold = 5;
        static PointerEventData pointer;
        static bool dragging;

        /// <summary>The topmost active Graphic that takes touches at the screen point; later in hierarchy order is on top.</summary>
        public static GameObject Raycast(Vector2 screenPoint)
        {
            Vector2 world = Camera.main.ScreenToWorldPoint(screenPoint);
            GameObject hit = null;
            foreach (Transform root in Frames.roots) Raycast(root, world, ref hit);
            return hit;
        }

        static void Raycast(Transform t, Vector2 world, ref GameObject hit)
        {
            if (!t.gameObject.activeSelf) return;
            UI.Graphic g = t.GetComponent<UI.Graphic>();
            if (g != null && g.enabled && g.raycastTarget && t is RectTransform rt && rt.Contains(world)) hit = t.gameObject;
            foreach (Transform child in t.children) Raycast(child, world, ref hit);
        }

        static GameObject Handler<T>(GameObject go)
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
                if (t.GetComponent<T>() != null) return t.gameObject;
            return null;
        }

        public static void Press(Vector2 screenPoint)
        {
            pointer = new PointerEventData { position = screenPoint, pressPosition = screenPoint };
            dragging = false;
            GameObject hit = Raycast(screenPoint);
            GameObject down = Handler<IPointerDownHandler>(hit);
            if (down != null) Frames.Run(() => down.GetComponent<IPointerDownHandler>().OnPointerDown(pointer));
            pointer.pointerDrag = Handler<IBeginDragHandler>(hit);
        }

        /// <summary>A move of more than a few pixels begins the drag; then OnDrag goes to pointerDrag while it is set.</summary>
        public static void Move(Vector2 screenPoint)
        {
            pointer.position = screenPoint;
            if (!dragging && pointer.pointerDrag != null && Vector2.Distance(pointer.pressPosition, screenPoint) > dragThreshold)
            {
                dragging = true;
                Frames.Run(() => pointer.pointerDrag.GetComponent<IBeginDragHandler>().OnBeginDrag(pointer));
            }
            if (dragging && pointer.pointerDrag != null)
            {
                IDragHandler handler = pointer.pointerDrag.GetComponent<IDragHandler>();
                if (handler != null) Frames.Run(() => handler.OnDrag(pointer));
            }
        }

        public static void Release()
        {
            if (dragging && pointer.pointerDrag != null)
            {
                IEndDragHandler handler = pointer.pointerDrag.GetComponent<IEndDragHandler>();
                if (handler != null) Frames.Run(() => handler.OnEndDrag(pointer));
            }
            pointer = null;
        }
    }
}
