/*
 * Computes points on a cubic Bezier curve defined by two end points and two control points. The
 * instance method passes its stored fields to the static overload, so callers can sample a stored
 * curve or an ad-hoc one in the same way.
 */
using UnityEngine;

public class Bezier
{
    public Vector3 startPosition;
    public Vector3 endPosition;
    public Vector3 startTangent;
    public Vector3 endTangent;

    //Bezier curve constructor.
    public Bezier(Vector3 startPosition, Vector3 endPosition, Vector3 startTangent, Vector3 endTangent) {
        this.startPosition = startPosition;
        this.endPosition = endPosition;
        this.startTangent = startTangent;
        this.endTangent = endTangent;
    }

    //Returns a point on bezier curve (t = [0, 1]).
    public Vector3 GetPointAtTime (float t) {
        return GetPointAtTime (startPosition, endPosition, startTangent, endTangent, t);
    }

    //Returns a point on bezier curve for given values (t = [0, 1]).
    public static Vector3 GetPointAtTime (Vector3 startPosition, Vector3 endPosition, Vector3 startTangent, Vector3 endTangent, float t) {
        // De Casteljau evaluation: three lerps along the control polygon, two between those
        // results, then one final lerp. At t = 0 the result is startPosition and at t = 1 it is
        // endPosition, while the tangent fields act only as control points that the curve bends
        // toward.
        var startToTangent = Vector3.Lerp (startPosition, startTangent, t);
        var tangentToTangent = Vector3.Lerp (startTangent, endTangent, t);
        var tangentToEnd = Vector3.Lerp (endTangent, endPosition, t);
        var first = Vector3.Lerp (startToTangent, tangentToTangent, t);
        var second = Vector3.Lerp (tangentToTangent, tangentToEnd, t);
        
        return Vector3.Lerp (first, second, t);
    }
}
