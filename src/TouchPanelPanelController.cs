/*
 * Moves the Player-tagged object when the user drags on this UI panel, but only while the player
 * is alive and in the Fight state. OnBeginDrag records the object's world position and the
 * pointer's local point in the panel. OnDrag maps the pointer offset since that point to an X/Z
 * offset, clamps it to the play area and eases the object toward it. OnEndDrag clears the drag
 * flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchPanelPanelController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

    private GameObject playerPlane;
    private Vector3 startPlayerPosition;
    private Vector2 startDragPosition;

    /// <summary>
    /// Set only when a drag begins under valid conditions, so a drag started while dead or outside
    /// Fight moves nothing until a new drag begins.
    /// </summary>
    private bool startDrag = false;

    private void Start()
    {
        playerPlane = GameObject.FindGameObjectWithTag("Player");
    }

    private void FixedUpdate()
    {
  
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (PlayerPlaneController.Instance.isDead)
        {
            return;
        }
        if (PlayerPlaneController.Instance.playerState != PlayerState.Fight)
        {
            return;
        }
        startDrag = true;
        startPlayerPosition = playerPlane.transform.position;
        Vector2 v;
        // The UI camera converts the screen point into this panel's local space, which requires
        // the transform to be a RectTransform.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, eventData.position, MapUIManager.Instance.UICamera, out v);
        startDragPosition = v;
    }
    
    public void OnDrag(PointerEventData eventData)
    {
        if (PlayerPlaneController.Instance.isDead)
        {
            return;
        }
        if (PlayerPlaneController.Instance.playerState != PlayerState.Fight)
        {
            return;
        }
        if (!startDrag)
        {
            return;
        }
       
        Vector2 v;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, eventData.position, MapUIManager.Instance.UICamera, out v);
        // Panel X maps to world X and panel Y to world Z at 200 panel units per world unit, and
        // the start height is kept. For example, dragging 300 right and 100 up from (0, 0, 0)
        // targets (1.5, 0, 0.5).
        Vector3 nowLocalPosition = startPlayerPosition + new Vector3((v.x - startDragPosition.x) * 0.005f, 0, (v.y - startDragPosition.y) * 0.005f);
        // These clamps keep the target within x from -2.5 to 2.5 and z from -4 to 4.
        if(nowLocalPosition.x > 2.5f)
        {
            nowLocalPosition.x = 2.5f;
        }
        if (nowLocalPosition.x < -2.5f)
        {
            nowLocalPosition.x = -2.5f;
        }
        if (nowLocalPosition.z > 4.0f)
        {
            nowLocalPosition.z = 4.0f;
        }
        if (nowLocalPosition.z < -4.0f)
        {
            nowLocalPosition.z = -4.0f;
        }
        // Each drag event covers half of the remaining distance, so the object trails the finger
        // rather than jumping to it.
        playerPlane.transform.position = Vector3.Lerp(playerPlane.transform.position, nowLocalPosition, 0.5f);

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (PlayerPlaneController.Instance.isDead)
        {
            return;
        }
        if (PlayerPlaneController.Instance.playerState != PlayerState.Fight)
        {
            return;
        }
        if (!startDrag)
        {
            return;
        }
        startDrag = false;
    }
}
