/*
 * Tests the 2D physics without any scene: Vector2D math, Body2D stepping, ComposedBody's centre of
 * mass, SpringShockAbsorber and the whole Bike on a flat road. Run steps a Bike frame by frame the
 * way the game does. Each frame applies gravity, springs and wheel and chassis contacts in
 * sub-steps, then checks once for a fatal contact. Expected values are worked out by hand from
 * masses, forces and time steps.
 */
using System;
using Xunit;

public class BodyTests
{
    [Fact]
    public void VectorRotateIsCounterclockwiseAndProjectionKeepsThePartAlongOnto()
    {
        // Rotating (1,0) by π/2 gives (0,1), so positive angles turn counterclockwise.
        var v = new Vector2D(1, 0).Rotate((float)Math.PI / 2);
        Assert.Equal(0, v.x, 5);
        Assert.Equal(1, v.y, 5);
        // Projecting (3,4) onto (2,0) keeps only the x part, 3.
        var p = new Vector2D(3, 4).Projection_MemoryOptimized(new Vector2D(2, 0), new Vector2D());
        Assert.Equal(3, p.x, 5);
        Assert.Equal(0, p.y, 5);
        Assert.Equal(1, new Vector2D(1, 0).Cross(new Vector2D(0, 1)));
    }

    [Fact]
    public void UpdateMovesByVelocityAndWrapsTheAngle()
    {
        // Position (1,2) + (3,-4)·0.5 = (2.5, 0). The angle 350 + 100·0.5 = 400 wraps to 40.
        var b = new Body2D(new Vector2D(1, 2), new Vector2D(3, -4), 1, 350, 100);
        b.Update(0.5f);
        Assert.Equal(2.5f, b.position.x, 5);
        Assert.Equal(0, b.position.y, 5);
        Assert.Equal(40, b.rotationAngle, 3);
    }

    [Fact]
    public void ApplyForceChangesOnlyVelocityByForceOverMass()
    {
        var b = new Body2D(new Vector2D(), new Vector2D(1, 0), 2, 0, 0);
        // With mass 2, a force (4,-8) for 0.5 s gives Δv = (1,-2), so the velocity goes from (1,0)
        // to (2,-2) and the position stays put.
        b.ApplyForce(new Vector2D(4, -8), 0.5f);
        Assert.Equal(2, b.velocity.x, 5);
        Assert.Equal(-2, b.velocity.y, 5);
        Assert.Equal(0, b.position.x);
    }

    [Fact]
    public void CentreOfMassIsTheMassWeightedMean()
    {
        var c = new ComposedBody();
        c.AddBodyPart(new Body2D(new Vector2D(0, 0), new Vector2D(4, 0), 1, 0, 0));
        c.AddBodyPart(new Body2D(new Vector2D(4, 2), new Vector2D(0, 0), 3, 0, 0));
        // Masses 1 at (0,0) and 3 at (4,2) give x = 12/4 = 3 and y = 6/4 = 1.5. The velocities
        // give (1·4 + 3·0)/4 = 1.
        Assert.Equal(3, c.GetCenterOfMassPosition().x, 5);
        Assert.Equal(1.5f, c.GetCenterOfMassPosition().y, 5);
        Assert.Equal(1, c.GetCenterOfMassVelocity().x, 5);
    }

    [Fact]
    public void SpringPullsTowardItsRestLengthEquallyAndOppositely()
    {
        var a = new Body2D(new Vector2D(0, 0), new Vector2D(), 1, 0, 0);
        var b = new Body2D(new Vector2D(0, 1.2f), new Vector2D(), 2, 0, 0);
        // Stiffness 100 times the stretch of 0.2 past the rest length 1 gives a force of 20. Over
        // 0.1 s that is an impulse of 2, which becomes +2 on mass 1 and -1 on mass 2.
        Assert.Equal(20, new SpringShockAbsorber(100, 0, 1).Apply(a, b, 0.1f), 3);
        Assert.Equal(2, a.velocity.y, 3);
        Assert.Equal(-1, b.velocity.y, 3);
        Assert.Equal(0, a.velocity.x, 5);
    }

    [Fact]
    public void SpringDampingOpposesTheSeparatingSpeed()
    {
        var a = new Body2D(new Vector2D(0, 0), new Vector2D(), 1, 0, 0);
        var b = new Body2D(new Vector2D(1, 0), new Vector2D(1, 1), 1, 0, 0);
        // The distance equals the rest length, so only damping acts. 5 times the separating speed
        // 1 over 0.1 s moves 0.5 of x velocity from b to a, and b's y velocity, across the line
        // between them, is left alone.
        new SpringShockAbsorber(100, 5, 1).Apply(a, b, 0.1f);
        Assert.Equal(0.5f, b.velocity.x, 3);
        Assert.Equal(1, b.velocity.y, 3);
        Assert.Equal(0.5f, a.velocity.x, 3);
    }
}

public class BikeTests
{
    /// <summary>
    /// Unless a test passes another board, Run uses this flat road at y 0 from x -10 to 100, with
    /// gravity of 8 pointing down.
    /// </summary>
    static readonly Board Road = new Board(new Vector2D(-10, 0), new Vector2D(100, 0));
    static readonly Vector2D G = new Vector2D(0, -8);

    // The example's bike (Scene.cs) at x 0, on the road or sunk into it by y.
    static Bike Make(float y = 0) => new Bike(6, 4, 6, 10, new Vector2D(0, y), new Vector2D(0, 0.6f), new Vector2D(0.5f, 0.25f), new Vector2D(-0.5f, 0.25f));

