/*
 * Returns a random direction on the XY plane, each axis between -1 and 1, never the zero vector.
 */
namespace SydaTia.Game
{
	using Qarth;
	using UnityEngine;

	public class RandomDirControl : TSingleton<RandomDirControl>
	{
		public Vector3 GetRandomDir()
		{
			float xDir = RandomHelper.Range(-1, 1f);
			float yDir = RandomHelper.Range(-1, 1f);
			if (xDir == 0 && yDir == 0)
			{
				// If both axes come out zero, the direction becomes (1, 1) so callers always get a
				// direction they can use.
				xDir = yDir = 1;
			}
			return new Vector3(xDir, yDir, 0);
		}
	}
}
