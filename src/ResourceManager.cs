/*
 * Caches assets loaded through Resources.Load, keeping one dictionary per asset type keyed by
 * path. Each Get method returns the cached entry when the path has been seen before; otherwise it
 * calls the matching Load method, which loads the asset and stores the result. The Load methods
 * can also be called directly to reload a path and overwrite its cached entry.
 */
using System.Collections.Generic;
using UnityEngine;
public class ResourceManager
{

    private static ResourceManager instance;

    private Dictionary<string, GameObject> objectDic;
    private Dictionary<string, Sprite> spriteDic;
    private Dictionary<string, Texture> textureDic;
    private Dictionary<string, TextAsset> textAssetDic;


    public static ResourceManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ResourceManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// The constructor is private, so the lazily created Instance is the only way to reach these
    /// caches.
    /// </summary>
    private ResourceManager()
    {
        objectDic = new Dictionary<string, GameObject>();
        spriteDic = new Dictionary<string, Sprite>();
        textureDic = new Dictionary<string, Texture>();
        textAssetDic = new Dictionary<string, TextAsset>();

    }

    #region GameObject表
    /// <summary>
    /// Returns the prefab asset itself; PoolManager.GetObject instantiates copies of it.
    /// </summary>
    public GameObject GetObject(string dir)
    {
        if (objectDic.ContainsKey(dir))
        {
            return objectDic[dir];
        }
        return LoadGameObject(dir);
    }

    public GameObject LoadGameObject(string dir)
    {
        GameObject obj = Resources.Load<GameObject>(dir);
        // A failed load stores null under the path, so later GetObject calls for that path return
        // null from the cache without retrying.
        objectDic[dir] = obj;
        return obj;
    }

    #endregion

    #region Sprite表
    public Sprite GetSprite(string dir)
    {
        if (spriteDic.ContainsKey(dir))
        {
            return spriteDic[dir];
        }
        return LoadSprite(dir);
    }

    public Sprite LoadSprite(string dir)
    {
        Sprite _sprite = Resources.Load<Sprite>(dir);
        // Loads and caches the same way as LoadGameObject, including storing null for a missing
        // path.
        spriteDic[dir] = _sprite;
        return _sprite;
    }
    #endregion

    #region Texture表
    public Texture GetTexture(string dir)
    {
        if (textureDic.ContainsKey(dir))
        {
            return textureDic[dir];
        }
        return LoadTexture(dir);
    }

    public Texture LoadTexture(string dir)
    {
        Texture _texture = Resources.Load<Texture>(dir);
        textureDic[dir] = _texture;
        return _texture;
    }

    #endregion

    #region TextAsset表

    public TextAsset GetTextAsset(string dir)
    {
        if (textAssetDic.ContainsKey(dir))
        {
            return textAssetDic[dir];
        }
        return LoadTextAsset(dir);
    }

    public TextAsset LoadTextAsset(string dir)
    {
        TextAsset _textAsset = Resources.Load<TextAsset>(dir);
        textAssetDic[dir] = _textAsset;
        return _textAsset;
    }

    #endregion

}
