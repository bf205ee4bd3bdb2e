using UnityEngine;
/// <summary>
/// Same capture flow as NeutralBuildToWar, but the result is a unit on the capturer's side. There
/// are no resources and nothing is saved.
/// </summary>
public class NeutralToWarUnit : MonoBehaviour {
	public enum TypeUnits_n {
		Tank = 0,
		Air = 1,
		Unit = 2,
		Car = 3,
		Robot = 4,
		Tower = 5
	}; 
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
	/// Время за которое происходит здания
	/// </summary>
	private float TimeSecond = 0;
	/// <summary>
	/// Обьект состояния юнита
	/// </summary>
	public UnitSettings obj;
	public RotatePlane Rot;
	/// <summary>
	/// Проверка разрушений уже разрушившихся зданий
	/// </summary>
	public bool DestroyBuild;
	/// <summary>
	/// Registers in Start rather than Awake.
	/// </summary>
	void Start () {
		UnitsAll = GameObject.Find("UnitManager").GetComponent<UnitManager>();
		UnitsAll.AddBuildNeutral(this.gameObject);
		Acq_Time_Show = Acq_Time;
		Acq_Time_Text.text = Acq_Time_Show.ToString();
		Acq_Time_Text.Commit();
	}
	void OnTriggerEnter (Collider other){
		if(other.gameObject.layer == 9) {
			// A unit entering while another is capturing has its ZahvatBuild cleared.
			if(Invader!=null && other.GetComponent<UnitSettings>()!=null)
				other.GetComponent<UnitSettings>().ZahvatBuild = false;
			if(Invader==null){
				Invader = other.gameObject;
				obj = other.GetComponent<UnitSettings>();
				Acq_Time_left = Time.time + Acq_Time;
				Acq_Time_Show = Acq_Time;
				Rot.enabled = true;
			}
		}
	}
	void OnTriggerExit (Collider other){
		if(Invader == other.gameObject) {
			Acq_Time_Text.color = Color.white;
			Invader = null;
			obj = null;
			Acq_Time_Show = Acq_Time;
			Acq_Time_Text.text = Acq_Time_Show.ToString();
			Acq_Time_Text.Commit();
			other.GetComponent<UnitSettings>().ZahvatBuild = false;
			Rot.enabled = false;
		}
	}
	void OnTriggerStay (Collider other){
		if(Invader==null && other.gameObject.layer == 9) {
			Invader = other.gameObject;
			obj = other.GetComponent<UnitSettings>();
			Acq_Time_left = Time.time + Acq_Time;
			Acq_Time_Show = Acq_Time;
			Rot.enabled = true;
		}
		// One tick per boost seconds. With boost 1 and Acq_Time 5 the text shows 5 down to 1
		// before the capture.
		if(obj!=null && Time.time > TimeSecond){
			Acq_Time_Text.text = Acq_Time_Show.ToString();
			Acq_Time_Text.Commit();
			TimeSecond = Time.time + boost;
			Acq_Time_Show--;
			if(obj.FriendlyUnit==true)
				Acq_Time_Text.color = Color.green;
			else
				Acq_Time_Text.color = Color.red;
		}
		// Finishes at 0, one tick sooner than NeutralBuildToWar, which waits for -1.
		if(Acq_Time_Show <= 0 && Invader == Invader_Left && DestroyBuild==false){
			DestroyBuild = true;
			Invader = null;
			Instantiate(EffectBuild, new Vector3(transform.position.x, -10, transform.position.z), Quaternion.identity);
			GameObject unit = Instantiate(NeutralToWar, new Vector3(transform.position.x , -15 , transform.position.z), Quaternion.identity) as GameObject;
			// The new unit takes the capturer's side.
			unit.GetComponent<UnitSettings>().FriendlyUnit = obj.FriendlyUnit;
			unit.GetComponent<UnitSettings>().DestroyInfoToArmy = false; //себя не убивать из информации захваченый юнит
			UnitsAll.DelBuildNeutral(this.gameObject);
			Destroy(this.gameObject);
		}
		Invader_Left = Invader;
	}
}
