/*
 * Two sides: Offense is 0 and Defense is 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

    [Serializable]
    public enum TeamType {
        Offense, //0
        Defense  //1
    }
