/*
 * Controls one unit's firing. Each frame it checks the reload, the target's range and the shot
 * interval. It then aims and either fires bullets or a laser from up to two muzzles, or spawns a
 * kamikaze object and destroys the unit, and applies the damage directly to the target's
 * UnitSettings. Shots come from a clip of Cage rounds, and emptying it starts a RechargeTime
 * pause. Kills feed RanksUnits, and a new rank adds that rank's bonuses to armor, clip, timing,
 * damage, range and ricochet. The AnimationControler shoot flag is toggled together with StopChar
 * and MoveChar, so the unit stops while firing and moves again otherwise.
 */
using UnityEngine;

public class ShotingInTarget : MonoBehaviour
{
    
    public GameObject Target;
    /// <summary>
    /// Clip size; CageNow counts down from it, one round per shot.
    /// </summary>
    public int Cage = 50;
    private int CageNow;
    public float RechargeTime = 1;
    /// <summary>
    /// Time.time at which the current reload ends; while it lies in the future, Update fires
    /// nothing.
    /// </summary>
    private float TimeNowRecharge;
    public float speedBullet = 5;
    public float TimeShoot = 1;
    /// <summary>
    /// Time.time of the last shot; the next shot needs TimeShoot seconds to have passed.
    /// </summary>
    private float TimeNow;
    public bool gunpoint;
    public float Damage = 10;
    /// <summary>
    /// Fixed multiplier applied to Damage on every hit.
    /// </summary>
    private int k_damage = 5;
    public float DistanceToTarget = 10;
    public int PercentRicochet = 10;
    public int Kills;
    public int IDRanks;
    private AnimationControler AC;
    private RanksUnits RU;
    public Transform Muzzle01;
    public Transform Muzzle02;
    public Transform Muzzle01_Shoot;
    public Transform Muzzle02_Shoot;
    private PackedSprite Muzzle01_Shoot_Sprite;
    private PackedSprite Muzzle02_Shoot_Sprite;
    public Transform Turret;
    public GameObject Bullet;
    public GameObject Laser;
    public GameObject Kamikadze;
    private UnitSettings US;
	public string SoundShoot = "null";
    /// <summary>
    /// Per-target-type damage multiplier, matched against the target's BattleIndex.
    /// </summary>
    [System.Serializable]
    public class IndexEffectAttacks
    {
        public int BattleIndex;
		public float IndexEffectAttackKoefBase = 2f;
    }
    public IndexEffectAttacks[] IndexEffectAttack;
	public UnitManager UnitsAll;

    void Awake ()
    {
		UnitsAll = GameObject.Find("UnitManager").GetComponent<UnitManager>();
        // Starts with a full clip.
        CageNow = Cage;
		AC = GetComponent<AnimationControler> ();
		RU = GetComponent<RanksUnits> ();
		US = GetComponent<UnitSettings> ();
    }

    void  Start ()
    {
		UnitsAll = GameObject.Find("UnitManager").GetComponent<UnitManager>();
        if (Muzzle01_Shoot) {
            Muzzle01_Shoot_Sprite = Muzzle01_Shoot.GetComponent<PackedSprite> ();
        }
        if (Muzzle02_Shoot) {
            Muzzle02_Shoot_Sprite = Muzzle02_Shoot.GetComponent<PackedSprite> ();
        }
        // Makes the first shot wait a full TimeShoot after start.
        TimeNow = Time.time;
        // Applies the starting IDRanks bonuses once.
        SetRankSettings ();
    }

    /// <summary>
    /// Multiplier for the current hit. It is reset to 1 before every shot and replaced when an
    /// IndexEffectAttack entry matches.
    /// </summary>
    public float IndexEffectAttackKoef = 3f;

    void OnDrawGizmos ()
    {
        // Editor-only sphere of radius DistanceToTarget: blue for enemy units, red for friendly
        // ones.
        if (!GetComponent<UnitSettings> ().FriendlyUnit) {
            Gizmos.color = Color.blue;
        } else {
            Gizmos.color = Color.red;
        }
        Gizmos.DrawWireSphere (transform.position, DistanceToTarget);
    }

