/*
 * Event arguments bundling a BitStream with its NetworkMessageInfo for subscribers.
 */
using System;
using UnityEngine;

class SerializeNetworkViewArgs : EventArgs
{
    public BitStream Stream;
    public NetworkMessageInfo Info;
}
