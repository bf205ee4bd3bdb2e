/*
 * Picks a unit's rank from its kill count, using a serializable table of rank stats. SetRanks
 * returns the ID of the first entry whose kill threshold equals the count and whose index differs
 * from the unit's current IDRanks. Otherwise it returns IDRanks unchanged.
 */
using System;
using UnityEngine;

public class RanksUnits : MonoBehaviour {
    public RanksInfo[] Rank = new RanksInfo[1];

    public int SetRanks(int kill)
    {
        for (int i = 0; i <= Rank.Length - 1; i++)
        {
            // For example, with kill 10, IDRanks 0 and Rank[2].assign 10, the result is
            // Rank[2].ID.
            if (kill == Rank[i].assign && i != GetComponent<ShotingInTarget>().IDRanks)
            {
                return Rank[i].ID;
            }
        }
        return GetComponent<ShotingInTarget>().IDRanks;
    }

    [Serializable]
    public class RanksInfo
    {
        public int ID;
        public int assign;
        public Material znak;
        public int Cage;
        public float RechargeTime;
        public float speedBullet;
        public float TimeShoot;
        public float Damage;
        public float DistanceToTarget;
        public int PercentRicochet;
        public float Armor;
    }

}
