/*
 * Opens a set of StudyBattle panels when the turret is clicked and points those not in CallUnit
 * mode at this turret through SpawnOne. After TimeShowBase seconds it closes them again, unless
 * Buy is set.
 */
using UnityEngine;

public class TurretBuyBattle : MonoBehaviour {
    public StudyBattle[] SB;
    public float TimeShow;
    public bool Show;
    public bool Buy;
    public tk2dSprite Icon;
	public float TimeShowBase = 10;
	void Start() {
	
	}
    void Update() {

        // Closing also clears SpawnOne on non-CallUnit panels, and the green tint set on opening
        // goes back to white.
        if (TimeShow <= Time.time && Show && !Buy)
        {
            for (int w = 0; w <= SB.Length - 1; w++)
            {
				Icon.color = Color.white;
                if (!SB[w].CallUnit) SB[w].SpawnOne = null;
                SB[w].gameObject.SetActive(false);
            }      
            Show = false;
        }

    }

    /// <summary>
    /// Keeps SpawnOne only on the given panel; every other non-CallUnit panel loses its link to
    /// this turret.
    /// </summary>
    public void WhoBuy(StudyBattle SBB)
    {
        for (int w = 0; w <= SB.Length - 1; w++)
        {
            if (SB[w] != SBB)
            {
                if (!SB[w].CallUnit) SB[w].SpawnOne = null;
            }
        }
    }

    public void SetIcon(int id) {
        Icon.color = Color.white;
        Icon.spriteId = id;
    }
    
	private void OnMouseDown()
    {
		Icon.color = Color.green;
		TimeShow = Time.time + TimeShowBase;
		for (int w = 0; w <= SB.Length - 1; w++)
        {
            if (!SB[w].CallUnit) SB[w].SpawnOne = this.gameObject;
            SB[w].gameObject.SetActive(true);
		}
		Show = true;
        Debug.Log("Show Turret Windows");
    }

    /// <summary>
    /// Repeats the opening steps of OnMouseDown under a separate name.
    /// </summary>
    void ShowT()
    {
        Icon.color = Color.green;
        TimeShow = Time.time + TimeShowBase;
        for (int w = 0; w <= SB.Length - 1; w++) 
        {
            if (!SB[w].CallUnit) SB[w].SpawnOne = this.gameObject;
			SB[w].gameObject.SetActive(true);
		}
		Show = true;
		Debug.Log("Show Turret Windows");
	}
}
