using System.Collections.Generic;
using Xunit;

public class UserDataTests
{
    [Fact]
    public void UpdateStagePadsStarsAndOnlyMovesMaxStageForwardUpTo112()
    {
        var u = new UserData();
        Assert.False(u.IsStageLocked(1));
        Assert.True(u.IsStageLocked(2));
        // Stars are padded with zeros up to the stage's index, so stage 5 lands at index 4. The
        // next stage opens: maxStage becomes 6, so stage 6 is open and stage 7 locked.
        u.UpdateStage(5, 2);
        Assert.Equal(new List<int> { 0, 0, 0, 0, 2 }, u.stars);
        // A stage beyond the stars list reads as 0 stars instead of throwing.
        Assert.Equal(0, u.StageStar(7));
        Assert.False(u.IsStageLocked(6));
        Assert.True(u.IsStageLocked(7));
        // Replaying an earlier stage never moves maxStage back. TotalStar is 3 + 2 = 5.
        u.UpdateStage(2, 3);
        Assert.Equal(6, u.maxStage);
        Assert.Equal(5, u.TotalStar);
        // maxStage stops at 112. Clearing stage 112 leaves it at 112, not 113.
        u.UpdateStage(111, 1);
        u.UpdateStage(112, 1);
        Assert.Equal(112, u.maxStage);
        Assert.Equal(112, u.stars.Count);
    }

    [Fact]
    public void OnlyCategoryOneIsUnlockedUntilOneIsAdded()
    {
        var u = new UserData();
        Assert.True(u.IsTypeUnLocked(1));
        Assert.False(u.IsTypeUnLocked(2));
        u.AddUnlockType(2);
        Assert.True(u.IsTypeUnLocked(2));
    }

    [Fact]
    public void IsFirstPlayStageIsTrueOncePerStage()
    {
        var u = new UserData();
        // The first call marks the stage as played, so a second call for the same stage returns
        // false.
        Assert.True(u.IsFirstPlayStage(4));
        Assert.False(u.IsFirstPlayStage(4));
        Assert.True(u.IsFirstPlayStage(5));
    }

    [Fact]
    public void AddBikeKeepsEachBikeOnce()
    {
        var u = new UserData();
        u.AddBike(1);
        u.AddBike(3);
        // A duplicate id is ignored.
        u.AddBike(3);
        Assert.Equal(new List<int> { 1, 3 }, u.bikes);
        Assert.True(u.HasBike(3));
        Assert.False(u.HasBike(2));
        // A null list answers false rather than throwing.
        u.bikes = null;
        Assert.False(u.HasBike(1));
    }
}

public class StageRecordTests
{
    /// <summary>
    /// y is half of x, the wheels sit 1 either side of x, and all three angles share z.
    /// </summary>
    static BikeSample S(float t, float x, float z) => new BikeSample { t = t, x = x, y = x / 2, z = z, x1 = x + 1, z1 = z, x2 = x - 1, z2 = z };

    /// <summary>
    /// The angle goes from 350 to 10, so the short turn between the poses crosses 0.
    /// </summary>
    static StageRecord Two() => new StageRecord { samples = { S(1, 0, 350), S(1.5f, 10, 10) } };

    [Fact]
    public void TextRoundTripKeepsBikeTotalAndSamples()
    {
        StageRecord r = Two();
        r.bikeId = 3;
        r.total = 12.5;
        var back = new StageRecord(r.ToString());
        Assert.Equal(3, back.bikeId);
        Assert.Equal(12.5, back.total);
        Assert.Equal(2, back.samples.Count);
        Assert.Equal(r.samples[1].ToString(), back.samples[1].ToString());
        // Bike id and total with no sample part give an empty list.
        Assert.Empty(new StageRecord("3#12.5").samples);
    }

    [Fact]
    public void GetSampleInterpolatesAndTurnsAnglesAcrossZero()
    {
        // 1.2 is 0.4 of the way from 1 to 1.5, so x = 0.4 × 10 = 4, x1 = 1 + 0.4 × 10 = 5 and x2 =
        // -1 + 0.4 × 10 = 3. Angles take the short way: 350 + 0.4 × 20 = 358, not 214.
        BikeSample s = Two().GetSample(1.2f);
        Assert.Equal(4, s.x, 3);
        Assert.Equal(2, s.y, 3);
        Assert.Equal(5, s.x1, 3);
        Assert.Equal(3, s.x2, 3);
        Assert.Equal(358, s.z, 3);
        Assert.Equal(358, s.z1, 3);
        Assert.Equal(358, s.z2, 3);
        Assert.Equal(1.2f, s.t);
    }

    [Fact]
    public void GetSampleHoldsTheFirstPoseBeforeAndTheLastAfter()
    {
        StageRecord r = Two();
        // Times before the first sample give the first pose, and times at or after the last give
        // the last. A record with no samples gives null.
        Assert.Equal(0, r.GetSample(-1).x);
        Assert.Equal(10, r.GetSample(1.5f).x);
        Assert.Equal(10, r.GetSample(9).x);
        Assert.Null(new StageRecord().GetSample(1));
    }
}
