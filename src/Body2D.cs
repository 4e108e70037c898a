/// <summary>
/// A point mass in 2D: ApplyForce and ApplyAcceleration change velocity by acceleration times dt,
/// and Update then moves the position by velocity times dt and turns the angle by
/// rotationalVelocity times dt.
/// </summary>
public class Body2D
{
    public string name = string.Empty;
    public Vector2D position = new Vector2D();
    public Vector2D velocity = new Vector2D();
    public float mass;
    public float rotationAngle;
    public float rotationalVelocity;

    /// <summary>
    /// Scratch vectors are reused on every call, so neither the input vectors nor this body's own
    /// position and velocity get overwritten.
    /// </summary>
    private Vector2D auxAccel = new Vector2D();
    private Vector2D auxForce = new Vector2D();
    private Vector2D auxVel = new Vector2D();

    public Body2D(Vector2D position, Vector2D velocity, float mass,
        float rotationAngle, float rotationalVelocity)
    {
        this.position.Set(position);
        this.velocity.Set(velocity);
        this.mass = mass;
        this.rotationAngle = rotationAngle;
        this.rotationalVelocity = rotationalVelocity;
    }

    public void ApplyAcceleration(Vector2D acceleration, float dt)
    {
        this.auxAccel.Set(acceleration).Mult(dt);
        this.velocity.Add(this.auxAccel);
    }

    public void ApplyForce(Vector2D force, float dt)
    {
        // Force divided by mass gives acceleration. For example, force (0, -10) on mass 2 gives
        // (0, -5). Mass must not be zero.
        this.auxForce.Set(force).Div(this.mass);
        this.ApplyAcceleration(this.auxForce, dt);
    }

    public void Update(float dt)
    {
        this.auxVel.Set(this.velocity).Mult(dt);
        this.position.Add(this.auxVel);

        this.rotationAngle += this.rotationalVelocity * dt;
        // C# float remainder keeps the sign of the dividend, so the angle stays in (-360, 360).
        // For example, 350 plus 20 gives 10, and -370 gives -10.
        this.rotationAngle %= 360;
    }
}
