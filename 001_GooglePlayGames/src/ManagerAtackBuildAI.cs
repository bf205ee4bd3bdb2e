using UnityEngine;
using System.Collections;
public class ManagerAtackBuildAI : MonoBehaviour {
	public UnitManager UnitsAll;
	public IList BuildBlue;
	public IList BuildRed;
	public IList BuildNetral;
	private int count;
	private GameObject BuildNetralMinDist;
	private GameObject lastObject;
	private float dist = 10000;
	private float newDist;
	public float LevelStrong=1;
	public Transform BaseTrasnsform;
	public Transform BaseTrasnsform2;
	public bool obrabotka;
	void Start () {
		UnitsAll = GameObject.Find("UnitManager").GetComponent<UnitManager>();
		StartCoroutine("AI");
	}
	/// <summary>
	/// Each run restarts itself after LevelStrong seconds, so the check repeats at that period. A
	/// larger LevelStrong makes the AI act more slowly.
	/// </summary>
	IEnumerator AI (){
		yield return new WaitForSeconds (LevelStrong);
		StartCoroutine("AI");
		ProverkaZdaniy();
	}
	void ProverkaZdaniy (){
		// Above 1000 enemy units, all of them are sent to BaseTrasnsform instead of to neutral
		// buildings.
		if(UnitsAll.allUnitsListEnemy.Count>1000) {
			foreach (GameObject Unit in UnitsAll.allUnitsListEnemy)
				Unit.SendMessage("StartPathAI", BaseTrasnsform.position);
		}
		else if(UnitsAll.BuildNeutral.Count>0 && !obrabotka)
			StartCoroutine("OtpravkaUnitNetral");
	}
	/// <summary>
	/// Sends enemy units one at a time, LevelStrong seconds apart. Each goes to the nearest neutral
	/// building other than the one the previous unit was sent to, so neighbours spread over
	/// different targets. obrabotka stays set while it runs, so no second one starts meanwhile.
	/// </summary>
	IEnumerator OtpravkaUnitNetral (){
		obrabotka=true;
		Debug.Log("NEUTRAL COUNT = "+UnitsAll.BuildNeutral.Count);
		count=0;
		if(UnitsAll.BuildNeutral.Count>0 && UnitsAll.allUnitsListEnemy.Count>0) {
				dist = 10000;
				// A copy: units are spawned and killed during the waits; the dead are skipped, and so
				// is every unit once no neutral building is left.
				foreach (GameObject go in UnitsAll.allUnitsListEnemy.ToArray()) {
					yield return new WaitForSeconds (LevelStrong);
					if(!go || UnitsAll.BuildNeutral.Count==0) continue;
					dist = 10000;
					foreach (GameObject GoBuild in UnitsAll.BuildNeutral) {
						newDist = Vector3.Distance(go.transform.position, GoBuild.transform.position);
						if(newDist<dist && lastObject!=GoBuild) {
							dist = newDist;
							BuildNetralMinDist = GoBuild;
						}						
					}
					lastObject = BuildNetralMinDist;
					go.SendMessage ("StartPathAI", lastObject.transform.position);
				}
			}
		obrabotka=false;
	}
	void OtpravkaUnitRed () {

	}
}
