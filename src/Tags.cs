/*
 * Tag name constants used to find the camera, player and end point.
 */
using UnityEngine;

public class Tags : MonoBehaviour
{
    public const string mainCamera = "MainCamera";
    public const string player = "Player";
    public const string endPoint = "EndPoint";
}
