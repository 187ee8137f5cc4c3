/*
 * Grows and shrinks arrays through ref parameters. Each call builds a new array and assigns it
 * back, so the caller's variable points at the new copy while any other reference to the old array
 * keeps its old contents.
 */
using System.Linq;

namespace ProGroups
{
	static class ArrayExt
	{
		public static void Add<T>(ref T[] array, T val)
		{
			T[] temp = new T[array.Length + 1];
			System.Array.Copy(array, temp, array.Length);
			temp[array.Length] = val;	
			array = temp;
		}

		public static void AddRange<T>(ref T[] array, T[] values)
		{
			T[] temp = new T[array.Length + values.Length];
			System.Array.Copy(array, temp, array.Length);
			System.Array.Copy(values, 0, temp, array.Length, values.Length);

			array = temp;
		}

		public static void Remove<T>(ref T[] array, T value)
		{
			array = array.Where(x => !value.Equals(x)).ToArray();
		}

		public static void Remove<T>(ref T[] array, T[] values)
		{
			array = array.Where(x => !values.Contains(x)).ToArray();
		}

		/// <summary>
		/// Elements after index shift down one slot, so removing index 1 from [a,b,c] gives [a,c].
		/// </summary>
		public static void RemoveAt<T>(ref T[] array, int index)
		{
			T[] temp = new T[array.Length - 1];
			
			for(int i = 0; i < array.Length; i++)
				if(i != index)
					temp[i > index ? i - 1 : i] = array[i];

			array = temp;
		}
	}
}
