/*
 * Turns left-mouse input over the main view into unit selection and move orders. Clicks outside
 * the radar viewport and outside Groundrect, made while no joystick move is active, are handled
 * here. A press records the screen point and the world point under it. Dragging reselects units
 * between two terrain points and draws a rectangle. A short click may select one of your own units
 * and then orders the selected units to the pressed point.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UnitSelection : MonoBehaviour
{
    private Vector2 mouseButton1DownPoint;

    private Vector2 mouseButton1UpPoint;

    private Vector3 mouseButton1DownTerrainHitPoint;

    private Vector2 mouseButton2DownPoint;

    private Vector2 mouseButton2UpPoint;

    private Vector3 selectionPointStart;

    private Vector3 selectionPointEnd;

    private bool mouseLeftDrag;

    private int terrainLayerMask;

    private int nonTerrainLayerMask;

    private float raycastLength;

    public Rect Groundrect;

    public float width;

    public float height;

    public Transform PlaneSelect;

    public Texture selectionTexture;

    private int mouseButtonReleaseBlurRange;

    public Camera radar;

    public Camera radar2;

    public Camera MCamera;

    private bool JoistickMove;

    public UnitSelection()
    {
        // 256 is 1 << 8, so terrain raycasts hit only layer 8, and the complement matches every
        // other layer.
        terrainLayerMask = 256;
        nonTerrainLayerMask = ~terrainLayerMask;
        raycastLength = 2000f;
        // The largest press-to-release distance, in pixels, that still counts as a click rather
        // than a drag.
        mouseButtonReleaseBlurRange = 35;
    }

    public virtual void Awake()
    {
        radar = GameObject.FindGameObjectWithTag("Radar").camera;
        MCamera = Camera.mainCamera;
        Debug.Log("TERRAIN = " + terrainLayerMask);
        Debug.Log("NONE TERRAIN = " + nonTerrainLayerMask);
        width = (float) Screen.width - radar.pixelWidth;
        height = (float) Screen.height - radar.pixelHeight;
        // Built with the same formula as ControlUnitsMassiv's Groundrect, so presses on that panel
        // are ignored here.
        Groundrect = new Rect(width, height + height / 2, width, (float) Screen.height);
    }

    public virtual void On_JoystickMoveStart()
    {
        JoistickMove = true;
    }

    public virtual void On_JoystickMoveEnd()
    {
        JoistickMove = false;
    }

    public virtual void OnGUI()
    {
        if (mouseLeftDrag && !JoistickMove)
        {
            int xSize = (int) (mouseButton1UpPoint.x - mouseButton1DownPoint.x);
            // The rectangle's height is down y minus up y. For example, on a 600-pixel screen a
            // press at (100,400) dragged to (300,250) draws (100, 200, 200, 150). Dragging left or
            // upward gives a negative width or height.
            int ySize = (int) (Screen.height - mouseButton1UpPoint.y - (Screen.height - mouseButton1DownPoint.y));
            Vector2 SelectPoint = mouseButton1DownPoint;
            Rect selectionRectangle = new Rect(SelectPoint.x, Screen.height - SelectPoint.y, (float) xSize, (float) ySize);
            GUI.DrawTexture(selectionRectangle, selectionTexture, ScaleMode.StretchToFill);
        }
    }

    public virtual void Update()
    {
        Vector3 point = Input.mousePosition;
        point.y = Screen.height - point.y;
        // radar.pixelRect uses the bottom-up mouse position as is, while Groundrect is a top-down
        // GUI rect and needs the flipped point.
        if (!radar.pixelRect.Contains(Input.mousePosition) && !Groundrect.Contains(point) && !JoistickMove)
        {
            if (Input.GetButtonDown("Fire1")) Mouse1Down(Input.mousePosition);
            if (Input.GetButtonUp("Fire1")) Mouse1Up(Input.mousePosition);
            if (Input.GetButton("Fire1")) Mouse1DownDrag(Input.mousePosition);
        }
        else if (Input.GetButtonUp("Fire1")) mouseLeftDrag = false;
    }

    public virtual void Mouse1DownDrag(Vector2 screenPosition)
    {
        // A drag starts once the pointer is 10 pixels or more from the press point.
        if (Vector2.Distance(screenPosition, mouseButton1DownPoint) >= 10)
        {
            mouseLeftDrag = true;
            mouseButton1UpPoint = screenPosition;
            RaycastHit hit;
            // Only terrain is hit, so the area's corner lies on the ground. The selection is
            // cleared and rebuilt on every frame of the drag.
            Ray ray = Camera.main.ScreenPointToRay(screenPosition);
            if (Physics.Raycast(ray, out hit, raycastLength, terrainLayerMask))
            {
                selectionPointEnd = hit.point;
                UnitManager.GetInstance().ClearSelectedUnitsList();
                UnitManager.GetInstance().SelectUnitsInArea(selectionPointStart, selectionPointEnd);
            }
        }
    }

    public virtual void Mouse1Down(Vector2 screenPosition)
    {
        mouseButton1DownPoint = screenPosition;
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(mouseButton1DownPoint);
        // This raycast has no mask, so a press on a unit takes the unit's surface point as both
        // the area start and the move target. If nothing is hit, the previous points stay in
        // effect.
        if (Physics.Raycast(ray, out hit, raycastLength))
        {
            UnitManager.GetInstance().ClearTarget();
            mouseButton1DownTerrainHitPoint = hit.point;
            selectionPointStart = hit.point;
        }
    }

    public virtual void Mouse1Up(Vector2 screenPosition)
    {
        mouseButton1UpPoint = screenPosition;
        RaycastHit hit;
        mouseLeftDrag = false;
        // Press (100,100) and release (120,120) are about 28 pixels apart, within 35, so they
        // count as a click. A longer drag issues no move order.
        if (IsInRange(mouseButton1DownPoint, mouseButton1UpPoint))
        {
            // A clicked own unit is selected only when nothing is selected yet. The move order
            // below follows either way.
            if (UnitManager.GetInstance().GetSelectedUnitsCount() == 0)
            {
                Ray ray = Camera.main.ScreenPointToRay(mouseButton1DownPoint);
                if (Physics.Raycast(ray, out hit, raycastLength, nonTerrainLayerMask) && hit.collider.gameObject.tag == "my" && hit.collider.gameObject.name != "TargetChange" && !((Vehicle) hit.collider.gameObject.GetComponent(typeof(Vehicle))).isSelected)
                {
                    hit.collider.gameObject.SendMessage("SetSelected");
                }
            }
            Camera.mainCamera.SendMessage("SetTargetPos", mouseButton1DownTerrainHitPoint);
            UnitManager.GetInstance().MoveSelectedUnitsToPoint(mouseButton1DownTerrainHitPoint);
        }
    }

    public virtual bool IsInRange(Vector2 v1, Vector2 v2)
    {
        float distance = Vector2.Distance(v1, v2);
        return distance <= mouseButtonReleaseBlurRange;
    }

    /// <summary>
    /// Sets UnitManager's target to whatever non-terrain collider lies under the given point.
    /// </summary>
    public virtual void Mouse2Up(Vector2 screenPosition)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, raycastLength, nonTerrainLayerMask)) UnitManager.GetInstance().SetTarget(hit.collider.gameObject);
    }

    public virtual void Main()
    {
    }
}
