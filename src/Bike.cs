using System;

/// <summary>
/// The race bike: a chassis point and two wheel points held together by three damped springs.
/// The masses add up to 1, so maxPower, maxAcceleration and maxBreaking are per unit of mass:
/// maxAcceleration and maxBreaking are accelerations of the whole bike, and maxPower limits the
/// drive to maxPower / speed at speed. c is the damping of the three springs.
/// </summary>
public class Bike : ComposedBody
{
    /// <summary>
    /// The wheels rest on a road through startPosition only when the wheels' local y equals this.
    /// </summary>
    public const float WHEEL_RADIUS = 0.25f;
    /// <summary>
    /// The chassis is kept this far from the road.
    /// </summary>
    private const float CHASSIS_RADIUS = 0.15f;
    /// <summary>
    /// A body this much farther than its radius from a board still touches it, so a resting wheel
    /// keeps its contact in every sub-step.
    /// </summary>
    private const float CONTACT_SLOP = 0.001f;
    /// <summary>
    /// The rider's head sits this far above the chassis, across the line from back to front wheel.
    /// The bike crashes when the head comes nearer to a board than HEAD_RADIUS.
    /// </summary>
    private const float HEAD_HEIGHT = 0.4f;
    private const float HEAD_RADIUS = 0.15f;
    private const float FATAL_CHASSIS_RADIUS = 0.2f;
    private const float CHASSIS_MASS = 0.6f;
    private const float WHEEL_MASS = 0.2f;
    private const float SUSPENSION_K = 2000f;
    private const float FRAME_K = 2000f;
    /// <summary>
    /// Deceleration of a bike rolling in IDLE.
    /// </summary>
    private const float ROLLING_FRICTION = 0.4f;
    /// <summary>
    /// Deceleration of the chassis sliding on the road.
    /// </summary>
    private const float SLIDING_FRICTION = 4f;
    /// <summary>
    /// The lean aims at an angular velocity of angleSpeed * LEAN_RATE radians per second and
    /// closes LEAN_FILTER of the gap per second.
    /// </summary>
    private const float LEAN_RATE = 0.8f;
    private const float LEAN_FILTER = 25f;
    private const float RAD_TO_DEG = (float)(180 / Math.PI);

    public Body2D bodyChassis;
    public Body2D bodyWheelFront;
    public Body2D bodyWheelBack;

    private SpringShockAbsorber springFront;
    private SpringShockAbsorber springBack;
    private SpringShockAbsorber springFrame;

    private float maxPower;
    private float maxAcceleration;
    private float maxBreaking;

    private Vector2D auxPoint = new Vector2D();
    private Vector2D auxNormal = new Vector2D();
    private Vector2D auxTangent = new Vector2D();

    public BikeState State { get; private set; }

    public Bike(float maxPower, float maxAcceleration, float maxBreaking, float c,
        Vector2D startPosition, Vector2D chassisOffset, Vector2D frontWheelLocalPos,
        Vector2D backWheelLocalPos)
    {
        this.maxPower = maxPower;
        this.maxAcceleration = maxAcceleration;
        this.maxBreaking = maxBreaking;

        Vector2D zero = new Vector2D();
        this.bodyChassis = new Body2D(new Vector2D().Set(startPosition).Add(chassisOffset), zero,
            CHASSIS_MASS, 0, 0);
        this.bodyWheelFront = new Body2D(new Vector2D().Set(startPosition).Add(frontWheelLocalPos),
            zero, WHEEL_MASS, 0, 0);
        this.bodyWheelBack = new Body2D(new Vector2D().Set(startPosition).Add(backWheelLocalPos),
            zero, WHEEL_MASS, 0, 0);
        this.AddBodyPart(this.bodyChassis);
        this.AddBodyPart(this.bodyWheelFront);
        this.AddBodyPart(this.bodyWheelBack);

        this.springFront = new SpringShockAbsorber(SUSPENSION_K, c,
            this.Distance(this.bodyChassis, this.bodyWheelFront));
        this.springBack = new SpringShockAbsorber(SUSPENSION_K, c,
            this.Distance(this.bodyChassis, this.bodyWheelBack));
        this.springFrame = new SpringShockAbsorber(FRAME_K, c,
            this.Distance(this.bodyWheelFront, this.bodyWheelBack));

        this.CalculateCenterOfMass();
        this.State = BikeState.IDLE;
    }

