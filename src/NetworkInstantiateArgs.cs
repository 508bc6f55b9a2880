/*
 * Event arguments that carry one NetworkMessageInfo value to subscribers.
 */
using System;
using UnityEngine;

class NetworkInstantiateArgs : EventArgs
{
    public NetworkMessageInfo Info;
}
