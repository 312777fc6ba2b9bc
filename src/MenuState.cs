/*
 * Six menu states, valued 0 to 5 in declaration order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

    [Serializable]
    public enum MenuState {
        Closed,
        Paused,
        Status,
        Landing,
        Touchdown,
        GameOver,
    }
