/// <summary>
/// Callback type that takes the IUIObject whose value changed.
/// </summary>
public delegate void EZValueChangedDelegate( IUIObject obj );
