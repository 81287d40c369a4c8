/*
 * Keeps a bounded undo/redo history in a linked list of at most HistorySize values, with a cursor
 * node where AddToHistory inserts the next value. When exactly one value is stored, both
 * IsAnyPrevious and IsAnyNext report true, and GetPrevious or GetNext return that single value
 * without moving the cursor.
 */
using System.Collections.Generic;

namespace GallaVik.Settings;
public class HistoryHelperAC<T>
{
  
    private int _historySize = 10;

    private LinkedList<T> _history = new LinkedList<T>();

    // Current item.
    private LinkedListNode<T> _current;

    public HistoryHelperAC()
    {
    }

    public HistoryHelperAC(int historySize)
    {
        _historySize = historySize;
    }

    /// <summary>
    /// Returns the history max size.
    /// </summary>
    public int HistorySize
    {
        get { return _historySize; }
    }

    /// <summary>
    /// Returns the items count.
    /// </summary>
    public int ItemCount
    {
        get { return _history.Count; }
    }

    /// <summary>
    /// Clears the history state.
    /// </summary>
    public void ClearHistory()
    {
        _history.Clear();
        _current = null;
    }

    /// <summary>
    /// Adds a new value to the queue.
    /// </summary>
    /// <param name="item"></param>
    public void AddToHistory(T item)
    {
        // Trimming happens before insertion, so with the default size of 10 the eleventh add drops
        // the first value.
        if (_history.Count >= _historySize)
            _history.RemoveFirst();


        if (_current == null)//Case of an Enqueue driven by a Dequeue
        {
            _current = _history.AddLast(item);
        }
        else if (_current.List == null)
        {
            _current = _history.AddFirst(item);
        }
        else
        {
            _current = _history.AddAfter(_current, item);
        }
    }

    /// <summary>
    /// Returns true if there is any previous element.
    /// </summary>

    public bool IsAnyPrevious()
    {
        // The Count == 1 case keeps undo available when a single value is stored. With two or more
        // values, the answer depends on whether a neighbouring node exists.
        return (_current != null && (_current.Previous != null || _history.Count == 1));
    }

    /// <summary>
    /// Returns true if there is any next element.
    /// </summary>

    public bool IsAnyNext()
    {
        return (_current != null && (_current.Next != null || _history.Count == 1));
    }

    /// <summary>
    /// Moves the history to the previous state and returns it.
    /// </summary>
    /// <returns></returns>
    public T GetPrevious()
    {
        T returnValue = default(T);
        if (IsAnyPrevious())
        {
            // The cursor moves only when a previous node exists. With one stored value it stays
            // put and that value is returned, so repeated calls keep returning it.
            if (_current.Previous != null)
            {
                _current = _current.Previous;
            }
            returnValue = _current.Value;
        }

        return returnValue;
    }

    /// <summary>
    /// Gets the current value.
    /// </summary>
    /// <returns></returns>
    public bool TryGetCurrent(out T value)
    {
        if (_current == null)
        {
            value = default;
            return false;
        }
        else
        {
            value = _current.Value;
            return true;
        }
    }

    /// <summary>
    /// Moves the history to the next state and returns it.
    /// </summary>
    /// <returns></returns>
    public T GetNext()
    {
        T returnValue = default(T);

        if (IsAnyNext())
        {
            // Same guard as GetPrevious: with a single stored value the cursor does not move, and
            // that value is returned.
            if (_current.Next != null)
            {
                _current = _current.Next;
            }
  
            returnValue = _current.Value;
        }
        return returnValue;
    }

   

}
