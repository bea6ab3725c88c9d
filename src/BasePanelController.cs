using UnityEngine;

/// <summary>
/// Base of the full-screen panels. Subclasses call Show from OnEnable and Hide from OnDisable.
/// </summary>
public class BasePanelController : MonoBehaviour
{
    public virtual void Show()
    {
    }

    public virtual void Hide()
    {
    }
}
