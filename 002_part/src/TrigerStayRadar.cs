/*
 * Decides which side holds a capture point by counting nearby units every three seconds. Once one
 * side wins two checks in a row, it recolors the flag and border and switches the radar camera's
 * culling mask. UnitsDist writes the ColiderMy and ColiderEnemy counts that Analiz reads. Both
 * loops restart themselves by method name, so renaming either method stops its loop.
 */
using System;

[Serializable]
public class TrigerStayRadar : UnityEngine.MonoBehaviour
{
    public int ColiderMy = 0;
    public int ColiderEnemy = 0;
    /// <summary>
    /// Holds the side last passed to ZahvatZdanie: 0 for none, otherwise 1 or 2, and it indexes
    /// Flag and Granica.
    /// </summary>
    public int Pobeditel = 0;
    /// <summary>
    /// Read only here: while it is nonzero, a tie or an empty zone no longer resets Pobeditel.
    /// </summary>
    public int Territoria = 0;

    /// <summary>
    /// Indexed by side number 1 or 2, so each array needs at least three entries; element 0 is not
    /// read here.
    /// </summary>
    public UnityEngine.Material[] Flag;
    public UnityEngine.Material[] Granica;

    public UnityEngine.GameObject Zavod;

    public UnitManager UnitManagerScript;

    public int distanceToTarget = 40;

    public UnityEngine.GameObject FlagO;
    public UnityEngine.GameObject GranicaO;

    public virtual void OnDrawGizmos()
    {
        UnityEngine.Gizmos.color = UnityEngine.Color.white;
        // The sphere shows distanceToTarget, but UnitsDist counts units out to distanceToTarget +
        // 10.
        UnityEngine.Gizmos.DrawWireSphere(transform.position, distanceToTarget);
    }

    public virtual void Awake()
    {
        RestTimerBuild();
        ColiderMy = 0;
        ColiderEnemy = 0;
    }

    public virtual void Start()
    {
        // Needs a scene object named UnitManager; if there is none, Find returns null and this
        // line throws.
        UnitManagerScript = ((UnitManager)(UnityEngine.GameObject.Find("UnitManager").GetComponent(typeof(UnitManager))));
        // UnitsDist runs up to its first yield before Analiz starts, so the first Analiz pass
        // already sees counts.
        StartCoroutine(UnitsDist());
        StartCoroutine(Analiz());
    }

    public virtual System.Collections.IEnumerator UnitsDist()
    {
        ColiderMy = 0;
        ColiderEnemy = 0;
        foreach (UnityEngine.GameObject go in UnitManagerScript.allUnitsList)
        {
            // With the default 40 the limit is 50, and the check is strict: a unit at 49.9 counts,
            // one at exactly 50 does not.
            if (go.tag == "enemy" && !(UnityEngine.Vector3.Distance(transform.position, go.transform.position) >= distanceToTarget + 10))
            {
                ColiderEnemy++;
            }
            if (go.tag == "my" && !(UnityEngine.Vector3.Distance(transform.position, go.transform.position) >= distanceToTarget + 10))
            {
                ColiderMy++;
            }
        }

        yield return new UnityEngine.WaitForSeconds(3);
        // Starting a new coroutine instead of looping repeats the count every 3 seconds; the
        // string must match the method name.
        StartCoroutine("UnitsDist");
    }

    public virtual System.Collections.IEnumerator Analiz()
    {
        // A base tagged BaseRed or BaseBlue votes for its own side on every pass, before the unit
        // counts are weighed.
        if (tag == "BaseRed") ZahvatZdanie(1);
        if (tag == "BaseBlue") ZahvatZdanie(2);
        // Nonzero, unequal counts go to OnUpdateBuild, which votes for the larger side.
        if (ColiderMy > 0 || ColiderEnemy > 0) if (ColiderMy != ColiderEnemy) OnUpdateBuild();
        // A tie resets the holder only while Territoria is 0.
        if (ColiderMy > 0 || ColiderEnemy > 0) if (ColiderMy == ColiderEnemy && Territoria == 0)
                {
                    RestTimerBuild();
                    Pobeditel = 0;
                }
        if (ColiderMy == 0 && ColiderEnemy == 0 && Territoria == 0)
        {
            RestTimerBuild();
            Pobeditel = 0;
        }

        yield return new UnityEngine.WaitForSeconds(3);
        StartCoroutine("Analiz");
    }

    public virtual void RestTimerBuild()
    {
    }

    public virtual void OnUpdateBuild()
    {
        if (ColiderMy > ColiderEnemy)
            ZahvatZdanie(1);

        if (ColiderMy < ColiderEnemy)
        {
            ZahvatZdanie(2);
        }
    }

    public virtual void ZahvatZdanie(int kto)
    {
        // Changes are applied only when the same side arrives twice in a row. For example, with
        // Pobeditel 0, ZahvatZdanie(1) just records 1, and the next call with 1 applies side 1's
        // flag, border and mask.
        if (Pobeditel == kto && Pobeditel != 0)
        {
            ((UnityEngine.MeshRenderer)FlagO.GetComponent(typeof(UnityEngine.MeshRenderer))).renderer.material = Flag[Pobeditel];
            ((UnityEngine.MeshRenderer)GranicaO.GetComponent(typeof(UnityEngine.MeshRenderer))).renderer.material = Granica[Pobeditel];
                // Side 1 gets one fixed culling mask, and any other side gets the other.
                if (Pobeditel == 1)
                {
                ((UnityEngine.Camera)(UnityEngine.GameObject.FindGameObjectWithTag("Radar").GetComponent(typeof(UnityEngine.Camera)))).camera.cullingMask = 29952;//Слои источника камеры
                }
                else
                {
                ((UnityEngine.Camera)(UnityEngine.GameObject.FindGameObjectWithTag("Radar").GetComponent(typeof(UnityEngine.Camera)))).camera.cullingMask = 24832;//Слои источника камеры
                }
        }
        // The side is recorded even when nothing was applied, so that the next call can confirm
        // it.
        Pobeditel = kto;
    }

    public virtual void Main()
    {
    }
}
