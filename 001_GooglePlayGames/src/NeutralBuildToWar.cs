/*
 * A neutral building that a unit on layer 9 captures by staying inside its trigger. The first such
 * unit becomes Invader, and OnTriggerStay counts Acq_Time_Show down by one every boost seconds,
 * coloured by the invader's side. Once the count reaches -1 under the same invader, the building
 * spawns an effect and the NeutralToWar prefab, passes it the side, resources and ID, leaves
 * UnitManager's neutral list and destroys itself. If the invader leaves, the count starts over.
 * LoadSettings and SaveSettings keep these values in PlayerPrefs under keys built from
 * Fract.ID_Land and ID_Build.
 */
using UnityEngine;
public class NeutralBuildToWar : MonoBehaviour {
	public enum TypeUnits_n {
		Tank = 0,
		Air = 1,
		Unit = 2,
		Car = 3,
		Robot = 4,
		Tower = 5
	}; 
	/// <summary>
	/// ID здания
	/// </summary>
	public int ID_Build;
	/// <summary>
	/// Контроллер юнитов
	/// </summary>
	public UnitManager UnitsAll;
	public int priority;
	/// <summary>
	/// Скорость захвата здания
	/// </summary>
	public float Acq_Time = 5;
	/// <summary>
	/// Бустер захвата
	/// </summary>
	public float boost = 1;
	/// <summary>
	/// Здание ожидает пока объект выйдет
	/// </summary>
	public GameObject NeutralToWar;
	/// <summary>
	/// Эффект активации завода
	/// </summary>
	public GameObject EffectBuild;
	/// <summary>
	/// Захватчик
	/// </summary>
	public GameObject Invader;
	/// <summary>
	/// Вспомогательный захватчик 
	/// </summary>
	public GameObject Invader_Left;
	/// <summary>
	/// Скорость захвата Левый
	/// </summary>
	public float Acq_Time_left;
	/// <summary>
	/// Скорость захвата
	/// </summary>
	public float Acq_Time_Show;
	/// <summary>
	/// Текст захвата здания
	/// </summary>
	public tk2dTextMesh Acq_Time_Text;
	/// <summary>
	/// Текст количество ресурсов
	/// </summary>
	public tk2dTextMesh ResourceText;
	/// <summary>
	/// Время за которое происходит здания
	/// </summary>
	private float TimeSecond = 0;
	/// <summary>
	/// Shown in Start as "Now/Was", e.g. "1500/1500", and both are copied to the spawned plant on
	/// capture.
	/// </summary>
	public int ResourceCountWas = 1500; //новые ресурсы*
	public int ResourceCountNow = 1500; //количество ресурсов*
	/// <summary>
	/// Если свой юнит
	/// </summary>
	public bool FriendlyUnit;
	/// <summary>
	/// Обьект состояния юнита
	/// </summary>
	public UnitSettings obj;
	public RotatePlane Rot;
	/// <summary>
	/// Проверка разрушений уже разрушившихся зданий
	/// </summary>
	public bool DestroyBuild;
	public FractionSettingsLite Fract;
	public bool TutorialMine;
	/// <summary>
	/// Registering in Awake puts the building in UnitManager's neutral list from its first frame;
	/// it is removed again just before it is destroyed on capture.
	/// </summary>
	void Awake () {
		UnitsAll = GameObject.Find("UnitManager").GetComponent<UnitManager>();
		UnitsAll.AddBuildNeutral(this.gameObject);
	}
	void Start () {
		Acq_Time_Show = Acq_Time;
		Acq_Time_Text.text = Acq_Time_Show.ToString();
		Acq_Time_Text.Commit();
		ResourceText.text = ResourceCountNow.ToString()+"/"+ResourceCountWas.ToString();
		ResourceText.Commit();
	}
	void LoadSettings () {
		// For land 2 and building 7 the key is
		// "FirstStart_Land_2_Build_7_Setting_ResourceCountWas"; a missing key reads as 0.
		ResourceCountWas = PlayerPrefs.GetInt("FirstStart_Land_"+Fract.ID_Land+"_Build_"+ID_Build+"_Setting_ResourceCountWas");
		ResourceCountNow = PlayerPrefs.GetInt("FirstStart_Land_"+Fract.ID_Land+"_Build_"+ID_Build+"_Setting_ResourceCountNow");
		boost = PlayerPrefs.GetFloat("FirstStart_Land_"+Fract.ID_Land+"_Build_"+ID_Build+"_Setting_boost");
		// Any stored value other than "true", a missing key included, reads as false.
		if(PlayerPrefs.GetString("FirstStart_Land_"+Fract.ID_Land+"_Build_"+ID_Build+"_Setting_FriendlyUnit")=="true")
			FriendlyUnit = true;
		else
			FriendlyUnit = false;
	}
	void SaveSettings () { 
		PlayerPrefs.SetInt("FirstStart_Land_"+Fract.ID_Land+"_Build_"+ID_Build+"_Setting_ResourceCountWas", ResourceCountWas);
		PlayerPrefs.SetInt("FirstStart_Land_"+Fract.ID_Land+"_Build_"+ID_Build+"_Setting_ResourceCountNow", ResourceCountNow);
		PlayerPrefs.SetFloat("FirstStart_Land_"+Fract.ID_Land+"_Build_"+ID_Build+"_Setting_boost", boost);
		if(FriendlyUnit==true)
			PlayerPrefs.SetString("FirstStart_Land_"+Fract.ID_Land+"_Build_"+ID_Build+"_Setting_FriendlyUnit", "true");
		else
			PlayerPrefs.SetString("FirstStart_Land_"+Fract.ID_Land+"_Build_"+ID_Build+"_Setting_FriendlyUnit", "false");
		// Beside the settings, the bare land/building key is set to "false".
		PlayerPrefs.SetString("FirstStart_Land_"+Fract.ID_Land+"_Build_"+ID_Build,"false");
	}
	void OnTriggerEnter (Collider other){
		// If the building already has an invader, the newcomer's ZahvatBuild is cleared and it
		// does not take over.
		if(other.gameObject.layer == 9) {
			if(Invader!=null)
				other.GetComponent<UnitSettings>().ZahvatBuild = false;
			if(Invader==null){
				Invader = other.gameObject;
				obj = other.GetComponent<UnitSettings>();
				Acq_Time_left = Time.time + Acq_Time;
				Acq_Time_Show = Acq_Time;
				FriendlyUnit = other.GetComponent<UnitSettings>().FriendlyUnit;
				Rot.enabled = true;
			}
		}
	}
	void OnTriggerExit (Collider other){
		// Only the current invader's exit resets the count; another unit still inside is taken up
		// by OnTriggerStay on its next call.
		if(Invader == other.gameObject) {
			Acq_Time_Text.color = Color.white;
			Invader = null;
			obj = null;
			Acq_Time_Show = Acq_Time;
			Acq_Time_Text.text = Acq_Time_Show.ToString();
			Acq_Time_Text.Commit();
			other.GetComponent<UnitSettings>().ZahvatBuild = false;
			Rot.enabled = false;
			FriendlyUnit = false;
		}
	}
	void OnTriggerStay (Collider other){
		// Takes over when no unit holds the building, e.g. after the previous invader left while
		// another stayed inside.
		if(Invader==null && other.gameObject.layer == 9) {
			Invader = other.gameObject;
			obj = other.GetComponent<UnitSettings>();
			FriendlyUnit = other.GetComponent<UnitSettings>().FriendlyUnit;
			Acq_Time_left = Time.time + Acq_Time;
			Acq_Time_Show = Acq_Time;
			Rot.enabled = true;
		}
		if(obj!=null && Time.time > TimeSecond){
			// Smaller boost spins faster: boost 1 gives (4-3.5)*10 = 5, boost 0.5 gives 22.
			Rot.Speed = (int)((4-boost*3.5f)*10);
			Acq_Time_Text.text = Acq_Time_Show.ToString();
			Acq_Time_Text.Commit();
			// boost is the seconds between ticks: with Acq_Time 5 and boost 1 the text shows 5, 4,
			// 3, 2, 1, 0 a second apart, and the sixth tick leaves the count at -1.
			TimeSecond = Time.time + boost;
			Acq_Time_Show--;
			if(obj.FriendlyUnit==true)
				Acq_Time_Text.color = Color.green;
			else
				Acq_Time_Text.color = Color.red;
		}
		// Invader must equal Invader_Left, the invader of the previous call, so the unit that ran
		// the count down is the one that captures; DestroyBuild keeps later calls in the same
		// frame, before Destroy takes effect, from capturing twice.
		if(Acq_Time_Show <= -1 && Invader == Invader_Left && DestroyBuild==false){
			DestroyBuild = true;
			Invader = null;
			if(TutorialMine) {
				GameObject.Find("Tutorial").GetComponent<TutorialManagerBattle>().SetTutorial();
				TutorialMine=false;
			}
			Instantiate(EffectBuild, new Vector3(transform.position.x, -10, transform.position.z), Quaternion.identity);
			// The plant is placed below the building at y -15, the effect at y -10; the side flag
			// picks which of its two planes is hidden.
			GameObject plant = Instantiate(NeutralToWar, new Vector3(transform.position.x , -15 , transform.position.z), Quaternion.identity) as GameObject;
			plant.GetComponent<PlantToUnit>().BuildFriend = obj.FriendlyUnit;
			plant.GetComponent<PlantToUnit>().ResourceCountWas = ResourceCountWas;
			plant.GetComponent<PlantToUnit>().ResourceCountNow = ResourceCountNow;
			plant.GetComponent<PlantToUnit>().ID_Build = ID_Build;
			plant.GetComponent<PlantToUnit>().ResourceCountWas = ResourceCountWas;
			plant.GetComponent<PlantToUnit>().ResourceCountNow = ResourceCountNow;
			if(obj.FriendlyUnit==true)
				plant.GetComponent<PlantToUnit>().PlaneEnemy.SetActive(false);
			else
				plant.GetComponent<PlantToUnit>().PlaneMy.SetActive(false);
			// Removed first so ManagerAtackBuildAI's nearest-building search no longer picks it.
			UnitsAll.DelBuildNeutral(this.gameObject);
			Destroy(this.gameObject);
		}
		// Saved for the check above on the next call.
		Invader_Left = Invader;
	}
}
