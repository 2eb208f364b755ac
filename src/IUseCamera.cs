/*
 * Contract for objects that render through a camera, set with or without an argument.
 */
using UnityEngine;

public interface IUseCamera
{
    void SetCamera();

    void SetCamera( Camera c );

    Camera RenderCamera { get; set; }
}
