// Stand-in for UnityEngine.Events (UnityAction, UnityEvent), UnityEngine.UI (Graphic, Image, RawImage, Text,
// Button, Scrollbar), RectTransformUtility and the drag interfaces of UnityEngine.EventSystems.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

[assembly: InternalsVisibleTo("TMPro")]

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public abstract class UnityEventBase
    {
        internal readonly List<UnityAction> calls = new List<UnityAction>();
        // Listeners set in the editor (a prefab's persistent calls): target component, method name, optional argument.
        internal readonly List<(Object target, string method, object arg)> persistent = new List<(Object, string, object)>();
        public void RemoveAllListeners() => calls.Clear();

        internal void InvokePersistent()
        {
            foreach (var (target, method, arg) in persistent.ToArray())
                if (target)
                    target.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(target, arg == null ? null : new[] { arg });
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke()
        {
            InvokePersistent();
            foreach (var call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }
}

namespace UnityEngine
{
    public sealed class RectTransformUtility
    {
        // Screen points are pixels with the origin at the lower left; a rectangle's local point is taken from
        // the screen's centre.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The rectangle and camera are ignored and the result is always true, unlike Unity,
            // which maps the point into the rectangle's own plane and returns false when the ray
            // misses that plane.
            localPoint = screenPoint - new Vector2(Screen.width / 2f, Screen.height / 2f);
            return true;
        }

        /// <summary>
        /// The camera is ignored: world x and y are shifted by the screen centre with no
        /// projection, unlike Unity, which projects the point through the camera.
        /// </summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            new Vector2(worldPoint.x, worldPoint.y) + new Vector2(Screen.width / 2f, Screen.height / 2f);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        string value = "";
        public virtual string text { get => value; set => this.value = value; }
        internal override string Label => value;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Scrollbar : Behaviour
    {
        public float size { get; set; } = 0.2f;
    }
}
