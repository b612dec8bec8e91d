/*
 * Generic wrapper around a List whose add and remove operations are virtual, so subclasses can
 * intercept them.
 */
using System;
using System.Collections.Generic;

public class ListObject<T>
{
    protected List<T> _container;

	public ListObject()
	{
        _container = new List<T>();
	}

    /// <summary>
    /// Returns the live list, so changes made through it bypass the virtual methods.
    /// </summary>
    public List<T> Container
    {
        get { return _container; }
    }

    public int Count
    {
        get{ return _container.Count; }
    }

    public virtual void Add(T _item)
    {
        _container.Add(_item);
    }

    public virtual void Remove(T _item)
    {
        _container.Remove(_item);
    }

    public virtual void RemoveAt(int _index)
    {
        _container.RemoveAt(_index);
    }

    public virtual void RemoveAll(Predicate<T> match)
    {
        _container.RemoveAll(match);
    }

    public virtual void Clear()
    {
        _container.Clear();
    }
}
