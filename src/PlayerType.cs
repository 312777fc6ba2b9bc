/*
 * Ten player roles, numbered 0 to 9 as the trailing comments mark; inserting or reordering entries
 * would shift those numbers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
	
    [Serializable]
    public enum PlayerType {
        Lineman,            //0
        Center,             //1
        Quarterback,        //2
        Runningback,        //3
        TightEnd,           //4
        WideReceiver,       //5
        Cornerback,         //6
        Linebacker,         //7
        MiddleLinebacker,   //8
        Safety              //9
    }
