/*
 * Abstract obstacle behaviour base whose virtual hooks all do nothing unless a subclass overrides
 * them.
 */
using UnityEngine;

public abstract class ObstacleAttribute
{
    public Transform Self;

    public virtual void Init(Transform tr)
    {

    }


    public virtual void Logic()
    {

    }

    public virtual void OnBecameVisible()
    {

    }

    public virtual void DrawGizmos()
    {

    }
}
