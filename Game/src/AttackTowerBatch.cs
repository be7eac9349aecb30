/*
 * Holds a batch of attack towers with per-type tallies. GenerateTimes must run first: it gives
 * each tower a random time, tallies the types and shuffles the list. CreateTower then takes towers
 * from the front and keeps the tallies in step.
 */
using hcore;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AttackTowerBatch
{
    public class AttackTower
    {
        public int type;
        public int level;
        public float time;
    }

    public List<AttackTower> towers = new List<AttackTower>();
    public Dictionary<int, int> typeCounts = new Dictionary<int, int>();
    public Dictionary<int, int> levels = new Dictionary<int, int>();
    
    public void GenerateTimes(System.Random rand, float minTime, float maxTime)
    {
        for (int i = 0; i < towers.Count; ++i)
        {
            towers[i].time = RandomUtils.RandomFloat(rand, minTime, maxTime);
            if(towers[i].type != -1)
            {
                if (typeCounts.ContainsKey(towers[i].type))
                {
                    typeCounts[towers[i].type]++;
                }else
                {
                    typeCounts.Add(towers[i].type, 1);
                }
                // Later towers of the same type overwrite earlier ones, so levels keeps the last
                // level seen for each type.
                levels[towers[i].type] = towers[i].level;
            }
        }
        towers = Expand.RandomSort(towers, rand);
    }

    public void CreateTower()
    {
        // The list must not be empty, and the type must already have been tallied by
        // GenerateTimes; type -1 is never counted, so it is skipped here as well.
        if(this.towers[0].type != -1)
        {
            this.typeCounts[this.towers[0].type] -= 1;
        }
        this.towers.RemoveAt(0);
    }
}
