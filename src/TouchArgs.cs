/*
 * Event arguments that carry one Touch value to subscribers.
 */
using System;
using UnityEngine;

class TouchArgs : EventArgs
{
    public Touch Touch;
}
