/*
 * A GUI bar that holds a HUD reference; its Init is empty.
 */
using UnityEngine;

public class IngameGUI : GUIBar
{
    #region INITIALIZATION

    public HUD hud;

    public void Init()
    {
    }

    #endregion
}
