using System.Collections.Generic;
using UnityEngine;

namespace InaneGames
{
	/// <summary>
	/// Shuffle bag: every index of 0..count-1 comes once, in random order, before any repeats.
	/// </summary>
	public class ListPicker
	{
		private int m_count;
		private List<int> m_bag = new List<int>();

		public ListPicker(int count)
		{
			m_count = count;
		}

		public int pickRandomIndex()
		{
			if (m_bag.Count == 0)
			{
				for (int i = 0; i < m_count; i++)
				{
					m_bag.Add(i);
				}
			}
			int pick = UnityEngine.Random.Range(0, m_bag.Count);
			int index = m_bag[pick];
			m_bag.RemoveAt(pick);
			return index;
		}
	}
}
