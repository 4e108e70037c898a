using UnityEngine;
using System;

/// <summary>
/// A mutable 2D vector. The operations change the vector in place and return it, so calls can be
/// chained without allocating.
/// </summary>
public class Vector2D
{
    public float x;
    public float y;

    public Vector2D()
    {
    }

    public Vector2D(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public Vector2D Set(Vector2D v)
    {
        this.x = v.x;
        this.y = v.y;
        return this;
    }

    public Vector2D Set(float x, float y)
    {
        this.x = x;
        this.y = y;
        return this;
    }

    public Vector2D Add(Vector2D v)
    {
        this.x += v.x;
        this.y += v.y;
        return this;
    }

    public Vector2D Sub(Vector2D v)
    {
        this.x -= v.x;
        this.y -= v.y;
        return this;
    }

    public Vector2D Mult(float k)
    {
        this.x *= k;
        this.y *= k;
        return this;
    }

    public Vector2D Div(float k)
    {
        this.x /= k;
        this.y /= k;
        return this;
    }

    /// <summary>
    /// Turns the vector counterclockwise by the angle in radians.
    /// </summary>
    public Vector2D Rotate(float radians)
    {
        float cos = (float)Math.Cos(radians);
        float sin = (float)Math.Sin(radians);
        return this.Set(this.x * cos - this.y * sin, this.x * sin + this.y * cos);
    }

    /// <summary>
    /// Replaces this vector with its projection on onto. aux is overwritten. A zero onto divides
    /// by zero.
    /// </summary>
    public Vector2D Projection_MemoryOptimized(Vector2D onto, Vector2D aux)
    {
        aux.Set(onto).Mult(this.Scalar(onto) / onto.Scalar(onto));
        return this.Set(aux);
    }

    public float Magnitude()
    {
        return (float)Math.Sqrt(this.x * this.x + this.y * this.y);
    }

    public float Scalar(Vector2D v)
    {
        return this.x * v.x + this.y * v.y;
    }

    public float Cross(Vector2D v)
    {
        return this.x * v.y - this.y * v.x;
    }

    public static implicit operator Vector2D(Vector3 v)
    {
        return new Vector2D(v.x, v.y);
    }

    public static implicit operator Vector3(Vector2D v)
    {
        return new Vector3(v.x, v.y, 0);
    }
}
