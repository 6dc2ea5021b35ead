using System.Collections.Generic;
using UnityEngine;

namespace InaneGames
{
	/// <summary>
	/// Shuffle bag: every index of 0..count-1 comes once, in random order, before any repeats; a new
	/// round does not start with the index the last one ended on.
	/// </summary>
	public class ListPicker
	{
		private int m_count;
		private int m_last = -1;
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
			if (m_bag[pick] == m_last && m_bag.Count > 1)
			{
				pick = (pick + 1) % m_bag.Count;
			}
			m_last = m_bag[pick];
			m_bag.RemoveAt(pick);
			return m_last;
		}
	}
}
