/*
 * Owns enabled and disabled lists of MovingEntity. Register hands both list objects to an entity,
 * so membership changes happen through those shared lists rather than through methods here. The
 * pool itself only reports counts and picks random disabled entries.
 */
using System;
using System.Collections.Generic;

public class MovingEntityPool
{
    private List<MovingEntity> _objsDisabled = new List<MovingEntity>();
    private List<MovingEntity> _objsEnabled = new List<MovingEntity>();

    public void Register(MovingEntity obj)
    {
        obj.EnableList = _objsEnabled;
        obj.DisableList = _objsDisabled;
    }

    public List<MovingEntity> EnabledMovingEntities
    {
        get { return _objsEnabled; }
    }

    public List<MovingEntity> DisabledMovingEntities
    {
        get { return _objsDisabled; }
    }

    public MovingEntity RandomDisabled
    {
        get
        {
            if (CountDisabled > 0)
            {
                // The int Random.Range excludes its maximum, so the index stays within
                // 0..CountDisabled-1; an empty list yields null.
                return _objsDisabled[UnityEngine.Random.Range(0, CountDisabled)];
            }
            else
            {
                return null;
            }
        }
    }

    public int CountEnabled
    {
        get { return _objsEnabled.Count; }
    }

    public int CountDisabled
    {
        get { return _objsDisabled.Count; }
    }
}
