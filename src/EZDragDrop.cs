/*
 * Declares the drag-and-drop event stages, a callback type taking EZDragDropParams, and a UI
 * container contract for registering child and subject objects.
 */
using System; using System.Collections.Generic;
using UnityEngine;

public enum EZDragDropEvent
{
    Begin, Update, DragEnter, DragExit, Cancelled, CancelDone, Dropped
}

public delegate void EZDragDropDelegate( EZDragDropParams parms );

public interface IUIContainer : IEZDragDrop, IUIObject
{
    void AddChild( GameObject go );
    void RemoveChild( GameObject go );

    void AddSubject( GameObject go );
    void RemoveSubject( GameObject go );
}
