/*
 * Five view modes, valued 0 to 4 in declaration order.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

    [Serializable]
    public enum ViewMode {
        QBCam,
        PassCam,
        RunningCam,
        PlayOver,
        EndPlay
    }
