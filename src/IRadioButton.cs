/// <summary>
/// Contract for a radio-style control with a boolean Value and a settable name.
/// </summary>
public interface IRadioButton
{
    bool Value { get; set; }

    string name { get; set; }
}
