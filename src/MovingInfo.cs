/*
 * Holds per-object speed, travel distance and direction that MovingBlock copies when it is
 * constructed.
 */
using UnityEngine;

class MovingInfo : MonoBehaviour {
    public float MoveSpeed = 0.001f;
    public float MoveDist = 1.5f;
    public Vector3 MoveDir = Vector3.right;
};
