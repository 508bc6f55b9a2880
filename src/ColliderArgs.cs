/*
 * Event arguments that carry one Collider to subscribers.
 */
using System;
using UnityEngine;

class ColliderArgs : EventArgs
{
    public Collider Collider;
}
