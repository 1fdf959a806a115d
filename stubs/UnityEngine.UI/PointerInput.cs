// Stand-in-only (no Unity counterpart; replaces the touch screen, the input module and ExecuteEvents):
// PointerInput.Click / Drag send the events that a finger on an object sends in Unity, in Unity's order,
// each to the first object up the parent chain that handles it, to every enabled handler on that object.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        /// <summary>A tap on go: pointer down, up, click (if down and click land on the same object), exit.</summary>
        public static bool Click(GameObject go)
        {
            string why = Blocked(go);
            if (why != null) return Refuse("click", go, why);
            var data = new PointerEventData(EventSystem.current);
            GameObject press = Press(go, data);
            Execute<IPointerUpHandler>(press, h => h.OnPointerUp(data));
            if (press != null && press == GetEventHandler<IPointerClickHandler>(go))
            {
                Execute<IPointerClickHandler>(press, h => h.OnPointerClick(data));
            }
            Exit(go, null, data);
            return press != null || Refuse("click", go, "nothing up its parents handles pointer down or click");
        }

        /// <summary>
        /// A finger pressed on from and lifted over to: pointer down on from, begin drag and drag on the
        /// drag handler above from, pointer up, drop on to, end drag, exit.
        /// </summary>
        public static bool Drag(GameObject from, GameObject to)
        {
            string why = Blocked(from);
            if (why != null) return Refuse("drag from", from, why);
            var data = new PointerEventData(EventSystem.current);
            GameObject press = Press(from, data);
            GameObject drag = GetEventHandler<IDragHandler>(from);
            if (drag == null)
            {
                Execute<IPointerUpHandler>(press, h => h.OnPointerUp(data));
                Exit(from, null, data);
                return Refuse("drag", from, "nothing up its parents handles drag");
            }
            Exit(from, to, data); // the finger leaves from for to
            Execute<IBeginDragHandler>(drag, h => h.OnBeginDrag(data));
            if (press != drag)
            {
                Execute<IPointerUpHandler>(press, h => h.OnPointerUp(data));
                press = null;
            }
            Execute<IDragHandler>(drag, h => h.OnDrag(data));
            Execute<IPointerUpHandler>(press, h => h.OnPointerUp(data));
            why = Blocked(to); // the raycast where the finger lifts
            GameObject drop = why == null ? GetEventHandler<IDropHandler>(to) : null;
            Execute<IDropHandler>(drop, h => h.OnDrop(data));
            Execute<IEndDragHandler>(drag, h => h.OnEndDrag(data));
            Exit(to, null, data);
            if (why != null) return Refuse("drag to", to, why);
            return drop != null || Refuse("drag", to, "nothing up its parents handles drop");
        }

        static GameObject Press(GameObject go, PointerEventData data)
        {
            GameObject down = GetEventHandler<IPointerDownHandler>(go);
            Execute<IPointerDownHandler>(down, h => h.OnPointerDown(data));
            return down ?? GetEventHandler<IPointerClickHandler>(go);
        }

        /// <summary>Pointer exit on each object of go's parent chain that the pointer leaves (not shared with stay's).</summary>
        static void Exit(GameObject go, GameObject stay, PointerEventData data)
        {
            var kept = new HashSet<Transform>();
            for (Transform t = stay != null ? stay.transform : null; t != null; t = t.parent) kept.Add(t);
            var left = new List<GameObject>();
            for (Transform t = go.transform; t != null && !kept.Contains(t); t = t.parent) left.Add(t.gameObject);
            foreach (GameObject g in left) Execute<IPointerExitHandler>(g, h => h.OnPointerExit(data));
        }

        /// <summary>Why a finger could not reach go (Unity's raycast), or null.</summary>
        static string Blocked(GameObject go)
        {
            if (go == null) return "no such object";
            if (EventSystem.current == null) return "no enabled EventSystem in the scene";
            if (!go.activeInHierarchy) return "inactive";
            var graphics = go.GetComponents<UnityEngine.UI.Graphic>();
            if (graphics.Length > 0 && Array.TrueForAll(graphics, g => !g.raycastTarget || !g.IsActive())) return "its Graphic is not a raycast target";
            Vector2 point = Input.mousePosition;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (Component c in t.GetComponents<Component>())
                {
                    var filter = c as ICanvasRaycastFilter;
                    if (filter == null || (c is CanvasGroup && !((CanvasGroup)c).enabled)) continue;
                    if (!filter.IsRaycastLocationValid(point, null)) return (c is CanvasGroup ? "CanvasGroup on " : c.GetType().Name + " on ") + t.name + " blocks raycasts";
                }
            }
            return null;
        }

        static bool Refuse(string what, GameObject go, string why)
        {
            Debug.LogWarning(what + " " + PathOf(go) + ": " + why);
            return false;
        }

        static string PathOf(GameObject go)
        {
            if (go == null) return "(null)";
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        /// <summary>The first object from go up its parents with an enabled handler of T (ExecuteEvents.GetEventHandler).</summary>
        static GameObject GetEventHandler<T>(GameObject go)
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            }
            return null;
        }

        static List<T> Handlers<T>(GameObject go)
        {
            var list = new List<T>();
            foreach (Component c in go.GetComponents<Component>())
            {
                var b = c as Behaviour;
                if (c is T && (b == null || (b.enabled && b.gameObject.activeInHierarchy))) list.Add((T)(object)c);
            }
            return list;
        }

        /// <summary>Sends the event to every enabled handler of T on go (ExecuteEvents.Execute); exceptions are logged.</summary>
        static bool Execute<T>(GameObject go, Action<T> send)
        {
            if (go == null) return false;
            List<T> handlers = Handlers<T>(go);
            foreach (T h in handlers)
            {
                try
                {
                    send(h);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
            return handlers.Count > 0;
        }
    }
}
