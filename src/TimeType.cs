/*
 * Two time kinds: GameTime is 0 and RealTime is 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

    [Serializable]
    public enum TimeType {
        GameTime,
        RealTime,
    }
