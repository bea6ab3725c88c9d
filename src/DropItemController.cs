/*
 * Base for drop items, with empty overridable pause and resume handlers.
 */
using QFramework;
using UnityEngine;

public class DropItemController : MonoBehaviour, IMsgReceiver
{
    public virtual void OnPause(params object[] paramList)
    {
    }

    public virtual void OnResume(params object[] paramList)
    {
    }
}
