/*
 * Groups Body2D parts into one composite body. CalculateCenterOfMass recomputes the mass-weighted
 * centre position and velocity, each part's offset from that centre, the moment of inertia about
 * it, and the angular momentum relative to it. Rotation is applied in two calls.
 * Rotate_calculateDeltaAlpha turns a target angular momentum into an angular-velocity change.
 * Rotate_useDeltaAlpha then adds the matching tangential velocity to each part, using the offsets
 * cached by the last centre-of-mass pass. Update moves every part and refreshes those cached
 * values, and both getters recompute before they return.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ComposedBody
{
    protected Vector2D cmPos = new Vector2D();
    protected Vector2D cmVel = new Vector2D();

    protected Vector2D auxVector = new Vector2D();

    protected List<Body2D> bodyParts = new List<Body2D>();
    /// <summary>
    /// Holds each part's offset from the centre of mass, refilled by CalculateCenterOfMass. Its
    /// keys mirror bodyParts, and adding the same body twice throws in Dictionary.Add.
    /// </summary>
    protected Dictionary<Body2D, Vector2D> cmParts = new Dictionary<Body2D, Vector2D>();
    protected float cmInertia;

    protected float deltaAngularMomentum;

    public ComposedBody()
    {

    }

    public void AddBodyPart(Body2D b)
    {
        this.bodyParts.Add(b);
        this.cmParts.Add(b, new Vector2D());
    }
    public void RemoveBodyPart(Body2D b)
    {
        this.bodyParts.Remove(b);
        this.cmParts.Remove(b);
    }

    public void CalculateCenterOfMass()
    {
        this.cmPos.Set(0, 0);
        this.cmVel.Set(0, 0);
        int i;
        float totalMass = 0;
        int totalParts = this.bodyParts.Count;
        for (i = 0; i < totalParts; i++)
        {
            Body2D b = this.bodyParts[i];
            auxVector.Set(b.position).Mult(b.mass);
            this.cmPos.Add(auxVector);

            auxVector.Set(b.velocity).Mult(b.mass);
            this.cmVel.Add(auxVector);

            totalMass += b.mass;
        }
        // With no parts, totalMass is 0 and both vectors become 0/0, which is NaN.
        this.cmPos.Div(totalMass);
        this.cmVel.Div(totalMass);

        this.cmInertia = 0;
        this.deltaAngularMomentum = 0;
        for (i = 0; i < totalParts; i++)
        {
            Body2D b = this.bodyParts[i];
            Vector2D pVector = this.cmParts[b];
            pVector.Set(b.position).Sub(this.cmPos);
            // Inertia sums mass times the offset's product with itself. For example, two parts of
            // mass 1 at offsets (1,0) and (-1,0) give 2.
            this.cmInertia += pVector.Scalar(pVector) * b.mass;
            this.deltaAngularMomentum += b.position.Cross(b.velocity) * b.mass;
        }

        // Subtracting the centre's own momentum term leaves angular momentum about the centre of
        // mass, so a body that translates without spinning ends near zero.
        this.deltaAngularMomentum -= this.cmPos.Cross(this.cmVel) * totalMass;
    }

    public float Rotate_calculateDeltaAlpha(float targetAngularMomentum, float kFilter, float dt)
    {
        this.CalculateCenterOfMass();

        // The momentum gap divided by inertia is the needed change in angular velocity, and
        // kFilter times dt takes only part of it per call. For example, gap 4, inertia 2, kFilter
        // 5 and dt 0.01 give 0.1. A single part sitting at the centre has zero inertia.
        return (targetAngularMomentum - this.deltaAngularMomentum) * kFilter * dt / this.cmInertia;
    }

    public void Rotate_useDeltaAlpha(float dAlpha)
    {
        int totalParts = this.bodyParts.Count;
        for (int i = 0; i < totalParts; i++)
        {
            Body2D b = this.bodyParts[i];
            // Offsets come from the last CalculateCenterOfMass, so Rotate_calculateDeltaAlpha or
            // Update must run first.
            this.auxVector.Set(this.cmParts[b]);
            // A quarter-turn of the offset, scaled by dAlpha, is the tangential velocity a spin
            // change of dAlpha gives that part.
            this.auxVector.Rotate((float)(Math.PI / 2)).Mult(dAlpha);
            b.velocity.Add(this.auxVector);
        }
    }

    public void Update(float dt)
    {
        int totalParts = this.bodyParts.Count;
        for (int i = 0; i < totalParts; i++)
        {
            this.bodyParts[i].Update(dt);
        }

        // Recomputing after the move keeps cmParts and the cached momentum current for the next
        // rotation step.
        this.CalculateCenterOfMass();
    }

    public void ApplyAcceleration(Vector2D acceleration, float dt)
    {
        int totalParts = this.bodyParts.Count;
        for (int i = 0; i < totalParts; i++)
        {
            this.bodyParts[i].ApplyAcceleration(acceleration, dt);
        }
    }

    public Vector2D GetCenterOfMassPosition()
    {
        this.CalculateCenterOfMass();

        return this.cmPos;
    }
    public Vector2D GetCenterOfMassVelocity()
    {
        this.CalculateCenterOfMass();

        return this.cmVel;
    }

}
