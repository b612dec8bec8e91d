/*
 * A pooled skid trail. The constructor instantiates the prefab under one shared "SkidCache" root
 * and leaves it inactive. UpDateSkid moves the trail to the contact point and shows it. Rest hides
 * and clears it, so a reused trail does not streak from its old position.
 */
using UnityEngine;

public class SkidData
{
    /// <summary>
    /// Created by the first SkidData and shared by all later ones.
    /// </summary>
    public static Transform CacheParent = null;

    private TrailRenderer trailRenderer = null;
    private Transform transform = null;
    private GameObject gameObject = null;

    private bool isShow = false;
    private bool dead = false;

    public SkidData(Object _obj,string skName)
    {
        if (CacheParent == null)
        {
            CacheParent = new GameObject("SkidCache").transform;
            CacheParent.gameObject.layer = 0;
        }
        gameObject = (GameObject)Object.Instantiate(_obj);
        gameObject.name = skName;
        transform = gameObject.transform;
        trailRenderer = gameObject.GetComponent<TrailRenderer>();
        transform.SetParent(CacheParent);
        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
    }
    public void Clear()
    {
        trailRenderer.Clear();
    }

    public void UpDateSkid(Vector3 linkPos)
    {
        transform.position = linkPos;
        if (!isShow)
        {
            SetActive(true);
        }
    }
    public void SetActive(bool active)
    {
        // isShow caches the state, so the GameObject is touched only when it changes.
        if (isShow != active)
        {
            isShow = active;
            gameObject.SetActive(active);
        }
    }
    public void Rest()
    {
        SetActive(false);
        Clear();
    }
}
