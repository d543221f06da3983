/*
 * Plain data holder for one wheel: its transforms, game object, WheelCollider, start position,
 * rotation, steering limit and motor flag.
 */
using UnityEngine;
 
 
internal class WheelData
{
    public Transform wheelTransform;
    public GameObject go;
    public Transform goTransform;
    public WheelCollider col;
 
    public Vector3 startPos;
    public float rotation;
    public float maxSteer;
    public bool motor;
}
