/*
 * Base class for enemy generators, holding a public isGenerating flag and virtual hooks with empty
 * bodies that subclasses override. IMsgReceiver lets them register with QMsgDispatcher for pause
 * and resume messages.
 */
using QFramework;
using UnityEngine;

/* 生成敌人 */
public class EnemyGeneratorController : MonoBehaviour, IMsgReceiver
{
    /* 是否正在生成 */
    public bool isGenerating;
    /* 
        queueType 阵列类型
        actionType 敌人行为
        enemyType 敌人类型
    */
    public virtual void GenerateEnemy(int enemyType, int actionType, int queueType, int colorType = 0)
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
