/*
 * Turns mouse clicks and touches into unit orders and camera zoom. A held click outside the radar
 * camera's viewport raycasts against `mask` and moves `target` to the hit point, dropping any
 * pending `Tochka` object there. `MoveToPoint` sends one `Seeker` at a time to a grid slot near
 * `target`, and `ClearCount` resets the grid before a batch. In `Update`, a two-finger pinch
 * changes the orthographic size of `selectedCamera`.
 */
using UnityEngine;



public class Clicker : MonoBehaviour {
	public Transform target;
	public GameObject targets;
	public GameObject Tochka;
	public Seeker controler;
	public Camera radar;
	public Seeker[] units;
	RaycastHit hit;
	public int countUnit;
	public LayerMask mask;
	public LayerMask mask2;
	public LayerMask mask3; 
	float x, z, posZ, posX, width, height;
	Rect Groundrect;
	Camera MCamera; 
	UnitManager unitM;
	//Units Build
	public GameObject building;
	public bool StartBuild;
	public bool continuous;
	public Armys arm;
	public int ID_arm;
	
	//GUIControl Panel
	public GUIControlPanelBG GUICBG;
	
	//--------------Camera GP
	public Camera selectedCamera;
	public int speed=4;
	//min / Max
	public float MINSCALE=2f;
	public float MAXSCALE=5f;
	//new vars
	Vector2 prevDist = new Vector2(0,0);
	Vector2 curDist = new Vector2(0,0);
	//For speed 
	float touchDelta = 0.0f;
	float speedTouch0 = 0.0f;
	float speedTouch1 = 0.0f;
	public float minPinchSpeed = 5.0F;
	public float varianceInDistances = 5.0F;
	
	
	
	void AddUnit(Seeker unit)
	{
	}
	void SetTochka(GameObject t)
	{
		Tochka=t;
	}
	void Awake()
	{
		MCamera = Camera.mainCamera;
	}
	
	void Start () {
		unitM=GameObject.Find("UnitManager").GetComponent<UnitManager>();
		radar = GameObject.FindGameObjectWithTag ("Radar").camera;
		width=Screen.width - radar.pixelWidth;	
		height=Screen.height-radar.pixelHeight;
		Groundrect=new Rect(width,height+height/2,width,Screen.height);
		
	}
	
	void AddSelectedUnit(Seeker unit){
		// `units` works as a ring buffer: `countUnit` wraps to 0 after the last slot, so later
		// units overwrite the oldest entries.
		units.SetValue(unit,countUnit);
		countUnit++;
		if (countUnit > units.Length-1)
			countUnit=0;
	}
	
	
	void ClearCount(){
		x=0;
		z=0;
		posZ=target.position.z;
		posX=target.position.x;
		countUnit=unitM.selectedUnitsList.length;
		// The operands are ints, so the division truncates: 5 selected units give x = -2, which
		// starts the row left of the target.
		x=-countUnit/2;
	}
	
	void MoveToPoint(Seeker unit){
		controler=unit;
		posZ=target.position.z+z;
		posX=target.position.x+x;
		target.particleEmitter.Emit ();
		// Slots are 2.5 apart, and a row wraps once x reaches 20. From x = -2 the offsets go -2,
		// 0.5, 3 … 18, then the next unit starts a new row 2.5 further along z at offset 20.
		x+=2.5f;
		if (x >= 20) {
			x =-2.5f;
			z+=2.5f;}
		SoundManager.PlaySFX("TakTochno",false,0,0.3f,1f,transform.position);
		Instantiate(targets,new Vector3(posX,target.position.y,posZ),Quaternion.identity);
		controler.StartPath(controler.transform.position,new Vector3(posX,0,posZ));
	}
	
	void SetUnitBuild(int ID){
		building=arm.Unit[ID].PrefabUnits;
		ID_arm=ID;
		StartBuild=false;
	}
	
	void SetTargetPos(Vector3 pos){
		target.position=new Vector3(pos.x,-15,pos.z);
	}

	
	void targetPos()
	{
		
		Vector3 pos = Input.mousePosition;
		pos.y = Screen.height - pos.y;
		if (Input.GetButton("Fire1")) {
			// Clicks over the radar viewport are ignored, so that area is not read as a ground
			// click.
			if(!radar.pixelRect.Contains(Input.mousePosition))
			{
				
				Ray ray = MCamera.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray, out hit, 1000, mask)){
					target.position = hit.point;
					// The pending object is placed only once, because `Tochka` is cleared right
					// after it is moved.
					if(Tochka)
						if(Input.GetMouseButton (0)){
						Tochka.transform.position=new Vector3(target.position.x, 0, target.position.z);
						Tochka=null;
						}
					x=-20;
					z=0;
					if(!continuous){
						posZ=target.position.z;
						posX=target.position.x;
						if (units.Length>0){
							for (int i=0;i< units.Length;i++){
								x+=2f;
								if (x >= 20) {
									x = 0;
									z+=0.5f;
									posZ=target.position.z+z;
								}
								posX=target.position.x+x;		
							}
						}
					}
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		targetPos();
		if (Input.touchCount == 2)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				if(Input.GetTouch(1).phase == TouchPhase.Moved)
				{
					var tempCurDist = Input.GetTouch(0).position - Input.GetTouch(1).position;
					// The previous finger separation is rebuilt by taking this frame's
					// `deltaPosition` off each touch.
					var tempPrevDist = (Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition);
					var deltaDistance = tempCurDist.magnitude - tempPrevDist.magnitude;
					speedTouch0 = Input.GetTouch(0).deltaPosition.magnitude / Input.GetTouch(0).deltaTime;
					speedTouch1 = Input.GetTouch(1).deltaPosition.magnitude / Input.GetTouch(1).deltaTime;
					// Make sure that pinch movement is performed by both touches
					if (deltaDistance + varianceInDistances <= 1.0F && speedTouch0 > minPinchSpeed && speedTouch1 > minPinchSpeed)
					{
						// A pinch-in raises the orthographic size by `speed`, zooming out, and the
						// result is held between 30 and 90.
						selectedCamera.orthographicSize = Mathf.Clamp(selectedCamera.orthographicSize+(1*speed), 30, 90);
					}
							
					// Any other fast two-finger move, including a small shrink under 4 pixels,
					// lowers the size by `speed` and zooms in.
					if (deltaDistance + varianceInDistances > 1.0F && speedTouch0 > minPinchSpeed && speedTouch1 > minPinchSpeed)
					{
						selectedCamera.orthographicSize = Mathf.Clamp(selectedCamera.orthographicSize-(1*speed), 30, 90);
					}
				}}}
	}
}
