/*
 * Keeps reusable GameObjects grouped by resource path. GetObject reactivates the first inactive
 * instance under that path, or else instantiates a copy of the prefab cached by ResourceManager
 * and adds it to the path's list. ReturnObject only deactivates an object, which makes it eligible
 * for reuse. ClearAll drops every list without destroying the objects in it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager
{
    /// <summary>
    /// 对象池管理类实例对象
    /// </summary>
    private static PoolManager instance;
    public static PoolManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PoolManager();
            }
            return instance;
        }
    }

    //池子的容器对象
    private Dictionary<string, List<GameObject>> pool = null;

    private PoolManager()
    {
        pool = new Dictionary<string, List<GameObject>>();
    }

    /// <summary>
    /// 取出单个对象
    /// </summary>
    /// <param name="dir"></param>
    /// <returns></returns>
    public GameObject GetObject(string dir)
    {
        GameObject obj = null;
        //如果池子中的可以使用
        if (pool.ContainsKey(dir))
        {
            //取出第一个没有被激活的对象
            foreach (GameObject game in pool[dir])
            {
                if (!game.activeSelf)
                {
                    game.SetActive(true);
                    return game;
                }
            }
        }
        else
        {
            // A path seen for the first time gets an empty list so the Add below has somewhere to
            // go.
            pool[dir] = new List<GameObject>();
        }

        obj = GameObject.Instantiate(ResourceManager.Instance.GetObject(dir));
        pool[dir].Add(obj);
        return obj;
    }

    /// <summary>
    /// 移除对象到对象池
    /// </summary>
    /// <param name="obj">要移除的对象</param>
    public void ReturnObject(GameObject obj)
    {
        // The object stays in its list, and GetObject finds it again through activeSelf, so no
        // path lookup is needed here.
        obj.SetActive(false);
    }

    /// <summary>
    /// 清空对象池(在合适的情况下仍然有可能影响游戏性能)
    /// </summary>
    public void ClearAll()
    {
        pool = new Dictionary<string, List<GameObject>>();
    }

}
