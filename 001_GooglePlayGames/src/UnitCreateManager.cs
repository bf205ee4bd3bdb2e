/*
 * Holds inspector-filled unit data for one blue unit group and three red unit groups; no methods
 * here read it. The four nested classes share the same fields but are distinct types. An entry of
 * one type cannot be placed in another type's array, and a field added to one class must be added
 * to each of the others by hand.
 */
using System;
using UnityEngine;

public class UnitCreateManager : MonoBehaviour
{

    /// <summary>
    /// Serializable lets Unity show and save the nested class's fields in the inspector as array
    /// elements.
    /// </summary>
    [Serializable]
    public class UnitCreateBlue
    {
        public GameObject _Unit;
        public int _ID;
        public Texture _Icon;
        //main setting
        public float _TimeCreate;
        public int _Rank;
        public int _HP;
        public int _Cage;
        public float _RechargeTime;
        public float _speedBullet;
        //mouve setting
        public float _TimeShoot;
        public float _Damage;
        public float _DistanceToTarget;
        public int _PercentRicochet;
        //mouve setting
        public float _Armor;
        //Unlock
        public bool _Unlock;
    }

    [Serializable]
    public class UnitCreateRed
    {
        public GameObject _Unit;
        public int _ID;
        public Texture _Icon;
        //main setting
        public float _TimeCreate;
        public int _Rank;
        public int _HP;
        public int _Cage;
        public float _RechargeTime;
        public float _speedBullet;
        //mouve setting
        public float _TimeShoot;
        public float _Damage;
        public float _DistanceToTarget;
        public int _PercentRicochet;
        //mouve setting
        public float _Armor;
        //Unlock
        public bool _Unlock;
    }

    [Serializable]
    public class TankCreateRed
    {
        public GameObject _Unit;
        public int _ID;
        public Texture _Icon;
        //main setting
        public float _TimeCreate;
        public int _Rank;
        public int _HP;
        public int _Cage;
        public float _RechargeTime;
        public float _speedBullet;
        //mouve setting
        public float _TimeShoot;
        public float _Damage;
        public float _DistanceToTarget;
        public int _PercentRicochet;
        //mouve setting
        public float _Armor;
        //Unlock
        public bool _Unlock;
    }

    [Serializable]
    public class RobotCreateRed
    {
        public GameObject _Unit;
        public int _ID;
        public Texture _Icon;
        //main setting
        public float _TimeCreate;
        public int _Rank;
        public int _HP;
        public int _Cage;
        public float _RechargeTime;
        public float _speedBullet;
        //mouve setting
        public float _TimeShoot;
        public float _Damage;
        public float _DistanceToTarget;
        public int _PercentRicochet;
        //mouve setting
        public float _Armor;
        //Unlock
        public bool _Unlock;
    }

    /// <summary>
    /// Each array starts with one element, but values saved in the scene or prefab replace it when
    /// Unity loads the component.
    /// </summary>
    public UnitCreateRed[] UnitsRed = new UnitCreateRed[1];
    public TankCreateRed[] TankRed = new TankCreateRed[1];
    public RobotCreateRed[] RobotRed = new RobotCreateRed[1];

    /// <summary>
    /// Blue data sits in one array, while red data is split by kind into UnitsRed, TankRed and
    /// RobotRed.
    /// </summary>
    public UnitCreateBlue[] UnitsBlue = new UnitCreateBlue[1];
}
