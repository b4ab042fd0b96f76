/*
 * Fixed-capacity last-in-first-out stack of AStarBase nodes backed by an array, where _lastElement
 * is both the count and the next free slot. Insert returns false when full instead of growing.
 * GetFirst must be called before GetNext, which shares one cursor to walk from bottom to top.
 */
using UnityEngine;

public class ArrayStack_AStarBase
{
	public ArrayStack_AStarBase(int max)
	{
		_list = new AStarBase[max];
		_lastElement = 0;
	}

	public bool Insert(AStarBase p)
	{
		if (_lastElement == _list.Length)
			return false;

		_list[_lastElement] = p;
		_lastElement++;
		return true;
	}

	public bool Extract(out AStarBase p)
	{
		if (_lastElement == 0)
		{
			p = null; return false;
		}

		_lastElement--;
		p = _list[_lastElement];
		return true;
	}

	public AStarBase GetFirst()
	{
		if (_lastElement == 0)
		{
			return null;
		}

		_cursor = 0;

		return _list[_cursor];
	}

	public AStarBase GetNext()
	{
		_cursor++;
		// Returns null once the cursor passes the top element.
		if (_cursor >= _lastElement)
		{
			return null;
		}

		return _list[_cursor];
	}

	public int Count
	{
		get
		{
			return _lastElement;
		}
	}

	public void Clear()
	{
		// Only the count is reset; the old references remain in the array until overwritten.
		_lastElement = 0;
	}

	private AStarBase[] _list;
	private int _lastElement;
	private int _cursor;

}
