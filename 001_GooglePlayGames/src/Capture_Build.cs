/*
 * Decides who holds a capturable building through PointCapture, a tug-of-war counter. Units tagged
 * "enemy" lower it and units tagged "my" raise it on each physics step they stay in the trigger.
 * While the building is neutral, a timer adds to Acq_Time_Show once per boost + Acq_Time_Step
 * seconds. Once the timer passes Acq_Time, the sign of PointCapture picks the owner, and
 * UnitManager moves the building from its neutral list to that side's list. If the counter returns
 * to zero on an owned building, CaptureOff makes it neutral again. Text and particle objects come
 * from CB, so CB must be assigned before Awake.
 */
using UnityEngine;

public class Capture_Build : MonoBehaviour {

    public ControllerBuild CB;
    public UnitManager UnitsAll;
    public string OffBuild = "Neutral";
    public GameObject EffectBuild;

    public float Acq_Time = 5;
    public float Acq_Time_Step;
    public float Acq_Time_Show;
    public float boost = 1;
    public tk2dTextMesh Acq_Time_Text;
    /// <summary>
    /// Time.time at which the capture timer next ticks; 0 at start, so the first stay step ticks at
    /// once.
    /// </summary>
    private float TimeSecond;
    public bool FriendlyUnit;

    public RotatePlane Rot;
    public bool CaptureBuild;

    public FractionSettingsLite Fract;
    /// <summary>
    /// Positive favours "my", negative favours "enemy". The bound checks let it reach only -1001
    /// and 1001.
    /// </summary>
    public int PointCapture;

    void Awake()
    {
        Acq_Time_Text = CB.EventBuild.ECaptureEnemy_t;
        Fract = GameObject.Find("Fraction_1").GetComponent<FractionSettingsLite>();
        UnitsAll = GameObject.Find("UnitManager").GetComponent<UnitManager>();
        // Every building starts in UnitManager's neutral list.
        UnitsAll.AddBuildNeutral(gameObject);
    }

    void Start()
    {
        Acq_Time_Show = 0;

        Acq_Time_Text.text = Acq_Time_Show.ToString() + "/" + Acq_Time;
        Acq_Time_Text.Commit();
    }

    void CaptureOff()
    {
        Acq_Time_Text.color = Color.white;
        Acq_Time_Show = 0;
        Acq_Time_Text.text = Acq_Time_Show.ToString() + "/" + Acq_Time;
        Acq_Time_Text.Commit();
        Rot.enabled = false;
        FriendlyUnit = false;
        // This must come before OffBuild is reset, because the flag tells DelBuild which side's
        // list held the building.
        UnitsAll.DelBuild(gameObject, OffBuild == "Friend");
        OffBuild = "Neutral";
        CB.EventBuild.ECaptureEnemy_o.SetActive(false);

        CB.PSNeutral.SetActive(true);
        CB.PSEnemy.SetActive(false);
        CB.PSFirend.SetActive(false);
        Acq_Time_Text.gameObject.SetActive(false);
        UnitsAll.AddBuildNeutral(gameObject);
    }

