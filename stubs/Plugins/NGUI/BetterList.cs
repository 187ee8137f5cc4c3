// Stand-in for NGUI's BetterList<T> (asset-store GUI library, not on NuGet): an ordered, growable list.
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
	T[] buffer = new T[8];
	int count;

	// The number of elements.
	public int size
	{
		get { return count; }
	}

	public T this[int i]
	{
		get
		{
			Check(i);
			return buffer[i];
		}
	}

	public void Add(T item)
	{
		Grow();
		buffer[count++] = item;
	}

	public void Insert(int index, T item)
	{
		if (index < 0 || index > count) throw new System.ArgumentOutOfRangeException("index");
		Grow();
		System.Array.Copy(buffer, index, buffer, index + 1, count - index);
		buffer[index] = item;
		count++;
	}

	// Drops the first element equal to item.
	public bool Remove(T item)
	{
		int i = IndexOf(item);
		if (i < 0) return false;
		RemoveAt(i);
		return true;
	}

	public void RemoveAt(int index)
	{
		Check(index);
		count--;
		System.Array.Copy(buffer, index + 1, buffer, index, count - index);
		buffer[count] = default(T);
	}

	public bool Contains(T item)
	{
		return IndexOf(item) >= 0;
	}

	public void Clear()
	{
		System.Array.Clear(buffer, 0, count);
		count = 0;
	}

	// In insertion order, by index.
	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < count; i++)
			yield return buffer[i];
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	int IndexOf(T item)
	{
		EqualityComparer<T> cmp = EqualityComparer<T>.Default;
		for (int i = 0; i < count; i++)
			if (cmp.Equals(buffer[i], item)) return i;
		return -1;
	}

	void Grow()
	{
		if (count == buffer.Length) System.Array.Resize(ref buffer, buffer.Length * 2);
	}

	void Check(int i)
	{
		if (i < 0 || i >= count) throw new System.ArgumentOutOfRangeException("index");
	}
}
