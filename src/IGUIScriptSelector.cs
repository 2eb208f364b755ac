using UnityEngine;

/// <summary>
/// Defines a specialized editor for selecting a monobehavior object
/// and a method name from the object.
/// </summary>
public interface IGUIScriptSelector
{
    /// <summary>
    /// Returns the chosen behaviour; the chosen method name comes back through method.
    /// </summary>
    MonoBehaviour DrawScriptSelection( MonoBehaviour script, ref string method );
}
