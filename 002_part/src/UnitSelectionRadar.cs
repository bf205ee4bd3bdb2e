/*
 * The radar-view counterpart of UnitSelection. It acts only on clicks inside the pixel rect of the
 * camera tagged Radar, but casts rays through the camera on its own object. A press on an object
 * tagged enemy targets it, any other hit clears the target, and the hit point becomes the area
 * start. Dragging reselects units within a terrain area. A click release may select an own unit
 * when none is selected. Unlike UnitSelection, no move order is issued.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UnitSelectionRadar : MonoBehaviour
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

    public Texture selectionTexture;

    private int mouseButtonReleaseBlurRange;

    public Camera radar;

    public UnitSelectionRadar()
    {
        terrainLayerMask = 256;
        nonTerrainLayerMask = ~terrainLayerMask;
        // mouseButtonReleaseBlurRange is never set, so it stays 0. A click then counts only when
        // press and release fall on exactly the same pixel.
        raycastLength = 2000f;
    }

    public virtual void Awake()
    {
        Debug.Log("TERRAIN = " + terrainLayerMask);
        Debug.Log("NONE TERRAIN = " + nonTerrainLayerMask);
    }

    public virtual void OnGUI()
    {
        if (mouseLeftDrag)
        {
            // Same rectangle math as UnitSelection: width is up x minus down x, and height is down
            // y minus up y, drawn from the press point in top-down GUI coordinates.
            int xSize = (int) (mouseButton1UpPoint.x - mouseButton1DownPoint.x);
            int ySize = (int) (Screen.height - mouseButton1UpPoint.y - (Screen.height - mouseButton1DownPoint.y));
            Vector2 SelectPoint = mouseButton1DownPoint;
            Rect selectionRectangle = new Rect(SelectPoint.x, Screen.height - SelectPoint.y, (float) xSize, (float) ySize);
            GUI.DrawTexture(selectionRectangle, selectionTexture, ScaleMode.StretchToFill);
        }
    }

    public virtual void Start()
    {
        radar = GameObject.FindGameObjectWithTag("Radar").camera;
    }

    public virtual void Update()
    {
        // pixelRect and Input.mousePosition both count y from the bottom, so no flip is needed. A
        // release outside the rect still ends a drag.
        if (radar.pixelRect.Contains(Input.mousePosition))
        {
            if (Input.GetButtonDown("Fire1")) Mouse1Down(Input.mousePosition);
            if (Input.GetButtonUp("Fire1")) Mouse1Up(Input.mousePosition);
            if (Input.GetButton("Fire1")) Mouse1DownDrag(Input.mousePosition);
        }
        else if (Input.GetButtonUp("Fire1")) mouseLeftDrag = false;
    }

    public virtual void Mouse1DownDrag(Vector2 screenPosition)
    {
        // There is no distance threshold here: a move of even one pixel from the press point
        // starts a drag.
        if (screenPosition != mouseButton1DownPoint)
        {
            mouseLeftDrag = true;
            mouseButton1UpPoint = screenPosition;
            RaycastHit hit;
            Ray ray = camera.ScreenPointToRay(screenPosition);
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
        Ray ray = camera.ScreenPointToRay(mouseButton1DownPoint);
        // The raycast is unmasked, so the start corner may lie on a unit. If nothing is hit, the
        // previous start and press points remain.
        if (Physics.Raycast(ray, out hit, raycastLength))
        {
            Debug.Log(hit.collider.tag);
            if (hit.collider.tag == "enemy") UnitManager.GetInstance().SetTarget(hit.collider.gameObject);
    else UnitManager.GetInstance().ClearTarget();
            mouseButton1DownTerrainHitPoint = hit.point;
            selectionPointStart = hit.point;
        }
    }

    public virtual void Mouse1Up(Vector2 screenPosition)
    {
        mouseButton1UpPoint = screenPosition;
        RaycastHit hit;
        mouseLeftDrag = false;
        // Both the click test and the empty-selection test must pass before anything is selected.
        if (IsInRange(mouseButton1DownPoint, mouseButton1UpPoint) && UnitManager.GetInstance().GetSelectedUnitsCount() == 0)
        {
            Ray ray = camera.ScreenPointToRay(mouseButton1DownPoint);
            if (Physics.Raycast(ray, out hit, raycastLength, nonTerrainLayerMask) && hit.collider.gameObject.tag == "my" && hit.collider.gameObject.name != "TargetChange")
            {
                print("Hit something: " + hit.collider.tag);
                if (!((Vehicle) hit.collider.gameObject.GetComponent(typeof(Vehicle))).isSelected)
                {
                    hit.collider.gameObject.SendMessage("SetSelected");
                }
            }
        }
    }

    public virtual bool IsInRange(Vector2 v1, Vector2 v2)
    {
        float distance = Vector2.Distance(v1, v2);
        print("Left click release button distance: " + distance);
        // As a side effect, each call writes the distance into the object named GUI Text.
        GameObject.Find("GUI Text").guiText.text = distance.ToString();
        return distance <= mouseButtonReleaseBlurRange;
    }

    /// <summary>
    /// Sets UnitManager's target to the non-terrain collider under the point, cast through this
    /// object's camera.
    /// </summary>
    public virtual void Mouse2Up(Vector2 screenPosition)
    {
        Ray ray = camera.ScreenPointToRay(screenPosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, raycastLength, nonTerrainLayerMask)) UnitManager.GetInstance().SetTarget(hit.collider.gameObject);
    }

    public virtual void Main()
    {
    }
}
