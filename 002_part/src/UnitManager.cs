using UnityEngine;
using System.Collections.Generic;
using UnityScript.Lang;

/// <summary>
/// Lives on the scene object named "UnitManager". Keeps the lists of units and buildings of each
/// side that the battle reads, and the second part's unit selection.
/// </summary>
[System.Serializable]
public class UnitManager : MonoBehaviour {

	static UnitManager instance;

	//units of both sides, and of each side
	public List<GameObject> allUnitsList = new List<GameObject>();
	public List<GameObject> allUnitsListMy = new List<GameObject>();
	public List<GameObject> allUnitsListEnemy = new List<GameObject>();
	//soldiers of each side
	public List<GameObject> allUnitsListMySolder = new List<GameObject>();
	public List<GameObject> allUnitsListEnemySolder = new List<GameObject>();
	//buildings
	public List<GameObject> BuildMy = new List<GameObject>();
	public List<GameObject> BuildEnemy = new List<GameObject>();
	public List<GameObject> BuildNeutral = new List<GameObject>();
	//the player's base, set in the scene
	public GameObject BaseMy;
	//friendly units capture buildings by themselves
	public bool AutoPlay;

	//selected units (GameObjects with a Vehicle)
	public Array selectedUnitsList = new Array();

	public void Awake (){
		instance = this;
	}

	/// <summary>
	/// The manager of the loaded scene; found by name when its Awake has not run yet.
	/// </summary>
	public static UnitManager GetInstance (){
		if (instance == null){
			GameObject go = GameObject.Find("UnitManager");
			if (go) instance = go.GetComponent<UnitManager>();
		}
		return instance;
	}

	// An object already listed is not listed twice.
	static void AddTo (List<GameObject> list, GameObject go){
		if (go && !list.Contains(go)) list.Add(go);
	}

	// Removes that very object, even when it is already destroyed.
	static void DelFrom (List<GameObject> list, GameObject go){
		list.RemoveAll(x => ReferenceEquals(x, go));
	}

	public void AddUnit (GameObject go, bool friendly){
		AddTo(allUnitsList, go);
		if (friendly) AddTo(allUnitsListMy, go);
		else AddTo(allUnitsListEnemy, go);
	}

	public void DelUnit (GameObject go, bool friendly){
		DelFrom(allUnitsList, go);
		if (friendly) DelFrom(allUnitsListMy, go);
		else DelFrom(allUnitsListEnemy, go);
	}

	public void AddUnitSolder (GameObject go, bool friendly){
		if (friendly) AddTo(allUnitsListMySolder, go);
		else AddTo(allUnitsListEnemySolder, go);
	}

	public void DelUnitSolder (GameObject go, bool friendly){
		if (friendly) DelFrom(allUnitsListMySolder, go);
		else DelFrom(allUnitsListEnemySolder, go);
	}

	public void AddBuild (GameObject go, bool friendly){
		if (friendly) AddTo(BuildMy, go);
		else AddTo(BuildEnemy, go);
	}

	public void DelBuild (GameObject go, bool friendly){
		if (friendly) DelFrom(BuildMy, go);
		else DelFrom(BuildEnemy, go);
	}

	public void AddBuildNeutral (GameObject go){
		AddTo(BuildNeutral, go);
	}

	public void DelBuildNeutral (GameObject go){
		DelFrom(BuildNeutral, go);
	}

	/// <summary>
	/// Sent by VehicleSelected with the unit's GameObject.
	/// </summary>
	public void AddSelectedUnit (GameObject go){
		if (!go) return;
		Vehicle vehicle = go.GetComponent<Vehicle>();
		if (!vehicle) return;
		foreach (GameObject sel in selectedUnitsList){
			if (sel == go) return;
		}
		vehicle.SetUnitSelected(true);
		selectedUnitsList.Add(go);
	}

	public int GetSelectedUnitsCount (){
		RemoveDeadSelected();
		return selectedUnitsList.length;
	}

	public void ClearSelectedUnitsList (){
		foreach (GameObject go in selectedUnitsList){
			if (go){
				Vehicle vehicle = go.GetComponent<Vehicle>();
				if (vehicle) vehicle.SetUnitSelected(false);
			}
		}
		selectedUnitsList.Clear();
	}

	/// <summary>
	/// Selects the "my" units whose x and z lie inside the box between the two corners.
	/// </summary>
	public void SelectUnitsInArea (Vector3 p1, Vector3 p2){
		float minX = Mathf.Min(p1.x, p2.x);
		float maxX = Mathf.Max(p1.x, p2.x);
		float minZ = Mathf.Min(p1.z, p2.z);
		float maxZ = Mathf.Max(p1.z, p2.z);
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("my")){
			if (!go.GetComponent<Vehicle>()) continue;
			Vector3 pos = go.transform.position;
			if (pos.x >= minX && pos.x <= maxX && pos.z >= minZ && pos.z <= maxZ){
				AddSelectedUnit(go);
			}
		}
	}

	public void SetTarget (GameObject target){
		foreach (GameObject go in selectedUnitsList){
			if (!go) continue;
			Vehicle vehicle = go.GetComponent<Vehicle>();
			if (vehicle) vehicle.SetTarget(target);
		}
	}

	public void ClearTarget (){
		foreach (GameObject go in selectedUnitsList){
			if (!go) continue;
			Vehicle vehicle = go.GetComponent<Vehicle>();
			if (vehicle) vehicle.ClearTarget();
		}
	}

	/// <summary>
	/// The main camera's Clicker lays out the formation round the point and starts each unit's
	/// path.
	/// </summary>
	public void MoveSelectedUnitsToPoint (Vector3 point){
		Camera cam = Camera.main;
		if (!cam) return;
		RemoveDeadSelected();
		GameObject clicker = cam.gameObject;
		clicker.SendMessage("SetTargetPos", point);
		// ClearCount reads selectedUnitsList.length for the width of the row.
		clicker.SendMessage("ClearCount");
		foreach (GameObject go in selectedUnitsList){
			Seeker seeker = go.GetComponent<Seeker>();
			if (seeker) clicker.SendMessage("MoveToPoint", seeker);
		}
	}

	// Destroyed units leave the selection.
	void RemoveDeadSelected (){
		Array live = new Array();
		foreach (GameObject go in selectedUnitsList){
			if (go) live.Add(go);
		}
		if (live.length != selectedUnitsList.length) selectedUnitsList = live;
	}
}
