using UnityEngine;

/// <summary>
/// Simple component that activates another -- all the specified child widgets will be made active
/// when this button is clicked. Note that after the target object family has been activated, you
/// should assume that they are active rather than try to change the 'state'.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;
    public bool state = true;

    /// <summary>
    /// Nothing happens when target is null.
    /// </summary>
    void OnClick()
    {
        // state may be false, so the same component can also hide the target.
        if (target != null) NGUITools.SetActive(target, state);
    }
}
