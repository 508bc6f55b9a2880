/*
 * Event arguments pairing a source and a destination RenderTexture for subscribers.
 */
using System;
using UnityEngine;

class RenderImageArgs : EventArgs
{
    public RenderTexture Source;
    public RenderTexture Destination;
}