    public void SetState(BikeState state)
    {
        this.State = state;
    }

    public bool HasCrashed()
    {
        return this.State == BikeState.CRASHED;
    }

    public void ApplyGravity(Vector2D g, float dt)
    {
        this.ApplyAcceleration(g, dt);
    }

    public void IterateSprings(float dt)
    {
        this.springFront.Apply(this.bodyChassis, this.bodyWheelFront, dt);
        this.springBack.Apply(this.bodyChassis, this.bodyWheelBack, dt);
        this.springFrame.Apply(this.bodyWheelBack, this.bodyWheelFront, dt);
    }

    /// <summary>
    /// Compares the bounds of the bike, grown by the wheel's reach, with the board's.
    /// </summary>
    public bool CheckAnyCollisionPossible(Board board)
    {
        float reach = WHEEL_RADIUS + CONTACT_SLOP;
        float minX = float.MaxValue, maxX = float.MinValue;
        float minY = float.MaxValue, maxY = float.MinValue;
        for (int i = 0; i < this.bodyParts.Count; i++)
        {
            Vector2D p = this.bodyParts[i].position;
            minX = Math.Min(minX, p.x);
            maxX = Math.Max(maxX, p.x);
            minY = Math.Min(minY, p.y);
            maxY = Math.Max(maxY, p.y);
        }
        return minX - reach <= board.maxX && maxX + reach >= board.minX
            && minY - reach <= board.maxY && maxY + reach >= board.minY;
    }

    public float CollideBackWheelToBoard(Board board, float dt)
    {
        return this.CollideWheel(this.bodyWheelBack, board, true, dt);
    }

    public float CollideFrontWheelToBoard(Board board, float dt)
    {
        return this.CollideWheel(this.bodyWheelFront, board, false, dt);
    }

    public float CollideChassisToBoard(Board board, float dt)
    {
        if (this.PushOut(this.bodyChassis, board, CHASSIS_RADIUS) == false)
        {
            return 0;
        }
        float speed = this.bodyChassis.velocity.Scalar(this.auxTangent);
        this.SlowDown(this.bodyChassis, speed, SLIDING_FRICTION * dt);
        return 1;
    }

    /// <summary>
    /// Turns the bike toward an angular velocity that grows with angleSpeed; positive raises the
    /// front. Leaning forward is ignored while the front wheel is on the ground, where it could
    /// only tip the bike over the front wheel.
    /// </summary>
    public void Rotate(float angleSpeed, float dt, bool frontWheelTouching)
    {
        if (frontWheelTouching && angleSpeed < 0)
        {
            angleSpeed = 0;
        }
        float targetAngularMomentum = angleSpeed * LEAN_RATE * this.cmInertia;
        this.Rotate_useDeltaAlpha(this.Rotate_calculateDeltaAlpha(targetAngularMomentum,
            LEAN_FILTER, dt));
    }

    /// <summary>
    /// True when the rider's head touches the board, or the chassis comes nearer to it than
    /// FATAL_CHASSIS_RADIUS (it hit the road hard, or ended up below the wheels).
    /// </summary>
    public bool CheckFatalCollision(Board board)
    {
        if (this.DistanceToBoard(this.bodyChassis.position, board) < FATAL_CHASSIS_RADIUS)
        {
            return true;
        }
        this.auxTangent.Set(this.bodyWheelFront.position).Sub(this.bodyWheelBack.position);
        this.auxTangent.Div(this.auxTangent.Magnitude());
        this.auxNormal.Set(-this.auxTangent.y, this.auxTangent.x).Mult(HEAD_HEIGHT)
            .Add(this.bodyChassis.position);
        return this.DistanceToBoard(this.auxNormal, board) < HEAD_RADIUS;
    }

