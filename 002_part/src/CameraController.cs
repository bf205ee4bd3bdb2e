/*
 * Turns mouse input into camera movement and unit-selection commands, which it forwards to a
 * UnitManager looked up in Start. A left press that hits the collider named Terrain records the
 * hit point as the box start and sets mouseLeftDrag. On release, an unmoved click either selects
 * the object under the cursor or moves the current selection to the press point, and a moved
 * release closes a box and selects the units inside it. A right click clears the selection, a
 * right drag pans, and the scroll wheel sets height between 20 and 150.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraController : MonoBehaviour
{
    public float speed;
    private float sensitivity;
    private Vector3 moveDirection;

    public GameObject tank;

    public Vector2 mouseButton1DownPoint;
    public Vector2 mouseButton1UpPoint;
    public Vector3 mouseButton1DownTerrainHitPoint;
    
    public Vector2 mouseButton2DownPoint;
    public Vector2 mouseButton2UpPoint;

    public bool mouseLeftDrag;
    public bool mouseRightDrag;

    public Vector3 leftRectStart;
    public Vector3 leftRectEnd;

    public LineRenderer lineRenderer;

    private UnitManager unitManager;

    /// <summary>
    /// Only bit 8 is set, so raycasts with this mask hit layer 8 alone; nonTerrainLayerMask is its
    /// complement and hits every other layer.
    /// </summary>
    private int terrainLayerMask;
    private int nonTerrainLayerMask;

    private float raycastLength;

    public CameraController()
    {
        speed = 1f;
        // Width in pixels of the screen-edge band checked in FixedUpdate, one fifteenth of the
        // screen width, for example 128 on a 1920-pixel screen.
        sensitivity = ((float) Screen.width) / 15;
        moveDirection = Vector3.zero;

        terrainLayerMask = 1 << 8;
        nonTerrainLayerMask = ~terrainLayerMask;

        raycastLength = 1000f;
    }

    public virtual void Start()
    {
        // Every selection call goes through this reference, so an object named UnitManager
        // carrying that component must exist when Start runs.
        unitManager = (UnitManager) GameObject.Find("UnitManager").GetComponent(typeof(UnitManager));
    }

    public virtual void Awake()
    {
    }

    public virtual void FixedUpdate()
    {
        float horizontal;
        float vertical;
        Vector3 mousePosition;

        mousePosition = Input.mousePosition;
        vertical = 0f;
        horizontal = 0f;
        if (mousePosition.x <= sensitivity)
        {
            horizontal = -speed;
        }
        if (mousePosition.x >= Screen.width - sensitivity)
        {
            horizontal = speed;
        }
        if (mousePosition.y <= sensitivity)
        {
            vertical = speed;
        }
        if (mousePosition.y >= Screen.height - sensitivity)
        {
            vertical = -speed;
        }
    }

    public virtual void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            mouseButton1DownPoint = Input.mousePosition;
            // Cleared on every press, so a press that misses terrain blocks both the click-move
            // and the box on release.
            mouseLeftDrag = false;
            RaycastHit hitInfo =  new RaycastHit();
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hitInfo, raycastLength))
            {
                if (hitInfo.collider.name == "Terrain")
                {
                    print("Mouse Down Hit Terrain " + hitInfo.point);
                    mouseButton1DownTerrainHitPoint = hitInfo.point;
                    leftRectStart = hitInfo.point;
                    lineRenderer.SetPosition(0, leftRectStart);
                    // Index 1 still holds the previous box end, so the line runs from the new
                    // start to the old end until a release updates it.
                    lineRenderer.SetPosition(1, leftRectEnd);

                    mouseLeftDrag = true;
                }
                else
                {
                    print("Mouse Down Hit something: " + hitInfo.collider.name);
                    // After this clear the count is zero, so releasing on the same spot selects
                    // the clicked object.
                    ClearSelectedUnitsList();
                }
            }
        }

        if (Input.GetButtonUp("Fire1"))
        {
            mouseButton1UpPoint = Input.mousePosition;

            print("units? " + unitManager.GetSelectedUnitsCount());

            // Only identical press and release screen points count as a click; any cursor movement
            // in between is handled as a box.
            if (mouseButton1DownPoint == mouseButton1UpPoint)
            {
                // With nothing selected a click selects the object under the cursor; otherwise, when
                // the press hit terrain, it moves the selection to that point.
                if (unitManager.GetSelectedUnitsCount() == 0)
                {
                    RaycastHit hitInfo =  new RaycastHit();
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                    // The mask leaves out the terrain layer so the ray reaches objects standing on
                    // it.
                    if (Physics.Raycast(ray, out hitInfo, raycastLength, nonTerrainLayerMask))
                    { // Hit a game object, select it
                        hitInfo.collider.gameObject.SendMessage("SetSelected");
                    }
                }
                else if (mouseLeftDrag)
                {
                    MoveSelectedUnitsToPoint(mouseButton1DownTerrainHitPoint);
                }
            }
            else
            { // user created area box
                RaycastHit hitInfo =  new RaycastHit();
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                // The box starts only on a press that hit terrain and ends only where the release ray
                // hits the terrain layer; otherwise the selection stays as it was.
                if (mouseLeftDrag && Physics.Raycast(ray, out hitInfo, raycastLength, terrainLayerMask))
                {
                    print("Hit Terrain 2 " + hitInfo.point);
                    leftRectEnd = hitInfo.point;
                    ClearSelectedUnitsList();
                    SelectUnitsInArea(leftRectStart, leftRectEnd);
                    lineRenderer.SetPosition(1, leftRectEnd);
                }
                
            }

        }

        Debug.DrawRay(leftRectStart, Vector3.up*10, Color.red);
        Debug.DrawRay(leftRectEnd, Vector3.up*10, Color.red);

        if (Input.GetButtonDown("Fire2"))
        {
            mouseButton2DownPoint = Input.mousePosition;
            mouseRightDrag = true;
        }

        if (Input.GetButtonUp("Fire2"))
        {
            mouseRightDrag = false;
            mouseButton2UpPoint = Input.mousePosition;

            if(mouseButton2DownPoint == mouseButton2UpPoint)
            {
                ClearSelectedUnitsList();
            }
        }

        if (mouseRightDrag == true)
        {
            // The offset from the press point is scaled by 1/40: pressing at (100,100) with the
            // cursor now at (180,60) gives (-2,1), so moveDirection is (2,0,-1).
            Vector2 mouseDragDistance = mouseButton2DownPoint - (Vector2) Input.mousePosition;
            mouseDragDistance = mouseDragDistance / 40;
            moveDirection = new Vector3(-mouseDragDistance.x, 0f, -mouseDragDistance.y);
            
            // Translate applies the full vector each frame in local space, and Move then adds the
            // same vector times deltaTime with collision.
            base.transform.Translate(moveDirection);
            
            moveDirection = moveDirection * 1f;
            
            CharacterController controller = (CharacterController) base.GetComponent(typeof(CharacterController));
            controller.Move(moveDirection * Time.deltaTime);
        }

        float scrollSens = 150f;

        float scrollDelta = Input.GetAxis("Mouse ScrollWheel");

        if(scrollDelta != 0)
        {
            float newYPos = this.transform.position.y;
            // At height 100 with a wheel delta of 0.1 and deltaTime 0.02, the new height is 100 -
            // 0.1*150*0.02 = 99.7 before clamping.
            newYPos -= scrollDelta * scrollSens * Time.deltaTime;
            newYPos = (newYPos <= 150f) ? newYPos : 150f;
            newYPos = (newYPos >= 20f) ? newYPos : 20f;
            this.transform.position = new Vector3(this.transform.position.x, newYPos, this.transform.position.z);
        } 
        
    }
    

    /// <summary>
    /// These wrappers only forward to unitManager, so Start must have run first.
    /// </summary>
    public virtual void MoveSelectedUnitsToPoint(Vector3 targetPoint)
    {
        unitManager.MoveSelectedUnitsToPoint(targetPoint);
    }

    public virtual void SelectUnitsInArea(Vector3 p1, Vector3 p2)
    {
        print("SelectUnitsInArea...");
        unitManager.SelectUnitsInArea(p1, p2);
    }

    public virtual void ClearSelectedUnitsList()
    {
        unitManager.ClearSelectedUnitsList();
    }

    public virtual void Main()
    {
    }
}