    // GameController.RunPhysics: frames of 0.02 s in 7 sub-steps; true when any frame ends in a fatal contact.
    static bool Run(Bike b, float seconds, float lean = 0, Board road = null)
    {
        road ??= Road;
        bool fatal = false;
        // The frames are seconds / 0.02 rounded, so 2 s gives 100 frames of 7 sub-steps each.
        for (int f = 0; f < Math.Round(seconds / 0.02f); f++)
        {
            // Records whether the front wheel touched the road in any sub-step of the frame, which
            // changes how Rotate treats lean.
            bool front = false;
            for (int i = 0; i < 7; i++)
            {
                float dt = 0.02f / 7;
                b.ApplyGravity(G, dt);
                b.IterateSprings(dt);
                if (b.CheckAnyCollisionPossible(road))
                {
                    b.CollideBackWheelToBoard(road, dt);
                    front |= b.CollideFrontWheelToBoard(road, dt) > 0;
                    b.CollideChassisToBoard(road, dt);
                }
                b.Update(dt);
                b.Rotate(lean, dt, front);
            }
            fatal |= b.CheckFatalCollision(road);
        }
        return fatal;
    }

    [Fact]
    public void AnIdleBikeIsPushedOutToRestWithItsWheelsOnTheRoad()
    {
        // The bike starts 0.1 sunk into the road. The contacts lift both wheels back to y 0.25
        // with no fatal contact, and no sideways drift.
        Bike b = Make(-0.1f);
        Assert.False(Run(b, 2));
        Assert.Equal(0.25f, b.bodyWheelBack.position.y, 2);
        Assert.Equal(0.25f, b.bodyWheelFront.position.y, 2);
        Assert.Equal(0, b.GetChassisPosition().x, 3);
        Assert.InRange(b.GetChassisPosition().y, 0.5f, 0.65f);
    }

    [Fact]
    public void AcceleratingDrivesForwardUpToThePowerLimitAndTurnsTheWheels()
    {
        Bike b = Make();
        b.SetState(BikeState.ACCELERATING);
        Assert.False(Run(b, 2));
        // 4 per s² until speed 1.5, then power 6 / speed: about 4.7 at 2 s, not 8.
        Assert.InRange(b.GetVelocity().x, 4.4f, 5);
        Assert.InRange(b.GetChassisPosition().x, 5, 6.5f);
        Assert.Equal(0.25f, b.bodyWheelBack.position.y, 2);
        // A negative rotational velocity is a clockwise spin, which is how the wheels roll
        // forward.
        Assert.True(b.bodyWheelBack.rotationalVelocity < -1000);
        Assert.True(b.bodyWheelFront.rotationalVelocity < -1000);
    }

    [Fact]
    public void BrakingStopsTheBikeWithoutReversing()
    {
        Bike b = Make();
        b.SetState(BikeState.ACCELERATING);
        Run(b, 2);
        b.SetState(BikeState.BRAKING);
        Run(b, 1.5f);
        // 1.5 s of braking brings about 4.7 down to zero speed. A further second leaves x
        // unchanged, so braking never drives the bike backwards.
        Assert.InRange(b.GetVelocity().x, -0.01f, 0.01f);
        float x = b.GetChassisPosition().x;
        Run(b, 1);
        Assert.Equal(x, b.GetChassisPosition().x, 2);
    }

    [Fact]
    public void IdleRollingSlowsOnlyGently()
    {
        Bike b = Make();
        b.SetState(BikeState.ACCELERATING);
        Run(b, 2);
        b.SetState(BikeState.IDLE);
        Run(b, 1);
        // One idle second loses well under 1 of the roughly 4.7 reached.
        Assert.InRange(b.GetVelocity().x, 4, 4.5f);
    }

    [Fact]
    public void LeaningTurnsTheBikeBothWaysInTheAir()
    {
        // A road at y -50 keeps both bikes in the air for the whole 0.2 s, so only lean turns
        // them.
        var far = new Board(new Vector2D(-10, -50), new Vector2D(100, -50));
        Bike up = Make(), down = Make();
        Run(up, 0.2f, 5, far);
        Run(down, 0.2f, -5, far);
        Assert.InRange(up.GetAngleDegrees(), 30, 45);
        Assert.InRange(down.GetAngleDegrees(), -45, -30);
    }

    [Fact]
    public void OnTheRoadTheFrontRisesButForwardLeanIsIgnored()
    {
        Bike up = Make(), down = Make();
        Run(up, 0.5f);
        Run(down, 0.5f);
        // After 0.5 s of settling, leaning back lifts the front past 20°. Leaning forward on the
        // road leaves the angle at 0.
        Run(up, 0.3f, 5);
        Run(down, 1, -5);
        Assert.True(up.GetAngleDegrees() > 20);
        Assert.Equal(0, down.GetAngleDegrees(), 2);
    }

    [Fact]
    public void FatalWhenTheHeadOrTheChassisTouchesTheBoard()
    {
        // At rest on the road the bike has no fatal contact.
        Assert.False(Make().CheckFatalCollision(Road));
        // Upside down: the wheels above, the head 0.1 under the road.
        var flipped = new Bike(6, 4, 6, 10, new Vector2D(0, 0.3f), new Vector2D(), new Vector2D(-0.5f, 0.35f), new Vector2D(0.5f, 0.35f));
        Assert.True(flipped.CheckFatalCollision(Road));
        // With the chassis only 0.1 above its base, it reaches the road, and that is fatal.
        var low = new Bike(6, 4, 6, 10, new Vector2D(), new Vector2D(0, 0.1f), new Vector2D(0.5f, 0.25f), new Vector2D(-0.5f, 0.25f));
        Assert.True(low.CheckFatalCollision(Road));
    }

}
