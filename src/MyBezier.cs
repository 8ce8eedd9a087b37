using UnityEngine;

public class MyBezier
{
    private static int numberOfPoints = 20;

    /// <summary>
    /// Samples the cubic curve from s to e, with st and et as control points, at 20 evenly spaced t
    /// values. The first entry is s and the last is e.
    /// </summary>
    public static Vector2[] GetPath(Vector2 s, Vector2 st, Vector2 et, Vector2 e)
    {
        Vector2[] ListPath = new Vector2[numberOfPoints];
        for (int j = 0; j < numberOfPoints; ++j)
        {
            //At each "frame", the current position on the Bezier's curve is determined by the variable 't'.
            float t = j / (numberOfPoints - 1f);

            //This is the "Bezier formula".
            Vector2 vector = (((-s + 3 * (st - et) + e) * t + (3 * (s + et) - 6 * st)) * t + 3 * (st - s)) * t + s;

            ListPath[j] = vector;
        }
        return ListPath;
    }
}
