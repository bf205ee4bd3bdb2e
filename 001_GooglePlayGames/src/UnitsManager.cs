/*
 * Holds a list of unit GameObjects and a list of Unit records.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitsManager : MonoBehaviour {
     public List<GameObject> Units;
     public List<Unit>  UnitsSelected = new List<Unit>();
}
