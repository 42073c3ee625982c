using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The road map that the scene and the route pieces are made from: where the nine cities of
	/// Custom.Cities lie, the highways between them with their length in km, and the shortest route
	/// between any two cities, which the jobs' km and the route pieces follow.
	/// </summary>
	public static class Roads
	{
		public static readonly string[] Cities = Enum.GetNames(typeof(Custom.Cities));

		/// <summary>
		/// World position of each city's highway junction, in Custom.Cities order.
		/// </summary>
		static readonly Vector3[] nodes =
		{
			new Vector3(1400, 0, 1800), new Vector3(-1200, 0, 2200), new Vector3(700, 0, 900),
			new Vector3(-1300, 0, 0), new Vector3(1600, 0, 0), new Vector3(300, 0, -1500),
			new Vector3(-1000, 0, -3300), new Vector3(1000, 0, -3200), new Vector3(2600, 0, -1200),
		};

		/// <summary>
		/// The highways: two cities (Custom.Cities values) and the km between them.
		/// </summary>
		public static readonly int[,] Highways =
		{
			{ 0, 1, 390 }, { 0, 2, 190 }, { 1, 3, 440 }, { 2, 3, 390 }, { 2, 4, 250 }, { 2, 5, 430 }, { 3, 5, 390 },
			{ 4, 5, 380 }, { 4, 8, 330 }, { 5, 8, 430 }, { 5, 7, 540 }, { 5, 6, 590 }, { 6, 7, 280 },
		};

		static readonly int[,] km = new int[9, 9];
		static readonly int[,] next = new int[9, 9];

		static Roads()
		{
			for (int i = 0; i < 9; i++)
				for (int j = 0; j < 9; j++)
				{
					km[i, j] = i == j ? 0 : 100000;
					next[i, j] = j;
				}
			for (int h = 0; h < Highways.GetLength(0); h++)
			{
				km[Highways[h, 0], Highways[h, 1]] = km[Highways[h, 1], Highways[h, 0]] = Highways[h, 2];
			}
			for (int k = 0; k < 9; k++)
				for (int i = 0; i < 9; i++)
					for (int j = 0; j < 9; j++)
						if (km[i, k] + km[k, j] < km[i, j])
						{
							km[i, j] = km[i, k] + km[k, j];
							next[i, j] = next[i, k];
						}
		}

		public static Vector3 Node(int city)
		{
			return nodes[city];
		}

		/// <summary>
		/// The city's depot, 150 east of its junction: spawn points, delivery area and park spot.
		/// </summary>
		public static Vector3 Depot(int city)
		{
			return nodes[city] + new Vector3(150, 0, 0);
		}

		public static int Km(int from, int to)
		{
			return km[from, to];
		}

		/// <summary>
		/// The cities along the shortest route, both ends included.
		/// </summary>
		public static List<int> Route(int from, int to)
		{
			List<int> route = new List<int> { from };
			while (from != to)
			{
				from = next[from, to];
				route.Add(from);
			}
			return route;
		}
	}
}
