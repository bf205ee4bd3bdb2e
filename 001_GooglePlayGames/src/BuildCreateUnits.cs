/*
 * Displays a running capture tally for a building. On every physics step, each collider tagged
 * "my" inside the trigger adds one to CapturingRed and each tagged "enemy" adds one to
 * CapturingBlue. The tallies are never reset, so the child TextMesh shows the cumulative lead,
 * coloured red, blue, or white on a tie.
 */
using UnityEngine;
using System;

public class BuildCreateUnits : MonoBehaviour {

    public TextMesh TimerBuild;
    public string WhoBuild = "Neutral";
    public UnitCreateManager _UnitCreateManager;
    public ThisBuildCreate _ThisBuildCreate;
    public int CapturingBlue;
    public int CapturingRed;
    public int CapturingNow;

    public enum ThisBuildCreate { Tank, Air, Unit, Car, Robot };
	// Use this for initialization
    void Awake()
    {
        _UnitCreateManager = GameObject.Find("UnitCreateManager").GetComponent<UnitCreateManager>();
        TimerBuild = gameObject.GetComponentInChildren<TextMesh>();
    }

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "my")
        {
            CapturingRed++;
        }

        if (other.tag == "enemy")
        {
            CapturingBlue++;
        }


        // Example: Red 7 and Blue 4 gives CapturingNow 3 and red text. On a tie, the else branch
        // sets 0 and "Blue", and only the colour is changed below.
        if (CapturingRed > CapturingBlue)
        {
            CapturingNow = CapturingRed - CapturingBlue;
            TimerBuild.gameObject.renderer.material.color = Color.red;
            WhoBuild = "Red";
        }
        else
        {
            CapturingNow = CapturingBlue - CapturingRed;
            TimerBuild.gameObject.renderer.material.color = Color.blue;
            WhoBuild = "Blue";
        }

        

        // This runs after the branch above, so on a tie white replaces blue, but WhoBuild stays
        // "Blue".
        if (CapturingRed == CapturingBlue)
        {
            TimerBuild.gameObject.renderer.material.color = Color.white;
        }

        TimerBuild.text = Convert.ToString(CapturingNow);
    }
}