    /// <summary>
    /// While a capture is running, a unit of either side whose lastObject is this building has
    /// ZahvatBuild cleared when it enters.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (PointCapture >= -1000 && CaptureBuild)
        {
            if (other.gameObject.tag == "enemy" && other.GetComponent<UnitSettings>().lastObject == gameObject)
            {
                other.GetComponent<UnitSettings>().ZahvatBuild = false;
            }
        }
        if (PointCapture <= 1000 && CaptureBuild)
        {
            if (other.gameObject.tag == "my" && other.GetComponent<UnitSettings>().lastObject == gameObject)
            {
                other.GetComponent<UnitSettings>().ZahvatBuild = false;
            }
        }
    }

    void OnTriggerStay(Collider other)
    {

        if (other.gameObject.tag == "enemy" && PointCapture >= -1000)
        {
            if (OffBuild == "Neutral" || OffBuild == "Friend")
            {
                // Each staying enemy collider counts once per physics step: 3 enemies for 10 steps
                // moves the counter by -30.
                PointCapture--;
                if (PointCapture < 0)
                {
                    CB.EventBuild.ECaptureEnemy_o.SetActive(true);
                }
            }


            
        }
        if (other.gameObject.tag == "my" && PointCapture <= 1000)
        {
            if (OffBuild == "Neutral" || OffBuild == "Enemy")
            {
                PointCapture++;
                if (PointCapture > 0)
                {
                    CB.EventBuild.ECaptureFriend_o.SetActive(true);
                }
            }
        }

        // Zero on an owned building releases it. A neutral building at zero stays in capture mode.
        if (PointCapture == 0 && OffBuild != "Neutral")
        {
            CaptureBuild = false;
            CaptureOff();
        }

        // Every stay step on a neutral building switches capture mode and rotation back on and
        // shows only the neutral particles.
        if (OffBuild == "Neutral")
        {
           
                CaptureBuild = true;
                Rot.enabled = true;

                CB.PSNeutral.SetActive(true);
                CB.PSEnemy.SetActive(false);
                CB.PSFirend.SetActive(false);
            
        }
        if (CaptureBuild == true)
        {
            Acq_Time_Text.gameObject.SetActive(true);
            if (Time.time > TimeSecond)
            {
                // Example: boost 1 gives (4 - 3.5) × 10 = 5; boost 0.5 gives 22.5, truncated to
                // 22.
                Rot.Speed = (int)((4 - (boost * 3.5f)) * 10);
                Acq_Time_Text.text = Acq_Time_Show.ToString() + "/" + Acq_Time;
                Acq_Time_Text.Commit();
                // The tick interval is boost + Acq_Time_Step. With boost 1 and step 0, that is one
                // tick per second. The text shows the count from before the increment below.
                TimeSecond = Time.time + boost + Acq_Time_Step;
                Acq_Time_Show++;
                if (PointCapture > 0)
                {
                    Acq_Time_Text.color = Color.green;
                }
                else
                {
                    Acq_Time_Text.color = Color.red;
                }
            }

            // The test is strict: with Acq_Time 5, capture completes when Acq_Time_Show reaches 6,
            // after six ticks. A counter of exactly 0 at that moment hands the building to
            // "Enemy".
            if (Acq_Time_Show > Acq_Time && OffBuild == "Neutral")
            {
                
                UnitsAll.DelBuildNeutral(gameObject);
                CB.PSNeutral.SetActive(false);
                if (PointCapture > 0)
                {
                    CB.PSFirend.SetActive(true);
                    UnitsAll.AddBuild(gameObject, true);
                    OffBuild = "Friend";
                }
                else
                {
                    CB.PSEnemy.SetActive(true);
                    UnitsAll.AddBuild(gameObject, false);
                    OffBuild = "Enemy";
                }
                CB.EventBuild.ECaptureEnemy_o.SetActive(false);
                CB.EventBuild.ECaptureFriend_o.SetActive(false);
                Acq_Time_Text.gameObject.SetActive(false);
                // The capture effect is spawned at height -10, under the building.
                Instantiate(EffectBuild, new Vector3(transform.position.x, -10, transform.position.z), Quaternion.identity);
                CaptureBuild = false;
            }
        }

        // Once the building is owned, units of the owning side that target it have ZahvatBuild
        // cleared.
        if (OffBuild == "Friend" && other.gameObject.tag == "my" && other.GetComponent<UnitSettings>().lastObject == gameObject)
        {
            other.GetComponent<UnitSettings>().ZahvatBuild = false;
        }
        if (OffBuild == "Enemy" && other.gameObject.tag == "enemy" && other.GetComponent<UnitSettings>().lastObject == gameObject)
        {
            other.GetComponent<UnitSettings>().ZahvatBuild = false;
        }
    }
}