    public Vector2D GetChassisPosition()
    {
        return this.bodyChassis.position;
    }

    public Vector2D GetVelocity()
    {
        return this.GetCenterOfMassVelocity();
    }

    public float GetAngleDegrees()
    {
        Vector2D front = this.bodyWheelFront.position;
        Vector2D back = this.bodyWheelBack.position;
        return (float)Math.Atan2(front.y - back.y, front.x - back.x) * RAD_TO_DEG;
    }

    /// <summary>
    /// Resolves one wheel against one board, then drives, brakes or slows it along the board by
    /// the state and sets its spin from its speed along the board (forward is clockwise, which is
    /// negative in degrees).
    /// </summary>
    private float CollideWheel(Body2D wheel, Board board, bool driven, float dt)
    {
        if (this.PushOut(wheel, board, WHEEL_RADIUS) == false)
        {
            return 0;
        }
        float speed = wheel.velocity.Scalar(this.auxTangent);
        // The bike's mass is 1. The back wheel alone drives the whole bike; braking and rolling
        // friction act on each touching wheel for half of the bike.
        float halfBikeToWheel = 0.5f * dt / WHEEL_MASS;
        if (this.State == BikeState.ACCELERATING)
        {
            if (driven)
            {
                float accel = this.maxAcceleration;
                if (speed * accel > this.maxPower)
                {
                    accel = this.maxPower / speed;
                }
                wheel.velocity.Add(this.auxPoint.Set(this.auxTangent)
                    .Mult(accel * dt / WHEEL_MASS));
            }
        }
        else if (this.State == BikeState.IDLE)
        {
            this.SlowDown(wheel, speed, ROLLING_FRICTION * halfBikeToWheel);
        }
        else
        {
            // BRAKING, and a CRASHED bike brakes too so the wreck settles.
            this.SlowDown(wheel, speed, this.maxBreaking * halfBikeToWheel);
        }
        speed = wheel.velocity.Scalar(this.auxTangent);
        wheel.rotationalVelocity = -speed / WHEEL_RADIUS * RAD_TO_DEG;
        return 1;
    }

    /// <summary>
    /// Moves the body out of the board to the given distance and takes away its velocity into the
    /// board. Returns false when the body does not touch the board. Leaves the contact normal in
    /// auxNormal and the forward tangent (the normal turned a quarter turn clockwise) in
    /// auxTangent.
    /// </summary>
    private bool PushOut(Body2D body, Board board, float radius)
    {
        board.ClosestPoint(body.position, this.auxPoint);
        this.auxNormal.Set(body.position).Sub(this.auxPoint);
        float dist = this.auxNormal.Magnitude();
        if (dist >= radius + CONTACT_SLOP)
        {
            return false;
        }
        if (dist > 0)
        {
            this.auxNormal.Div(dist);
        }
        else
        {
            this.auxNormal.Set(board.normal);
        }
        if (dist < radius)
        {
            body.position.Set(this.auxNormal).Mult(radius).Add(this.auxPoint);
        }
        float into = body.velocity.Scalar(this.auxNormal);
        if (into < 0)
        {
            body.velocity.Sub(this.auxPoint.Set(this.auxNormal).Mult(into));
        }
        this.auxTangent.Set(this.auxNormal.y, -this.auxNormal.x);
        return true;
    }

    /// <summary>
    /// Takes up to maxDelta off the body's speed along auxTangent, never reversing it.
    /// </summary>
    private void SlowDown(Body2D body, float speed, float maxDelta)
    {
        float delta = Math.Min(Math.Abs(speed), maxDelta);
        body.velocity.Sub(this.auxPoint.Set(this.auxTangent).Mult(speed < 0 ? -delta : delta));
    }

    private float DistanceToBoard(Vector2D p, Board board)
    {
        return board.ClosestPoint(p, this.auxPoint).Sub(p).Magnitude();
    }

    private float Distance(Body2D b1, Body2D b2)
    {
        return this.auxPoint.Set(b2.position).Sub(b1.position).Magnitude();
    }
}
