/*
 * Player progress record: current and highest unlocked stage, chosen bike, owned bikes, coins,
 * per-stage stars, stages already played, unlocked types and a stored time. A new instance starts
 * at stage 1 with bike 1 owned and type 1 unlocked. Stars are kept by stage number, with stage n
 * at index n-1.
 */
using System.Collections.Generic;
using System;

public class UserData
{
    public int stageId;
    public int maxStage;
    public int bikeId;
    public List<int> stars;
    public List<int> bikes;
    public int coins;
    public List<int> firstStages;
    public List<int> unlockType;
    public DateTime oldtime;

    public UserData()
    {
        stageId = 1;
        maxStage = 1;
        bikeId = 1;
        coins = 0;
        oldtime = new DateTime();
        stars = new List<int>();
        bikes = new List<int>();
        firstStages = new List<int>();
        unlockType = new List<int>();

        // Initial contents: bike 1 owned, firstStages holding 0, type 1 unlocked.
        bikes.Add(1);
        firstStages.Add(0);
        unlockType.Add(1);
    }

    public void UpdateStage(int stageId, int star)
    {
        // Pads with zeros so index stageId-1 exists; stageId must be at least 1.
        while (stars.Count < stageId)
        {
            stars.Add(0);
        }

        stars[stageId - 1] = star;

        // The parameter shadows the field, so only the local copy is incremented; finishing stage
        // 5 with maxStage 5 raises maxStage to 6, while stages from 112 upward leave it unchanged.
        if (stageId < 112)
        {
            stageId++;
            maxStage = maxStage < stageId ? stageId : maxStage;
        }
    }

    public void AddBike(int bikeId)
    {
        if (!bikes.Contains(bikeId))
        {
            bikes.Add(bikeId);
        }
    }

    public void RemoveBike(int bikeId)
    {
        if (bikes.Contains(bikeId))
        {
            bikes.Remove(bikeId);
        }
    }

    public bool HasBike(int bikeId)
    {
        if (bikes == null)
        {
            return false;
        }
        return bikes.Contains(bikeId);
    }

    public bool IsStageLocked(int stageId)
    {
        return stageId > maxStage;
    }

    public void AddUnlockType(int typeid)
    {
        unlockType.Add(typeid);
    }

    public bool IsTypeUnLocked(int typeId)
    {
        return unlockType.Contains(typeId);
    }

    /// <summary>
    /// Not a pure query: the first call for a stage records it and returns true, and every later
    /// call returns false.
    /// </summary>
    public bool IsFirstPlayStage(int stageId)
    {
        if (firstStages.Contains(stageId))
        {
            return false;
        }
        firstStages.Add(stageId);
        return true;
    }

    public int StageStar(int stageId)
    {
        // Stages beyond the stored list count as 0 stars.
        if (stageId <= stars.Count)
        {
            return stars[stageId - 1];
        }
        return 0;
    }

    public int TotalStar
    {
        get
        {
            int total = 0;
            for (int i = 0, imax = stars.Count; i < imax; i++)
            {
                total += stars[i];
            }
            return total;
        }
    }
}
