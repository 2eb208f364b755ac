/*
 * Declares a callback type that receives pointer input by reference, so handlers can change it.
 */
using UnityEngine;

public delegate void EZInputDelegate( ref POINTER_INFO ptr );
