/*
 * Event arguments carrying a Collision; Scene.HitSound reads its impact force.
 */
using System;
using UnityEngine;

class CollisionArgs : EventArgs
{
    public Collision CollisionInfo;
}
