/*
 * Serializable record of a unit's ID, hit points, avatar texture index, scene object and class.
 * The constructor copies each argument into the field of the same name.
 */
using System;
using UnityEngine;

[Serializable]
public class Unit {
    
     public int UnitId;
     public int UnitHP;
     public int AvatarTexture;
     public GameObject gUnit;
     public UnitClass valUnitClass;
    
     public Unit(int UnitId, int UnitHP, int AvatarTexture, GameObject gUnit, UnitClass valUnitClass)
     {
         this.UnitId = UnitId;
         this.UnitHP = UnitHP;
         this.AvatarTexture = AvatarTexture;
         this.gUnit = gUnit;
         this.valUnitClass = valUnitClass;
     }
    
     public enum UnitClass{Warrior}
}
