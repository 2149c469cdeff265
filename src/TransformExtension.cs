/*
 * Rotates a transform about z so its local x axis points at a 2D target; a target straight above
 * gives 90 degrees.
 */
using UnityEngine;

public static class TransformExtension 
{
    public static void LookAt2D(this Transform trans, Vector2 targetPos)
    {
        float dy = targetPos.y - trans.position.y;
        float dx = targetPos.x - trans.position.x;
        float rads = Mathf.Atan2(dy, dx);
        float degrees = Mathf.Rad2Deg * rads;

        trans.rotation = Quaternion.Euler(0, 0, degrees);
    }
}
