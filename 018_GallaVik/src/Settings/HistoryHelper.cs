/*
 * Keeps an undo/redo history of up to HistorySize values, 10 by default, in a linked list with a
 * cursor node pointing at the current value. AddToHistory stores a new value right after the
 * cursor and moves the cursor to it. GetPrevious and GetNext move the cursor one step and return
 * its value, and IsAnyPrevious and IsAnyNext tell whether such a step exists.
 */
using System.Collections.Generic;

namespace GallaVik.Settings;
public class HistoryHelper<T>
{
    public bool FromLatestUndo
    {
        get;
        set;
    }

    private int _historySize = 10;

    private LinkedList<T> _history = new LinkedList<T>();

    // Current item.
    private LinkedListNode<T> _current;

    public HistoryHelper()
    {
    }

    public HistoryHelper(int historySize)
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
        // The oldest node is dropped before inserting, so the count never exceeds HistorySize:
        // with size 3 and A, B, C stored, adding D leaves B, C, D.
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
            // Values after the cursor are kept: with A, B, C stored and the cursor moved back to
            // A, adding D gives A, D, B, C with the cursor on D.
            _current = _history.AddAfter(_current, item);
        }
    }

    /// <summary>
    /// Returns true if there is any previous element.
    /// </summary>

    public bool IsAnyPrevious()
    {
        return (_current != null && (_current.Previous != null));
    }

    /// <summary>
    /// Returns true if there is any next element.
    /// </summary>

    public bool IsAnyNext()
    {
        return (_current != null && (_current.Next != null));
    }

    /// <summary>
    /// Moves the history to the previous state and returns it.
    /// </summary>
    /// <returns></returns>
    public T GetPrevious()
    {
        // When no move is possible, the cursor stays where it is and default(T) is returned.
        T returnValue = default(T);
        if (IsAnyPrevious())
        {
            _current = _current.Previous;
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
            _current = _current.Next;
            returnValue = _current.Value;
        }
        return returnValue;
    }

    /// <summary>
    /// Get the current item.
    /// </summary>
    /// <returns></returns>
    public T GetCurrent()
    {
        T returnValue = default(T);
        if (_current != null)
        {
            returnValue = _current.Value;
        }
        return returnValue;
    }

}
