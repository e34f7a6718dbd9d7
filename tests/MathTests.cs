/*
 * Checks the engine's Quaternion and vector helpers by rotating test vectors and comparing
 * components to four decimals.
 */
using MercuryEngine;
using Xunit;
using Assert = Xunit.Assert;

public class MathTests
{
    /// <summary>
    /// Computes q·v·q̄ with v as a pure quaternion; the conjugate stands in for the inverse, so q
    /// must be unit length.
    /// </summary>
    private static Vector3 Rotate(Quaternion q, Vector3 v)
    {
        Quaternion r = q * new Quaternion(v.X, v.Y, v.Z, 0f) * new Quaternion(-q.X, -q.Y, -q.Z, q.W);
        return new Vector3(r.X, r.Y, r.Z);
    }

    private static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.X, actual.X, 4);
        Assert.Equal(expected.Y, actual.Y, 4);
        Assert.Equal(expected.Z, actual.Z, 4);
    }

    [Fact]
    public void LookRotationTurnsForwardOntoTheTargetKeepingUp()
    {
        // Forward +Z must land on the normalized target and Up must stay up.
        Quaternion q = Quaternion.LookRotation(new Vector3(3f, 0f, 0f), Vector3.Up);
        Near(new Vector3(1f, 0f, 0f), Rotate(q, new Vector3(0f, 0f, 1f)));
        Near(new Vector3(0f, 1f, 0f), Rotate(q, new Vector3(0f, 1f, 0f)));

        Quaternion down = Quaternion.LookRotation(new Vector3(0f, -1f, -1f), Vector3.Up);
        Near(new Vector3(0f, -1f, -1f).Normalized, Rotate(down, new Vector3(0f, 0f, 1f)));
        // Looking down −Z turns the right axis to −X.
        Near(new Vector3(-1f, 0f, 0f), Rotate(down, new Vector3(1f, 0f, 0f)));
    }

    [Fact]
    public void EulerTurnsAboutXThenYThenZ()
    {
        // 90° about Y sends +X to −Z.
        Near(new Vector3(0f, 0f, -1f), Rotate(Quaternion.Euler(new Vector3(0f, 90f, 0f)), new Vector3(1f, 0f, 0f)));
        Quaternion composed = Quaternion.Euler(new Vector3(90f, 0f, 90f));
        // Euler applies X first, then Z, so the combined angles must match Z·X multiplied by hand.
        Quaternion byHand = Quaternion.Euler(new Vector3(0f, 0f, 90f)) * Quaternion.Euler(new Vector3(90f, 0f, 0f));
        Near(Rotate(byHand, new Vector3(0f, 1f, 0f)), Rotate(composed, new Vector3(0f, 1f, 0f)));
        Near(new Vector3(0f, 0f, 1f), Rotate(composed, new Vector3(0f, 1f, 0f)));
    }

    [Fact]
    public void NormalizingKeepsDirectionAndLeavesZeroAlone()
    {
        // (3, 0, −4) has length 5, giving (0.6, 0, −0.8).
        Near(new Vector3(0.6f, 0f, -0.8f), new Vector3(3f, 0f, -4f).Normalized);
        // A zero vector must normalize to zero, not NaN.
        Assert.Equal(0f, new Vector3().Normalized.Length);
        Vector2 v = new Vector2(-5f, 12f).Normalized;
        Assert.Equal(1f, v.Length, 5);
        Assert.Equal(-5f / 13f, v.X, 5);
        Assert.Equal(0f, Vector2.Zero.Normalized.Length);
    }
}
