/*
 * Base class for tank generators, holding a default pooled prefab path in tankDir, an isGenerating
 * flag and virtual hooks with empty bodies. IMsgReceiver lets subclasses register with
 * QMsgDispatcher.
 */
using UnityEngine;
using QFramework;

/* 地面坦克生成 */
public class TankGeneratorController : MonoBehaviour, IMsgReceiver
{
    public string tankDir = "Prefabs/Enemy/Tank/Tank1_1_0";

    /* 是否正在生成 */
    public bool isGenerating;
    public virtual void GenerateEnemy(int generateType = 0)
    {

    }
    public virtual void StopGenerate()
    {

    }
    public virtual void PauseGenerate()
    {

    }
    public virtual void ContinueGenerate()
    {

    }
    public virtual void OnPause(params object[] paramList)
    {

    }
    public virtual void OnResume(params object[] paramList)
    {

    }
}
