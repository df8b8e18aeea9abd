// Stand-in for NGUI's BetterList<T>: a list over a growing buffer whose first size items are used.
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer;
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	void Grow()
	{
		T[] bigger = new T[buffer == null ? 32 : buffer.Length * 2];
		if (buffer != null && size > 0) System.Array.Copy(buffer, bigger, size);
		buffer = bigger;
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) Grow();
		buffer[size++] = item;
	}

	public void Insert(int index, T item)
	{
		if (buffer == null || size == buffer.Length) Grow();
		if (index < 0 || index >= size) { Add(item); return; }
		System.Array.Copy(buffer, index, buffer, index + 1, size - index);
		buffer[index] = item;
		++size;
	}

	public bool Contains(T item) { return IndexOf(item) >= 0; }

	public int IndexOf(T item)
	{
		for (int i = 0; i < size; ++i) if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return i;
		return -1;
	}

	public bool Remove(T item)
	{
		int i = IndexOf(item);
		if (i < 0) return false;
		RemoveAt(i);
		return true;
	}

	public void RemoveAt(int index)
	{
		if (index < 0 || index >= size) return;
		--size;
		System.Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	public T Pop()
	{
		if (size == 0) return default(T);
		T item = buffer[--size];
		buffer[size] = default(T);
		return item;
	}

	/// <summary>
	/// Also resets every buffer slot to default, whereas NGUI's Clear only sets size to zero and
	/// leaves the old items in the buffer.
	/// </summary>
	public void Clear()
	{
		if (buffer != null) System.Array.Clear(buffer, 0, buffer.Length);
		size = 0;
	}

	public void Sort(System.Comparison<T> comparer)
	{
		if (size > 0) System.Array.Sort(buffer, 0, size, Comparer<T>.Create(comparer));
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i) yield return buffer[i];
	}

	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
