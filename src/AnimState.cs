/*
 * Nine serializable animation states numbered 0 to 8 in declaration order, so reordering entries
 * changes their integer values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

    [Serializable]
    public enum AnimState {
        /*  0 */  Idle,
        /*  1 */  Moving,
        /*  2 */  Sprinting,
        /*  3 */  Pushing,
        /*  4 */  Waiting,
        /*  5 */  Tackling,
        /*  6 */  Stance,
        /*  7 */  Jumping,
        /*  8 */  Dead,
    }
