using UnityEngine.UI;

/// <summary>
/// The project's input field; an InputField.
/// </summary>
public class VELDEBEXInputField : InputField
{
}
