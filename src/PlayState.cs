/*
 * Three play states, valued 0 to 2 in declaration order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

    [Serializable]
    public enum PlayState {
        PlayOver,
        Ready,
        Playing,
    }