    void Update ()
    {
        // While reloading, leaves the shoot animation so the unit can move, and skips everything
        // else.
        if (TimeNowRecharge > Time.time) {
            if (AC.shoot) {
                AC.shoot = false;
                AC.MoveChar ();
            }
            return;
        }
        if (Target != null) {
            // A target beyond DistanceToTarget is dropped; a new one must be assigned through
            // SetTarget or the public field.
            if (Vector3.Distance (Target.transform.position, transform.position) > DistanceToTarget) {
                Target = null;
                AC.shoot = false;
                AC.MoveChar ();
                return;
            }
            // Fires only when the shot interval has passed and rounds remain in the clip.
            if (TimeNow + TimeShoot < Time.time && CageNow > 0) {
                // Towers rotate only the turret; other unit types turn the whole body.
                if (US.TypeUnit == UnitSettings.TypeUnits.Tower) {
                    Turret.LookAt (Target.transform);
                } else {
					transform.gameObject.transform.LookAt(Target.transform);
                }
				SoundManager.PlaySFX(SoundShoot,false,0,1f,1,transform.position);
                // A kamikaze unit spawns its prefab and destroys itself instead of firing, and the
                // damage below is still applied.
                if (Kamikadze != null) {
                    Instantiate (Kamikadze, transform.position, Quaternion.identity);
                    US.DestroyUnit ();
                } else {
                    if (Muzzle01_Shoot) {
                        Muzzle01_Shoot_Sprite.PlayAnim ("Shoot");
                        if (Bullet != null) {           
							GameObject newBullet = Instantiate (Bullet, Muzzle01_Shoot.transform.position, Quaternion.identity) as GameObject;        
							// Each bullet gets the target's position at firing time, not a live
							// reference.
							newBullet.GetComponent<Bullet>().PositionTarget = Target.transform.position;
							newBullet.transform.LookAt(Target.transform);
                        }
                        if (Laser != null) {
                            Laser.SetActive (true);
                        }
                    }
                    if (Muzzle02_Shoot) {
                        Muzzle02_Shoot_Sprite.PlayAnim ("Shoot");
                        if (Bullet != null) {           
							GameObject newBullet = Instantiate (Bullet, Muzzle02_Shoot.transform.position, Quaternion.identity) as GameObject;        
							newBullet.GetComponent<Bullet>().PositionTarget = Target.transform.position;
							newBullet.transform.LookAt(Target.transform);
                        }
                        if (Laser != null) {
                            Laser.SetActive (true);
                        }
                    }
                }

                if (!AC.shoot) {
                    AC.shoot = true;
                    AC.StopChar ();
                }
				
                AC.shoot = true;
				
				IndexEffectAttackKoef = 1;

				// When several entries share the target's BattleIndex, the last one wins. Example:
				// Damage 15, k_damage 5 and multiplier 2 give 150 damage.
				for (int i = 0; i <= IndexEffectAttack.Length - 1; i++) {
                    if (IndexEffectAttack [i].BattleIndex == Target.GetComponent<UnitSettings> ().BattleIndex) {
                        IndexEffectAttackKoef = IndexEffectAttack [i].IndexEffectAttackKoefBase;
                    }
                }
				
				// DamageUnit returning true counts as a kill: the counter grows and the target is
				// cleared.
				if (Target.GetComponent<UnitSettings>().DamageUnit(Damage * k_damage * IndexEffectAttackKoef, PercentRicochet,transform.position)) {
                    Kills++;
                    // SetRanks maps the kill count to a rank index, and the settings are
                    // re-applied only when that index changes.
                    if (IDRanks != RU.SetRanks (Kills)) {
                        IDRanks = RU.SetRanks (Kills);
                        SetRankSettings ();
                    }
                    Target = null;
                }
                CageNow--;
                // Example: Cage 50 allows 50 shots spaced TimeShoot apart, then waits RechargeTime
                // before refilling the clip.
                if (CageNow <= 0) {
                    TimeNowRecharge = Time.time + RechargeTime;
                    CageNow = Cage;
                }
                TimeNow = Time.time;
            }
        } else {
            if (AC.shoot) {
                AC.shoot = false;
                AC.MoveChar ();
            }
        }
    }
    
    void SetRankSettings ()
    {
        // Values are added onto the current ones rather than set from a base, so each rank change
        // stacks its bonuses on top of those from earlier ranks. IDRanks must be a valid index
        // into RU.Rank.
        GetComponent<UnitSettings> ().Ranks.material = RU.Rank [IDRanks].znak; //Установка звезды звания юнита
        GetComponent<UnitSettings> ().Armor += RU.Rank [IDRanks].Armor; //Установка броны юнита
        Cage += RU.Rank [IDRanks].Cage; //Установка обоймы юнита
        RechargeTime += RU.Rank [IDRanks].RechargeTime; //Установка времени перезарядки юнита
        speedBullet += RU.Rank [IDRanks].speedBullet; //Установка скорости полета пули юнита
        TimeShoot += RU.Rank [IDRanks].TimeShoot; //Установка времени между выстрелами юнита
        Damage += RU.Rank [IDRanks].Damage; //Установка урона юнита
        DistanceToTarget += RU.Rank [IDRanks].DistanceToTarget; //Установка дистанции сканирования юнита
        PercentRicochet += RU.Rank [IDRanks].PercentRicochet; //Установка % рикошетов юнита
    }
        
    void SetTarget (GameObject newTarget)
    {
        Target = newTarget;
    }
        
    /// <summary>
    /// Returns true when the angle between forward and the direction to TargetTo is under
    /// angleShoot degrees and the distance to Target is under DistanceToTarget. A stationary Unit
    /// or Robot also turns to face TargetTo.
    /// </summary>
    bool isTargetInFiringArc (GameObject TargetTo)
    {
        Vector3 direction = TargetTo.transform.position - transform.position;
        direction.Normalize ();
        
        float angle = Vector3.Angle (direction, transform.forward);
        
        if (Vector3.Distance (Target.transform.position, transform.position) < DistanceToTarget && angle < angleShoot) {
            if (!AC.move) {
                if (US.TypeUnit == UnitSettings.TypeUnits.Unit || US.TypeUnit == UnitSettings.TypeUnits.Robot) {
                    transform.LookAt (TargetTo.transform);
                }
            }
            return true;
        }
     
        return false;
    }

    public float angleShoot = 90;
}
