/*
 * Lets units capture a building. Start registers the building with the unit manager as friendly or
 * enemy, according to PlantToUnit.BuildFriend. The trigger callbacks pick one opposing unit on
 * layer 9 as Invader and switch PlantToUnit off. OnTriggerStay then counts down once per second,
 * tinting the timer by the invader's side. When the count passes zero and the invader is still the
 * same one, it saves PlantToUnit and spawns NeutralToWar with the building's resource data.
 * Finally it unregisters and destroys itself. If the invader leaves first, the timer resets and
 * PlantToUnit resumes.
 */
using UnityEngine;

public class WorkBuildToNeutral : MonoBehaviour
{

    public UnitManager UnitsAll;
    public int priority;
    public enum TypeUnits_n { Tank, Air, Unit, Car, Robot, Tower };
    public GameObject NeutralToWar;
    public GameObject EffectBuild;
    public GameObject Invader;
    public GameObject Invader_Left;

    /// <summary>
    /// Capture length in countdown steps. The label shows 5, 4, 3, 2, 1, 0, and capture happens on
    /// the step that shows 0, about 5 seconds after the first.
    /// </summary>
    public float Acq_Time = 5;
    public float Acq_Time_left;//задержка таймера между целью
    public float Acq_Time_Show;
    public tk2dTextMesh Acq_Time_Text;
    public PlantToUnit PTU;
    
    /// <summary>
    /// Time.time before which the countdown does not step. It starts at 0, so the first step
    /// happens on the first OnTriggerStay with an invader.
    /// </summary>
    private float TimeSecond;//Время до которого будуи вызываться метод
    public UnitSettings obj;
    public bool DestroyBuild;
    void Start()
    {

        // Needs a PlantToUnit on this object and an object named "UnitManager". The same
        // BuildFriend flag is passed to DelBuild on capture.
        PTU = GetComponent<PlantToUnit>();
        UnitsAll = GameObject.Find("UnitManager").GetComponent<UnitManager>();
        UnitsAll.AddBuild(this.gameObject, PTU.BuildFriend);
        PTU = GetComponent<PlantToUnit>();
        Acq_Time_Show = Acq_Time;
        Acq_Time_Text.text = Acq_Time_Show.ToString();
        Acq_Time_Text.Commit();
    }

    void OnTriggerEnter(Collider other)
    {
        // Only layer-9 colliders take part. Same-side units, and opposing units arriving while
        // another invader holds the building, get ZahvatBuild cleared.
        if (other.gameObject.layer == 9)
        {
            if (((other.gameObject.tag == "enemy") && (PTU.BuildFriend)) || ((other.gameObject.tag == "my") && !(PTU.BuildFriend)))
            {
                if (Invader != null)
                {
                    other.GetComponent<UnitSettings>().ZahvatBuild = false;
                }
                if (Invader == null)
                {
                    Invader = other.gameObject;
                    obj = other.GetComponent<UnitSettings>();
                    Acq_Time_left = Time.time + Acq_Time;
                    Acq_Time_Show = Acq_Time;
                }
                // Runs for every opposing entrant, so production also stays off while a second
                // attacker is inside.
                PTU.enabled = false;
                
            }
            else
            {
                other.GetComponent<UnitSettings>().ZahvatBuild = false;
            }
           
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Only the current invader's exit resets the building. Other units leaving change nothing.
        if (Invader == other.gameObject)
        {
            Acq_Time_Text.color = Color.white;
            Invader = null;
            obj = null;

            Acq_Time_Show = Acq_Time;
            Acq_Time_Text.text = Acq_Time_Show.ToString();
            Acq_Time_Text.Commit();
            PTU.enabled = true;
        }
    }
    void OnTriggerStay(Collider other)
    {
        // Picks up a new invader from units still inside, for example after the previous invader
        // left.
        if ((Invader == null) && (other.gameObject.layer == 9))
        {
            if (((other.gameObject.tag == "enemy") && (PTU.BuildFriend)) || ((other.gameObject.tag == "my") && !(PTU.BuildFriend)))
            {
                Invader = other.gameObject;
                obj = other.GetComponent<UnitSettings>();
                Acq_Time_left = Time.time + Acq_Time;
                Acq_Time_Show = Acq_Time;
                PTU.enabled = false;
            }
        }
        // OnTriggerStay fires for every collider inside, but the TimeSecond gate limits the
        // countdown to one step per second.
        if ((obj != null) && (Time.time > TimeSecond))
        {
            Acq_Time_Text.text = Acq_Time_Show.ToString();
            Acq_Time_Text.Commit();
            TimeSecond = Time.time + 1;
            Acq_Time_Show--;
            // Green while the invader is friendly, red otherwise.
            if ((obj.FriendlyUnit))
            {
                Acq_Time_Text.color = Color.green;
            }
            else
            {
                Acq_Time_Text.color = Color.red;
            }
        }
    
        // Invader_Left holds the invader seen on the previous OnTriggerStay, so capture needs the
        // same invader on two calls in a row.
        if (Acq_Time_Show <= -1 && Invader == Invader_Left && !DestroyBuild)
        {
            // Destroy takes effect only at the end of the frame. This flag stops further
            // OnTriggerStay calls in the same step from spawning a second replacement.
            DestroyBuild = true;
            Invader = null;
            PTU.SaveSettings();
            Instantiate(EffectBuild, new Vector3(transform.position.x, -10, transform.position.z), Quaternion.identity);
            GameObject go = Instantiate(NeutralToWar, new Vector3(transform.position.x,-15,transform.position.z), Quaternion.identity) as GameObject;
            go.GetComponent<NeutralBuildToWar>().ResourceCountWas = PTU.ResourceCountWas;
            go.GetComponent<NeutralBuildToWar>().ResourceCountNow = PTU.ResourceCountNow;
            go.GetComponent<NeutralBuildToWar>().ID_Build = PTU.ID_Build;
            UnitsAll.DelBuild(this.gameObject, PTU.BuildFriend);
            Destroy(this.gameObject);
        }
        // Saved last, for the consecutive-invader check on the next OnTriggerStay call.
        Invader_Left = Invader;
    }

}
