/// <summary>
/// A spring-damper between two bodies. CalculateForce gives the force on the second body from how
/// far their distance differs from the rest length, times k, plus their relative velocity along the
/// line between them, times c. The first Apply pushes both bodies in opposite directions. The
/// overload with a normal moves only the dynamic body and reports the force magnitude taken before
/// projection.
/// </summary>
public class SpringShockAbsorber
{
    private float k;
    private float c;
    private float distEquilibrium;

    private Vector2D auxDeltaPos = new Vector2D();
    private Vector2D auxDeltaPos_Eq = new Vector2D();
    private Vector2D auxDeltaPos_DiffEq = new Vector2D();
    private Vector2D auxDeltaVel = new Vector2D();
    private Vector2D auxForceK = new Vector2D();
    private Vector2D auxForceC = new Vector2D();
    private Vector2D auxForce = new Vector2D();
    private Vector2D auxProjection = new Vector2D();

    public SpringShockAbsorber(float k, float c, float d)
    {
        this.k = k;
        this.c = c;
        this.distEquilibrium = d;
    }

    private Vector2D CalculateForce(Body2D b1, Body2D b2)
    {
        this.auxDeltaPos.Set(b2.position).Sub(b1.position);
        // Scaling the offset to the rest length gives the equilibrium offset, so the difference is
        // the stretch vector. For example, bodies 3 apart with rest length 2 give a stretch of 1
        // along the line. Coincident bodies divide by zero here.
        this.auxDeltaPos_Eq.Set(this.auxDeltaPos)
            .Mult(this.distEquilibrium / this.auxDeltaPos.Magnitude());
        this.auxDeltaPos_DiffEq.Set(this.auxDeltaPos).Sub(this.auxDeltaPos_Eq);

        this.auxForceK.Set(this.auxDeltaPos_DiffEq).Mult(-this.k);

        this.auxDeltaVel.Set(b2.velocity).Sub(b1.velocity)
            .Projection_MemoryOptimized(this.auxDeltaPos, this.auxProjection);

        this.auxForceC.Set(this.auxDeltaVel.Projection_MemoryOptimized(this.auxDeltaPos, this.auxProjection)).Mult(-this.c);

        // Returns the shared auxForce field, which the next call overwrites.
        this.auxForce.Set(this.auxForceK).Add(this.auxForceC);

        return this.auxForce;
    }

    public float Apply(Body2D b1, Body2D b2, float dt)
    {
        this.auxForce.Set(this.CalculateForce(b1, b2));

        b2.ApplyForce(this.auxForce, dt);
        // Negating after b2 is pushed gives b1 the equal and opposite force, and the sign does not
        // change the returned magnitude.
        this.auxForce.Mult(-1);
        b1.ApplyForce(this.auxForce, dt);

        return this.auxForce.Magnitude();
    }

    public float Apply(Body2D dynamicBody, Body2D fixedBody, Vector2D fixedBodyNormal,
        float dt)
    {
        this.auxForce.Set(this.CalculateForce(dynamicBody, fixedBody));
        // The magnitude is taken before the projection and sign flip, so the caller gets the full
        // spring force.
        float magnitudeBack = this.auxForce.Magnitude();
        this.auxForce.Projection_MemoryOptimized(fixedBodyNormal, this.auxProjection)
            .Mult(-1);
        dynamicBody.ApplyForce(this.auxForce, dt);

        return magnitudeBack;
    }
}
