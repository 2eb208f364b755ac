/*
 * Declares a commit callback that takes a focusable control, and a struct that bundles on-screen
 * keyboard options such as type, secure and multiline.
 */
using System; using System.Collections.Generic;
using UnityEngine;

public delegate void EZKeyboardCommitDelegate( IKeyFocusable control );

public struct KEYBOARD_INFO
{
    public TouchScreenKeyboardType type;

    public bool autoCorrect;
    public bool multiline;
    public bool secure;
    public bool alert;
    public bool hideInput;
    public int insert;
}
